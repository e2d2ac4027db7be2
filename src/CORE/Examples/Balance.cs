/*
 * Loads tuning values from JSON, preferring a copy in persistent storage and falling back to the
 * bundled balance resource when the stored copy is missing or fails to parse. InitData fills the
 * static properties and sets Init; TryUpdateBalance stores newer downloaded JSON for the next
 * InitData call to pick up.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System.Text;
using System.Threading;
using System.Globalization;
using CORE.UI;

namespace CORE.Examples
{
	public static class Balance
	{
		public static bool Init;

		private static JsonData jsonData;


		public static string PathToBalance
		{
			get
			{
				return Application.persistentDataPath + "/balance.json";
			}
		}


		// Пример оформления простой переменной
		public static int Test1 { get; private set; }

		// Пример оформления простой переменной
		public static float Test2 { get; private set; }

		// Пример оформления простой переменной
		public static string Test3 { get; private set; }

		// Пример оформления массива переменных
		public static int[] Test4 { get; private set; }

		// Пример оформления класса
		[System.Serializable]
		public class TestClass
		{
			public int Value1;
			public float Value2;
		}

		// Пример оформления массива из классов
		public static TestClass[] Test5 { get; private set; }

		/// <summary>
		/// Первоначальная иницализация классов и переменных.
		/// </summary>
		public static void InitData()
		{
			// Forces '.' as the decimal separator so that float.Parse and double.Parse read "1.5"
			// the same whatever the device locale.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			try
			{
				InitData(GetJsonString(false));
			}
			catch
			{
				// Any exception from the stored file, such as a missing key or a bad number, makes
				// this retry with the bundled resource.
				InitData(GetJsonString(true));
			}
			Init = true;
		}

		private static void InitData(string jsonString)
		{
			jsonData = JsonMapper.ToObject(jsonString);

			// Параметры игрока
			Test1 = int.Parse((string)jsonData["Test1"]);
			Test2 = float.Parse((string)jsonData["Test2"]);
			Test3 = (string)jsonData["Test3"];

			Test4 = JsonMapper.ToObject<int[]>(jsonData["Test4"].ToJson());
			Test5 = JsonMapper.ToObject<TestClass[]>(jsonData["Test5"].ToJson());
		}

		private static string GetJsonString(bool fromResources = false)
		{
			string json;

			if (File.Exists(PathToBalance) && !fromResources)
			{
				json = File.ReadAllText(PathToBalance, Encoding.UTF8);
			}
			else
			{
				json = Resources.Load<TextAsset>("balance").text;
			}

			return json;
		}


		public static double GetCurrVersion()
		{
			try
			{
				return GetVersionFromJson(GetJsonString(false));
			}
			catch
			{
				return GetVersionFromJson(GetJsonString(true));
			}
		}


		/// <summary>
		/// Version must be a JSON string such as "1.2", because the string cast expects one.
		/// </summary>
		public static double GetVersionFromJson(string json)
		{
			JsonData data = JsonMapper.ToObject(json);
			return double.Parse((string)data["Version"]);
		}

		public static void TryUpdateBalance(string json)
		{
			try
			{
				// Equal versions also overwrite: remote 1.2 against a current 1.2 is written,
				// while 1.1 is not; any parse or file error leaves the stored file as it was.
				if (GetVersionFromJson(json) >= GetCurrVersion())
					File.WriteAllText(PathToBalance, json);
			}
			catch
			{
			}
		}
	}
}
