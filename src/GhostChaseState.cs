/*
 * Chase behaviour for a ghost's state machine. On entry it raises speed by ChaseSpeedFactor,
 * capped at MaxSpeed, and finishes any step toward TargetLocation. It then walks cell by cell
 * along Ghost.GetToPathmanWay until that path is too short, and then switches to Scatter. Exit
 * restores the base speed and stops movement and animation.
 */
using CORE.Extensions;
using CORE.FSM;
using UnityEngine;

public class GhostChaseState: State<Ghost, GhostState>
{
    private float speed;

    protected override void init()
    {
        StateID = GhostState.Chase;

        speed = parent.Speed;
    }

    public override void Enter()
    {
        speed = parent.Speed * parent.ChaseSpeedFactor;
        // Example: Speed 2, ChaseSpeedFactor 1.5 and MaxSpeed 2.5 give 3, which is clamped to 2.5.
        speed = Mathf.Clamp(speed, 0, parent.MaxSpeed);
        parent.SetSpeed(speed);

        parent.FrameAnimator.StartAnimation("Chase");

        if (parent.Location != parent.TargetLocation)
        {
            parent.MoveTo(parent.TargetLocation, moveNext);
        }
        else
        {
            moveNext();
        }

        if (parent.ChaseTime != -1)
        {
            parent.Invoke(() =>
            {
                fsm.ChangeState(GhostState.Scatter);
            }, parent.ChaseTime);
        }
    }

    public override void Exit()
    {
        parent.SetSpeed(parent.Speed);

        parent.StopMoving();

        parent.FrameAnimator.StopAnimation();

        StopAllCoroutines();
    }

    private void moveNext()
    {
        var way = Ghost.GetToPathmanWay(parent.Location);
        // way[1] is used as the next cell, so a path of one cell or none ends the chase at once.
        if (way.Count > 1)
        {
            var newLocation = way[1];

            parent.MoveTo(newLocation, moveNext);
        }
        else
        {
            fsm.ChangeState(GhostState.Scatter);
        }
    }
}
