using System;
using QUARORIO.BasicTypes.States;

namespace CPRemoteTypes
{
    /// <summary>
    /// A printer of the system as the remote calibration wizard lists it.
    /// </summary>
    [Serializable]
    public class RemotePrinter
    {
        public Guid ID;
        public string Name;
        public string ImageName;
        public string ErrorMessage;
        public QueueStatus Status;
        public Guid TypeID;
        public Guid PaperTypeID;
        public string PaperSize;
        public string PaperType;
        public string HardwareSettingsXML;
        public string Connection;
    }
}
