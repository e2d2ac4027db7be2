/*
 * Shows the level name, highscore, stage progress, score and picture while the game is paused.
 * Play resumes through the Pause event, while Restart and Menu only act after the confirmation
 * dialog is accepted.
 */
using CORE.UI;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class PauseDialog : JumpingDialog
{
  [SerializeField]
  private Text m_LevelName;
  [SerializeField]
  private Text m_Highscore;
  [SerializeField]
  private Text m_Stage;
  [SerializeField]
  private Text m_Score;
  [SerializeField]
  private Image m_Image;
  [SerializeField]
  private SpritesContainer m_Sprites;

  protected override void Awake()
  {
    base.Awake();

    ActionController.OpenPauseDialog += open;
  }

  private void open(Level level, int stageNumber, int score)
  {
    OpenDialog();
    m_LevelName.text = level.Name;
    m_Highscore.text = PlayerData.GetLevelHighscore(level.Number).ToString();
    // Formats progress as current stage over total stages, so stage 2 of 5 gives "2/5".
    m_Stage.text = stageNumber.ToString() + "/" + level.Stages.Count;
    m_Score.text = score.ToString();
    m_Image.sprite = m_Sprites.GetSprite(level.Number - 1);
  }

  public void Play()
  {
    CloseDialog();
    ActionController.Pause.Invoke(false);
  }

  public void Restart() => ActionController.OpenConfirmDialog.Invoke(LocalizationManager.GetTranslation("confirmationInfo1"), () =>
  {
    // Runs only on confirmation, and ConfirmDialog has already closed every dialog by then.
    GameController.Instance.DestroyStage();
    SceneController.RestartScene();
  });

  /// <summary>
  /// GoToMenu is passed directly as the confirmation callback.
  /// </summary>
  public void Menu() => ActionController.OpenConfirmDialog.Invoke(LocalizationManager.GetTranslation("confirmationInfo2"), GameController.Instance.GoToMenu);

  protected override void OnDestroy()
  {
    ActionController.OpenPauseDialog -= open;
    base.OnDestroy();
  }
}
