// Stand-in for the i1iSis chart reader SDK (namespace ISIS), which is not available here.
// It lets the iSis device code run: no instrument is ever attached, so every call answers
// "device not connected" and no option or measurement value is delivered.
namespace ISIS
{
    /// <summary>
    /// Result codes of the iSis SDK calls. QUARORIOEnum_MES_SUCCESS and NoError both mean success.
    /// </summary>
    public enum iSisErrorType
    {
        NoError = 0,
        DeviceNotConnected,
        DeviceNotReady,
        NoChartInDevice,
        PaperJam,
        WhiteTileDirty,
        NoSubstrateWhite,
        CommunicationError,
        HardwareError,
        InvalidArgument,
        InvalidData,
        IndexOutOfBounds,
        NoDataAvailable,
        DataOutOfLimit,
        WorkflowError,
        Exception,
        UnknownError,
    }

    /// <summary>
    /// Access to the instrument. With no instrument attached every call reports DeviceNotConnected.
    /// </summary>
    public class IsisAPIBase
    {
        public iSisErrorType IsConnected()
        {
            return iSisErrorType.DeviceNotConnected;
        }

        public iSisErrorType Reset()
        {
            return iSisErrorType.DeviceNotConnected;
        }

        /// <summary>
        /// Empty: no instrument answers.
        /// </summary>
        public string GetOption(string key)
        {
            return string.Empty;
        }

        public iSisErrorType SetOption(string key, string value)
        {
            return iSisErrorType.DeviceNotConnected;
        }

        public iSisErrorType IsChartInserted(ref bool isChartInserted)
        {
            isChartInserted = false;
            return iSisErrorType.DeviceNotConnected;
        }

        public iSisErrorType TriggerPreScan()
        {
            return iSisErrorType.DeviceNotConnected;
        }

        public iSisErrorType TriggerMeasurement(bool withPreScan)
        {
            return iSisErrorType.DeviceNotConnected;
        }

        public iSisErrorType GetTriStimulus(int row, int column, ref float[] triStimulus)
        {
            triStimulus = null;
            return iSisErrorType.DeviceNotConnected;
        }

        public iSisErrorType GetSpectrum(int row, int column, ref float[] spectrum)
        {
            spectrum = null;
            return iSisErrorType.DeviceNotConnected;
        }

        public iSisErrorType MoveHome()
        {
            return iSisErrorType.DeviceNotConnected;
        }
    }
}
