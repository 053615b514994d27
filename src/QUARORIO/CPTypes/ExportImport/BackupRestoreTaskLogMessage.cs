/*
 * Mutable pair holding one log line of a backup or restore task: its text and an IQuarorioResult
 * stored as the message type. BackupRestoreLogItem keeps a list of these.
 */
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.ExportImport
{
    public class BackupRestoreTaskLogMessage
    {
        #region Members
        private IQuarorioResult _type;
        private string _text;
        #endregion

        #region Properties

        public IQuarorioResult Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        #endregion

        #region Constructors

        public BackupRestoreTaskLogMessage(IQuarorioResult type, string text)
        {
            _type = type;
            _text = text;
        }
        #endregion
    }
}
