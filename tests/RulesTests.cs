// The rules, branches and error paths the game's features rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CORE;
using CORE.Helper;
using CORE.UI;
using CORE.UI.DebugPanel;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using V = UnityEngine.Vector3Int;

/// <summary>
/// Tests the game's rules in a running test world. Each test writes balance JSON or a map string,
/// starts a mode and scene, then calls game code directly or drives it with scripted waits, clicks,
/// swipes and typing. Map strings list rows top first, so in MapA the first row is y=6 and the last
/// is y=0. StartWithMap saves a one-level balance before starting, and every map test calls it
/// before it touches GameController or scene objects. Assertions read logged lines, rendered screen
/// text and live objects.
/// </summary>
public class RulesTests : GameTest
{
	// Mode A: tunnel row y=3 (ends x=0, x=8), arrow at (4,3), pathman at (7,5), a ghost shut in at (1,1).
	const string MapA = "000000000;011111140;010010010;=1113111=;000010000;051100000;000000000";
	// Mode B: pathman at (2,1), tunnel row y=1 (ends x=0, x=6), a way up only at (3,2).
	const string MapB = "0000000;0001000;0111110;=14111=;0000000";

	/// <summary>
	/// Returns the mode A resource balance with only its Version changed, so TryUpdateBalance gets
	/// a full, valid file that differs only in version.
	/// </summary>
	static string WithVersion(string version)
	{
		var json = JsonMapper.ToObject(Resource(GameMode.A));
		json["Version"] = version;
		return json.ToJson();
	}

	/// <summary>
	/// Replaces the Levels array with the parsed string, then applies the optional extra edit; a
	/// null edit leaves every other field as saved.
	/// </summary>
	static void SaveBalance(GameMode mode, string levels, Action<JsonData> edit = null) => SaveBalance(mode, json =>
	{
		json["Levels"] = JsonMapper.ToObject(levels);
		edit?.Invoke(json);
	});

	void StartWithMap(GameMode mode, string map, string scene)
	{
		// One free level with 3 lives and a stage holding only its number, so the stage takes
		// StrMap from the level.
		SaveBalance(mode, "[{\"Number\":1,\"Price\":0,\"Lives\":3,\"StrMap\":\"" + map + "\",\"Stages\":[{\"Number\":1}]}]", json =>
		{
			// Sleep is fixed at 1 s (from equals to) and fright at 2 s, which the timer test
			// counts on.
			json["GhostSleepTimeFrom"] = "1";
			json["GhostSleepTimeTo"] = "1";
			json["GhostFrightTime"] = "2";
		});
		Start(mode);
		// Four seconds reaches the menu, as the defaults test checks; the two frames give the
		// loaded scene time before its objects are looked up.
		Do("wait 4");
		SceneController.LoadScene(scene);
		World.Frame();
		World.Frame();
	}

	/// <summary>
	/// Grid cell with z fixed at 0, to match V.right and the other unit directions.
	/// </summary>
	static V At(int x, int y) => new V(x, y, 0);

	[Fact]
	public void Balance_ReadsSavedFileElseResources_BrokenSavedFileFallsBackToResources()
	{
		PlayerData.Mode = GameMode.A;
		var resource = JsonMapper.ToObject(Resource(GameMode.A));
		// With no saved file, both levels and version come from the resources.
		Balance.InitData();
		Assert.Equal(resource["Levels"].Count, Balance.Levels.Length);
		Assert.Equal(Balance.GetVersionFromJson(Resource(GameMode.A)), Balance.GetCurrVersion());

		// Levels saved as 2 then 1 come back sorted as 1, 2, and the string "7" is read as 7f.
		SaveBalance(GameMode.A, "[{\"Number\":2,\"Stages\":[]},{\"Number\":1,\"Stages\":[]}]", json => json["PathmanSpeed"] = "7");
		Balance.InitData();
		Assert.Equal(new[] { 1, 2 }, Balance.Levels.Select(l => l.Number));
		Assert.Equal(7f, Balance.PathmanSpeed);
		Assert.Equal(9.0, Balance.GetCurrVersion());

		// The broken file still holds a Version, yet the whole balance falls back to the
		// resources, version included.
		File.WriteAllText(Balance.PathToBalance, "{ \"Version\": \"9.0\", broken");
		Balance.InitData();
		Assert.Equal(resource["Levels"].Count, Balance.Levels.Length);
		Assert.Equal(float.Parse((string)resource["PathmanSpeed"]), Balance.PathmanSpeed);
		Assert.Equal(Balance.GetVersionFromJson(Resource(GameMode.A)), Balance.GetCurrVersion());

		PlayerData.Mode = GameMode.B;
		// The balance path follows PlayerData.Mode, so switching to B reads a different file.
		Assert.EndsWith("/pathman_classic.json", Balance.PathToBalance);
		Balance.InitData();
		Assert.Equal(JsonMapper.ToObject(Resource(GameMode.B))["Levels"].Count, Balance.Levels.Length);
	}

	[Fact]
	public void Balance_GetLevel_FillsStageValuesFromStageThenLevelThenBalance()
	{
		// Level 1 stage 1 has only its number and inherits the level's 5, 1 and "L"; stage 2
		// overrides all three with 6, 2 and "S". Level 2 sets nothing, so its stage takes
		// PathmanSpeed 3 and GhostsSpeed from the balance, and no map.
		SaveBalance(GameMode.A, "[{\"Number\":1,\"PathmanSpeed\":5,\"GhostsSpeed\":[1,1,1,1],\"StrMap\":\"L\",\"Stages\":[{\"Number\":1}," +
			"{\"Number\":2,\"PathmanSpeed\":6,\"GhostsSpeed\":[2,2,2,2],\"StrMap\":\"S\"}]},{\"Number\":2,\"Stages\":[{\"Number\":1}]}]",
			json => json["PathmanSpeed"] = "3");
		Balance.InitData();

		var level = Balance.GetLevel(1);
		Assert.Equal((5f, 1f, "L"), (level.GetStage(1).PathmanSpeed, level.GetStage(1).GhostsSpeed[0], level.GetStage(1).StrMap));
		Assert.Equal((6f, 2f, "S"), (level.GetStage(2).PathmanSpeed, level.GetStage(2).GhostsSpeed[0], level.GetStage(2).StrMap));
		var bare = Balance.GetLevel(2).GetStage(1);
		Assert.Equal(3f, bare.PathmanSpeed);
		Assert.Equal(Balance.GhostsSpeed, bare.GhostsSpeed);
		Assert.Null(bare.StrMap);
		// A level number that is not in the list gives null rather than throwing.
		Assert.Null(Balance.GetLevel(3));
	}

	[Fact]
	public void Stage_Map_ReadsRowsTopFirst_TunnelsAs9_OtherCharactersOutside_IgnoresSpaces()
	{
		// Splitting on ';' and dropping whitespace gives rows "12" and "=x3". The top row becomes
		// y=1, the width is the longest row (3), the short row reads -1 at x=2, '=' reads as 9 and
		// 'x' as -1.
		var map = new Stage { StrMap = "1 2\t;\n=x3\r" }.Map;
		Assert.Equal(3, map.GetLength(0));
		Assert.Equal(2, map.GetLength(1));
		Assert.Equal(new[] { 1, 2, -1 }, new[] { map[0, 1], map[1, 1], map[2, 1] });
		Assert.Equal(new[] { 9, -1, 3 }, new[] { map[0, 0], map[1, 0], map[2, 0] });
	}

	[Fact]
	public void Balance_TryUpdateBalance_WritesNewerOrEqualVersion_KeepsOlder_IgnoresGarbage()
	{
		PlayerData.Mode = GameMode.A;
		// With no saved file the resource version is the bar: 0.5 is refused and 1.0 is written.
		Balance.TryUpdateBalance(WithVersion("0.5"));
		Assert.False(File.Exists(Balance.PathToBalance));
		Balance.TryUpdateBalance(WithVersion("1.0"));
		Assert.True(File.Exists(Balance.PathToBalance));
		Balance.TryUpdateBalance(WithVersion("2.0"));
		Assert.Equal(2.0, Balance.GetCurrVersion());
		// An older 1.5, text that is not JSON and a Version that is not a number all leave the
		// saved 2.0 in place.
		Balance.TryUpdateBalance(WithVersion("1.5"));
		Balance.TryUpdateBalance("not json");
		Balance.TryUpdateBalance("{\"Version\":\"new\"}");
		Assert.Equal(2.0, Balance.GetCurrVersion());

		// A saved file that cannot be read no longer sets the bar, so 1.0 replaces it.
		File.WriteAllText(Balance.PathToBalance, "broken");
		Balance.TryUpdateBalance(WithVersion("1.0"));
		Assert.Equal(1.0, Balance.GetVersionFromJson(File.ReadAllText(Balance.PathToBalance)));
	}

	[Fact]
	public void PlayerData_Defaults_FiveCrystalsLoggedOnce_Level1Open()
	{
		Start(GameMode.A);
		Do("wait 4");
		Assert.Equal("MenuScene", World.ActiveScene);
		// A fresh player gets 5 crystals, and that start value is logged only once.
		Assert.Equal(5, PlayerData.Crystals);
		Assert.Single(World.Lines, l => l.Contains("CrystalsEarn StartValue 5"));
		Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }.Select(PlayerData.GetLevelIsOpen));
	}

	[Fact]
	public void ModeA_Pathman_TunnelsJump_ArrowDecides_StraightOn_NoTurningBackAtATurn()
	{
		StartWithMap(GameMode.A, MapA, "ModeAScene");
		var game = GameController.Instance;
		V next(int x, int y, V direction) => game.GetNextPathmanLocation(At(x, y), direction);

		// The tunnel ends x=0 and x=8 on row 3 wrap to each other in the direction of travel.
		Assert.Equal(At(0, 3), next(8, 3, V.right));
		Assert.Equal(At(8, 3), next(0, 3, V.left));
		Assert.Equal(V.up, Object.FindObjectOfType<Arrow>().Direction);
		// On the arrow cell (4,3) the arrow's up beats straight on, so moving right goes to (4,4);
		// at (2,3) there is no arrow and the move stays straight.
		Assert.Equal(At(4, 4), next(4, 3, V.right));
		Assert.Equal(At(3, 3), next(2, 3, V.right));
		// Left of (1,5) is wall, so the pathman turns down to (1,4), the only open side.
		Assert.Equal(At(1, 4), next(1, 5, V.left));
		// Below (4,2) is wall, so at this dead end the pathman does turn back.
		Assert.Equal(At(4, 3), next(4, 2, V.down));
		// At (4,5) going up, (4,6) is wall and the choice between (3,5) and (5,5) is random; 40
		// draws must show both and never the way back (4,4).
		var atT = Enumerable.Range(0, 40).Select(_ => next(4, 5, V.up)).Distinct().OrderBy(l => l.x);
		Assert.Equal(new[] { At(3, 5), At(5, 5) }, atT);
	}

	[Fact]
	public void Ghost_NextLocation_TunnelsJump_IgnoresArrows_TurnsBackOnlyAtADeadEnd()
	{
		StartWithMap(GameMode.A, MapA, "ModeAScene");
		var game = GameController.Instance;
		List<V> next(int x, int y, V direction) =>
			Enumerable.Range(0, 40).Select(_ => game.GetNextGhostLocation(At(x, y), direction)).Distinct().OrderBy(l => l.x).ThenBy(l => l.y).ToList();

		Assert.Equal(new[] { At(8, 3) }, next(0, 3, V.left));
		Assert.Equal(new[] { At(3, 3) }, next(2, 3, V.right));
		Assert.Equal(new[] { At(1, 4) }, next(1, 5, V.left));
		// The ghost ignores the arrow at (4,3): over 40 draws it goes down, up or on, never back
		// to (3,3).
		Assert.Equal(new[] { At(4, 2), At(4, 4), At(5, 3) }, next(4, 3, V.right));
		// At the dead end (4,2) the way back is the only move.
		Assert.Equal(new[] { At(4, 3) }, next(4, 2, V.down));
	}

	[Fact]
	public void ModeB_Steering_WishedDirectionWhereAllowed_ElseStraight_ElseStays()
	{
		StartWithMap(GameMode.B, MapB, "ModeBScene");
		var game = GameController.Instance;
		V next(int x, int y, V direction) => game.GetNextPathmanLocation(At(x, y), direction);

		// Before any swipe the move from (3,2) stays straight to (4,2).
		Assert.Equal(At(4, 2), next(3, 2, V.right));
		Do("wait 4", "swipe up");
		// After the up swipe (3,3) is open and wins; at (2,2) up is wall, so it goes straight; at
		// (5,2) up and right are both wall, so it stays put.
		Assert.Equal(At(3, 3), next(3, 2, V.right));
		Assert.Equal(At(3, 2), next(2, 2, V.right));
		Assert.Equal(At(5, 2), next(5, 2, V.right));
		Assert.Equal(At(0, 1), next(6, 1, V.right));
	}

	[Fact]
	public void AStar_FindsShortestPathWithEnds_NoPathGivesEmpty_AndAChasingGhostWithoutAWayScatters_ChaseSpeedDoesNotCompound()
	{
		// mask is indexed [x, y]; column x=2 is wall at y 0, 2 and 3, which leaves gaps at y 1 and
		// 4.
		var mask = new int[5, 5];
		foreach (var y in new[] { 0, 2, 3 })
			mask[2, y] = 1;
		var path = AStarPathfinder.Find(mask, At(0, 0), At(4, 0), false);
		// The shortest trip goes up one row, through the gap at (2,1) and back down: 6 steps, so 7
		// cells with both ends.
		Assert.Equal(7, path.Count);
		Assert.Equal((At(0, 0), At(4, 0)), (path[0], path[6]));
		Assert.All(path.Zip(path.Skip(1)), s => Assert.Equal(1, Math.Abs(s.First.x - s.Second.x) + Math.Abs(s.First.y - s.Second.y)));
		Assert.All(path, c => Assert.Equal(0, mask[c.x, c.y]));
		// Passing true gives 5 cells for the same trip.
		Assert.Equal(5, AStarPathfinder.Find(mask, At(0, 0), At(4, 0), true).Count);
		Assert.Equal(new[] { At(1, 1) }, AStarPathfinder.Find(mask, At(1, 1), At(1, 1), false));
		mask[2, 1] = mask[2, 4] = 1;
		// With both gaps closed there is no path, and a goal on a wall cell (2,0) also gives an
		// empty list.
		Assert.Empty(AStarPathfinder.Find(mask, At(0, 0), At(4, 0), false));
		Assert.Empty(AStarPathfinder.Find(mask, At(0, 0), At(2, 0), false));

		StartWithMap(GameMode.A, MapA, "ModeAScene");
		// From (1,5) along row 5 to the pathman at (7,5) is 7 cells; the shut-in cell (1,1) has no
		// way.
		Assert.Equal(7, GameController.Instance.GetToPathmanWay(At(1, 5)).Count);
		Assert.Empty(GameController.Instance.GetToPathmanWay(At(1, 1)));
		var ghost = Object.FindObjectOfType<Ghost>();
		// From the shut-in cell Chase finds no way, so the ghost falls back to Scatter.
		ghost.ChangeState(GhostState.Chase);
		Assert.Equal(GhostState.Scatter, ghost.State);
		// Chasing a second time runs at speed times factor again, not at the first chase's speed times factor.
		ghost.Init(new GhostInfo(At(1, 5), 3, 3.6f, 60, 60, 60, 1.1f, 2, 0.5f, 1));
		// Moving's private speed is read by reflection. The re-init at (1,5) gives the ghost a way
		// to the pathman, so Chase holds.
		var speed = typeof(Moving).GetField("speed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		ghost.ChangeState(GhostState.Chase);
		ghost.ChangeState(GhostState.Scatter);
		ghost.ChangeState(GhostState.Chase);
		Assert.Equal(GhostState.Chase, ghost.State);
		// 3.3 is the speed 3 times 1.1; compounding over two chases would give 3.63.
		Assert.Equal(3.3f, (float)speed.GetValue(ghost.GetComponent<Moving>()), 3);
	}

	[Fact]
	public void StateMachine_ExitStopsTheStatesTimers_ReenteringRestartsIt()
	{
		StartWithMap(GameMode.A, MapA, "ModeAScene");
		var ghost = Object.FindObjectOfType<Ghost>();
		// Asleep for 1 s, then a second timer scatters it 1 s later; frightened for 2 s, then 1.2 s of blinking.
		Do("wait 1.5");
		// At 1.5 s the state is still Sleep, and the scatter timer set for 2 s is still pending.
		Assert.Equal(GhostState.Sleep, ghost.State);
		ghost.ChangeState(GhostState.Frightened);
		Do("wait 1");
		// At 2.5 s the ghost is still frightened, so leaving Sleep stopped its scatter timer.
		Assert.Equal(GhostState.Frightened, ghost.State);
		Do("wait 0.5");
		// Entering again at 3 s restarts the 3.2 s fright, which now ends at 6.2 s instead of 4.7
		// s.
		ghost.ChangeState(GhostState.Frightened);
		Do("wait 2.5");
		// At 5.5 s only the old timer would have run out.
		Assert.Equal(GhostState.Frightened, ghost.State);
		Do("wait 1");
		// By 6.5 s the restarted timer has fired and the ghost scatters.
		Assert.Equal(GhostState.Scatter, ghost.State);
	}

	[Fact]
	public void ObjectPool_ReusesReturnedObjects_PushAllPutsEveryOneToSleep()
	{
		StartWithMap(GameMode.A, MapA, "ModeAScene");
		var spawner = PointSpawner.Instance;
		int count() => World.Objects.Count(g => g.GetComponent<Point>() != null);
		var point = spawner.Get(new PointInfo(false, At(2, 5)));
		point.PoolObject.ReturnToPool();
		// Returning the same object a second time must do no harm.
		point.PoolObject.ReturnToPool();
		Assert.False(point.gameObject.activeSelf);
		var made = count();
		var again = spawner.Get(new PointInfo(true, At(3, 5)));
		// The next Get hands back the returned object, set again with the new size and location.
		Assert.Same(point, again);
		Assert.True(again.gameObject.activeSelf && again.IsBig && again.Location == At(3, 5));

		spawner.ReturnAll();
		// FindObjectOfType skips inactive objects, so null means ReturnAll deactivated every
		// point.
		Assert.Null(Object.FindObjectOfType<Point>());
		spawner.Get(new PointInfo(false, At(2, 5)));
		// The Get after ReturnAll reuses a pooled point, so no new object is made.
		Assert.Equal(made, count());
	}

	[Fact]
	public void Dialogs_OpenByName_CloseAll_DestroyedOnesUnregistered()
	{
		Start(GameMode.A);
		Do("wait 4");
		// The second screen line lists open dialogs after "open dialogs:".
		string open() => Screen.Split('\n')[1].Trim();
		Dialog.OpenDialog("RateUs");
		Dialog.OpenDialog("Shop");
		Dialog.OpenDialog("NoSuchDialog");
		Do("wait 1");
		Assert.Contains("RateUsDialog", open());
		Assert.Contains("ShopDialog", open());
		Dialog.CloseAllDialogs();
		Do("wait 1");
		Assert.Equal("open dialogs:", open());

		SceneController.LoadScene("ModeAScene");
		World.Frame();
		// The Shop opened in the menu goes with that scene, so opening it by name here must log no
		// new opening and throw nothing.
		var shopOpens = World.Lines.Count(l => l.Contains("Shop Open"));
		Dialog.OpenDialog("Shop");
		Do("wait 1");
		Assert.Equal(shopOpens, World.Lines.Count(l => l.Contains("Shop Open")));
		Assert.DoesNotContain(World.Lines, l => l.Contains("exception"));
	}

	[Fact]
	public void DebugPanel_RowsRefreshAfterClampedSteps_InputSetterParses_ReopenRebuilds_ButtonsRunActions()
	{
		Start(GameMode.A, scene: "ExamplesScene");
		// After one step down each, the rows read 1, 0.1 and 1, and the list setter parses "1,x,3"
		// into 1,3, skipping x.
		Do("wait 0.1", "click Open", "click Edit int:-", "click Edit float:-", "click Choose value<", "type Edit int list: input 1,x,3");
		var screen = Screen;
		foreach (var row in new[] { "Edit int: 1", "Edit float: 0.1", "Choose value 1", "Edit int list: 1,3" })
			Assert.Contains(row + "\n", screen.Replace("\r", ""));
		Do("click Open");
		// Clicking Open again rebuilds the rows, so exactly one int row appears, now reading 0.
		Assert.Single(Screen.Split('\n'), l => l.Contains("Edit int: 0"));

		var hits = 0;
		// Prefabs are built by hand: the button gets an Image, a Button and a child Text label.
		var button = World.Prefab("Button");
		button.AddComponent<Image>();
		button.AddComponent<Button>();
		new GameObject("Label").AddComponent<Text>().transform.SetParent(button.transform, false);
		var text = World.Prefab("Text");
		text.AddComponent<Text>();
		var input = World.Prefab("Input");
		input.AddComponent<InputField>();
		new GameObject("Mine").AddComponent<DebugPanel>().Init(new Panel
		{
			Name = "Mine",
			ButtonsRows = new List<ButtonsRow> { new ButtonsRow { Index = 0, Buttons = new List<PanelButton> {
				new PanelButton { Name = "Hit", Action = () => hits++ }, new PanelButton { Name = "Miss", Action = () => hits += 10 } } } }
		}, button, text, input);
		// Each click runs only its own action: two clicks on Hit give 2, and Miss's +10 never
		// runs.
		Do("click Hit", "click Hit");
		Assert.Equal(2, hits);
		Assert.Contains("[Miss] Miss", Screen);
	}

	[Fact]
	public void DailyReward_DueOncePerDay_AgainAfterAPastDate()
	{
		var answers = new List<bool>();
		// The first check on a day reports a reward due; a second check that day does not.
		TimeEventController.Instance.CheckDailyReward(answers.Add);
		TimeEventController.Instance.CheckDailyReward(answers.Add);
		// The stored date survives quitting and resetting the world, so the check after restart is
		// still false.
		World.Quit();
		World.Reset();
		TimeEventController.Instance.CheckDailyReward(answers.Add);
		// A date one minute before today's midnight counts as a past day: one more reward is due
		// and the date moves to today.
		PlayerData.DailyRewardDate = DateTime.Now.Date.AddMinutes(-1);
		TimeEventController.Instance.CheckDailyReward(answers.Add);
		TimeEventController.Instance.CheckDailyReward(answers.Add);
		Assert.Equal(new[] { true, false, false, true, false }, answers);
		Assert.Equal(DateTime.Now.Date, PlayerData.DailyRewardDate.Value);
		// Saved under one locale, read under another.
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		// Writing and reading under different cultures must not swap day and month.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		PlayerData.DailyRewardDate = new DateTime(2026, 12, 3);
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
		try { Assert.Equal(new DateTime(2026, 12, 3), PlayerData.DailyRewardDate.Value); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
		// Setting null clears the stored date.
		PlayerData.DailyRewardDate = null;
		Assert.Null(PlayerData.DailyRewardDate);
	}

	[Fact]
	public void RecordsDialog_NoConnectionKeepsLoading_ServerXmlMakesRows_MineHighlighted()
	{
		Start(GameMode.A);
		Do("wait 4");
		// With an unreachable server the dialog keeps its loading message and shows no rows.
		Environment.SetEnvironmentVariable("SERVER_URL", "http://127.0.0.1:1");
		ActionController.OpenRecordsDialog(1);
		Do("wait 2");
		Assert.Contains("LoadingMessage: Loading...", Screen);
		Assert.DoesNotContain("UserName:", Screen);

		// recordvalue is 400 - 100n, so positions 1 to 3 score 300, 200 and 100.
		string row(int n, string name, bool mine) => $"<record><position>{n}</position><username selected=\"{(mine ? "true" : "false")}\">{name}</username>" +
			$"<recordvalue>{400 - n * 100}</recordvalue><description>level 1</description></record>";
		var dialog = Object.FindObjectOfType<RecordsDialog>();
		// The callback is fed directly, without the network.
		dialog.OnGetRecordsDone(true, "<records>" + row(1, "Ann", false) + row(2, "Bob", true) + row(3, "Cy &amp; Di", false) + "</records>", 1);
		Do("wait 0.1");
		var screen = Screen;
		Assert.DoesNotContain("LoadingMessage", screen);
		Assert.Equal(3, screen.Split('\n').Count(l => l.Contains("UserName:")));
		// Only the selected user gets a color tag, the others end plain, and the escaped ampersand
		// is decoded.
		Assert.Contains("UserName: Bob <#FFF800>", screen);
		Assert.Contains("UserName: Ann\n", screen.Replace("\r", ""));
		Assert.Contains("UserName: Cy & Di", screen);
		Assert.Contains("Score: 100", screen);

		// A second answer replaces the rows instead of adding to them.
		dialog.OnGetRecordsDone(true, "<records>" + row(1, "Eve", true) + "</records>", 1);
		Do("wait 0.1");
		Assert.Single(Screen.Split('\n'), l => l.Contains("UserName:"));
	}

	[Fact]
	public void RemoteDataGetter_ServerUrlReplacesSchemeAndHost_FailuresGiveNoConnection()
	{
		(bool connected, string answer, int id)? got = null;
		// Clears the result, sends the request, then pumps up to 300 frames until the callback
		// fires; if it never does, got.Value throws.
		void get(string url, int id)
		{
			got = null;
			SingletonGameObject<RemoteDataGetter>.Instance.Get(url, id, (c, a, i) => got = (c, a, i));
			for (int n = 0; got == null && n < 300; n++)
				World.Frame();
		}
		Start(GameMode.A, scene: "FadeScene");
		// SERVER_URL swaps the scheme, host and port of the requested URL for the test server's
		// and keeps path and query, so the classic file comes back as the mode B resource.
		Environment.SetEnvironmentVariable("SERVER_URL", "http://127.0.0.1:" + Server.Port + "/");
		get("https://203.0.113.10:8443/pathman/pathman_classic.json?v=2", 7);
		Assert.Equal((true, Resource(GameMode.B), 7), got.Value);
		get("http://203.0.113.10/pathman/missing.json", 8);
		// A missing file gives false and an empty answer, and the request id comes back unchanged.
		Assert.Equal((false, "", 8), got.Value);

		// With nothing listening, a request fails the same way.
		Environment.SetEnvironmentVariable("SERVER_URL", "http://127.0.0.1:1");
		get("http://203.0.113.10/pathman/pathman.json", 9);
		Assert.Equal((false, "", 9), got.Value);
		var updated = false;
		// UpdateBalance with no server never calls back and writes no file.
		Balance.UpdateBalance(() => updated = true);
		Do("wait 2");
		Assert.False(updated);
		Assert.False(File.Exists(Balance.PathToBalance));
	}
}
