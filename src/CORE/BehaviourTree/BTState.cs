/*
 * Results a behaviour tree node can report: failure, success, continue or abort.
 */
namespace CORE.BehaviourTree
{
    public enum BTState
    {
        Failure,
        Success,
        Continue,
        Abort
    }
}
