/*
 * Scheduled task that writes one telemetry log entry with the current time and, for each drive
 * from the drive analysis, its name, label, free space for the current user, total free space and
 * total size. A separator line closes the entry, and the task returns success afterwards.
 */
using System;
using System.Text;
using QUARORIO.BasicTools.Diagnostics;
using BasicTools.Logging;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Scheduler;

namespace QUARORIO.CP.SchedulerTasks
{
    class HardwareLogHelperTask : ITask
    {
        private const string LINE_SEPARATOR = "------------------------------------------------------------------------------------------------------------------------------";

        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            LogDriveFreeSpace();

            return QuarorioResultFactory.GetSuccess();
        }

        private void LogDriveFreeSpace()
        {
            var drivesStatus = ProcessAnalyze.AnalyzeDriveFreeSpace();
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(string.Format("Time: {0}", DateTime.Now));
            foreach (var curDriveStatus in drivesStatus)
            {
                // Byte counts are divided by 1024 twice to give megabytes, so 5,368,709,120 bytes
                // shows as 5120 MB.
                sb.AppendLine(string.Format("Drive: {0} ({1}), free space for current user: {2} MB, total free space: {3} MB, total size: {4} MB", 
                    curDriveStatus.Name, curDriveStatus.VolumeLabel, 
                    Convert.ToInt32(curDriveStatus.AvailableFreeSpace / 1024 / 1024), 
                    Convert.ToInt32(curDriveStatus.TotalFreeSpace / 1024 / 1024), 
                    Convert.ToInt32(curDriveStatus.TotalSize / 1024 / 1024)));
            }

            // The separator marks the end of this run's entry in the log.
            sb.AppendLine(LINE_SEPARATOR);
            Logging.Log(sb.ToString(), ColorProofProductThread.Telemetry);
        }
    }
}
