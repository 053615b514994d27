using System;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnShared.Common
{
    /// <summary>
    /// Print to file: the job data is written to FileName.
    /// </summary>
    [Serializable]
    public class FileConnectionSettings : ConnectionSettingsBase
    {
        private string _fileName = string.Empty;

        public FileConnectionSettings() : base(ConnectionFactory.FileConnection) { }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }
    }
}
