/*
 * Example run directions: forward, left and right.
 */
namespace CORE.Examples
{
    public enum RunStateEnum
    {
        RUN_FORWARD,
        RUN_LEFT,
        RUN_RIGHT
    }
}
