/*
 * Persists player progress and settings as key/value entries in DataStore.Instance, with each
 * property reading or writing one named key. Most getters return a fixed default for a missing key
 * without storing it. UserId, Crystals, GetLevelIsOpen, GetLevelDone and GetNewScore instead write
 * their default on first read, so it sticks. Per-level entries build their key from a prefix
 * followed by the level number.
 */
using CORE;
public class PlayerData
{
	public static bool ABTest
	{
		get
		{
			if (!DataStore.Instance.ContainsKey("ABTest"))
			{
				return true;
			}
			return DataStore.Instance.GetBool("ABTest");
		}
		set
		{
			DataStore.Instance.SetBool("ABTest", value);
		}
	}

	/// <summary>
	/// A missing key reads as null. The setter stores the enum as an int and throws
	/// InvalidOperationException when assigned null, because it reads value.Value.
	/// </summary>
	public static GameMode? Mode
	{
		get
		{
			if (!DataStore.Instance.ContainsKey("Mode"))
			{
				return null;
			}
			return (GameMode)DataStore.Instance.GetInt("Mode");
		}
		set
		{
			DataStore.Instance.SetInt("Mode", (int)value.Value);
		}
	}

	public static bool FirstStart
	{
		get
		{
			if (!DataStore.Instance.ContainsKey("FirstStart"))
			{
				return true;
			}
			return DataStore.Instance.GetBool("FirstStart");
		}
		set
		{
			DataStore.Instance.SetBool("FirstStart", value);
		}
	}

	public static string Name
	{
		get
		{
			if (!DataStore.Instance.ContainsKey("UserName"))
			{
				return "Unknown";
			}
			return DataStore.Instance.GetString("UserName");
		}
		set
		{
			DataStore.Instance.SetString("UserName", value);
		}
	}

	/// <summary>
	/// Created on first read from the device identifier, or from a new GUID when that is null or
	/// empty, then stored so later reads return the same id.
	/// </summary>
	public static string UserId
	{
		get
		{
			if (!DataStore.Instance.ContainsKey("UserId"))
			{
				string userId = UnityEngine.SystemInfo.deviceUniqueIdentifier;
				if (string.IsNullOrEmpty(userId))
				{
					userId = System.Guid.NewGuid().ToString();
				}
				DataStore.Instance.SetString("UserId", userId);
			}
			return DataStore.Instance.GetString("UserId");
		}
	}

	public static bool NeedTutorial
	{
		get
		{
			if (!DataStore.Instance.ContainsKey("NeedTutorial"))
			{
				return true;
			}
			return DataStore.Instance.GetBool("NeedTutorial");
		}
		set
		{
			DataStore.Instance.SetBool("NeedTutorial", value);
		}
	}

	public static bool NeedRateUs
	{
		get
		{
			if (!DataStore.Instance.ContainsKey("NeedRateUs"))
			{
				return true;
			}
			return DataStore.Instance.GetBool("NeedRateUs");
		}
		set
		{
			DataStore.Instance.SetBool("NeedRateUs", value);
		}
	}

	/// <summary>
	/// Reads as -1 when nothing has been stored.
	/// </summary>
	public static int LastRateUs
	{
		get
		{
			if (!DataStore.Instance.ContainsKey("LastRateUs"))
			{
				return -1;
			}
			return DataStore.Instance.GetInt("LastRateUs");
		}
		set
		{
			DataStore.Instance.SetInt("LastRateUs", value);
		}
	}

	/// <summary>
	/// Stored as an invariant-culture string; a missing key or an empty string reads as null, and
	/// assigning null stores an empty string.
	/// </summary>
	public static System.DateTime? DailyRewardDate
	{
		get
		{
			if (!DataStore.Instance.ContainsKey("DailyRewardDate") || DataStore.Instance.GetString("DailyRewardDate") == "")
			{
				return null;
			}
			return System.DateTime.Parse(DataStore.Instance.GetString("DailyRewardDate"), System.Globalization.CultureInfo.InvariantCulture);
		}
		set
		{
			DataStore.Instance.SetString("DailyRewardDate", value?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "");
		}
	}

	public static bool IsMusicOn
	{
		get
		{
			if (!DataStore.Instance.ContainsKey("IsMusicOn"))
			{
				return true;
			}
			return DataStore.Instance.GetBool("IsMusicOn");
		}
		set
		{
			DataStore.Instance.SetBool("IsMusicOn", value);
		}
	}

	public static bool IsPaid
	{
		get
		{
			return DataStore.Instance.GetBool("IsPaid");
		}
		set
		{
			DataStore.Instance.SetBool("IsPaid", value);
		}
	}

	/// <summary>
	/// Reads as level 1 when nothing has been stored.
	/// </summary>
	public static int CurrentLevel
	{
		get
		{
			if (!DataStore.Instance.ContainsKey("CurrentLevel"))
			{
				return 1;
			}
			return DataStore.Instance.GetInt("CurrentLevel");
		}
		set
		{
			DataStore.Instance.SetInt("CurrentLevel", value);
		}
	}

	public static int DoneLevelsCount
	{
		get
		{
			if (!DataStore.Instance.ContainsKey("DoneLevelsCount"))
			{
				return 0;
			}
			return DataStore.Instance.GetInt("DoneLevelsCount");
		}
		set
		{
			DataStore.Instance.SetInt("DoneLevelsCount", value);
		}
	}

	/// <summary>
	/// The first read stores 5 and raises CrystalsChanged with 5 as both amounts and "StartValue"
	/// as the reason; the setter raises no event.
	/// </summary>
	public static int Crystals
	{
		get
		{
			if (!DataStore.Instance.ContainsKey("Crystals"))
			{
				int startCrystals = 5;
				DataStore.Instance.SetInt("Crystals", startCrystals);
				ActionController.CrystalsChanged(startCrystals, startCrystals, "StartValue");
				return startCrystals;
			}
			return DataStore.Instance.GetInt("Crystals");
		}
		set
		{
			DataStore.Instance.SetInt("Crystals", value);
		}
	}

	/// <summary>
	/// Level 3, for example, uses the key "HighscoreL3"; a level with no stored score reads as 0.
	/// </summary>
	public static int GetLevelHighscore(int number)
	{
		if (!DataStore.Instance.ContainsKey("HighscoreL" + number))
		{
			return 0;
		}
		return DataStore.Instance.GetInt("HighscoreL" + number);
	}

	public static void SetLevelHighscore(int number, int highscore)
	{
		DataStore.Instance.SetInt("HighscoreL" + number, highscore);
	}

	/// <summary>
	/// On the first query, level 1 is stored as open and every other level as closed.
	/// </summary>
	public static bool GetLevelIsOpen(int number)
	{
		if (!DataStore.Instance.ContainsKey("OpenL" + number))
		{
			DataStore.Instance.SetBool("OpenL" + number, number == 1);
		}
		return DataStore.Instance.GetBool("OpenL" + number);
	}

	public static void SetLevelIsOpen(int number)
	{
		DataStore.Instance.SetBool("OpenL" + number, value: true);
	}

	/// <summary>
	/// A missing entry is stored as false before it is read.
	/// </summary>
	public static bool GetLevelDone(int number)
	{
		if (!DataStore.Instance.ContainsKey("DoneL" + number))
		{
			DataStore.Instance.SetBool("DoneL" + number, value: false);
		}
		return DataStore.Instance.GetBool("DoneL" + number);
	}

	public static void SetNewScore(int number, bool value)
	{
		DataStore.Instance.SetBool("NewScoreL" + number, value);
	}

	/// <summary>
	/// A missing entry is stored as true on first read, so it reads as true until SetNewScore
	/// changes it.
	/// </summary>
	public static bool GetNewScore(int number)
	{
		if (!DataStore.Instance.ContainsKey("NewScoreL" + number))
		{
			DataStore.Instance.SetBool("NewScoreL" + number, value: true);
		}
		return DataStore.Instance.GetBool("NewScoreL" + number);
	}

	public static void SetLevelDone(int number)
	{
		DataStore.Instance.SetBool("DoneL" + number, value: true);
	}
}
