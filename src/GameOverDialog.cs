/*
 * Shows the finished level's name, stage count, picture, highscore and reward state when
 * OpenGameOverDialog fires, and lets the player replay, view records or go to the menu. The
 * CloseDialog override also returns to the menu, so Play calls the base version to stay in the
 * game.
 */
using CORE.UI;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class GameOverDialog : JumpingDialog
{
  [SerializeField]
  private Text m_LevelName;
  [SerializeField]
  private Text m_Highscore;
  [SerializeField]
  private Text m_Stages;
  [SerializeField]
  private Text m_Reward;
  [SerializeField]
  private GameObject m_RewardWheel;
  [SerializeField]
  private Image m_Image;
  [SerializeField]
  private SpritesContainer m_Sprites;
  [SerializeField]
  private RecordsButton m_Records;
  private Level level;

  protected override void Awake()
  {
    base.Awake();

    ActionController.OpenGameOverDialog += open;
  }

  private void open(Level level)
  {
    OpenDialog();
    this.level = level;
    m_LevelName.text = level.Name;
    m_Stages.text = level.Stages.Count.ToString();
    m_Image.sprite = m_Sprites.GetSprite(level.Number - 1);

    // A level that is already done shows the localized "collected" label in place of the reward
    // wheel.
    if (PlayerData.GetLevelDone(level.Number))
    {
      m_RewardWheel.SetActive(false);
      m_Reward.gameObject.SetActive(true);
      m_Reward.text = LocalizationManager.GetTranslation("collected");
    }
    else
    {
      m_RewardWheel.SetActive(true);
      m_Reward.gameObject.SetActive(false);
    }

    m_Highscore.text = PlayerData.GetLevelHighscore(level.Number).ToString();
    m_Records.Set(level.Number);
  }


  public void Records() => ActionController.OpenEnterNameDialog.Invoke(level.Number);

  public void Play()
  {
    base.CloseDialog();
    // Restarts PlayerData.CurrentLevel from stage 1, rather than the level field stored by open.
    GameController.Instance.LoadLevel(PlayerData.CurrentLevel, 1);
  }
  public void Menu() => GameController.Instance.GoToMenu();

  public override void CloseDialog()
  {
    base.CloseDialog();
    GameController.Instance.GoToMenu();
  }

  protected override void OnDestroy()
  {
    ActionController.OpenGameOverDialog -= open;
    base.OnDestroy();
  }
}
