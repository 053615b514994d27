/*
 * Event data for a started backup or restore job, carrying its task name, identifier and
 * permission flag; all three are fixed by the constructor and read-only.
 */
using System;

namespace QUARORIO.CPTypes.ExportImport
{
    public class BackupRestoreJobStartedEventArgs : EventArgs
    {
        #region Members
        private readonly string _taskName;
        private readonly Guid _id;
        private readonly bool _fullPermission;
        #endregion

        #region Constructors

        public BackupRestoreJobStartedEventArgs(string taskName, Guid id, bool fullPermission)
        {
            _taskName = taskName;
            _id = id;
            _fullPermission = fullPermission;
        }

        /// <summary>
        /// Same as the three-argument constructor with fullPermission set to false.
        /// </summary>
        public BackupRestoreJobStartedEventArgs(string taskName, Guid id)
            : this(taskName, id, false)
        {
        }

        #endregion

        #region Properties

        public string TaskName { get { return _taskName; } }
        public Guid ID { get { return _id; } }
        public bool FullPermission { get { return _fullPermission; } }
        #endregion

    }
}
