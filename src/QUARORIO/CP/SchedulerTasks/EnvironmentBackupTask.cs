/*
 * Runs an automatic environment backup when the scheduler calls Execute and the configured weekly
 * schedule says one is due. Execute reads the backup settings from the shared system object and
 * asks IsBackupTimeSchedule whether this call falls on a due time. If so, it stamps
 * LastExecutedDate before the backup engine writes to the configured folder and file name. Start,
 * finish or failure is recorded as an application event; a failure is also logged and, when the
 * alert settings ask for it, e-mailed. The lock makes overlapping calls on one instance run one
 * after another.
 */
using System;
using System.IO;

using QuarorioResult = QUARORIO.CPTypes.QuarorioResult;
using QuarorioResultFactory = QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory;
using Scheduler = QUARORIO.CPTypes.Scheduler;


using QUARORIO.Localized.Resources;
using QUARORIO.CP.Properties;
using ResourceStrings = QUARORIO.Localized.Resources.Properties.Resources;
using QUARORIO.CP.Emailing;

namespace QUARORIO.CP.SchedulerTasks
{
    public class EnvironmentBackupTask : ShedulerTaskBase, QUARORIO.CPTypes.Scheduler.ITask
    {
        #region Private Fields

        private const int _numberOfDaysInWeek = 7;
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        /// <summary>
        /// Serialises Execute calls on this instance, so a second caller passes the already updated
        /// LastExecutedDate to the schedule check instead of reading the old one.
        /// </summary>
        private object _syncObject = new object();

        #endregion

        #region Constructors

        public EnvironmentBackupTask(QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        #endregion

        #region Methods

        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult Execute(QUARORIO.CPTypes.Scheduler.ISchedulerEventArgs ea)
        {
            // The result starts as success and is never replaced, so a skipped or failed backup
            // still reports success to the scheduler; failures show only as events, log entries
            // and e-mail.
            QuarorioResult.IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            lock (_syncObject)
            {
                // Nothing happens unless the settings object exists and automatic creation is
                // switched on.
                if (_cpSystem.EnvironmentBackupSchedulerIntervals != null && _cpSystem.EnvironmentBackupSchedulerIntervals.AutomaticCreationOfEnvironmentBackup)
                {
                    // Both the folder and the file name are needed to build the target path; if
                    // either is null or empty, the schedule is not even checked.
                    if (!String.IsNullOrEmpty(_cpSystem.EnvironmentBackupSchedulerIntervals.BackupFolder) && !String.IsNullOrEmpty(_cpSystem.EnvironmentBackupSchedulerIntervals.EnvBackupName))
                    {
                        string schedulerBackupStartAt = _cpSystem.EnvironmentBackupSchedulerIntervals.StartAt;
                        DateTime schedulerBackupStartDate = _cpSystem.EnvironmentBackupSchedulerIntervals.StartSchedulerDate;
                        int schedulerRepeateWeekIntervals = _cpSystem.EnvironmentBackupSchedulerIntervals.RepeatWeekInterval;
                        DateTime lastTimeDatabaseWasAutomaticaly = _cpSystem.EnvironmentBackupSchedulerIntervals.LastExecutedDate;
                        Scheduler.SelectedDaysInWeek schedulerSelectedDays = _cpSystem.EnvironmentBackupSchedulerIntervals.SelectedDays;

                        if (IsBackupTimeSchedule(schedulerBackupStartAt, schedulerBackupStartDate, schedulerRepeateWeekIntervals, lastTimeDatabaseWasAutomaticaly, schedulerSelectedDays))
                        {
                            // The stamp is stored before the backup runs, so a backup that fails
                            // or throws still counts as executed; the same time is shown in the
                            // failure message.
                            DateTime timeLastExecutedDate = DateTime.Now;

                            _cpSystem.EnvironmentBackupSchedulerIntervals.LastExecutedDate =
                                timeLastExecutedDate;

                            bool error = false;

                            // A false return from Backup and a thrown exception both end in the
                            // same failure branch; only the exception is written to the log here.
                            try
                            {
                                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(ResourceStrings.ApplicationEventSource_Backup, ResourceStrings.ApplicationEvent_EnvBackupStarted);

                                String environmentBackupFilePath = Path.Combine(
                                                    _cpSystem.EnvironmentBackupSchedulerIntervals.BackupFolder,
                                                    _cpSystem.EnvironmentBackupSchedulerIntervals.EnvBackupName);

                                //create environment backup
                                if (!_cpSystem.BackupRestoreEngine.Backup(environmentBackupFilePath))
                                {
                                    error = true;
                                }
                            }
                            catch (System.Exception exception)
                            {
                                error = true;
                                global::BasicTools.Logging.Logging.LogException(exception);
                            }

                            if (error)
                            {
                                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(ResourceStrings.ApplicationEventSource_Backup, ResourceStrings.ApplicationEvent_EnvBackupFailed);
                                //inform user that backup failed
                                String message =
                                            String.Format(ResourceStrings.EnvironmentBackupSchedulerBackupFailed,
                                                timeLastExecutedDate);
                                global::BasicTools.Logging.Logging.LogMessage(message);

                                // The event and log entry are written on every failure; the e-mail
                                // goes out only when scheduled environment backup failures are
                                // enabled in the alert settings.
                                if (_cpSystem.SystemAlertEmail.ScheduledEnvironmentBackupFailed)
                                    SendEmailNotification(message);
                            }
                            else
                                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(ResourceStrings.ApplicationEventSource_Backup, ResourceStrings.ApplicationEvent_EnvBackupFinished);
                        }

                    }
                }
            }
            return result;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Creates a new e-mail service for each failure, passing the system object, and sends the
        /// message that is already formatted with the execution time.
        /// </summary>
        private void SendEmailNotification(String message)
        {
            EnvironmentBackupFailedEmailService emailService = new EnvironmentBackupFailedEmailService(_cpSystem);
            emailService.SendEmail(message);
        }

        #endregion
    }
}
