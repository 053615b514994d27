using System;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnShared.Common
{
    /// <summary>
    /// Connection through a Windows printer queue, with the ICC profile used for that queue.
    /// </summary>
    [Serializable]
    public class SpoolerConnectionSettings : ConnectionSettingsBase
    {
        private string _spooler = string.Empty;
        private string _printerICC = string.Empty;

        public SpoolerConnectionSettings() : base(ConnectionFactory.SpoolerConnection) { }

        public string Spooler
        {
            get { return _spooler; }
            set { _spooler = value; }
        }

        public string PrinterICC
        {
            get { return _printerICC; }
            set { _printerICC = value; }
        }
    }
}
