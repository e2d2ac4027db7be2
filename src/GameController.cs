/*
 * Runs one level. It loads the level and its stages from Balance, builds the field, and has a
 * subclass place characters, points and arrows. It spawns bonuses on a timer and reacts to pathman
 * events by scoring, killing characters and advancing. The normal path is LoadLevel, then
 * LoadStage, then a Counter callback that subscribes the handlers and moves the pathmans. A won
 * stage leads to the next stage or to levelDone. Running out of lives leads to a last-chance offer
 * or to gameOver. Pausing sets Time.timeScale to 0, and the follow-up steps after a pause are
 * scheduled with InvokeRealtime.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CORE.Extensions;
using CORE.UI;

public abstract class GameController : CORE.SingletonGameObject<GameController>
{
    [SerializeField]
    protected Camera m_Camera;
    [SerializeField]
    protected Field m_Field;
    [SerializeField]
    protected Transform m_Arrows;
    [SerializeField]
    protected Transform m_Characters;
    [SerializeField]
    protected Transform m_Points;

    public Level Level { get; protected set; }
    public Stage Stage { get; protected set; }
    public bool IsPause { get; protected set; }

    /// <summary>
    /// Set from Level.Lives on load, decremented in pathmanDie, and raised by life bonuses and
    /// LastChance.
    /// </summary>
    protected int lives;
    protected int score;
    /// <summary>
    /// The type of the next regular bonus, from 1 to 20. Types 21 and 22 are reserved for the
    /// crystal and life bonuses.
    /// </summary>
    protected int nextBonusType;
    /// <summary>
    /// Reset at stage load and by each big point, so ghost kill rewards climb within one fright.
    /// </summary>
    protected int deadGhostsCount;
    /// <summary>
    /// Becomes true once LastChance has been used, so a second loss of all lives ends the game.
    /// </summary>
    protected bool lastChance;

    protected Dictionary<Vector3Int, Arrow> arrows = new Dictionary<Vector3Int, Arrow>();
    protected List<Vector3Int> tunnelsLocations = new List<Vector3Int>();
    protected List<Ghost> ghosts = new List<Ghost>();
    protected List<Pathman> pathmans = new List<Pathman>();
    protected List<Point> points = new List<Point>();
    /// <summary>
    /// Cells where points have been eaten. Bonuses appear only on these cells, and only once there
    /// are at least 15 of them.
    /// </summary>
    protected List<Vector3Int> bonusesLocations = new List<Vector3Int>();
    protected List<Bonus> bonuses = new List<Bonus>();

    public void Start()
    {
        // Time.timeScale is global and PauseLevel sets it to 0, so it is reset before the level
        // starts.
        Time.timeScale = 1;

        LoadLevel(PlayerData.CurrentLevel, 1);
        PlayerData.NeedTutorial = false;
    }

    public void LoadLevel(int levelNumber, int stageNumber)
    {
        Level = Balance.GetLevel(levelNumber);
        // An unknown level number sends the player back to the menu instead of loading.
        if (Level == null)
        {
            GoToMenu();
        }
        else
        {
            // These static hooks let Ghost and Pathman call back into this controller for
            // movement, positions and paths. Because they are static, they point at whichever
            // controller loaded last.
            Ghost.CheckTunnels = true;
            Ghost.GetNextLocation = GetNextGhostLocation;
            Ghost.GetPosition = GetPosition;
            Ghost.GetToPathmanWay = GetToPathmanWay;

            Pathman.CheckTunnels = true;
            Pathman.GetNextLocation = GetNextPathmanLocation;
            Pathman.GetPosition = GetPosition;

            // Bonus types restart at 1 once per level. Moving to the next stage does not reset
            // them.
            nextBonusType = 1;

            lives = Level.Lives;
            score = 0;
            lastChance = false;
            LoadStage(stageNumber);

            ActionController.LevelLoaded(Level);
        }
    }

    public void LoadStage(int stageNumber)
    {
        Stage = Level.GetStage(stageNumber);
        if (Stage == null)
        {
            GoToMenu();
        }
        else
        {
            deadGhostsCount = 0;
            // (Level.Number - 1) % 3 cycles through 0, 1 and 2. For example, level 4 gives 0 and
            // level 5 gives 1.
            m_Field.Create(Stage.Map, (Level.Number - 1) % 3);
            m_Field.SetCamera(10);
            createObjects(Stage.Map, true, true);

            // The coroutine is started by name because Unity's StopCoroutine(string) in
            // DestroyStage only stops coroutines that were started by string.
            StartCoroutine("createBonuses");

            // The handlers attach only inside this callback, so no point or ghost event is scored
            // before the pathmans start moving.
            ActionController.Counter(() =>
            {
                subscribe();
                movePathmans();
            });

            ActionController.StageLoaded(Level, Stage);
        }
    }

    public void DestroyStage()
    {
        tunnelsLocations.Clear();
        bonusesLocations.Clear();

        removeObjects();
        m_Field.Clear();
        StopCoroutine("createBonuses");
        unsubscribe();
    }

    public void GoToMenu()
    {
        Dialog.CloseAllDialogs();

        DestroyStage();
        MenuScreen.FromLevel = true;
        SceneController.LoadScene("MenuScene");

        ActionController.MenuClick();
    }

    protected virtual void subscribe()
    {
        // Detaching first makes subscribe idempotent. Removing a handler that is not attached does
        // nothing, and this prevents each event from being handled twice.
        unsubscribe();

        ActionController.PathmanOnPoint += onPathmanOnPoint;
        ActionController.PathmanOnBonus += onPathmanOnBonus;
        ActionController.PathmanMetGhost += onPathmanMetGhost;
    }

    protected virtual void unsubscribe()
    {
        ActionController.PathmanOnPoint -= onPathmanOnPoint;
        ActionController.PathmanOnBonus -= onPathmanOnBonus;
        ActionController.PathmanMetGhost -= onPathmanMetGhost;
    }

    protected abstract void createObjects(int[,] map, bool needCreatePoints, bool needCreateArrows);

    protected Arrow createArrow(Vector3Int location)
    {
        var directions = m_Field.GetDirections(location);
        var arrow = ArrowSpawner.Instance.Get(new ArrowInfo(m_Camera, location, directions));
        arrow.transform.parent = m_Arrows;
        arrow.transform.position = GetPosition(location);

        return arrow;
    }

    protected Point createPoint(bool isBig, Vector3Int location)
    {
        var point = PointSpawner.Instance.Get(new PointInfo(isBig, location));
        point.transform.parent = m_Points;
        point.transform.position = m_Field.GetPosition(location);

        return point;
    }

    protected Pathman createPathman(Vector3Int location)
    {
        var pathman = PathmanSpawner.Instance.Get(new PathmanInfo(location, Stage.PathmanSpeed));
        pathman.transform.parent = m_Characters;
        pathman.transform.position = m_Field.GetPosition(location);

        return pathman;
    }

    protected Ghost createGhost(int type, Vector3Int location)
    {
        // Ghost types are 1-based: type 1 reads index 0 of the stage and Balance speed arrays.
        // Each ghost gets its own random sleep time and starts in the Sleep state.
        var ghost = GhostSpawner.Instance.Get(type, new GhostInfo(location, Stage.GhostsSpeed[type - 1], Balance.GhostsMaxSpeed[type - 1],
            Random.Range(Balance.GhostSleepTimeFrom, Balance.GhostSleepTimeTo),
            Balance.GhostScatterTime, Balance.GhostChaseTime, Balance.GhostChaseSpeedFactor,
            Balance.GhostFrightTime, Balance.GhostFrightSpeedFactor, Balance.GhostDeathTime));
        ghost.transform.parent = m_Characters;
        ghost.transform.position = m_Field.GetPosition(location);

        ghost.ChangeState(GhostState.Sleep);

        return ghost;
    }

    protected IEnumerator createBonuses()
    {
        int waitingTime = Balance.BonusPeriod;
        while (true)
        {
            yield return new WaitForSeconds(waitingTime);
            // After the wait, the coroutine polls once a second until at least 15 eaten cells
            // exist.
            while (bonusesLocations.Count < 15)
            {
                yield return new WaitForSeconds(1f);
            }

            int bonusType = nextBonusType;
            // The roll runs from 0 to 99 and is checked in bands. With CrystalBonusProbability 10
            // and LifeBonusProbability 5, rolls 0 to 9 give a crystal (21) and rolls 10 to 14 give
            // a life (22). Rolls 15 to 99 give the current nextBonusType, which then advances and
            // is clamped at 20.
            int randomValue = UnityEngine.Random.Range(0, 100);
            if (randomValue < Balance.CrystalBonusProbability)
            {
                bonusType = 21;
            }
            else
            {
                randomValue -= Balance.CrystalBonusProbability;
                if (randomValue < Balance.LifeBonusProbability)
                {
                    bonusType = 22;
                }
                else
                {
                    nextBonusType = Mathf.Clamp(nextBonusType + 1, 1, 20);
                }
            }

            Vector3Int location = bonusesLocations.GetRandomOrDefault();
            Bonus bonus = BonusSpawner.Instance.Get(bonusType, Balance.BonusLifetime);
            // If the spawner returns null, nothing is placed and the loop waits a full period
            // before trying again.
            if (bonus != null)
            {
                waitingTime = Balance.BonusPeriod;
                bonus.transform.position = m_Field.GetPosition(location);
                bonuses.Add(bonus);
            }
        }
    } 

    protected void removeObjects()
    {
        removeArrows();
        removePoints();
        removePathmans();
        removeGhosts();
        removeBonuses();
    }

    protected void removeArrows()
    {
        ArrowSpawner.Instance.ReturnAll();
        arrows.Clear();
    }

    protected void removePoints()
    {
        PointSpawner.Instance.ReturnAll();
        points.Clear();
    }

    protected void removePathmans()
    {
        PathmanSpawner.Instance.ReturnAll();
        pathmans.Clear();
    }

    protected void removeGhosts()
    {
        GhostSpawner.Instance.ReturnAll();
        ghosts.Clear();
    }

    protected void removeBonuses()
    {
        BonusSpawner.Instance.ReturnAll();
        bonuses.Clear();
    }

    protected void movePathmans()
    {
        foreach (var pathman in pathmans)
        {
            // A zero direction is passed for the first move, and the subclass chooses the starting
            // way.
            var location = GetNextPathmanLocation(pathman.Location, new Vector3Int());
            pathman.MoveTo(location, true);
        }
    }

    public Vector3Int GetNextGhostLocation(Vector3Int location, Vector3Int direction)
    {
        // On a tunnel cell, a horizontal move jumps to the first other tunnel in the same row, and
        // a vertical move jumps to the first other tunnel in the same column. If no partner
        // exists, the ordinary step below is used.
        if (tunnelsLocations.Contains(location))
        {
            if (direction.x != 0)
            {
                if (tunnelsLocations.Any(t => t.y == location.y && t.x != location.x))
                {
                    return tunnelsLocations.FirstOrDefault(t => t.y == location.y && t.x != location.x);
                }
            }
            else if (direction.y != 0)
            {
                if (tunnelsLocations.Any(t => t.x == location.x && t.y != location.y))
                {
                    return tunnelsLocations.FirstOrDefault(t => t.x == location.x && t.y != location.y);
                }
            }
        }

        var directions = m_Field.GetDirections(location);
        if (directions.Count > 1)
        {
            // The reverse of the current direction is dropped whenever there is another choice, so
            // ghosts turn back only at dead ends. For example, moving right (1,0) into a cell that
            // opens right, up and left removes left and picks between right and up.
            directions.Remove(new Vector3Int(-direction.x, -direction.y, 0));
        }

        return location + directions.GetRandomOrDefault();
    }

    public abstract Vector3Int GetNextPathmanLocation(Vector3Int location, Vector3Int direction);
    public List<Vector3Int> GetToPathmanWay(Vector3Int location)
    {
        var ways = new List<List<Vector3Int>>();
        foreach (var pathman in pathmans)
        {
            ways.Add(m_Field.GetWay(location, pathman.Location));
        }

        // Builds a path to every pathman and returns the shortest one. First throws on an empty
        // sequence, so at least one pathman must exist.
        return ways.OrderBy(t => t.Count).First();
    }
    public Vector3 GetPosition(Vector3Int location)
    {
        return m_Field.GetPosition(location);
    }

    protected void onPathmanOnPoint(Point point)
    {
        // The eaten point's cell becomes a possible place for a bonus.
        bonusesLocations.Add(point.Location);

        point.PoolObject.ReturnToPool();
        points.Remove(point);
        int p = point.IsBig ? Balance.BigPoint : Balance.Point;
        score += p;
        // The highscore is saved as soon as the running score passes it, in the middle of the
        // level, and the level is flagged as having a new score.
        if (score > PlayerData.GetLevelHighscore(Level.Number))
        {
            PlayerData.SetNewScore(Level.Number, true);
            PlayerData.SetLevelHighscore(Level.Number, score);
        }

        // A big point frightens every ghost and restarts the kill chain, so the next ghost eaten
        // is worth 50 again.
        if (point.IsBig)
        {
            foreach (var ghost in ghosts)
            {
                ghost.ChangeState(GhostState.Frightened);
            }

            deadGhostsCount = 0;
        }

        ActionController.ChangedScore(score);
        // Eating the last point wins the stage.
        if (points.Count == 0)
        {
            endStage(true);
        }
    }

    protected void onPathmanOnBonus(Bonus bonus)
    {
        switch (bonus.Type)
        {
            // Type 21 adds one saved crystal and type 22 adds a life. Any other type adds
            // Balance.Bonuses[type - 1] to the score, so type 1 reads index 0.
            case 21:
                PlayerData.Crystals++;
                PopUpText.Instance.Show("+" + 1, 80, m_Camera.WorldToScreenPoint(bonus.transform.position), 2, true);

                ActionController.CrystalsChanged(PlayerData.Crystals, 1, "LevelBonus");
                break;
            case 22:
                lives++;
                ActionController.AddLive(lives);
                break;
            default:
                int p = Balance.Bonuses[bonus.Type - 1];
                score += p;
                PopUpText.Instance.Show("+" + p, 80, m_Camera.WorldToScreenPoint(bonus.transform.position), 0, true);
                ActionController.ChangedScore(score);
                break;
        }

        bonus.PoolObject.ReturnToPool();
    }

    protected void onPathmanMetGhost(Pathman pathman, Ghost ghost)
    {
        switch (ghost.State)
        {
            case GhostState.Chase:
            case GhostState.Scatter:
                // Collisions are switched off first so that further ghost contacts during the
                // delayed death do not trigger it again.
                pathman.CheckCollisions = false;
                this.Invoke(() =>
                    {
                        pathmanDie(pathman);
                    });
                break;
            case GhostState.Frightened:
                ghost.ChangeState(GhostState.Dead);
                deadGhostsCount++;
                // The reward grows with each kill in one fright: 50, then 100, then 150.
                int p = 50 * deadGhostsCount;
                score += p;
                PopUpText.Instance.Show("+" + p, 80, m_Camera.WorldToScreenPoint(ghost.transform.position), 0, true);
                ActionController.ChangedScore(score);
                break;
            case GhostState.Dead:
                break;
        }
    }

    protected void pathmanDie(Pathman pathman)
    {
        // The life is lost and reported at once. Play then pauses, and the outcome is decided one
        // second later.
        lives--;
        ActionController.LostLive(Level, Stage, lives);

        PauseLevel(true, false);
        this.InvokeRealtime(() =>
        {
            if (lives <= 0)
            {
                // With no lives left, the last-chance dialog is offered at most once per level and
                // only while a rewarded video is loaded. Otherwise the game ends.
                if (lastChance || !CustomRewardedVideo.IsLoaded)
                {
                    endStage(false);
                }
                else
                {
                    ActionController.OpenLastChanceDialog(Level.Number);
                }
            }
            else
            {
                // With lives remaining, only this pathman is removed. The stage is reset only when
                // no pathman is left.
                pathmans.Remove(pathman);
                pathman.PoolObject.ReturnToPool();
                if (pathmans.Count == 0)
                {
                    reloadOnLostLive();
                }
                else
                {
                    PauseLevel(false, false);
                }
            }
        }, 1f);
    }

    protected void reloadOnLostLive()
    {
        removePathmans();
        removeGhosts();
        // Only pathmans and ghosts are removed first, and the points and arrows flags are passed
        // as false.
        createObjects(Stage.Map, false, false);

        PauseLevel(false, false);

        // The handlers stay detached until the Counter callback runs, so contacts made during that
        // wait are ignored.
        unsubscribe();
        ActionController.Counter(() =>
        {
            movePathmans();
            subscribe();
        });
    }

    protected void endStage(bool isWin)
    {
        PauseLevel(true, false);
        if (isWin)
        {
            // If there is no stage after this one, it was the last stage and the level is
            // complete.
            if (Level.GetStage(Stage.Number + 1) == null)
            {
                levelDone();
            }
            else
            {
                stageDone();
            }
        }
        else
        {
            gameOver();
        }
    }

    protected void stageDone()
    {
        ActionController.StageEnded(Level, Stage, true);
        this.InvokeRealtime(() =>
        {
            DestroyStage();
            LoadStage(Stage.Number + 1);
            PauseLevel(false, false);
        }, 2f);
    }

    protected void levelDone()
    {
        // The done flag is read before it is set, so only the first completion shows the reward
        // dialog before the win dialog. DoneLevelsCount grows on every completion, including
        // repeats.
        var wasDoneBefore = PlayerData.GetLevelDone(Level.Number);
        PlayerData.SetLevelDone(Level.Number);
        PlayerData.DoneLevelsCount++;

        ActionController.LevelEnded(Level, Stage, true);
        this.InvokeRealtime(() =>
        {
            if (wasDoneBefore)
            {
                ActionController.OpenWinDialog(Level.Number, score);
            }
            else
            {
                ActionController.OpenRewardDialog(false, Balance.FortuneWheelLevelDoneRewards,
                    () => { ActionController.OpenWinDialog(Level.Number, score); });
            }
        }, 1.5f);
    }

    protected void gameOver()
    {
        ActionController.StageEnded(Level, Stage, false);

        ActionController.LevelEnded(Level, Stage, false);
        this.InvokeRealtime(() =>
        {
            DestroyStage();
            PauseLevel(false, false);
            ActionController.OpenGameOverDialog(Level);
        }, 2f);
    }

    public void LastChance()
    {
        lastChance = true;
        // From zero lives this gives one. The stage is then reloaded with fresh characters.
        lives++;
        ActionController.AddLive(lives);
        reloadOnLostLive();
    }

    public void GameOver()
    { 
        gameOver();
    }

    public void PauseLevel(bool isPause, bool openPauseDialog = true)
    {
        // The method acts only on a change of state, so repeated calls with the same value do
        // nothing. Calls made inside this class pass false so that no pause dialog opens.
        if (IsPause != isPause)
        {
            if (isPause && openPauseDialog)
            {
                ActionController.OpenPauseDialog(Level, Stage.Number, score);
            }

            PauseTime(isPause);
            ActionController.BlockArrows(isPause);
            IsPause = isPause;
        }
    }

    public void PauseTime(bool isPause)
    {
        Time.timeScale = isPause ? 0 : 1;
    }

    /// <summary>
    /// The handlers are detached and time is restored, because both the static delegates and
    /// Time.timeScale outlive this object.
    /// </summary>
    private void OnDestroy()
    {
        unsubscribe();
        PauseTime(false);
    }
}
