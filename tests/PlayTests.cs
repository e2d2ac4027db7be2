/*
 * End-to-end play tests. tinyBalance writes a version 9.0 balance whose level 1 uses a small map
 * string, and play starts the game and opens that level. Each test then taps, swipes and waits
 * while reading field rows and dialog lines from Screen. Every wait runs whole 1/30 s frames, so
 * the timings in the checks are game time. The Asleep and Deadly pairs keep ghosts asleep past the
 * test or wake them at once with a single life to lose.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	// Saves a tiny balance (version 9.0) whose level 1 plays on that map; settings are pairs, "Lives" goes to level 1.
	static void tinyBalance(GameMode mode, string map, params string[] settings) => SaveBalance(mode, data =>
	{
		// Overwrites only level 1's map. Every other pair becomes a top-level string, except
		// Lives, which is parsed to an int on level 1. An odd count of settings throws at the last
		// pair.
		data["Levels"][0]["StrMap"] = map;
		for (int i = 0; i < settings.Length; i += 2)
			if (settings[i] == "Lives")
				data["Levels"][0]["Lives"] = int.Parse(settings[i + 1]);
			else
				data[settings[i]] = settings[i + 1];
	});

	void play(GameMode mode, Action before = null)
	{
		Start(mode);
		// before runs after World.Start has loaded the first scene but before any frame, so values
		// set there are in place when play begins.
		before?.Invoke();
		// Three seconds reach the menu; the closing 0.1 s, three frames, lets the level scene
		// load.
		Do("wait 3", "click Level 1", "click Play", "wait 0.1");
	}

	// The printed field's row y.
	static string row(int y) => Screen.Split('\n').First(l => l.StartsWith($"{y,3} ")).Substring(4);

	/// <summary>
	/// Polls every 0.1 s, three frames, until the text appears or the limit passes, then asserts so
	/// that a failure shows the last screen.
	/// </summary>
	static void waitFor(string text, float seconds = 15)
	{
		for (float t = 0; t < seconds && !Screen.Contains(text); t += 0.1f)
			World.Wait(0.1f);
		Assert.Contains(text, Screen);
	}

	/// <summary>
	/// Sets the ghost sleep range to 60 to 60 seconds, far longer than any of these runs.
	/// </summary>
	static readonly string[] Asleep = { "GhostSleepTimeFrom", "60", "GhostSleepTimeTo", "60" };
	const string ArrowMap = "00000000;04131110;00011150;00000000";
	const string ShortMap = "0000;0411;0000";
	const string DeadlyMap = "00000;04150;00000;01;00";
	/// <summary>
	/// No sleep and a single life, so the player is caught soon and the last-chance dialog follows.
	/// </summary>
	static readonly string[] Deadly = { "GhostSleepTimeFrom", "0", "GhostSleepTimeTo", "0", "Lives", "1" };

	[Fact]
	public void ModeA_CountThenPathmanRunsWhereTheTappedArrowPointsAndScores()
	{
		tinyBalance(GameMode.A, ArrowMap, Asleep);
		play(GameMode.A);
		Assert.Contains("Counter: 3", Screen);
		Assert.Contains("PopUpZ: Z", Screen);
		Assert.Equal("#P.>...#", row(2));
		Assert.Equal("###...1#", row(1));
		// Coordinates are x then y: in '#P.>...#' the arrow is at index 3 of row 2, and the tap
		// turns it from '>' to 'v'.
		Do("wait 1", "tap 3 2");
		Assert.Equal("#P.v...#", row(2));
		Do("wait 2");
		Assert.Equal("#  v...#", row(2));
		Assert.StartsWith("### ", row(1));
		Assert.Contains($"Score: {PlayerData.GetLevelHighscore(1)}\n", Screen);
		Assert.True(PlayerData.GetLevelHighscore(1) >= 20 && PlayerData.GetNewScore(1));
	}

	[Fact]
	public void ModeA_BigPointFrightensGhostsAndEatenOnesScore50Then100()
	{
		tinyBalance(GameMode.A, "00000000;04215610;00000000;01;00", Asleep);
		play(GameMode.A);
		Do("wait 2.4");
		Assert.Contains("ff", row(3));
		Do("wait 2");
		Assert.Contains("Score: 220", Screen);
	}

	[Fact]
	public void ModeA_AllPointsEatenLoadsNextStageThenLevelDoneOpensRewardWheelThenWinDialog()
	{
		tinyBalance(GameMode.A, ShortMap);
		play(GameMode.A);
		// Eating every point of ShortMap moves to stage 2, and the level end then opens the reward
		// wheel, whose spin can take up to 30 s.
		waitFor("Level: Meadow  2");
		Assert.Equal("#P..", row(1));
		waitFor("open dialogs: RewardDialog");
		Assert.True(PlayerData.GetLevelDone(1) && Logged("[analytics] event DoneStage 1 1 0") && Logged("[analytics] event DoneLevel 1 2 0"));
		int crystals = PlayerData.Crystals;
		Do("click Push");
		waitFor("[Collect]", 30);
		Do("click Collect");
		waitFor("open dialogs: WinDialog");
		Assert.True(PlayerData.Crystals > crystals);
	}

	[Fact]
	public void ModeB_BonusAppearsOnAnEatenCellAfterThePeriodAndVanishesAfterItsLifetime()
	{
		tinyBalance(GameMode.B, "000000000000000000000;041111111111111113330;000000000000000000000;01;00", "BonusPeriod", "8", "BonusLifetime", "2",
			"CrystalBonusProbability", "0", "LifeBonusProbability", "0");
		play(GameMode.B);
		// Both special bonus chances are 0, so any bonus is the plain '$'. Counting from play's
		// last wait: no bonus by 7.5 s (2.2 + 5.3), one by 8.1 s, gone by 10.1 s, against a period
		// of 8 and a lifetime of 2.
		Do("wait 2.2", "swipe right", "wait 5.3");
		Assert.Equal("#                  P#", row(3));
		Do("wait 0.6");
		Assert.Matches(@"^# +\$ +P#$", row(3));
		Do("wait 2");
		Assert.Equal("#                  P#", row(3));
	}

	[Fact]
	public void ModeB_SwipesSteerPathmanStopsAtWallsAndTurnsBackAtOnce()
	{
		tinyBalance(GameMode.B, "000000000;000010000;000010000;014111110;000000000");
		play(GameMode.B);
		Do("wait 3");
		Assert.Equal("#.P.....#", row(1));
		// Right then left at once reverses pathman, so after 1.5 s it is one cell left and that
		// point is eaten. The later up swipe takes it into the opening at index 4 of row 3.
		Do("swipe right", "swipe left", "wait 1.5");
		Assert.Equal("#P .....#", row(1));
		Do("swipe right", "swipe up", "wait 3");
		Assert.Equal("####P####", row(3));
		Assert.Equal("#    ...#", row(1));
	}

	[Fact]
	public void Pause_ShowsLevelStageScoreResumesAfterCountRestartAndMenuAskFirst()
	{
		tinyBalance(GameMode.A, ArrowMap, Asleep);
		play(GameMode.A);
		Do("wait 2.5", "click Pause");
		var paused = Screen;
		var field = row(2);
		var direction = UnityEngine.Object.FindObjectOfType<Arrow>().Direction;
		// While the game is paused, a tap must not turn the arrow.
		Do("tap 3 2");
		Assert.Equal(direction, UnityEngine.Object.FindObjectOfType<Arrow>().Direction);
		Assert.Contains("open dialogs: PauseDialog", paused);
		Assert.Contains("LevelName: Meadow", paused);
		Assert.Contains("Stage: 1/2", paused);
		Assert.Contains("Highscore: 10", paused);
		Assert.Contains("Score: 10", paused);
		// Resume runs the count again: at 2 s the count is 1 and the field has not moved; half a
		// second later it has.
		Do("wait 1", "click Play", "wait 2");
		Assert.Contains("Counter: 1", Screen);
		Assert.Equal(field, row(2));
		Do("wait 0.5");
		Assert.NotEqual(field, row(2));
		// Restart and Menu both ask for confirmation, and Menu keeps the level scene until
		// Confirm.
		Do("click Pause", "click Restart");
		Assert.Contains("open dialogs: PauseDialog, ConfirmDialog", Screen);
		Do("click Confirm", "wait 0.1");
		Assert.Contains("Counter: 3", Screen);
		Assert.Contains("Score: 0", Screen);
		Do("wait 2.5", "click Pause", "click Menu");
		Assert.Equal("ModeAScene", World.ActiveScene);
		Do("click Confirm", "wait 0.1");
		Assert.Equal("MenuScene", World.ActiveScene);
	}

	[Fact]
	public void LastChance_WatchingAVideoGivesALifeOnceAndPlayGoesOn()
	{
		tinyBalance(GameMode.A, DeadlyMap, Deadly);
		play(GameMode.A);
		waitFor("open dialogs: LastChanceDialog");
		Assert.Contains("Lives: 0", Screen);
		// Watching gives one life and restarts the count; the next loss goes on to game over.
		Do("click Watch");
		Assert.True(Logged("[ads] rewarded video shown") && Logged("[analytics] event LoseLive 1 1 0") && Logged("[analytics] event LastChance 1 yes 0"));
		Assert.Contains("Lives: 1", Screen);
		Assert.Contains("Counter: 3", Screen);
		waitFor("Lives: 0");
		waitFor("open dialogs: GameOverDialog");
		Assert.Equal("ModeAScene", World.ActiveScene);
	}

	[Fact]
	public void WinDialog_ShowsHighscoreAndScoreRecordsRestartAndMenu()
	{
		tinyBalance(GameMode.A, ShortMap);
		play(GameMode.A, () => { PlayerData.SetLevelDone(1); PlayerData.SetLevelHighscore(1, 1000); });
		waitFor("open dialogs: WinDialog");
		Assert.Contains("Highscore: 1000", Screen);
		Assert.Contains("Score: 40", Screen);
		Do("click Records");
		Assert.Contains("open dialogs: WinDialog, EnterNameDialog", Screen);
		// Restart clears the dialogs and restarts the count, and ShortMap then ends in a win
		// again.
		Do("click Close", "click Restart", "wait 0.1");
		Assert.Contains("Counter: 3", Screen);
		Assert.Contains("open dialogs: \n", Screen);
		waitFor("open dialogs: WinDialog");
		Do("click Menu", "wait 0.1");
		Assert.Equal("MenuScene", World.ActiveScene);
	}

	[Fact]
	public void GameOverDialog_AfterClosingLastChanceShowsLevelPlayAgainStaysRecordsAndMenu()
	{
		tinyBalance(GameMode.A, DeadlyMap, Deadly);
		play(GameMode.A, () => PlayerData.SetLevelHighscore(1, 500));
		waitFor("open dialogs: LastChanceDialog");
		Do("click Close");
		waitFor("open dialogs: GameOverDialog");
		var over = Screen;
		Assert.Contains("LevelName: Meadow", over);
		Assert.Contains("Stages: 2", over);
		Assert.Contains("Highscore: 500", over);
		Assert.Contains("RewardWheel: reward wheel", over);
		Do("click Records");
		Assert.Contains("open dialogs: GameOverDialog, EnterNameDialog", Screen);
		// Play starts the level again with one life, and the last-chance dialog is offered again.
		Do("click Close", "click Play", "wait 0.1");
		Assert.Equal("ModeAScene", World.ActiveScene);
		Assert.Contains("open dialogs: \n", Screen);
		Assert.Contains("Lives: 1", Screen);
		Assert.Contains("Counter: 3", Screen);
		waitFor("open dialogs: LastChanceDialog");
		Do("click Close");
		waitFor("open dialogs: GameOverDialog");
		Do("click Menu", "wait 0.1");
		Assert.Equal("MenuScene", World.ActiveScene);
	}

	[Fact]
	public void Debug_GameDebugScreenRemovesItselfAndExamplePanelRowsChangeWhenClicked()
	{
		play(GameMode.A);
		Assert.DoesNotContain(World.Objects, g => g.name == "DebugScreen");
		World.Start("ExamplesScene");
		Do("wait 0.1");
		Assert.DoesNotContain("Panel1", Screen);
		Do("click Open");
		Assert.Contains("Panel2: Panel2", Screen);
		Do("click Edit int:+", "click Edit int:+", "click Choose value>", "type Edit string: input hi");
		Assert.Contains("Edit int: 2", Screen);
		Assert.Contains("Choose value 2", Screen);
		Assert.Contains("Edit string: hi", Screen);
		// Closing and reopening the panel resets its values, so the int shows 0 again.
		Do("click Close", "click Open");
		Assert.Contains("Edit int: 0", Screen);
	}

	[Fact]
	public void Examples_FsmSwitchesIdleAndRunLoaderKeepsLocalBalanceOn404DialogsAndAudioRun()
	{
		// The local copy differs only where '"10"' appears, so Test1 reading 77 shows the saved
		// file was used after the server answered 404.
		var local = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "balance.json")).Replace("\"10\"", "\"77\"");
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "balance.json"), local);
		// The server logs each request with Console.WriteLine, so Console.Out is swapped for a
		// StringWriter to capture the 404 line. It is restored in finally even if the start
		// throws.
		var console = new StringWriter();
		var stdout = Console.Out;
		Console.SetOut(console);
		try { Start(GameMode.A, scene: "ExamplesScene"); Do("wait 1"); }
		finally { Console.SetOut(stdout); }
		Assert.Contains("/test/balance_android.json -> 404", console.ToString());
		Assert.Equal(77, CORE.Examples.Balance.Test1);
		var fsm = UnityEngine.Object.FindObjectOfType<CORE.Examples.FSMExample>();
		Assert.Equal(CORE.Examples.StateEnum.IDLE, fsm.FSM.CurrentState);
		Do("wait 1.5");
		Assert.Equal(CORE.Examples.StateEnum.RUN, fsm.FSM.CurrentState);
		var forward = fsm.transform.position;
		Do("wait 1.4");
		var left = fsm.transform.position;
		Do("wait 1");
		var right = fsm.transform.position;
		Do("wait 1.2");
		Assert.Equal(CORE.Examples.StateEnum.IDLE, fsm.FSM.CurrentState);
		// The run phase goes forward (z grows, x stays 0), then left, then right, before returning
		// to idle.
		Assert.True(forward.z > 0.2f && forward.x == 0 && left.z > forward.z && left.x < -0.5f && right.x > left.x + 0.5f);
		Do("click OpenTutorial", "wait 0.6");
		Assert.Contains("open dialogs: TutorialDialog", Screen);
		Do("click Close", "wait 0.6", "click OpenTutorial", "wait 0.6");
		Assert.Contains("open dialogs: TutorialDialog", Screen);
		Do("click Close", "wait 0.6", "click OpenRateUs");
		Assert.Contains("open dialogs: RateUsDialog", Screen);
		CORE.Examples.ActionController.LevelDone(1);
		Assert.True(Logged("[audio] play Click1") && Logged("[audio] play Win1"));
	}

	[Fact]
	public void SceneFade_GoFadeLoadsItsSceneAfterTheFade()
	{
		Start(GameMode.A, scene: "ExamplesScene");
		Do("click GoFade", "wait 0.8");
		// The fade takes between 0.8 and 1.2 s: the old scene is still active at 0.8 and FadeScene
		// at 1.2.
		Assert.Equal("ExamplesScene", World.ActiveScene);
		Do("wait 0.4");
		Assert.Equal("FadeScene", World.ActiveScene);
		Assert.Contains("Title: Faded in", Screen);
	}
}
