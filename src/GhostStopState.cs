/*
 * Overrides only init, which sets the StateID to Stop.
 */
using CORE.FSM;
using UnityEngine;

public class GhostStopState: State<Ghost, GhostState>
{
    protected override void init()
    {
        StateID = GhostState.Stop;
    }
}
