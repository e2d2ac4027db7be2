/*
 * Example state values for idle and running.
 */
namespace CORE.Examples
{
    public enum StateEnum
    {
        IDLE,
        RUN
    }
}
