/*
 * Builds the level menu on start. It shows the crystal count and the sound icon, and creates an
 * opened or closed button for each Balance level from PlayerData's open flags. The crystal label
 * stays in sync through CrystalsChanged until the screen is destroyed. After asking
 * TimeEventController about a daily reward, it shows at most one extra prompt: the fortune wheel,
 * else a rate-us dialog, else an interstitial ad when FromLevel is set.
 */
using System;
using System.Linq;
using CORE;
using CORE.SessionData;
using CORE.UI;
using UnityEngine;
using UnityEngine.UI;

public class MenuScreen : MonoBehaviour
{
    [SerializeField]
    private Text m_Crystals;
    
    [SerializeField]
    private Transform m_Levels;

    [SerializeField]
    private OpenedLevelButton m_OpenedLevelButton;
    
    [SerializeField]
    private ClosedLevelButton m_ClosedLevelButton;

    // Changing Sound
    [SerializeField]
    private Image m_Sound;

    [SerializeField]
    private Sprite m_SoundOn;

    [SerializeField]
    private Sprite m_SoundOff;

    [SerializeField]
    private SpritesContainer m_Sprites;

    [SerializeField]
    private GameObject m_FortuneWheel;

    /// <summary>
    /// Static, so it keeps its value across scene loads; this screen only reads it, to decide on
    /// the interstitial.
    /// </summary>
    public static bool FromLevel = false;
    
    private void Start()
    {
        // Time.timeScale persists across scene loads in Unity, so it is set back to normal speed
        // on entering the menu.
        Time.timeScale = 1;

        m_Crystals.text = PlayerData.Crystals.ToString();
        m_Sound.sprite = PlayerData.IsMusicOn ? m_SoundOn : m_SoundOff;

        foreach(Level level in Balance.Levels)
        {
            if (PlayerData.GetLevelIsOpen(level.Number))
            {
                var buttonObject = Instantiate(m_OpenedLevelButton.gameObject, m_Levels);
                var button = buttonObject.GetComponent<OpenedLevelButton>();
                // Sprites are indexed by level number minus one, so level 1 takes sprite 0.
                button.Create(level, m_Sprites.GetSprite(level.Number - 1));
            }
            else
            {
                var buttonObject = Instantiate(m_ClosedLevelButton.gameObject, m_Levels);
                var button = buttonObject.GetComponent<ClosedLevelButton>();
                // Locked levels also get their price, unlike opened buttons.
                button.Create(level, level.Price, m_Sprites.GetSprite(level.Number - 1));
            }
        }

        CustomBanner.Instance.ShowBanner();

        ActionController.CrystalsChanged += onCrystalsChanged;

        // The wheel stays hidden until the daily-reward callback decides whether to show it.
        m_FortuneWheel.SetActive(false);
        TimeEventController.Instance.CheckDailyReward(needDailyReward =>
        {
            // Rate-us needs NeedRateUs, a done-levels count listed in Balance.RateUs, and a count
            // unequal to LastRateUs. For example, with 3 in RateUs and 3 levels done, the dialog
            // opens once and 3 is stored, so it does not ask again.
            if (needDailyReward)
                m_FortuneWheel.SetActive(true);
            else
                if (PlayerData.NeedRateUs && PlayerData.DoneLevelsCount != PlayerData.LastRateUs && Balance.RateUs.Contains(PlayerData.DoneLevelsCount))
                {
                    Dialog.OpenDialog("RateUs");
                    PlayerData.LastRateUs = PlayerData.DoneLevelsCount;
                }
                else
                    if(FromLevel)
                        ADSManager.Instance.ShowInterstitialADS();
        });
    }

    public void Shop()
    {
        Dialog.OpenDialog("Shop");
        ActionController.ShopClick(0);
    }

    public void ChangeSound()
    {
        bool isMusicOn = !PlayerData.IsMusicOn;

        // The flipped state is broadcast first, then stored, and the icon is swapped to match.
        ActionController.ChangeSoundsState(isMusicOn);
        PlayerData.IsMusicOn = isMusicOn;
        m_Sound.sprite = 
            isMusicOn ? m_SoundOn : m_SoundOff;
    }

    public void FortuneWheel()
    {
        // The button is hidden before the reward dialog opens, so it cannot be pressed again while
        // this screen is shown.
        m_FortuneWheel.SetActive(false);
        ActionController.OpenRewardDialog(true, Balance.FortuneWheelDailyRewards, null);
    }

    private void onCrystalsChanged(int count, int add, string source)
    {
        m_Crystals.text = count.ToString();
    }

    private void OnDestroy()
    {
        ActionController.CrystalsChanged -= onCrystalsChanged;
    }
}
