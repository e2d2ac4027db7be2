/*
 * Sleep state: plays Idle and loops a sequence that pops a "Z" text once per second at a screen
 * point computed on entry. Unless SleepTime is -1, the switch to Scatter is nested in two
 * parent.Invoke calls, the inner one given 1 as its time. Exit kills the loop.
 */
using CORE.Extensions;
using CORE.FSM;
using CORE.UI;
using DG.Tweening;
using UnityEngine;

public class GhostSleepState : State<Ghost, GhostState>
{
    private Sequence sleepAnimation;

    protected override void init()
    {
        StateID = GhostState.Sleep;
    }

    public override void Enter()
    {
        parent.FrameAnimator.StartAnimation("Idle");
        
        runSleepAnimation();
    }

    public override void Exit()
    {
        sleepAnimation.Kill();
        
        parent.FrameAnimator.StopAnimation();
        StopAllCoroutines();
    }

    private void runSleepAnimation()
    {
        sleepAnimation = DOTween.Sequence();
        // Projected only once, half a unit above the ghost, so the Z does not follow later
        // movement of the ghost or camera.
        Vector3 position = parent.Camera.WorldToScreenPoint(transform.position + new  Vector3(0, 0.5f, 0));
        sleepAnimation.AppendCallback(() =>
        {
            PopUpText.Instance.Show("Z", 100, position, 1);
        });
        sleepAnimation.AppendInterval(1);
        sleepAnimation.SetLoops(-1, LoopType.Restart);

        if (parent.SleepTime != -1)
        {
            parent.Invoke(() =>
            {
                parent.Invoke(() =>
                {
                    fsm.ChangeState(GhostState.Scatter);
                }, 1);
            },  parent.SleepTime);
        }
    }
}
