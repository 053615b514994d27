using System;

namespace CPRemoteTypes
{
    /// <summary>
    /// A calibration set the remote calibration wizard can calibrate a printer for.
    /// </summary>
    [Serializable]
    public class RemoteCaliSet
    {
        public Guid ID;
        public string Name;
        public bool _hasWhiteLin;
        public bool HasExternalDevice;
        public bool HasInternalDevice;
    }
}
