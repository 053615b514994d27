using System;

namespace CPRemoteTypes
{
    /// <summary>
    /// A measuring device of a calibration set detail as the remote calibration wizard sees it:
    /// serializable, so it can cross process boundaries.
    /// </summary>
    [Serializable]
    public class RemoteMeasDeviceTagInfo
    {
        public Guid CaliSetDetailID;
        public Type devType;
        public string DisplayName;
        public string propDevice;
        public bool propUV;
        public bool HasSoftwareFilter;
    }
}
