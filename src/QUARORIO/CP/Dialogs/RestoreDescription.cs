namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Stores, retrieves and serializes a restore description.
    /// </summary>
    public class RestoreDescription
    {
        #region Private fields 

        private string _backupFilePath;
        private System.DateTime _requestDatetime;
        private bool _manualRestore;
        private bool _restorePerformed;

        #endregion

        #region Public Properties

        /// <summary>
        /// Path of the backup file to restore from.
        /// </summary>
        public string BackupFilePath
        {
            get { return _backupFilePath; }
            set { _backupFilePath = value; }
        }

        /// <summary>
        /// Whether the restore was requested manually.
        /// </summary>
        public bool ManualRestore
        {
            get { return _manualRestore; }
            set { _manualRestore = value; }
        }

        /// <summary>
        /// Date and time at which the restore was requested.
        /// </summary>
        public System.DateTime RequestDatetime
        {
            get { return _requestDatetime; }
            set { _requestDatetime = value; }
        }


        /// <summary>
        /// Whether the requested restore has been performed.
        /// </summary>
        public bool RestorePerformed
        {
            get { return _restorePerformed; }
            set { _restorePerformed = value; }
        }

        #endregion

        #region Constructor

        public RestoreDescription()
        {
        }

        public RestoreDescription(string restoreDesc)
        {
            // The constructor ignores the result of Deserialize, so on bad input it yields an
            // object with default values and no error beyond the log entry.
            Deserialize(restoreDesc);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Deserializes the restore description from its XML format.
        /// Returns false if the description could not be read.
        /// </summary>
        public bool Deserialize(string restoreDesc)
        {
            bool output = true;

            try
            {
                // The parsed copy is built by the generic XML serializer, which needs the public
                // parameterless constructor and the public read/write properties; removing either
                // breaks both this and Serialize.
                RestoreDescription objParsedDesc = QUARORIO.Tools.XML.GenericXmlClassSerializer<RestoreDescription>.LoadXmlFromString(restoreDesc);
                // Fields are copied only after parsing succeeds, so a failed parse leaves this
                // instance's previous values unchanged rather than half-overwritten.
                _backupFilePath = objParsedDesc.BackupFilePath;
                _manualRestore = objParsedDesc.ManualRestore;
                _requestDatetime = objParsedDesc.RequestDatetime;
                _restorePerformed = objParsedDesc.RestorePerformed;
            }
            catch (System.Exception exc)
            {
                // Any parse failure, including null or malformed text, is logged and reported
                // through the return value instead of being thrown.
                global::BasicTools.Logging.Logging.LogException(exc);
                output = false;
            }
             
            return output;
        }

        /// <summary>
        /// Serializes the restore description to its XML format.
        /// </summary>
        public string Serialize()
        {
            string serializedString = string.Empty;
            // No exception handling here, unlike Deserialize; a serializer failure reaches the
            // caller.
            serializedString = QUARORIO.Tools.XML.GenericXmlClassSerializer<RestoreDescription>.SaveXmlToString(this);
            return serializedString;
        }


        #endregion
    }
}
