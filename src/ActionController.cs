/*
 * A static event hub made of public delegate fields. Publishers call a field directly, and
 * subscribers attach handlers with += and detach them with -=. Every field starts as an empty
 * lambda, so calling one with no subscribers does nothing instead of throwing. The fields cover
 * dialog requests, level and stage lifecycle, scoring, collisions between characters, and
 * purchases. AudioController and GameController are subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public static class ActionController
{
    /// <summary>
    /// These are plain fields, not events, so assigning one with = instead of += replaces every
    /// handler already attached.
    /// </summary>
    public static Action<bool> ChangeSoundsState = (state) => { };
    public static Action<Level> OpenPlayLevelDialog = (level) => { };
    public static Action<Level> OpenBuyLevelDialog = (level) => { };
    /// <summary>
    /// GameController.PauseLevel raises this with the level, the current stage number and the
    /// running score, and only when its openPauseDialog argument is true.
    /// </summary>
    public static Action<Level, int, int> OpenPauseDialog = (level, stageNumber, score) => { };
    public static Action<int> OpenLastChanceDialog = (levelNumber) => { };
    public static Action<int, int> OpenWinDialog = (levelNumber, score) => { };
    /// <summary>
    /// levelDone passes false, Balance.FortuneWheelLevelDoneRewards and a callback that opens the
    /// win dialog afterwards.
    /// </summary>
    public static Action<bool, int[], Action> OpenRewardDialog = (isDaily, rewards, action) => { };
    public static Action<string, Action> OpenConfirmDialog = (info, action) => { };
    public static Action<string, Action> OpenTutorialDialog = (info, action) => { };
    public static Action<int> OpenEnterNameDialog = (levelNumber) => { };
    public static Action<int> OpenRecordsDialog = (levelNumber) => { };
    public static Action<Level> OpenGameOverDialog = (level) => { };
    public static Action<int> OpenShopDialog = (crystals) => { };

    public static Action<int, GameMode> ABTest = (testNumber, mode) => { };

    public static Action<bool> StartGame = (firstStart) => { };
    public static Action EndGame = () => { };
    public static Action<int> TutorialStep = (number) => { };
    public static Action<int, int> BuyLevel = (number, price) => { };

    public static Action<Level> LevelLoaded = (level) => { };
    /// <summary>
    /// GameController raises this with true from levelDone and with false from gameOver.
    /// AudioController plays Win1 or Fail in response.
    /// </summary>
    public static Action<Level, Stage, bool> LevelEnded = (level, stage, isWin) => { };
    public static Action<Level, Stage> StageLoaded = (level, stage) => { };
    public static Action<Level, Stage, bool> StageEnded = (level, stage, isWin) => { };
    public static Action<int, bool> LastChance = (levelNumber, yes) => { };
    /// <summary>
    /// GameController passes a callback that subscribes its gameplay handlers and starts the
    /// pathmans moving. Play does not begin until a subscriber invokes that callback.
    /// </summary>
    public static Action<Action> Counter = (action) => { };
    public static Action<bool> Pause = (isPause) => { };
    public static Action<Level, Stage, int> LostLive = (level, stage, lives) => { };
    public static Action<int> AddLive = (lives) => { };
    public static Action<int> ChangedPoints = (points) => { };
    public static Action<int> ChangedScore = (points) => { };

    public static Action<Point> PathmanOnPoint = (point) => { };
    public static Action<Bonus> PathmanOnBonus = (bonus) => { };
    /// <summary>
    /// Handlers run in the order they were added. GameController's handler turns a frightened ghost
    /// Dead, so any handler that reads ghost.State sees the old state only if it was added earlier.
    /// </summary>
    public static Action<Pathman, Ghost> PathmanMetGhost = (pathman, ghost) => { };
    public static Action<Pathman> PathmanMetPathman = (pathman) => { };

    public static Action<Arrow> ArrowTap = (arrow) => { };
    public static Action<bool> BlockArrows = (block) => { };

    public static Action MenuClick = () => { };

    public static Action<int> ShopClick = (levelNumber) => { };
    public static Action<int, int> HighscoreClick = (levelNumber, score) => { };
    public static Action<int, int> HighscoreSubmit = (levelNumber, score) => { };

    public static Action RateUsDialogRateClick = () => { };
    public static Action RateUsDialogLaterClick = () => { };

    /// <summary>
    /// count is the new total, add is the change, and source is a tag such as "LevelBonus".
    /// </summary>
    public static Action<int, int, string> CrystalsChanged = (count, add, source) => { };

    public static Action<string, double, int> AfterPurchasing = (item, price, count) => { };
}
