/*
 * Scheduled task that starts an automatic search and install of OpenColor data from the default
 * source unless an update is already in progress, and reports success either way.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;

namespace QUARORIO.CP.SchedulerTasks
{
    public class OpenColorUpdateTask : ITask
    {
        private ICPSystem _cpSystem;
        
        public OpenColorUpdateTask(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            // The in-progress check keeps a run from starting a second update while one is still
            // going.
            if (!_cpSystem.EntityUpdate.FileLoadService.OpenColor.UpdateInProgress)
                _cpSystem.EntityUpdate.FileLoadService.OpenColor.AutoSearchAndInstall(_cpSystem.EntityUpdate.FileLoadService.OpenColor.GetDefaultSource());
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
