using System;
using System.Collections.Generic;
using System.Globalization;

using BasicTools.Logging;

namespace QUARORIO.Shared.Measurement.Devices.EyeOne
{
    /// <summary>
    /// The Eye-One on the i1iO table: the table calls (position, home, scan) and the table
    /// options on top of the Eye-One calls of QUARORIOBaseDllWrapperEyeOne. ScanAutomatic and
    /// MeasureSinglePatch keep the results of the strip in StripLabMeasureResults and
    /// StripSpectralMeasureResults.
    /// </summary>
    [Log("MeasurementDevice")]
    public class QUARORIODllWrapperIO : QUARORIOBaseDllWrapperEyeOne
    {
        /// <summary>
        /// Result codes of the table; DERR_OK is the Eye-One's eNoError.
        /// </summary>
        public enum tDevCode
        {
            DERR_OK = QUARORIODeviceConstants.I1_ResultType.eNoError
        }

        private const int TristimulusSize = 3;
        private const int SpectrumSize = 36;

        private List<List<double>> _stripLabMeasureResults = new List<List<double>>();
        private List<List<double>> _stripSpectralMeasureResults = new List<List<double>>();

        #region Properties

        /// <summary>
        /// The result index (software filter, e.g. "M0") the results are read with.
        /// </summary>
        public string DeviceSoftwareFilter { get; set; }

        public bool Isi1ProV2
        {
            get { return IsEyeOnePro2(); }
        }

        public string DeviceTableSerialNumber
        {
            get { return GetOption("TableSerialNumber"); }
        }

        public string DeviceRevisionVersion
        {
            get { return GetOption("HWRevision"); }
        }

        public string DeviceIntegrationTime
        {
            get { return GetOption("IntegrationTime"); }
        }

        public string DeviceScanSpeed
        {
            get { return GetOption("ScanSpeed"); }
        }

        public string DeviceScanDelayTime
        {
            get { return GetOption("ScanDelayTime"); }
        }

        /// <summary>
        /// Lab values, one list per patch of the last scan or spot measurement.
        /// </summary>
        public List<List<double>> StripLabMeasureResults
        {
            get { return _stripLabMeasureResults; }
        }

        /// <summary>
        /// Spectra, one list per patch of the last scan or spot measurement.
        /// </summary>
        public List<List<double>> StripSpectralMeasureResults
        {
            get { return _stripSpectralMeasureResults; }
        }

        #endregion

        #region QUARORIOBaseDllWrapperEyeOne

        /// <summary>
        /// The table must be open with the Eye-One on it.
        /// </summary>
        protected override QUARORIODeviceConstants.I1_ResultType IsOpen(bool reopen)
        {
            QUARORIODeviceConstants.I1_ConnectionStatusType statusCode = NativeMethods.I1_GetConnectionStatus(DeviceHandle);
            switch (statusCode)
            {
                case QUARORIODeviceConstants.I1_ConnectionStatusType.InvalidConnectionHandle:
                    GenericTrace.StaticTrace(this, TraceLevels.Verbose, "IsOpen InvalidConnectionHandle");
                    _deviceHandle = IntPtr.Zero;
                    return NativeMethods.I1_OpenDevice(DeviceHandle);

                case QUARORIODeviceConstants.I1_ConnectionStatusType.I1IOClosed_I1ProClosed:
                case QUARORIODeviceConstants.I1_ConnectionStatusType.I1IOOpen_I1ProClosed:
                    return NativeMethods.I1_OpenDevice(_deviceHandle);

                case QUARORIODeviceConstants.I1_ConnectionStatusType.I1IOOpen_I1ProOpen:
                    if (reopen)
                    {
                        NativeMethods.I1_CloseDevice(_deviceHandle);
                        return NativeMethods.I1_OpenDevice(_deviceHandle);
                    }
                    return QUARORIODeviceConstants.I1_ResultType.eNoError;

                default:
                    // no table, or no Eye-One on it
                    GenericTrace.StaticTrace(this, TraceLevels.Verbose, "IsOpen StatusCode: " + (int)statusCode);
                    return QUARORIODeviceConstants.I1_ResultType.eDeviceNotConnected;
            }
        }

        /// <summary>
        /// A device counts when the table extensions find an open table with the Eye-One.
        /// </summary>
        protected override bool IsTypeOfConntected(IntPtr deviceHandle)
        {
            if (NativeMethods.I1_RegisterTableExtensions() != QUARORIODeviceConstants.I1_ResultType.eNoError)
            {
                return false;
            }
            if (NativeMethods.I1_OpenDevice(deviceHandle) != QUARORIODeviceConstants.I1_ResultType.eNoError)
            {
                return false;
            }
            if (NativeMethods.I1_GetConnectionStatus(deviceHandle) == QUARORIODeviceConstants.I1_ConnectionStatusType.I1IOOpen_I1ProOpen)
            {
                return true;
            }
            NativeMethods.I1_CloseDevice(deviceHandle);
            return false;
        }

        #endregion

        #region Table options

        public QUARORIODeviceConstants.I1_ResultType SetScanSpeed(int speed)
        {
            return SetOption("ScanSpeed", speed.ToString(NumberFormatInfo.InvariantInfo));
        }

        public QUARORIODeviceConstants.I1_ResultType EnableElectrostaticFoil(bool enable)
        {
            return SetOption("EnableElectrostaticFoil", enable ? "1" : "0");
        }

        /// <summary>
        /// Positions are given for the visor (true) or for the measuring head (false).
        /// </summary>
        public QUARORIODeviceConstants.I1_ResultType UseVisorCoordinates(bool useVisor)
        {
            return SetOption("UseVisorCoordinate", useVisor ? "1" : "0");
        }

        /// <summary>
        /// Keeps the head down (true) or lifts it (false).
        /// </summary>
        public QUARORIODeviceConstants.I1_ResultType HoldPosition(bool hold)
        {
            return SetOption("HoldPosition", hold ? "1" : "0");
        }

        #endregion

        #region Table moves

        public QUARORIODeviceConstants.I1_ResultType GetPosition(out float x, out float y)
        {
            x = 0;
            y = 0;
            if (!AccessDeviceMutex())
            {
                return QUARORIODeviceConstants.I1_ResultType.eDeviceNotConnected;
            }
            try
            {
                NativeMethods.I1_Point position = new NativeMethods.I1_Point();
                QUARORIODeviceConstants.I1_ResultType result = NativeMethods.I1_GetPosition(DeviceHandle, ref position);
                x = position.x;
                y = position.y;
                return result;
            }
            finally
            {
                ReleaseDeviceMutex();
            }
        }

        public QUARORIODeviceConstants.I1_ResultType SetPosition(float x, float y)
        {
            if (!AccessDeviceMutex())
            {
                return QUARORIODeviceConstants.I1_ResultType.eDeviceNotConnected;
            }
            try
            {
                return NativeMethods.I1_SetPosition(DeviceHandle, new NativeMethods.I1_Point { x = x, y = y });
            }
            finally
            {
                ReleaseDeviceMutex();
            }
        }

        public QUARORIODeviceConstants.I1_ResultType GoToHomePosition()
        {
            if (!AccessDeviceMutex())
            {
                return QUARORIODeviceConstants.I1_ResultType.eDeviceNotConnected;
            }
            try
            {
                return NativeMethods.I1_MoveToHomePosition(DeviceHandle);
            }
            finally
            {
                ReleaseDeviceMutex();
            }
        }

        #endregion

        #region Measuring

        /// <summary>
        /// Scans the line from (startX, startY) to (endX, endY) and reads one result per patch.
        /// The results are kept only when the device measured exactly rows × patches samples;
        /// otherwise the result lists stay empty.
        /// </summary>
        public QUARORIODeviceConstants.I1_ResultType ScanAutomatic(float startX, float endX, float startY, float endY, int rows, int patches)
        {
            ClearResults();
            QUARORIODeviceConstants.I1_ResultType result;
            if (!AccessDeviceMutex())
            {
                return QUARORIODeviceConstants.I1_ResultType.eDeviceNotConnected;
            }
            try
            {
                result = NativeMethods.I1_Scan(DeviceHandle,
                    new NativeMethods.I1_Point { x = startX, y = startY },
                    new NativeMethods.I1_Point { x = endX, y = endY });
            }
            finally
            {
                ReleaseDeviceMutex();
            }
            if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
            {
                return result;
            }
            if (RetrieveNumberOfAvailableSamples() != (uint)(rows * patches))
            {
                return QUARORIODeviceConstants.I1_ResultType.eStripRecognitionFailed;
            }
            return ReadResults(rows * patches);
        }

        /// <summary>
        /// Measures the patch under the head and reads its result.
        /// </summary>
        public QUARORIODeviceConstants.I1_ResultType MeasureSinglePatch()
        {
            ClearResults();
            QUARORIODeviceConstants.I1_ResultType result = TriggerMeasurement();
            if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
            {
                return result;
            }
            return ReadResults(1);
        }

        private void ClearResults()
        {
            _stripLabMeasureResults = new List<List<double>>();
            _stripSpectralMeasureResults = new List<List<double>>();
        }

        /// <summary>
        /// Reads Lab and spectrum of the samples with the result index DeviceSoftwareFilter.
        /// </summary>
        private QUARORIODeviceConstants.I1_ResultType ReadResults(int samples)
        {
            QUARORIODeviceConstants.I1_ResultType result = QUARORIODeviceConstants.I1_ResultType.eNoError;
            if (!string.IsNullOrEmpty(DeviceSoftwareFilter))
            {
                result = SetOption("ResultIndexKey", DeviceSoftwareFilter);
                if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    return result;
                }
            }
            List<List<double>> labResults = new List<List<double>>();
            List<List<double>> spectralResults = new List<List<double>>();
            for (int i = 0; i < samples; i++)
            {
                float[] tristimulus = new float[TristimulusSize];
                result = GetTriStimulus(tristimulus, i);
                if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    return result;
                }
                float[] spectrum = new float[SpectrumSize];
                result = GetSpectrum(spectrum, i);
                if (result != QUARORIODeviceConstants.I1_ResultType.eNoError)
                {
                    return result;
                }
                labResults.Add(new List<double>(Array.ConvertAll(tristimulus, v => (double)v)));
                spectralResults.Add(new List<double>(Array.ConvertAll(spectrum, v => (double)v)));
            }
            _stripLabMeasureResults = labResults;
            _stripSpectralMeasureResults = spectralResults;
            return result;
        }

        #endregion
    }
}
