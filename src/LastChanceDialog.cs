/*
 * Offers a rewarded video after the player loses. A rewarded video continues the level through
 * GameController.LastChance, while a closed video, an unloaded ad or closing the dialog ends in
 * GameOver. Each outcome is reported through ActionController.LastChance with the level number.
 */
using CORE.UI;
using UnityEngine;
using UnityEngine.UI;

public class LastChanceDialog : JumpingDialog
{
  [SerializeField]
  private SpritesContainer m_Sprites;
  [SerializeField]
  private Image m_Image;

  private int levelNumber;

  protected override void Awake()
  {
    base.Awake();

    ActionController.OpenLastChanceDialog += open;
  }

  private void open(int levelNumber)
  {
    OpenDialog();
    this.levelNumber = levelNumber;
    m_Image.sprite = m_Sprites.GetSprite(levelNumber - 1);
  }

  public void ShowRewardedVideo()
  {
    if (CustomRewardedVideo.IsLoaded)
    {
      // Both handlers are added together and each removes both, so only the first ad outcome is
      // acted on.
      ADSManager.Action_VideoIsRewarded += getLife;
      ADSManager.Action_VideoIsClosed += notGetLife;
      ADSManager.Instance.ShowRewardedVideo();
    }
    else
      CloseDialog();
  }

  public override void CloseDialog()
  {
    base.CloseDialog();
    ActionController.LastChance.Invoke(levelNumber, false);
    GameController.Instance.GameOver();
  }

  private void getLife()
  {
    ActionController.LastChance.Invoke(levelNumber, true);
    ADSManager.Action_VideoIsRewarded -= getLife;
    ADSManager.Action_VideoIsClosed -= notGetLife;
    // Uses the base close so that the override's GameOver does not run after the life has been
    // granted.
    base.CloseDialog();
    GameController.Instance.LastChance();
  }

  private void notGetLife()
  {
    ActionController.LastChance.Invoke(levelNumber, false);
    ADSManager.Action_VideoIsRewarded -= getLife;
    ADSManager.Action_VideoIsClosed -= notGetLife;
    base.CloseDialog();
    GameController.Instance.GameOver();
  }

  protected override void OnDestroy()
  {
    ActionController.OpenLastChanceDialog -= open;
    base.OnDestroy();
  }
}
