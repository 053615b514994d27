/*
 * Scheduled task that ends automatic accel data logging: it sets the
 * ConfigErrorReport_LogAccelData app setting to false, deletes the two debug files under the
 * QUARORIO_Temp Accel temp folder, then sends the log email with the
 * ConfigErrorReport_CRMTFSNumber setting. The steps run in that order, and an exception at any
 * step is logged and returned as an error result, so the steps after it do not run.
 */
namespace QUARORIO.CP.SchedulerTasks
{
    using System;
    using CPTypes.QuarorioResult;
    using Emailing;
    using CPTypes.Scheduler;
    using global::BasicTools.Logging;
    using CPTypes.System;
    using System.IO;

    class AutoAccelLogFinishTask : ITask
    {
        private ICPSystemDefaults _systemDefaults;
        private ICPSystem _cpSystem;

        public AutoAccelLogFinishTask(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            _systemDefaults = cpSystem.SystemDefaults;
        }

        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            try
            {
                // Removing the key first leaves it holding only the new value. This method does
                // not call Save on the configuration.
                _systemDefaults.Config.AppSettings.Settings.Remove("ConfigErrorReport_LogAccelData");
                _systemDefaults.Config.AppSettings.Settings.Add("ConfigErrorReport_LogAccelData", false.ToString());

                string filePath;
                filePath = System.IO.Path.Combine(Path.GetTempPath(), "QUARORIO_Temp", "Accel\\debug_accel_file");
                // File.Delete does nothing when the file is missing, but throws when the folder is
                // missing, which ends the task with an error before the email is sent.
                File.Delete(filePath);

                filePath = System.IO.Path.Combine(Path.GetTempPath(), "QUARORIO_Temp", "Accel\\debug_accel_param");
                File.Delete(filePath);


                AutomaticAccelLogEmailService sentEmal = new AutomaticAccelLogEmailService(_cpSystem);
                // The settings indexer yields null for an absent key, so reading Value throws and
                // the task returns an error.
                sentEmal.SendEmail(_systemDefaults.Config.AppSettings.Settings["ConfigErrorReport_CRMTFSNumber"].Value);
                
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
