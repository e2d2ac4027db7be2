/*
 * Singleton that forwards game events to Google Analytics. Awake fills the tracker's app identity
 * fields from Application, enables the launch event, and subscribes one handler to each
 * ActionController event. OnDestroy removes the handlers and stops the session. Each handler turns
 * its event into LogEvent category, action and label strings with a value of 0. The label is often
 * the current Balance version.
 */
using CORE;
using UnityEngine;
using CORE.Data;
using CORE.Extensions;
using CORE.Pool;

public class GoogleAnalytics : MultiSceneSingletonGameObject<GoogleAnalytics>
{
    [SerializeField] public GoogleAnalyticsV3 Analytics;

    public override void Awake()
    {
        // The base class Awake runs first, ahead of any tracker setup or subscriptions.
        base.Awake();

        Analytics.bundleIdentifier = Application.identifier;
        Analytics.bundleVersion = Application.version;
        Analytics.productName = Application.productName;
        Analytics.IOSTrackingCode = "YOUR-IOS-TRACKING-CODE";
        Analytics.androidTrackingCode = "YOUR-ANDROID-TRACKING-CODE";
        Analytics.otherTrackingCode = "YOUR-OTHER-TRACKING-CODE";
        Analytics.sendLaunchEvent = true;

        // These are static events on ActionController, so the handlers stay attached after this
        // object is gone unless unsubscribe runs; OnDestroy makes that call.
        subscribe();
    }

    private void OnDestroy()
    {
        unsubscribe();
        Analytics.StopSession();
    }

    private void subscribe()
    {
        ActionController.ABTest += onABTest;
        ActionController.StartGame += onStartGame;
        ActionController.EndGame += onEndGame;
        ActionController.TutorialStep += onTutorialStep;
        ActionController.BuyLevel += onBuyLevel;
        ActionController.LevelLoaded += onLevelLoaded;
        ActionController.LevelEnded += onLevelEnded;
        ActionController.StageEnded += onStageEnded;
        ActionController.LastChance += onLastChance;
        ActionController.CrystalsChanged += onCrystalsChanged;
        ActionController.MenuClick += onMenuClick;
        ActionController.ShopClick += onShopClick;
        ActionController.HighscoreClick += onHighscoreClick;
        ActionController.HighscoreSubmit += onHighscoreSubmit;
        ActionController.RateUsDialogRateClick += onRateUsDialogRateClick;
        ActionController.RateUsDialogLaterClick += onRateUsDialogLaterClick;
        ActionController.OpenPlayLevelDialog += onOpenPlayLevelDialog;
        ActionController.OpenBuyLevelDialog += onOpenBuyLevelDialog;
        ActionController.AfterPurchasing += onAfterPurchasing;
        ActionController.OpenShopDialog += onOpenShopDialog;
        ActionController.LostLive += onLostLive;
    }

    /// <summary>
    /// Must mirror subscribe one for one. A handler added there but missing here stays on the
    /// static event after OnDestroy.
    /// </summary>
    private void unsubscribe()
    {
        ActionController.ABTest -= onABTest;
        ActionController.StartGame -= onStartGame;
        ActionController.EndGame -= onEndGame;
        ActionController.TutorialStep -= onTutorialStep;
        ActionController.BuyLevel -= onBuyLevel;
        ActionController.LevelLoaded -= onLevelLoaded;
        ActionController.LevelEnded -= onLevelEnded;
        ActionController.StageEnded -= onStageEnded;
        ActionController.LastChance -= onLastChance;
        ActionController.CrystalsChanged -= onCrystalsChanged;
        ActionController.MenuClick -= onMenuClick;
        ActionController.ShopClick -= onShopClick;
        ActionController.HighscoreClick -= onHighscoreClick;
        ActionController.HighscoreSubmit -= onHighscoreSubmit;
        ActionController.RateUsDialogRateClick -= onRateUsDialogRateClick;
        ActionController.RateUsDialogLaterClick -= onRateUsDialogLaterClick;
        ActionController.OpenPlayLevelDialog -= onOpenPlayLevelDialog;
        ActionController.OpenBuyLevelDialog -= onOpenBuyLevelDialog;
        ActionController.AfterPurchasing -= onAfterPurchasing;
        ActionController.OpenShopDialog -= onOpenShopDialog;
        ActionController.LostLive -= onLostLive;
    }

    private void onABTest(int testNumber, GameMode mode)
    {
        // Example: test 2 in mode B logs category "ABTest2", action "B" and the balance version as
        // label.
        Analytics.LogEvent("ABTest" + testNumber, mode.ToString(), Balance.GetCurrVersion().ToString(), 0);
    }

    private void onStartGame(bool firstStart)
    {
        // firstStart picks the "FirstStart" category; any later launch logs "Start".
        if (firstStart)
        {
            Analytics.LogEvent("FirstStart", "Game", Balance.GetCurrVersion().ToString(), 0);
        }
        else
        {
            Analytics.LogEvent("Start", "Game", Balance.GetCurrVersion().ToString(), 0);
        }
    }

    private void onEndGame()
    {
        Analytics.LogEvent("End", "Game", Balance.GetCurrVersion().ToString(), 0);
    }

    private void onTutorialStep(int number)
    {
        Analytics.LogEvent("TutorialStep", number.ToString(), Balance.GetCurrVersion().ToString(), 0);
    }

    private void onBuyLevel(int levelNumber, int price)
    {
        // Unlike most handlers here, the label is the price, not the balance version.
        Analytics.LogEvent("BuyLevel", levelNumber.ToString(), price.ToString(), 0);
    }

    private void onLevelLoaded(Level level)
    {
        Analytics.LogEvent("StartLevel", level.Number.ToString(), Balance.GetCurrVersion().ToString(), 0);
    }

    private void onLostLive(Level level, Stage stage, int lives)
    {
        Analytics.LogEvent("LoseLive", level.Number.ToString(), stage.Number.ToString(), 0);
    }

    private void onLevelEnded(Level level, Stage stage, bool isWin)
    {
        // isWin picks "DoneLevel" or "LoseGame"; both carry the level number as action and the
        // stage number as label.
        if (isWin)
        {
            Analytics.LogEvent("DoneLevel", level.Number.ToString(), stage.Number.ToString(), 0);
        }
        else
        {
            Analytics.LogEvent("LoseGame", level.Number.ToString(), stage.Number.ToString(), 0);
        }
    }

    private void onStageEnded(Level level, Stage stage, bool isWin)
    {
        // Same shape as onLevelEnded, but with stage-level categories "DoneStage" and "LoseStage".
        if (isWin)
        {
            Analytics.LogEvent("DoneStage", level.Number.ToString(), stage.Number.ToString(), 0);
        }
        else
        {
            Analytics.LogEvent("LoseStage", level.Number.ToString(), stage.Number.ToString(), 0);
        }
    }

    private void onLastChance(int levelNumber, bool yes)
    {
        // The player's answer becomes the label "yes" or "no".
        Analytics.LogEvent("LastChance", levelNumber.ToString(), yes ? "yes" : "no", 0);
    }

    private void onCrystalsChanged(int count, int add, string source)
    {
        // The source string is the action and the added amount is the label, under "CrystalsEarn",
        // whatever the sign of add.
        Analytics.LogEvent("CrystalsEarn", source, add.ToString(), 0);
    }

    private void onMenuClick()
    {
        // The label is the level stored in PlayerData at click time, not an argument of the event.
        Analytics.LogEvent("Menu", "Click", PlayerData.CurrentLevel.ToString(), 0);
    }

    private void onShopClick(int levelNumber)
    {
        // Level number 0 sends an empty label; any other number is sent as text.
        Analytics.LogEvent("Shop", "Click", levelNumber == 0 ? string.Empty : levelNumber.ToString(), 0);
    }

    private void onRateUsDialogRateClick()
    {
        Analytics.LogEvent("RateUsDialog", "ClickRate", Balance.GetCurrVersion().ToString(), 0);
    }

    private void onRateUsDialogLaterClick()
    {
        Analytics.LogEvent("RateUsDialog", "ClickLater", Balance.GetCurrVersion().ToString(), 0);
    }

    private void onHighscoreClick(int levelNumber, int score)
    {
        Analytics.LogEvent("HighscoreClick", levelNumber.ToString(), score.ToString(), 0);
    }

    private void onHighscoreSubmit(int levelNumber, int score)
    {
        Analytics.LogEvent("HighscoreSubmit", levelNumber.ToString(), score.ToString(), 0);
    }

    private void onOpenPlayLevelDialog(Level level)
    {
        // Shares the "LevelInfo" category with the locked-level dialog; the label "opened" or
        // "locked" tells them apart.
        Analytics.LogEvent("LevelInfo", level.Number.ToString(), "opened", 0);
    }

    private void onOpenBuyLevelDialog(Level level)
    {
        Analytics.LogEvent("LevelInfo", level.Number.ToString(), "locked", 0);
    }

    private void onOpenShopDialog(int crystals)
    {
        Analytics.LogEvent("Shop", "Open", crystals.ToString(), 0);
    }

    private void onAfterPurchasing(string item, double price, int count)
    {
        // In mode B "StoreBuy2" replaces "StoreBuy" both as the transaction affiliation and as the
        // event category. The item id is the transaction id, the price is the revenue, and tax and
        // shipping are 0.
        Analytics.LogTransaction(item, PlayerData.Mode == GameMode.B ? "StoreBuy2" : "StoreBuy", price, 0, 0);
        Analytics.LogEvent(PlayerData.Mode == GameMode.B ? "StoreBuy2" : "StoreBuy", item, count.ToString(), 0);
    }
}
