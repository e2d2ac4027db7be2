/*
 * Runs a fortune-wheel reward. Open writes the reward amounts on the wheel sectors and resets the
 * wheel, Push spins it to a randomly chosen reward, and Collect adds that reward to the crystals
 * before closing every dialog and running the stored callback. rewardIndex is shared between spin
 * and Collect, and the Collect button is only shown once the spin has finished.
 */
using CORE.Extensions;
using CORE.UI;
using DG.Tweening;
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RewardDialog : JumpingDialog
{
  [SerializeField]
  private Text m_Title;
  [SerializeField]
  private GameObject m_FortuneWheel;
  [SerializeField]
  private GameObject m_Tongue;
  [SerializeField]
  private Text[] m_RewardsOnSectors;
  [SerializeField]
  private GameObject m_Push;
  [SerializeField]
  private GameObject m_Collect;
  [SerializeField]
  private Animator m_CollectAnimator;
  [SerializeField]
  private AnimationCurve m_AnimationCurve;

  private bool isDaily;
  private int[] rewards;
  private int rewardIndex;
  private Action action;

  protected override void Awake()
  {
    base.Awake();

    ActionController.OpenRewardDialog += open;
  }

  private void open(bool isDaily, int[] rewards, Action action)
  {
    OpenDialog();

    for (int i = 0; i < m_RewardsOnSectors.Length; i++)
    {
      // Sectors without a matching reward show 0.
      if (i < rewards.Length)
        m_RewardsOnSectors[i].text = rewards[i].ToString();
      else
        m_RewardsOnSectors[i].text = "0";
    }

    m_Push.SetActive(true);
    m_Collect.SetActive(false);
    m_Title.text = isDaily ? LocalizationManager.GetTranslation("dailyReward") : LocalizationManager.GetTranslation("reward_");
    m_FortuneWheel.transform.rotation = Quaternion.Euler(0f, 0f, -75f);
    this.isDaily = isDaily;
    this.rewards = rewards;
    this.action = action;
  }

  public void Push() => spin();

  public void Collect()
  {
    // Hiding the button first stops a second press from adding the reward again.
    m_Collect.SetActive(false);
    PlayerData.Crystals += rewards[rewardIndex];
    ActionController.CrystalsChanged.Invoke(PlayerData.Crystals, rewards[rewardIndex], isDaily ? "DailyReward" : "LevelReward");
    PopUpText.Instance.Show("+" + rewards[rewardIndex], 150, 2, true);
    // Waits 2 seconds of real time before closing all dialogs and running the callback, if one was
    // given.
    this.InvokeRealtime(() =>
    {
      Dialog.CloseAllDialogs();
      if (action != null)
        action.Invoke();
    }, 2f);
  }

  private void spin()
  {
    int angle = -45;
    m_Push.SetActive(false);
    // Picks an index from 0 to rewards.Length - 1.
    rewardIndex = UnityEngine.Random.Range(0, rewards.Length);
    Sequence mainSeq = DOTween.Sequence();

    // Each tick turns the wheel by 45 degrees, and the wheel takes rewards.Length plus rewardIndex
    // ticks. For example, 8 rewards with index 3 give 11 ticks, which is a 495-degree turn.
    int tickCount = rewards.Length + rewardIndex;
    for (int i = 0; i < tickCount; i++)
    {
      // The curve sets each tick's length: a curve value of 0 gives 0.22 seconds, and a value of 1
      // gives 2.22 seconds.
      float modifier = 0.22f + m_AnimationCurve.Evaluate(i / (float)tickCount) * 2f;
      Sequence tongueSequence = DOTween.Sequence();

      tongueSequence.AppendCallback(() => AudioController.Instance.PlaySound("Click2"));

      tongueSequence.Append(DOTween.To(
            () => m_Tongue.transform.eulerAngles,
            x => m_Tongue.transform.eulerAngles = x,
            new Vector3(0f, 0f, 50f),
            0.6f * modifier)
        .SetEase(Ease.InOutQuint));

      tongueSequence.Append(DOTween.To(
            () => m_Tongue.transform.eulerAngles,
            x => m_Tongue.transform.eulerAngles = x,
            new Vector3(0f, 0f, 0f),
            0.3f * modifier)
        .SetEase(Ease.Linear));

      Sequence wheelSequence = DOTween.Sequence();

      wheelSequence.Append(DOTween.To(
            () => m_FortuneWheel.transform.eulerAngles,
            x => m_FortuneWheel.transform.eulerAngles = x,
            new Vector3(0f, 0f, angle), modifier)
        .SetRelative(true)
        .SetEase(Ease.Linear));

      mainSeq.Append(tongueSequence);
      // Join starts the wheel step at the same time as the tongue flick, and the next Append waits
      // for the longer of the two, which is the wheel's full modifier.
      mainSeq.Join(wheelSequence);
    }

    // When all ticks finish, the Collect button appears, and SetUpdate(true) makes the whole spin
    // ignore Time.timeScale.
    mainSeq.OnComplete(() =>
    {
      m_Push.SetActive(false);
      m_Collect.SetActive(true);
      m_CollectAnimator.SetTrigger("ShopBulb");
    })
    .SetUpdate(true);
  }

  protected override void OnDestroy()
  {
    ActionController.OpenRewardDialog -= open;
    base.OnDestroy();
  }
}
