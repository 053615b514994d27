/*
 * Scheduled task that asks the database maintenance service to clean up the tracking tables and
 * returns success. If that throws, it logs the exception and returns it as an error result.
 */
using System;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Scheduler;
using BasicTools.Logging;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.SchedulerTasks
{
    public class CleanupTrackingTablesTask : ITask
    {
        private ICPSystem _cpSystem;

        public CleanupTrackingTablesTask(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            try
            {
                _cpSystem.SystemDB.Maintenance.CleanupTrackingTables();    
                                    
                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);

                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }
    }
}
