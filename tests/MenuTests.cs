// Tests of the start, the tutorial, the menu and its dialogs, and the services (sound, analytics, purchases, ads, remote balance).
using System;
using System.IO;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Every test starts from a fresh data folder and a reset world. It sets PlayerData before the
/// first scene, then drives the host with Do commands and checks the rendered Screen and the
/// World.Lines log.
/// </summary>
public class MenuTests : GameTest
{
	// The menu of a returning player whose daily reward is already taken.
	void menu(GameMode mode = GameMode.A)
	{
		PlayerData.DailyRewardDate = DateTime.Now.Date;
		Start(mode);
		// One second is 30 frames, enough for LoadingScene to hand over to MenuScene.
		Do("wait 1");
	}

	/// <summary>
	/// Loads the menu again without a new start, so PlayerData changed in between, such as
	/// DoneLevelsCount, is what that load sees.
	/// </summary>
	static void reload()
	{
		SceneController.LoadScene("MenuScene");
		Program.Run("wait 1");
	}

	/// <summary>
	/// Counts exact matches only, unlike Logged, which accepts any line containing the text; used
	/// where the number of ads shown matters.
	/// </summary>
	static int count(string line) => World.Lines.Count(l => l == line);

	[Fact]
	public void Start_PicksModeKeepsPrefabsAndOpensTutorialOnlyOnFirstRun()
	{
		// Called directly instead of GameTest.Start, so no returning-player values are set, and
		// the fresh data folder makes this a first run where the game picks the mode.
		World.Start("LoadingScene");
		Do("wait 1");
		var mode = PlayerData.Mode.Value;
		Assert.True(PlayerData.ABTest && !PlayerData.FirstStart);
		Assert.True(Logged($"[analytics] event ABTest1 {mode} 1 0") && Logged("[analytics] event FirstStart Game"));
		Assert.True(Logged("[ads] initialized") && Logged("[store] initialized"));
		Assert.Equal($"Mode{mode}TutorialScene", World.ActiveScene);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<AudioController>());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<GoogleAnalytics>());
		Do("quit");
		// Reset reloads PlayerPrefs from the same folder, so this second start is a new launch
		// that must keep the saved mode and go to the menu.
		World.Reset();
		World.Start("LoadingScene");
		Do("wait 1");
		Assert.Equal("MenuScene", World.ActiveScene);
		Assert.Equal(mode, PlayerData.Mode);
		Assert.True(Logged("[analytics] event Start Game"));
	}

	[Theory]
	[InlineData(GameMode.A)]
	[InlineData(GameMode.B)]
	public void Tutorial_ShowsHintsOneByOneThenPlays(GameMode mode)
	{
		Start(mode, needTutorial: true);
		Do("wait 1");
		Assert.Equal($"Mode{mode}TutorialScene", World.ActiveScene);
		// Each hint must show with the game paused and only its own step logged; the trailing
		// space keeps step 1 from matching a longer step number.
		for (int i = 1; i <= 3; i++)
		{
			Assert.Contains("Info: " + LocalizationManager.GetTranslation($"tutorial{mode}{i}").Replace("\n", " / "), Screen);
			Assert.True(Logged($"event TutorialStep {i} ") && !Logged($"event TutorialStep {i + 1} "));
			Assert.True(GameController.Instance.IsPause);
			Do("click Tap");
		}
		Do("wait 3", "swipe left", "wait 2");
		Assert.DoesNotContain("TutorialDialog", Screen);
		Assert.False(GameController.Instance.IsPause);
		Assert.DoesNotContain("Score: 0", Screen);
		Assert.False(PlayerData.NeedTutorial);
	}

	[Fact]
	public void Menu_ShowsLevelsOpenOrPricedCrystalsAndFlipsSound()
	{
		PlayerData.Crystals = 7;
		PlayerData.SetLevelIsOpen(3);
		menu();
		var s = Screen;
		Assert.Contains("Crystals: 7", s);
		// Level 2 is closed and priced while level 3 is open without a price, so opening level 3
		// did not open the levels before it.
		Assert.Contains("[Level] {Level1} LevelName: Meadow\n", s);
		Assert.Contains("[Level] {Level2} LevelName: Garden Price: 5\n", s);
		Assert.Contains("[Level] {Level3} LevelName: Castle\n", s);
		// Raised with no click, so the crystals label must follow the event without a reload.
		ActionController.CrystalsChanged(9, 2, "Test");
		Assert.Contains("Crystals: 9", Screen);
		Do("click ChangeSound");
		Assert.False(PlayerData.IsMusicOn);
		Assert.Contains("[ChangeSound] {SoundOff}", Screen);
		Assert.True(Logged("[audio] mixer soundsVol -80"));
		Do("click ChangeSound");
		Assert.True(PlayerData.IsMusicOn && Logged("[audio] mixer soundsVol 0"));
		Assert.Contains("[ChangeSound] {SoundOn}", Screen);
	}

	[Fact]
	public void Menu_OffersOnePromptWheelElseRateUsAtListedCountElseInterstitial()
	{
		// Each menu load shows one prompt: the wheel first, then RateUs at a done-level count of
		// 2, then one interstitial; a count of 3 brings no RateUs.
		PlayerData.DoneLevelsCount = 2;
		MenuScreen.FromLevel = true;
		Start(GameMode.A);
		Do("wait 1");
		Assert.Contains("[FortuneWheel]", Screen);
		Assert.DoesNotContain("RateUsDialog", Screen);
		Assert.False(Logged("[ads] interstitial shown"));
		reload();
		Assert.DoesNotContain("[FortuneWheel]", Screen);
		Assert.Contains("open dialogs: RateUsDialog", Screen);
		Assert.False(Logged("[ads] interstitial shown"));
		reload();
		Assert.DoesNotContain("RateUsDialog", Screen);
		Assert.Equal(1, count("[ads] interstitial shown"));
		PlayerData.DoneLevelsCount = 3;
		reload();
		Assert.DoesNotContain("RateUsDialog", Screen);
	}

	[Fact]
	public void PlayLevelDialog_ShowsLevelAndPlaysItOrOpensRecords()
	{
		// Level 2 is open, done and scored, so it shows as collected without a wheel, and its
		// highscore keeps the new mark until Records is clicked.
		PlayerData.SetLevelIsOpen(2);
		PlayerData.SetLevelDone(2);
		PlayerData.SetLevelHighscore(2, 120);
		menu(GameMode.B);
		Do("click Level 2", "wait 1");
		var s = Screen;
		Assert.Contains("open dialogs: PlayLevelDialog", s);
		Assert.Contains("LevelName: Garden\n", s);
		Assert.Contains("Stages: 2\n", s);
		Assert.Contains("Highscore: 120\n", s);
		Assert.Contains("Reward: Collected", s);
		Assert.DoesNotContain("RewardWheel", s);
		Assert.Contains("[Records] NewScoreMark: new!", s);
		Do("click Records", "wait 1");
		Assert.Contains("open dialogs: PlayLevelDialog, EnterNameDialog", Screen);
		Assert.False(PlayerData.GetNewScore(2));
		Do("click Close", "wait 1", "click Play", "wait 1");
		Assert.Equal("ModeBScene", World.ActiveScene);
		Assert.Equal(2, PlayerData.CurrentLevel);
		Assert.Contains("Level: Garden  1", Screen);
	}

	[Fact]
	public void BuyLevelDialog_EnoughCrystalsOpensAndLoadsLevelElseOpensShop()
	{
		PlayerData.Crystals = 12;
		menu();
		// The price is 10 and the player has 12 crystals, so Buy opens level 3, leaves 2 and loads
		// the level.
		Do("click Level 3", "wait 1");
		var s = Screen;
		Assert.Contains("open dialogs: BuyLevelDialog", s);
		Assert.Contains("LevelName: Castle", s);
		Assert.Contains("Stages: 3", s);
		Assert.Contains("Price: 10", s);
		Do("click Buy", "wait 1");
		Assert.Equal("ModeAScene", World.ActiveScene);
		Assert.True(PlayerData.GetLevelIsOpen(3));
		Assert.Equal(2, PlayerData.Crystals);
		Assert.Equal(3, PlayerData.CurrentLevel);
		Assert.True(Logged("[analytics] event BuyLevel 3 10 0"));
		reload();
		// Level 2 costs 5 and only 2 are left, so Buy opens the shop over the dialog and takes
		// nothing.
		Do("click Level 2", "click Buy", "wait 1");
		Assert.Equal("MenuScene", World.ActiveScene);
		Assert.Contains("open dialogs: BuyLevelDialog, ShopDialog", Screen);
		Assert.False(PlayerData.GetLevelIsOpen(2));
		Assert.Equal(2, PlayerData.Crystals);
		Assert.True(Logged("[analytics] event Shop Click 2 0"));
	}

	[Fact]
	public void Shop_ShowsPacksBuysUnpaidForNothingAndWatchGrantsOneCrystal()
	{
		menu();
		Do("click Shop", "wait 1");
		var s = Screen;
		Assert.Contains("[BuyPack1] Crystals: 20\n", s);
		Assert.Contains("[BuyPack2] Crystals: 60 Action: action!\n", s);
		Assert.Contains("[BuyPack3] Crystals: 150\n", s);
		// A purchase request alone adds nothing: 5 is the count a new player has, and only a
		// processed purchase grants crystals.
		Do("click BuyPack1", "wait 1");
		Assert.True(Logged("[store] purchase pack_small"));
		Assert.Equal(5, PlayerData.Crystals);
		Assert.Contains("[Watch]", Screen);
		Do("click Watch", "wait 1");
		Assert.True(Logged("[ads] rewarded video shown"));
		Assert.Equal(6, PlayerData.Crystals);
		Assert.Contains("Crystals: 6", Screen);
		Assert.True(Logged("[analytics] event CrystalsEarn RewardedVideo 1 0"));
		// Reopening the shop offers the video again, and watching it takes the count from 6 to 7.
		Do("click Close", "wait 1", "click Shop", "wait 1", "click Watch", "wait 1");
		Assert.Equal(7, PlayerData.Crystals);
	}

	[Fact]
	public void RewardWheel_DailySpinThenCollectAddsItsCrystals()
	{
		// Without the menu helper the daily reward is still untaken, so the wheel button shows.
		Start(GameMode.A);
		Do("wait 1", "click FortuneWheel", "wait 1");
		var s = Screen;
		Assert.Contains("open dialogs: RewardDialog", s);
		Assert.Contains("Title: Daily reward", s);
		Assert.Contains("Sector8: 4", s);
		Assert.DoesNotContain("[Collect]", s);
		Do("click Push", "wait 1", "click Push", "wait 40");
		Assert.DoesNotContain("[Push]", Screen);
		int before = PlayerData.Crystals;
		// Collect is clicked twice, yet the gain must equal one sector's reward.
		Do("click Collect", "click Collect", "wait 3");
		int gained = PlayerData.Crystals - before;
		// The wheel starts at -75 degrees and turns 45 a sector: it stops on the sector paid, once.
		var wheel = World.Objects.First(g => g.name == "FortuneWheel" && g.GetComponent<UnityEngine.UI.Button>() == null);
		// C#'s % keeps the sign, hence the +360 and the second % 360, and % 8 folds a round-up to
		// 8 back to 0. For example, z = 300 gives -375 % 360 = -15, then 345, and 345 / 45 = 7.67
		// rounds to 8, which is sector 0.
		int sector = (int)Math.Round(((-75 - wheel.transform.eulerAngles.z) % 360 + 360) % 360 / 45) % 8;
		Assert.Equal(Balance.FortuneWheelDailyRewards[sector], gained);
		Assert.True(Logged($"[analytics] event CrystalsEarn DailyReward {gained} 0"));
		Assert.Contains("open dialogs: \n", Screen);
		Assert.Contains($"Crystals: {PlayerData.Crystals}", Screen);
		Assert.DoesNotContain("FortuneWheel]", Screen);
	}

	[Fact]
	public void Records_NameDialogNeedsANameThenShowsServerTableWithPlayerHighlighted()
	{
		// Server is static and shared by all tests in the run, so this row stays in level 1's
		// table afterwards.
		Server.StoreRecord("someone-else", "Ann", 1, 99999);
		PlayerData.SetLevelHighscore(1, 300);
		menu();
		Do("click Level 1", "click Records", "wait 1");
		Assert.True(Logged("[analytics] event HighscoreClick 1 300 0"));
		Assert.Contains("(OK)", Screen);
		// OK with an empty name must not open the records.
		Do("click OK", "wait 1");
		Assert.DoesNotContain("RecordsDialog", Screen);
		Do("type Name Bob", "click OK", "wait 2");
		Assert.Equal("Bob", PlayerData.Name);
		Assert.True(Logged("[analytics] event HighscoreSubmit 1 300 0"));
		var s = Screen;
		Assert.Contains("RecordsDialog", s);
		Assert.Contains("Number: 1\nUserName: Ann\nScore: 99999\n", s);
		// Only Bob's row has the colour tag; the stub server marks as selected the row stored
		// under the submitting id.
		Assert.Contains("UserName: Bob <#FFF800>\nScore: 300 <#FFF800>", s);
		Assert.DoesNotContain("LoadingMessage", s);
	}

	[Fact]
	public void RateUs_RateStopsFurtherAsksAndOpensStoreLaterJustCloses()
	{
		PlayerData.DoneLevelsCount = 2;
		menu();
		Assert.Contains("open dialogs: RateUsDialog", Screen);
		// rateUsInfo holds several texts split by ';', and any one of them may be shown.
		Assert.Contains(LocalizationManager.GetTranslation("rateUsInfo").Split(';'), v => Screen.Contains("Info: " + v));
		Do("click Later", "wait 1");
		Assert.DoesNotContain("RateUsDialog", Screen);
		Assert.True(Logged("[analytics] event RateUsDialog ClickLater"));
		// Later only closes: NeedRateUs stays true, so the dialog comes back at the next listed
		// count, 5. After Rate it stays away, even at 10.
		Assert.True(PlayerData.NeedRateUs);
		PlayerData.DoneLevelsCount = 5;
		reload();
		Do("click Rate", "wait 1");
		Assert.DoesNotContain("RateUsDialog", Screen);
		Assert.True(Logged("[url] market://details?id=com.example.pathman"));
		Assert.True(Logged("[analytics] event RateUsDialog ClickRate"));
		PlayerData.DoneLevelsCount = 10;
		reload();
		Assert.DoesNotContain("RateUsDialog", Screen);
	}

	[Fact]
	public void Sound_EventsPlayTheirSounds()
	{
		menu();
		Do("click Level 1", "click Play", "wait 6");
		Assert.True(Logged("[audio] play Click1") && Logged("[audio] play Click2") && Logged("[audio] play Clicks") && Logged("[audio] play Pop1"));
		var level = Balance.GetLevel(1);
		// Raised directly; each check reads the last audio line, so each event's sound must be the
		// latest one played.
		ActionController.StageEnded(level, level.GetStage(1), true);
		Assert.Equal("[audio] play Magic", World.Lines.Last(l => l.StartsWith("[audio]")));
		ActionController.LevelEnded(level, level.GetStage(2), true);
		Assert.Equal("[audio] play Win1", World.Lines.Last(l => l.StartsWith("[audio]")));
		ActionController.LevelEnded(level, level.GetStage(2), false);
		Assert.Equal("[audio] play Fail", World.Lines.Last(l => l.StartsWith("[audio]")));
	}

	[Fact]
	public void Sound_SetToOffStaysOffOnTheNextStart()
	{
		menu();
		// The sound setting must survive quit and World.Reset, so the next start mutes the mixer
		// again.
		Do("click ChangeSound", "quit");
		World.Reset();
		Start(GameMode.A);
		Do("wait 1");
		Assert.True(Logged("[audio] mixer soundsVol -80"));
	}

	[Fact]
	public void Analytics_MenuSideEventsAreLogged()
	{
		menu();
		Do("click Shop", "wait 1", "click Close", "click Level 1", "click Play", "wait 1", "click Menu", "wait 1", "quit");
		foreach (var e in new[] { "Start Game 1", "Shop Click  0", "Shop Open 5 0", "LevelInfo 1 opened", "StartLevel 1 1", "Menu Click 1", "End Game 1" })
			Assert.True(Logged("[analytics] event " + e), e);
		// After quit, the session stop must be the last analytics line.
		Assert.Equal("[analytics] session stop", World.Lines.Last(l => l.StartsWith("[analytics]")));
	}

	[Fact]
	public void Purchases_StoreListsPacksAndOnlyAProcessedPurchaseGrantsCrystalsAndStopsAds()
	{
		menu();
		Assert.True(Logged("[store] initialized pack_small=$0.99 pack_medium=$1.99 pack_large=$4.99"));
		Assert.True(IAPManager.Instance.IsInitialized());
		// Processed with no click: the 150-crystal pack on top of a new player's 5 gives 155,
		// marks the player as paid and destroys the banner.
		IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs(new Product("pack_large", 4.99m)));
		Assert.Equal(155, PlayerData.Crystals);
		Assert.True(PlayerData.IsPaid);
		Assert.Contains("Crystals: 155", Screen);
		Assert.True(Logged("[ads] banner destroyed"));
		Assert.True(Logged("[analytics] event CrystalsEarn ShopPack3 150 0"));
		Assert.True(Logged("[analytics] transaction pack_large StoreBuy 4.99 0 0") && Logged("[analytics] event StoreBuy pack_large 150 0"));
		IAPManager.Instance.RestorePurchases();
		Assert.True(Logged("RestorePurchases FAIL. Not supported on this platform"));
		Assert.False(Logged("[store] restore"));
	}

	[Fact]
	public void Ads_BannerInMenuHiddenInPlayInterstitialBackFromLevelNoneForPayer()
	{
		menu();
		// The menu shows a banner on each load, the level hides it, and coming back from the level
		// shows one interstitial.
		Assert.Equal(1, count("[ads] banner shown"));
		Do("click Level 1", "click Play", "wait 1");
		Assert.True(Logged("[ads] banner hidden"));
		Do("click Menu", "wait 1");
		Assert.Equal("MenuScene", World.ActiveScene);
		Assert.Equal(1, count("[ads] interstitial shown"));
		Assert.Equal(2, count("[ads] banner shown"));
		// Once the player has paid, a full round to the level and back adds neither an
		// interstitial nor a banner.
		PlayerData.IsPaid = true;
		Do("click Level 1", "click Play", "wait 1", "click Menu", "wait 1");
		Assert.Equal(1, count("[ads] interstitial shown"));
		Assert.Equal(2, count("[ads] banner shown"));
	}

	[Fact]
	public void RemoteBalance_ReplacesAnOlderSavedFileButNotANewerOne()
	{
		// Replace needs the exact text of the shipped file; if its formatting changes, nothing is
		// replaced and the assertions fail.
		var json = Resource(GameMode.A).Replace("\"Pack1Crystals\": \"20\"", "\"Pack1Crystals\": \"99\"");
		var saved = Path.Combine(Application.persistentDataPath, "pathman.json");
		// A saved 0.5 is older than the server's 1.0, so the served file overwrites it and the
		// pack is 20 again. A saved 9.0 is kept after the next launch.
		File.WriteAllText(saved, json.Replace("\"Version\": \"1.0\"", "\"Version\": \"0.5\""));
		menu();
		Assert.Equal(20, Balance.Pack1Crystals);
		Assert.Contains("\"Version\": \"1.0\"", File.ReadAllText(saved));
		File.WriteAllText(saved, json.Replace("\"Version\": \"1.0\"", "\"Version\": \"9.0\""));
		World.Reset();
		menu();
		Assert.Equal(99, Balance.Pack1Crystals);
		Assert.Contains("\"Version\": \"9.0\"", File.ReadAllText(saved));
	}
}
