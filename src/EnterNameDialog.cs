/*
 * Asks for a player name before showing a level's records. It pre-fills the stored name and
 * reports the highscore click, and once a non-empty name is confirmed it saves the name and opens
 * the records dialog for the same level.
 */
using CORE.UI;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class EnterNameDialog : JumpingDialog
{
  [SerializeField]
  private InputField m_NameInputField;
  [SerializeField]
  private Button m_OK;

  private int levelNumber;

  protected override void Awake()
  {
    base.Awake();

    ActionController.OpenEnterNameDialog += open;
  }

  private void open(int levelNumber)
  {
    OpenDialog();
    this.levelNumber = levelNumber;
    // The stored literal "Unknown" is shown as an empty field rather than as a name.
    m_NameInputField.text = PlayerData.Name == "Unknown" ? string.Empty : PlayerData.Name;
    ActionController.HighscoreClick.Invoke(levelNumber, PlayerData.GetLevelHighscore(levelNumber));
  }

  public void GetRecords()
  {

    // An empty field leaves the dialog open and saves nothing.
    if (m_NameInputField != null && m_NameInputField.text.Length > 0)
    {
      PlayerData.Name = m_NameInputField.text;
      this.CloseDialog();
      ActionController.OpenRecordsDialog.Invoke(levelNumber);
    }
  }
  public void OnNameValueChange() => m_OK.enabled = !string.IsNullOrEmpty(m_NameInputField.text);

  protected override void OnDestroy()
  {
    ActionController.OpenEnterNameDialog -= open;
    base.OnDestroy();
  }
}
