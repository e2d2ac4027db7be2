/*
 * Runs the crystal shop. Each time the dialog opens it reports the current crystal count, fills
 * the three pack sizes from Balance and shows or hides each pack's action object from Balance
 * flags. It also wires the watch button to a rewarded video when one is loaded, or else to a "try
 * next time" popup with the button dimmed. Pack purchases go straight to IAPManager. A rewarded
 * view subscribes two ADSManager callbacks that each remove both subscriptions, so whichever fires
 * first ends them. A reward adds one crystal and broadcasts the new total.
 */
using CORE.Extensions;
using CORE.UI;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class ShopDialog : JumpingDialog
{
    [SerializeField]
    private Button m_Watch;

    [SerializeField]
    private CanvasGroup m_WatchCanvasGroup;

    [SerializeField]
    private Text m_Pack1CrystalsCount;
    
    [SerializeField]
    private Text m_Pack2CrystalsCount;
    
    [SerializeField]
    private Text m_Pack3CrystalssCount;

    [SerializeField]
    private GameObject m_Pack1Action;
    
    [SerializeField]
    private GameObject m_Pack2Action;
    
    [SerializeField]
    private GameObject m_Pack3Action;

    public override void OpenDialog()
    {
        ActionController.OpenShopDialog(PlayerData.Crystals);

        m_Pack1CrystalsCount.text = Balance.Pack1Crystals.ToString();
        m_Pack2CrystalsCount.text = Balance.Pack2Crystals.ToString();
        m_Pack3CrystalssCount.text = Balance.Pack3Crystals.ToString();

        // Both handlers are removed before one is added because the dialog can be opened many
        // times; without this, listeners would pile up and one tap would run several handlers.
        m_Watch.onClick.RemoveListener(showRewardedVideo);
        m_Watch.onClick.RemoveListener(showPopUpText);

        if (CustomRewardedVideo.IsLoaded)
        {
            m_WatchCanvasGroup.alpha = 1;
            m_Watch.onClick.AddListener(showRewardedVideo);
        }
        else
        {
            m_WatchCanvasGroup.alpha = 0.7f;
            m_Watch.onClick.AddListener(showPopUpText);
        }

        m_Pack1Action.SetActive(Balance.Pack1Action);
        m_Pack2Action.SetActive(Balance.Pack2Action);
        m_Pack3Action.SetActive(Balance.Pack3Action);

        base.OpenDialog();
    }

    public void BuyPack1()
    {
        IAPManager.Instance.BuyPack1();
    }

    public void BuyPack2()
    {
        IAPManager.Instance.BuyPack2();
    }

    public void BuyPack3()
    {
        IAPManager.Instance.BuyPack3();
    }

    public void ShowRewardedVideo()
    {
        // Runs the private handler after 0.3 seconds; it checks IsLoaded again itself, so if no ad
        // is loaded by then nothing is shown.
        this.Invoke(showRewardedVideo, 0.3f);
    }

    private void showRewardedVideo()
    {
        if (CustomRewardedVideo.IsLoaded)
        {
            // Subscribes just before showing, so these handlers belong to this one view; each
            // handler removes both, so a later video cannot grant crystals again through stale
            // subscriptions.
            ADSManager.Action_VideoIsRewarded += getCrystal;
            ADSManager.Action_VideoIsClosed += notGetCrystal;

            ADSManager.Instance.ShowRewardedVideo();
        }
    }
    
    private void showPopUpText()
    {
        PopUpText.Instance.Show(LocalizationManager.GetTranslation("tryNextTime"), 100, 0, true);
    }

    private void getCrystal()
    {
        ADSManager.Action_VideoIsRewarded -= getCrystal;
        ADSManager.Action_VideoIsClosed -= notGetCrystal;

        // Each rewarded view grants exactly one crystal, and the event carries the new total, the
        // delta 1 and the source tag.
        PlayerData.Crystals++;
        ActionController.CrystalsChanged(PlayerData.Crystals, 1, "RewardedVideo");
    }
    
    private void notGetCrystal()
    {
        ADSManager.Action_VideoIsRewarded -= getCrystal;
        ADSManager.Action_VideoIsClosed -= notGetCrystal;
    }
}
