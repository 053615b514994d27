// Stand-in for the X-Rite i1Pro 3 SDK (with its i1iO 3 table extension), which is not available
// here. It lets the i1Pro 3 code run: no instrument is ever found, every device call answers
// "device not connected", and no option, position or measurement value is delivered.
using System;

namespace XRite.I1Pro3
{
    /// <summary>
    /// The SDK calls, option keys and values, result codes and callbacks, as members of one class
    /// so that a device wrapper derived from it can use them directly.
    /// </summary>
    public class I1Pro3Api
    {
        public enum I1PRO3_ResultType
        {
            e3NoError = 0,
            e3DeviceNotConnected,
            e3InvalidHandle,
            e3InvalidArgument,
            e3ScanAbort,
            e3StripRecognitionFailed
        }

        public enum I1PRO3_ConnectionStatusType
        {
            e3InvalidConnectionHandle = 0,
            e3I1Pro3NotConnected
        }

        public enum I1PRO3_DeviceEvent
        {
            eI1Pro3Arrival,
            eI1Pro3Departure,
            eI1Pro3ButtonPressed,
            eI1Pro3HeadChanged,
            eI1Pro3ScanReadyToMove
        }

        /// <summary>
        /// A table position in millimetres.
        /// </summary>
        public struct I1PRO3_Point
        {
            public float x;
            public float y;
        }

        public delegate void I1PRO3_DeviceEventHandler(IntPtr deviceHandle, I1PRO3_DeviceEvent deviceEvent, IntPtr context);
        public delegate I1PRO3_ResultType I1PRO3_ScanRowBeginCallback(IntPtr deviceHandle, uint row, IntPtr context);
        public delegate I1PRO3_ResultType I1PRO3_ScanRowEndCallback(IntPtr deviceHandle, uint row, IntPtr context);

        // global options
        public const string I1PRO3_RESET = "Reset";
        public const string I1PRO3_ALL = "All";
        public const string I1PRO3_LAST_ERROR_TEXT = "LastErrorText";
        public const string I1PRO3_LAST_ERROR_NUMBER = "LastErrorNumber";

        // device options
        public const string I1PRO3_SERIAL_NUMBER = "SerialNumber";
        public const string I1PRO3_MEASUREMENT_MODE = "MeasurementMode";
        public const string I1PRO3_REFLECTANCE_SCAN = "ReflectanceScan";
        public const string I1PRO3_REFLECTANCE_SPOT = "ReflectanceSpot";
        public const string I1PRO3_PATCH_RECOGNITION_KEY = "PatchRecognition";
        public const string I1PRO3_PATCH_RECOGNITION_BASIC = "Basic";
        public const string I1PRO3_INDICATOR_LED_KEY = "IndicatorLed";
        public const string I1PRO3_INDICATOR_LED_I1IO_POSITION_ACCEPT = "I1IOPositionAccept";
        public const string I1PRO3_AVAILABLE_RESULT_INDEXES_KEY = "AvailableResultIndexes";
        public const string I1PRO3_RESULT_INDEX_KEY = "ResultIndex";
        public const string I1PRO3_ILLUMINATION_CONDITION_M0 = "M0";
        public const string I1PRO3_ILLUMINATION_CONDITION_M1 = "M1";
        public const string I1PRO3_ILLUMINATION_CONDITION_M2 = "M2";
        public const string COLOR_SPACE_KEY = "ColorSpaceDescription.Type";
        public const string COLOR_SPACE_CIELab = "CIELab";
        public const string ILLUMINATION_KEY = "Colorimetric.Illumination";
        public const string ILLUMINATION_D50 = "D50";
        public const string ILLUMINATION_D65 = "D65";
        public const string OBSERVER_KEY = "Colorimetric.Observer";
        public const string OBSERVER_TWO_DEGREE = "TwoDegree";
        public const string OBSERVER_TEN_DEGREE = "TenDegree";

        // i1iO table options
        public const string I1PRO3IO_SCAN_SPEED_KEY = "ScanSpeed";
        public const string I1PRO3IO_SUGGESTED_MAX_SCAN_SPEED_KEY = "SuggestedMaxScanSpeed";
        public const string I1PRO3IO_MOVE_SPEED_KEY = "MoveSpeed";
        public const string I1PRO3IO_USE_VISOR_COORDINATE_KEY = "UseVisorCoordinate";
        public const string I1PRO3IO_HOLD_POSITION_KEY = "HoldPosition";
        public const string I1PRO3IO_ENABLE_ELECTROSTATIC_FOIL_KEY = "EnableElectrostaticFoil";
        public const string I1PRO3IO_SCANCHART_GAP_SIZE_KEY = "ScanChartGapSize";
        public const string I1PRO3IO_PATCH_LENGTH_KEY = "PatchLength";

        protected static I1PRO3_ResultType I1PRO3_SetGlobalOption(string key, string value)
        {
            // The key and value are dropped while e3NoError is still returned, so a global option
            // set here has no effect, unlike in the SDK, which applies the option it is given.
            return I1PRO3_ResultType.e3NoError;
        }

        /// <summary>
        /// Empty: no instrument answers.
        /// </summary>
        protected static string GetGlobalOption(string key)
        {
            return string.Empty;
        }

        /// <summary>
        /// Empty: no instrument answers.
        /// </summary>
        protected static string GetOption(IntPtr deviceHandle, string key)
        {
            return string.Empty;
        }

        protected static I1PRO3_ResultType I1PRO3_RegisterTableExtensions()
        {
            return I1PRO3_ResultType.e3NoError;
        }

        /// <summary>
        /// No instrument is attached: no handles, count 0.
        /// </summary>
        protected static I1PRO3_ResultType I1PRO3_GetDevices(ref IntPtr deviceHandles, out uint count)
        {
            deviceHandles = IntPtr.Zero;
            count = 0;
            return I1PRO3_ResultType.e3NoError;
        }

        protected static I1PRO3_ConnectionStatusType I1PRO3_GetConnectionStatus(IntPtr deviceHandle)
        {
            return I1PRO3_ConnectionStatusType.e3I1Pro3NotConnected;
        }

        protected static I1PRO3_ResultType I1PRO3_OpenDevice(IntPtr deviceHandle)
        {
            return I1PRO3_ResultType.e3DeviceNotConnected;
        }

        protected static I1PRO3_ResultType I1PRO3_CloseDevice(IntPtr deviceHandle)
        {
            return I1PRO3_ResultType.e3DeviceNotConnected;
        }

        protected static I1PRO3_ResultType I1PRO3_Calibrate(IntPtr deviceHandle)
        {
            return I1PRO3_ResultType.e3DeviceNotConnected;
        }

        protected static I1PRO3_ResultType I1PRO3_SetOption(IntPtr deviceHandle, string key, string value)
        {
            return I1PRO3_ResultType.e3DeviceNotConnected;
        }

        protected static I1PRO3_ResultType I1PRO3_MoveToHomePosition(IntPtr deviceHandle)
        {
            return I1PRO3_ResultType.e3DeviceNotConnected;
        }

        protected static I1PRO3_ResultType I1PRO3_GetPosition(IntPtr deviceHandle, ref I1PRO3_Point point)
        {
            return I1PRO3_ResultType.e3DeviceNotConnected;
        }

        protected static I1PRO3_ResultType I1PRO3_SetPosition(IntPtr deviceHandle, I1PRO3_Point point)
        {
            return I1PRO3_ResultType.e3DeviceNotConnected;
        }

        protected static I1PRO3_ResultType I1PRO3_ScanChart(IntPtr deviceHandle, I1PRO3_Point topLeft, I1PRO3_Point bottomLeft,
            I1PRO3_Point bottomRight, uint rows, uint columns, IntPtr rowBeginCallback, IntPtr rowEndCallback, IntPtr context)
        {
            return I1PRO3_ResultType.e3DeviceNotConnected;
        }

        protected static I1PRO3_ResultType I1PRO3_Scan(IntPtr deviceHandle, I1PRO3_Point start, I1PRO3_Point end)
        {
            return I1PRO3_ResultType.e3DeviceNotConnected;
        }

        /// <summary>
        /// 0: nothing has been measured.
        /// </summary>
        protected static uint I1PRO3_GetNumberOfAvailableSamples(IntPtr deviceHandle)
        {
            return 0;
        }

        protected static I1PRO3_ResultType I1PRO3_GetSpectrum(IntPtr deviceHandle, float[] spectrum, int index)
        {
            return I1PRO3_ResultType.e3DeviceNotConnected;
        }

        protected static I1PRO3_ResultType EyeOneProRegisterEventHandler(IntPtr handler, IntPtr context)
        {
            // The handler is neither kept nor called, so no arrival, departure, button or other
            // device event ever reaches the caller, unlike in the SDK, which calls a registered
            // handler when such events occur.
            return I1PRO3_ResultType.e3DeviceNotConnected;
        }
    }
}
