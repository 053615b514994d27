/*
 * Mutable record of one backup or restore task: its identifier, task name, overall result,
 * permission flag and a list of log messages. Both constructors set the identifier and start with
 * an empty message list. The name and the flag stay at their defaults until assigned, and so does
 * the result in the one-argument form.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.ExportImport
{
    public class BackupRestoreLogItem 
    {
        #region Members

        private Guid _id;
        private string _taskName;
        private IQuarorioResult _taskResult;
        private List<BackupRestoreTaskLogMessage> _messages;
        private bool _fullPermission;

        #endregion

        #region Properties

        public Guid ID
        {
            get { return _id; } 
            set { _id = value; }
        }

        public string TaskName
        {
            get { return _taskName; }
            set { _taskName = value; }
        }

        public IQuarorioResult TaskResult
        {
            get { return _taskResult; }
            set { _taskResult = value; }
        }

        /// <summary>
        /// The setter replaces the whole list, so after a caller assigns null this property returns
        /// null.
        /// </summary>
        public List<BackupRestoreTaskLogMessage> LogMessages
        {
            get { return _messages; }
            set { _messages = value; }
        }

        public bool FullPermission
        {
            get { return _fullPermission; }
            set { _fullPermission = value; }
        }
        #endregion

        #region Constructors
        public BackupRestoreLogItem(Guid id)
        {
            _id = id;
            _messages = new List<BackupRestoreTaskLogMessage>();
        }

        public BackupRestoreLogItem(Guid id, IQuarorioResult taskResult)
        {
            _id = id;
            _taskResult = taskResult;
            _messages = new List<BackupRestoreTaskLogMessage>();
        }
         #endregion

     }
}
