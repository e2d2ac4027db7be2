/*
 * Presents a level before it is played, with its name, stage count, picture and highscore, and
 * whether its reward was already collected. Play closes every dialog, makes the level current and
 * loads the scene for the active game mode. Records hands the level number to the name-entry
 * dialog.
 */
using CORE.UI;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class PlayLevelDialog : JumpingDialog
{
  [SerializeField]
  private Text m_LevelName;
  [SerializeField]
  private GameObject m_HighscoreGO;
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

    ActionController.OpenPlayLevelDialog += open;
  }

  private void open(Level level)
  {
    OpenDialog();
    this.level = level;
    m_LevelName.text = level.Name;
    m_Stages.text = level.Stages.Count.ToString();
    m_Image.sprite = m_Sprites.GetSprite(level.Number - 1);

    // Done levels show the localized "collected" text, and all other levels show the reward wheel.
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

    int levelHighscore = PlayerData.GetLevelHighscore(level.Number);
    // The highscore block is switched on at every opening, whatever the highscore value is.
    m_HighscoreGO.SetActive(true);
    m_Highscore.text = levelHighscore.ToString();
    m_Records.Set(level.Number);
  }

  public void Records() => ActionController.OpenEnterNameDialog.Invoke(level.Number);

  public void Play()
  {
    Dialog.CloseAllDialogs();
    // Stores the chosen level as current before the mode scene is loaded.
    PlayerData.CurrentLevel = level.Number;
    switch (PlayerData.Mode)
    {
      case GameMode.A:
        SceneController.LoadScene("ModeAScene");
        break;
      case GameMode.B:
        SceneController.LoadScene("ModeBScene");
        break;
    }
  }

  protected override void OnDestroy()
  {
    ActionController.OpenPlayLevelDialog -= open;
    base.OnDestroy();
  }
}
