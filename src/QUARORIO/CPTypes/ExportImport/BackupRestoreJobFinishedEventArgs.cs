/*
 * Event data for a finished backup or restore job: the log item describing the job, a list of
 * backup item strings, and a flag saying whether the application should restart. Every value is
 * set by a constructor and exposed read-only. The list is the caller's own instance, so later
 * changes to it still show through BackupItems.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.ExportImport
{
    public class BackupRestoreJobFinishedEventArgs : EventArgs
    {
        #region Members

        private readonly BackupRestoreLogItem _logItem;
        private readonly List<String> _backupItems;
        private readonly bool _shouldRestartApp;

        #endregion


        #region Properties

        /// <summary>
        /// Does the control application mustbe restarted
        /// </summary>
        public bool ShouldRestartApp
        {
            get { return _shouldRestartApp; }
        }

        public List<String> BackupItems
        {
            get { return _backupItems; }
        }

        public BackupRestoreLogItem LogItem
        {
            get { return _logItem; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// With this constructor ShouldRestartApp keeps its default of false.
        /// </summary>
        public BackupRestoreJobFinishedEventArgs(BackupRestoreLogItem logItem, List<String> backupItems)
        {
            _logItem = logItem;
            _backupItems = backupItems;
        }

        public BackupRestoreJobFinishedEventArgs(BackupRestoreLogItem logItem, List<String> backupItems, bool shouldRestartApp)
        {
            _logItem = logItem;
            _backupItems = backupItems;
            _shouldRestartApp = shouldRestartApp;
        }

        #endregion
    }
}
