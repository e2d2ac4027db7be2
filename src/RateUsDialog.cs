/*
 * Shows a rate-us prompt whose three texts are picked at random from semicolon-separated
 * translations. Rate clears NeedRateUs and opens the app's store page using
 * Application.identifier, while Later only reports the click and closes.
 */
using CORE.Extensions;
using CORE.UI;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class RateUsDialog : JumpingDialog
{
  [SerializeField]
  private Text m_Info;
  [SerializeField]
  private Text m_Later;
  [SerializeField]
  private Text m_Rate;

  public override void OpenDialog()
  {
    base.OpenDialog();
    // A translation such as "A;B;C" yields one of A, B or C each time the dialog opens.
    m_Info.text = LocalizationManager.GetTranslation("rateUsInfo").Split(';').GetRandomOrDefault();
    m_Later.text = LocalizationManager.GetTranslation("rateUsLater").Split(';').GetRandomOrDefault();
    m_Rate.text = LocalizationManager.GetTranslation("rateUsRate").Split(';').GetRandomOrDefault();
  }

  public void Rate()
  {
    PlayerData.NeedRateUs = false;
    ActionController.RateUsDialogRateClick.Invoke();
    this.CloseDialog();
    Application.OpenURL("market://details?id=" + Application.identifier);
  }

  public void Later()
  {
    ActionController.RateUsDialogLaterClick.Invoke();
    this.CloseDialog();
  }
}
