/*
 * Loads the game's balance settings from JSON into static properties and builds per-level data
 * from them. InitData parses the JSON cached in persistent storage for the current game mode,
 * falling back to the bundled Resources asset when that fails; it must run before the properties,
 * GetLevel or GetBonus are used. UpdateBalance downloads a remote JSON, TryUpdateBalance caches it
 * unless its Version is lower, and InitData then reloads. GetLevel fills each Stage's unset map
 * and speeds from its Level or the global defaults, and Stage.Map turns map text into a grid of
 * cell codes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using CORE;
using I2.Loc;
using LitJson;
using UnityEngine;

public static class Balance
{
    /// <summary>
    /// Set only after initData has succeeded on either the cached file or the bundled asset; an
    /// exception from the bundled asset leaves it false.
    /// </summary>
    public static bool IsInit;
    /// <summary>
    /// Root of the most recently parsed balance JSON; only initData reads it.
    /// </summary>
    private static JsonData jsonData;

    /// <summary>
    /// Depends on PlayerData.Mode, so changing the mode changes which cached file is read and
    /// overwritten.
    /// </summary>
    public static string PathToBalance
    {
        get
        {
          return PlayerData.Mode is GameMode.A ? Application.persistentDataPath + "/pathman.json" : 
               Application.persistentDataPath + "/pathman_classic.json";
        }
    }

    /// <summary>
    /// All properties below keep their defaults until InitData runs and are replaced as a whole on
    /// each reload.
    /// </summary>
    public static float PathmanSpeed { get; private set; }
    public static float[] GhostsSpeed { get; private set; }
    public static float[] GhostsMaxSpeed { get; private set; }
    public static float GhostSleepTimeFrom { get; private set; }
    public static float GhostSleepTimeTo { get; private set; }
    public static float GhostFrightTime { get; private set; }
    public static float GhostFrightSpeedFactor { get; private set; }
    public static float GhostScatterTime { get; private set; }
    public static float GhostChaseTime { get; private set; }
    public static float GhostChaseSpeedFactor { get; private set; }
    public static float GhostDeathTime { get; private set; }
    public static int Point { get; private set; }
    public static int BigPoint { get; private set; }
    public static int[] Bonuses { get; private set; }
    public static int BonusLifetime { get; private set; }
    public static int BonusPeriod { get; private set; }
    public static int CrystalBonusProbability { get; private set; }
    public static int LifeBonusProbability { get; private set; }
    public static int[] FortuneWheelLevelDoneRewards { get; private set; }
    public static int[] FortuneWheelDailyRewards { get; private set; }
    public static string Pack1Id { get; private set; }
    public static string Pack2Id { get; private set; }
    public static string Pack3Id { get; private set; }
    public static int Pack1Crystals { get; private set; }
    public static int Pack2Crystals { get; private set; }
    public static int Pack3Crystals { get; private set; }
    public static bool Pack1Action { get; private set; }
    public static bool Pack2Action { get; private set; }
    public static bool Pack3Action { get; private set; }
    public static int[] RateUs { get; private set; }
    public static Level[] Levels { get; private set; }
	
	
    public static void InitData()
    {	
	    // Makes the culture-sensitive float.Parse and int.Parse calls in initData read "0.5" as
	    // one half; it stays in effect for the rest of this thread.
	    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
	    
        try
        {
            initData(GetJsonString());
        }
        catch
        {
            // Any failure with the cached file, such as malformed JSON, a missing key or an
            // unparsable number, retries with the bundled asset; an error there propagates.
            initData(GetJsonString(true));
        }
            
        IsInit = true;
    }

    public static void UpdateBalance(Action action)
    {
        var url = PlayerData.Mode is GameMode.A ? "http://203.0.113.10/pathman/pathman.json"
            : "http://203.0.113.10/pathman/pathman_classic.json";

        SingletonGameObject<RemoteDataGetter>.Instance.Get(url, 0, ((hasConnection, answer, requestId) =>
        {
            // Without a connection or with an empty answer nothing is reloaded and the action is
            // not invoked.
            if (hasConnection && answer != string.Empty)
            {
                TryUpdateBalance(answer);
                // Runs even when TryUpdateBalance kept the old file, so the current cache is
                // simply reparsed.
                InitData();
                if (action != null) action();
            }
        }));
    }

    private static void initData(string jsonString)
    {
        // Scalar values are expected as JSON strings, cast to string and then parsed; a missing
        // key or a bad value throws to InitData's catch.
        jsonData = JsonMapper.ToObject(jsonString);

        // CHARACTERS
        PathmanSpeed = float.Parse((string) jsonData["PathmanSpeed"]);
        // Arrays are serialized back to JSON text and deserialized again to get typed arrays.
        GhostsSpeed = JsonMapper.ToObject<float[]>(jsonData["GhostsSpeed"].ToJson());
        GhostsMaxSpeed = JsonMapper.ToObject<float[]>(jsonData["GhostsMaxSpeed"].ToJson());
        GhostSleepTimeFrom = float.Parse((string) jsonData["GhostSleepTimeFrom"]);
        GhostSleepTimeTo = float.Parse((string) jsonData["GhostSleepTimeTo"]);
        GhostFrightTime = float.Parse((string) jsonData["GhostFrightTime"]);
        GhostFrightSpeedFactor = float.Parse((string) jsonData["GhostFrightSpeedFactor"]);
        GhostScatterTime = float.Parse((string) jsonData["GhostScatterTime"]);
        GhostChaseTime = float.Parse((string) jsonData["GhostChaseTime"]);
        GhostChaseSpeedFactor = float.Parse((string) jsonData["GhostChaseSpeedFactor"]);
        GhostDeathTime = float.Parse((string) jsonData["GhostDeathTime"]);

        // POINTS
        Point = int.Parse((string) jsonData["Point"]);
        BigPoint = int.Parse((string) jsonData["BigPoint"]);

        // BONUSES
        Bonuses = JsonMapper.ToObject<int[]>(jsonData["Bonuses"].ToJson());
        BonusPeriod = int.Parse((string) jsonData["BonusPeriod"]);
        BonusLifetime = int.Parse((string) jsonData["BonusLifetime"]);
        CrystalBonusProbability = int.Parse((string) jsonData["CrystalBonusProbability"]);
        LifeBonusProbability = int.Parse((string) jsonData["LifeBonusProbability"]);
        FortuneWheelLevelDoneRewards = JsonMapper.ToObject<int[]>(jsonData["FortuneWheelLevelDoneRewards"].ToJson());
        FortuneWheelDailyRewards = JsonMapper.ToObject<int[]>(jsonData["FortuneWheelDailyRewards"].ToJson());

        // STORE
        Pack1Id = (string) jsonData["Pack1Id"];
        Pack2Id = (string) jsonData["Pack2Id"];
        Pack3Id = (string) jsonData["Pack3Id"];
        Pack1Crystals = int.Parse((string) jsonData["Pack1Crystals"]);
        Pack2Crystals = int.Parse((string) jsonData["Pack2Crystals"]);
        Pack3Crystals = int.Parse((string) jsonData["Pack3Crystals"]);
        Pack1Action = bool.Parse((string) jsonData["Pack1Action"]);
        Pack2Action = bool.Parse((string) jsonData["Pack2Action"]);
        Pack3Action = bool.Parse((string) jsonData["Pack3Action"]);

        // OTHER
        RateUs = JsonMapper.ToObject<int[]>(jsonData["RateUs"].ToJson());
        // Sorting by Number makes Levels independent of the order in the JSON.
        Levels =
            JsonMapper.ToObject<Level[]>(jsonData["Levels"].ToJson()).OrderBy(t => t.Number).ToArray();
    }

    private static string GetJsonString(bool fromResources = false)
    {
        string jsonStr;
        // fromResources forces the bundled asset even when a cached file exists.
        if (File.Exists(PathToBalance) && !fromResources)
            jsonStr = File.ReadAllText(PathToBalance, Encoding.UTF8);
        else
            jsonStr = Resources.Load<TextAsset>(PlayerData.Mode is GameMode.A ? "pathman" : "pathman_classic").text;

        return jsonStr;
    }

    /// <summary>
    /// Returns null for an unknown number. Stages are changed in place inside the shared Levels
    /// array, so filled values persist and repeated calls give the same result.
    /// </summary>
    public static Level GetLevel(int number)
    {
        var level = Levels.FirstOrDefault(t => t.Number == number);
        if (level != null)
        {
            foreach (var stage in level.Stages)
            {
                stage.StrMap = stage.StrMap != null ? stage.StrMap : level.StrMap;
                // Zero means unset: a stage speed of 0 with a level speed of 0 falls through to
                // the global PathmanSpeed.
                stage.PathmanSpeed = stage.PathmanSpeed != 0
                    ? stage.PathmanSpeed
                    : level.PathmanSpeed != 0
                        ? level.PathmanSpeed
                        : PathmanSpeed;
                stage.GhostsSpeed = stage.GhostsSpeed != null
                    ? stage.GhostsSpeed
                    : level.GhostsSpeed != null
                        ? level.GhostsSpeed
                        : GhostsSpeed;
            }
        }

        return level;
    }

    public static int GetBonus(int type)
    {
        // type is 1-based: with three bonuses, type 3 returns Bonuses[2] and type 4 returns 0.
        if (type > Bonuses.Length) return 0;
        return Bonuses[type - 1];
    }

    public static double GetCurrVersion()
    {
        try
        {
            return GetVersionFromJson(GetJsonString());
        }
        catch
        {
            // If the cached file cannot be parsed or has no Version, the bundled asset's Version
            // counts as current.
            return GetVersionFromJson(Resources.Load<TextAsset>(PlayerData.Mode is GameMode.A ? "pathman" : "pathman_classic").text);
        }
    }

    public static double GetVersionFromJson(string json)
    {
        // Version is stored as a string and parsed with en-US rules, so "1.5" gives 1.5.
        return double.Parse((string) JsonMapper.ToObject(json)["Version"], new CultureInfo("en-US"));
    }

    public static void TryUpdateBalance(string json)
    {
        try
        {
            // An equal version also overwrites the cache; any exception, such as a missing
            // Version, leaves the file untouched.
            if (GetVersionFromJson(json) >= GetCurrVersion())
                File.WriteAllText(PathToBalance, json);
        }
        catch
        {
        }
    }
}

[Serializable]
public class Level
{
    public int Number;
    public int Price;
    public int Lives;
    public float PathmanSpeed;
    public float[] GhostsSpeed;
    public string StrMap;
    public List<Stage> Stages;

    public string Name
    {
        get
        {
            // An empty or null translation is not kept, so the lookup is retried on the next
            // access.
            if (name == null || name == string.Empty) name = LocalizationManager.GetTranslation("level" + Number);
            return name;
        }
    }
    
    private string name;

    public Stage GetStage(int number)
    {
        // Returns null when no stage has that number.
        return Stages.FirstOrDefault(t => t.Number == number);
    }
}

[Serializable]
public class Stage
{
    public int Number;
    public float PathmanSpeed;
    public float[] GhostsSpeed;

    public string StrMap;

    /// <summary>
    /// Rows are separated by ';' and whitespace is ignored. '=' gives 9, a digit gives its value,
    /// any other character or padding in a shorter row gives -1. Indexing is [x, y] with the first
    /// row at the highest y: "1=;0" yields [0,1]=1, [1,1]=9, [0,0]=0 and [1,0]=-1.
    /// </summary>
    public int[,] Map
    {
        get
        {
            // With no StrMap, the map field is returned instead.
            if (map == null && StrMap != null)
            {
                // StrMap itself is overwritten with the whitespace-free text.
                StrMap = StrMap.Replace(" ", string.Empty);
                StrMap = StrMap.Replace("\t", string.Empty);
                StrMap = StrMap.Replace("\n", string.Empty);
                StrMap = StrMap.Replace("\r", string.Empty);

                // A trailing ';' adds an empty last row, which ends up all -1.
                var rows = StrMap.Split(';').ToList();

                var xCount = rows.Max(t => t.Length);
                var yCount = rows.Count;

                // Width is the longest row, so shorter rows are padded on the right.
                var newMap = new int[xCount, yCount];
                for (var i = 0; i < yCount; i++)
                for (var j = 0; j < xCount; j++)
                    if (j < rows[i].Length && rows[i][j] == '=')
                        newMap[j, yCount - 1 - i] = 9;
                    else
                        newMap[j, yCount - 1 - i] = -1;
                // Second pass: digits overwrite the 9 or -1 written by the first pass.
                for (var i = 0; i < yCount; i++)
                for (var j = 0; j < rows[i].Length; j++)
                    if (int.TryParse(rows[i][j].ToString(), out var cellValue))
                        newMap[j, yCount - 1 - i] = cellValue;

                return newMap;
            }

            return map;
        }
    }

    private int[,] map;
}
