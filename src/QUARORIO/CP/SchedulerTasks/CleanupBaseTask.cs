/*
 * Base for scheduled tasks that delete old files in a folder tree, with subclasses supplying the
 * folder, age in days, enable flag and allowed extensions. Execute works only when defaults exist,
 * cleanup is enabled, the period is positive and the folder is set and exists. It then walks the
 * tree depth first, deleting files created more than the period ago whose extension is listed, or
 * all files when "*" is listed. Failures deleting a file are logged and do not stop the walk.
 */
using System;
using System.IO;
using System.Linq;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.SchedulerTasks
{
    public abstract class CleanupBaseTask : ITask
    {
        protected ICPSystemDefaults _systemDefaults;
        public abstract int CleanupPeriod { get; }
        public abstract string OutputDataFolder { get; }
        public abstract bool IsCleanupEnabled { get; }
        public abstract string[] ExtensionsToDelete { get; }

        public CleanupBaseTask(ICPSystemDefaults systemDefaults)
        {
            _systemDefaults = systemDefaults;
        }

        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            if (_systemDefaults != null 
                && IsCleanupEnabled
                && CleanupPeriod > 0
                && !string.IsNullOrEmpty(OutputDataFolder))
            {
                DirectoryInfo dataFolder = new DirectoryInfo(OutputDataFolder);
                if (dataFolder != null && dataFolder.Exists)
                {
                    CleanupFolder(dataFolder, CleanupPeriod);
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        private void CleanupFolder(DirectoryInfo directory, int expiryDays, bool canDeleteFolder = false)
        {
            // Subfolders are handled before this folder's files, and folders themselves are not
            // deleted. An error listing a folder is not caught here and leaves Execute.
            foreach (var subDirectory in directory.GetDirectories())
            {
                this.CleanupFolder(subDirectory, expiryDays, canDeleteFolder: true);
            }
            var files = directory.GetFiles();
            foreach (var fi in files)
            {
                // With a 7-day period, a file created 8 days ago qualifies and one created 6 days
                // ago does not. Extensions carry the leading dot, as FileInfo.Extension gives
                // them, and compare without regard to case.
                if (fi.CreationTime < DateTime.Now.AddDays(-expiryDays) 
                    && ExtensionsToDelete.Any(e => e.Equals("*") || e.Equals(fi.Extension, StringComparison.CurrentCultureIgnoreCase)))
                {
                    DeleteFileSystem(fi);
                }
            }
        }

        private void DeleteFileSystem(FileSystemInfo fileSystemInfo)
        {
            try
            {
                //If we don't do the following, the error "Access denied exception" will be thrown if the first deleted file has "Read Only" attribute
                if ((fileSystemInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    // XOR clears the flag because the check above proved it is set.
                    fileSystemInfo.Attributes ^= FileAttributes.ReadOnly;
                }

                fileSystemInfo.Delete();
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }
    }
}
