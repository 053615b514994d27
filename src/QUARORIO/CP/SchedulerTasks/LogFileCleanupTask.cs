/*
 * Cleanup task that deletes files of every extension under QUARORIO_Temp in the user's temp folder
 * once they are older than the configured temp cleanup period, when temp cleanup is enabled.
 */
using System.IO;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.SchedulerTasks
{
    class LogFileCleanupTask : CleanupBaseTask
    {
        /// <summary>
        /// "*" passes the base extension check for every file, including files without an
        /// extension.
        /// </summary>
        private string[] extensionsToDelete = new[] { "*" };

        public LogFileCleanupTask(QUARORIO.CPTypes.System.ICPSystemDefaults systemDefaults)
            : base(systemDefaults)
        {

        }

        public override bool IsCleanupEnabled
        {
            get { return _systemDefaults.IsTempCleanupEnabled; }
        }

        public override int CleanupPeriod
        {
            get { return _systemDefaults.TempCleanupValue; }
        }

        public override string[] ExtensionsToDelete
        {
            get { return extensionsToDelete; }
        }

        public override string OutputDataFolder
        {
            get
            {
                return Path.Combine(Path.GetTempPath(), "QUARORIO_Temp");
            }
        }
    }
}
