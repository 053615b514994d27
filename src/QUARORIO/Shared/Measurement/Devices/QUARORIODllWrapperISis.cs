/*
 * Translates between the program's measurement values and the iSis SDK: an illumination enum whose
 * numbers line up with MeasurementConstants.Illumination, the mapping from SDK error codes to
 * display texts, and the strings used as SDK option values. All members are static and stateless,
 * so they can be called from anywhere in any order.
 */
using System;

using QUARORIO.Shared.Measurement.Devices.Literals;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Shared.Measurement.Devices
{
    /// <summary>
    /// Translations between the program's values and the iSis SDK: illuminations, option values and
    /// error texts.
    /// </summary>
    public static class QUARORIODllWrapperISis
    {
        /// <summary>
        /// Illuminations the iSis offers. The numbers are those of MeasurementConstants.Illumination,
        /// so a value can be cast to it (Emission has no counterpart there).
        /// </summary>
        public enum ISisIlluminations
        {
            /// <summary>
            /// Each member carries a label attribute that names the resource type and a SearchValue
            /// key; the member numbers are taken from Illumination, so a cast in either direction
            /// keeps the meaning for A to F11.
            /// </summary>
            [QUARORIOLabel("A", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ISisIlluminationsA")]
            A = MeasurementConstants.Illumination.A,
            [QUARORIOLabel("B", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ISisIlluminationsB")]
            B = MeasurementConstants.Illumination.B,
            [QUARORIOLabel("C", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ISisIlluminationsC")]
            C = MeasurementConstants.Illumination.C,
            [QUARORIOLabel("D50", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ISisIlluminationsD50")]
            D50 = MeasurementConstants.Illumination.D50,
            [QUARORIOLabel("D55", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ISisIlluminationsD55")]
            D55 = MeasurementConstants.Illumination.D55,
            [QUARORIOLabel("D65", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ISisIlluminationsD65")]
            D65 = MeasurementConstants.Illumination.D65,
            [QUARORIOLabel("D75", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ISisIlluminationsD75")]
            D75 = MeasurementConstants.Illumination.D75,
            [QUARORIOLabel("F2", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ISisIlluminationsF2")]
            F2 = MeasurementConstants.Illumination.F2,
            [QUARORIOLabel("F7", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ISisIlluminationsF7")]
            F7 = MeasurementConstants.Illumination.F7,
            [QUARORIOLabel("F11", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ISisIlluminationsF11")]
            F11 = MeasurementConstants.Illumination.F11,
            /// <summary>
            /// Emission has no Illumination member with this number, so casting it to Illumination
            /// gives no named value there.
            /// </summary>
            [QUARORIOLabel("Emission", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ISisIlluminationsEmission")]
            Emission = 100
        }

        /// <summary>
        /// The text shown to the user for an SDK result.
        /// </summary>
        public static string ISisErrorValueToDisplayMessage(ISIS.iSisErrorType error)
        {
            // Every listed SDK code has its own resource text; NoError also maps to a text, so
            // callers can show the result without checking for success first.
            switch (error)
            {
                case ISIS.iSisErrorType.NoError: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_NoError;
                case ISIS.iSisErrorType.DeviceNotConnected: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_DeviceNotConnected;
                case ISIS.iSisErrorType.DeviceNotReady: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_DeviceNotReady;
                case ISIS.iSisErrorType.NoChartInDevice: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_NoChartInDevice;
                case ISIS.iSisErrorType.PaperJam: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_PaperJam;
                case ISIS.iSisErrorType.WhiteTileDirty: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_WhiteTileDirty;
                case ISIS.iSisErrorType.NoSubstrateWhite: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_NoSubstrateWhite;
                case ISIS.iSisErrorType.CommunicationError: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_CommunicationError;
                case ISIS.iSisErrorType.HardwareError: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_HardwareError;
                case ISIS.iSisErrorType.InvalidArgument: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_InvalidArgument;
                case ISIS.iSisErrorType.InvalidData: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_InvalidData;
                case ISIS.iSisErrorType.IndexOutOfBounds: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_IndexOutOfBounds;
                case ISIS.iSisErrorType.NoDataAvailable: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_NoDataAvailable;
                case ISIS.iSisErrorType.DataOutOfLimit: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_DataOutOfLimit;
                case ISIS.iSisErrorType.WorkflowError: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_WorkflowError;
                case ISIS.iSisErrorType.Exception: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_Exception;
                case ISIS.iSisErrorType.UnknownError: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_UnknownError;
                // Reached for numbers outside the enum, for example a raw SDK value cast to
                // iSisErrorType; this text differs from the one for the UnknownError member.
                default: return QUARORIODeviceResource.ISis_MeasureControl_SDKError_UnknownErrorValue;
            }
        }

        /// <summary>
        /// Option value for "ColorSpaceDescription.Type".
        /// </summary>
        public static string ColorSpaceValueToDeviceString(MeasurementConstants.ColorSpace colorSpace)
        {
            // The enum member name is sent as it stands, for example CIELab becomes "CIELab", so
            // member names must match the SDK's option values.
            return colorSpace.ToString();
        }

        /// <summary>
        /// Option value for "Colorimetric.Illumination".
        /// </summary>
        public static string IlluminationValueToDeviceString(ISisIlluminations illumination)
        {
            // Member names are sent as they stand, for example D50 becomes "D50" and Emission
            // becomes "Emission"; a number with no member would be sent as its digits.
            return illumination.ToString();
        }

        /// <summary>
        /// Option value for "Colorimetric.Observer".
        /// </summary>
        public static string ObserverValueToDeviceString(MeasurementConstants.Observer observer)
        {
            // Only TwoDegree gives "TwoDegree"; every other value, including one that is not
            // defined, gives "TenDegree".
            return observer == MeasurementConstants.Observer.TwoDegree ? "TwoDegree" : "TenDegree";
        }
    }
}
