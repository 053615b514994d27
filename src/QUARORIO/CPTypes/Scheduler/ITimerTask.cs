/*
 * An ITask that also reports, through IsItTimeForExecute, whether it is due to run.
 */
namespace QUARORIO.CPTypes.Scheduler
{
    public interface ITimerTask : ITask
    {
        bool IsItTimeForExecute { get; }
    }
}
