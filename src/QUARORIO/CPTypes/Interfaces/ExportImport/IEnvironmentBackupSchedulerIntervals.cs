/*
 * Holds the schedule for automatic environment backups: an on/off flag, a repeat interval in
 * weeks, selected weekdays, a start time, the backup folder, and the scheduler start and last-run
 * dates.
 */
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Scheduler;
using System;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    public interface IEnvironmentBackupSchedulerIntervals 
    {
        bool AutomaticCreationOfEnvironmentBackup { get; set; }
        int RepeatWeekInterval { get; set; }
        SelectedDaysInWeek SelectedDays { get; set; }
        /// <summary>
        /// The start time is kept as a string, with a second non-localized form beside it.
        /// </summary>
        string StartAt { get; set; }
        string NonLocalizedStartAt { get; set; }
        string BackupFolder { get; set; }
        DateTime StartSchedulerDate { get; set; }
        DateTime LastExecutedDate { get; set; }

        /// <summary>
        /// Name of the the environment backup file name.
        /// </summary>
        string EnvBackupName { get; }

        event EventHandler<QuarorioExportImportErrorOcuredEventArgs> BackupFolderErrorOccurred;
    }
}
