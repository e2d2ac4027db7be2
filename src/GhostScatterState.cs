/*
 * Scatter state: finishes any step toward TargetLocation, then keeps moving cell by cell in the
 * ghost's current Direction, starting each move from the previous arrival. Unless ScatterTime is
 * -1, a callback given to parent.Invoke switches to Chase, and Chase switches back to Scatter the
 * same way.
 */
using CORE.Extensions;
using CORE.FSM;
using UnityEngine;

public class GhostScatterState: State<Ghost, GhostState> 
{
    protected override void init()
    {
        StateID = GhostState.Scatter;
    }

    public override void Enter()
    {
        parent.FrameAnimator.StartAnimation("Idle");

        if (parent.Location != parent.TargetLocation)
        {
            parent.MoveTo(parent.TargetLocation, moveNext);
        }
        else
        {
            moveNext();
        }

        if (parent.ScatterTime != -1)
        {
            parent.Invoke(() =>
            {
                fsm.ChangeState(GhostState.Chase);
            }, parent.ScatterTime);
        }
    }

    public override void Exit()
    {
        // Stopping movement ends the moveNext chain started in Enter.
        parent.StopMoving();
        parent.FrameAnimator.StopAnimation();
        StopAllCoroutines();
    }

    private void moveNext()
    {
        var newLocation = Ghost.GetNextLocation(parent.Location, parent.Direction);
        parent.MoveTo(newLocation, moveNext);
    }
}
