using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.Scheduler
{
    public interface ITask

    {
        /// <summary>
        /// Execute reports its outcome as an IQuarorioResult instead of returning nothing.
        /// </summary>
        IQuarorioResult Execute(ISchedulerEventArgs ea);
    }
}
