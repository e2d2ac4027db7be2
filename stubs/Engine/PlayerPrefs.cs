// Stand-in for Unity's PlayerPrefs: kept in memory, loaded from and saved to PlayerPrefs.txt in Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static Dictionary<string, object> data
		{
			get
			{
				if (values == null)
					Load();
				return values;
			}
		}

		static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		internal static void Load()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(file))
				return;
			foreach (var line in File.ReadAllLines(file))
			{
				var p = line.Split('\t');
				if (p.Length != 3)
					continue;
				string key = unescape(p[0]), v = unescape(p[2]);
				if (p[1] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i))
					values[key] = i;
				else if (p[1] == "s")
					values[key] = v;
			}
		}

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in data)
			{
				var (type, text) = kv.Value switch
				{
					int i => ("i", i.ToString(CultureInfo.InvariantCulture)),
					_ => ("s", (string)kv.Value),
				};
				sb.Append(escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(escape(text)).Append('\n');
			}
			File.WriteAllText(file, sb.ToString());
		}

		static string escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

		static string unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		public static bool HasKey(string key) => data.ContainsKey(key);
		public static void DeleteAll() => data.Clear();
		public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => data[key] = value;
		public static void SetString(string key, string value) => data[key] = value ?? "";
	}
}
