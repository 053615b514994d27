using BasicTools.Logging;
using QUARORIO.Shared.Measurement.Devices.Literals;
using ISIS;

// This code file contains the base class to establish a connection to iSis devices. Please don't remove or alter the code below.
namespace QUARORIO.Shared.Measurement.Devices
{
#pragma warning disable 108,114
    /// <summary>
    /// Shared connection check for iSis devices; subclasses split devices by whether they report
    /// the M1 illumination mode.
    /// </summary>
    public abstract class ISysBaseConnection : DeviceConnectionBase
    {
        #region Variables

        private bool _hasSoftWareFilter;

        #endregion Variables

        #region DeviceConnectionBase Members

        /// <summary>
        /// Order matters: the connection is checked before any option query, since a query on an
        /// absent device blocks.
        /// </summary>
        protected override bool IsDeviceConnected(bool useUvCut)
        {
            var isis = new IsisAPIBase();
            // Check if we have a connected device.
            if (!CheckConnection(isis))
            {
                return false;
            }
            // With UV cut requested, the physical filter is not read at all, so any fitted arm is
            // accepted.
            if (!useUvCut)
            {
                // Execute this part only if uv mode is off, because if the device is not connected this query will block the system!
                string physFilterVal = isis.GetOption("PhysicalFilter");
                if (string.IsNullOrEmpty(physFilterVal))
                {
                    Trace(TraceLevels.Verbose, "physFilterVal is empty");
                    return false;
                }

                // 0 == Arm 1 - no filter 
                // 1 == Arm 2 - UV cut filter
                // 2 == Arm 3 - pure polarization filter
                if (physFilterVal.Equals("2"))
                {
                    Trace(TraceLevels.Verbose, "Isis has wrong filter");
                    return false;
                }
            }

            string illuString = isis.GetOption("IlluminationModesKey");
            // Stored before the support check so HasSoftwareFilters is set even when the method
            // returns false.
            _hasSoftWareFilter = illuString.Contains("M1");

            // Exactly one of the two subclasses accepts a given device: M1 present means iSis2,
            // absent means iSis.
            if (SupportsSoftwarefilter)
            {
                if (!illuString.Contains("M1"))
                {
                    return false;
                }
            }
            else
            {
                if (illuString.Contains("M1"))
                {
                    return false;
                }
            }

            return true;
        }

        protected override bool HasSoftwareFilters
        {
            get { return _hasSoftWareFilter; }
        }

        protected abstract bool SupportsSoftwarefilter { get; }

        #endregion DeviceConnectionBase Members

        #region Private Methods

        // Helpfunction + exception handling
        private bool CheckConnection(IsisAPIBase isis)
        {
            // On any error the device is reset and the check fails; only a dirty white tile also
            // sets a user message.
            iSisErrorType ret = isis.IsConnected();
            if (ret != iSisErrorType.NoError)
            {
                //exception handling
                global::BasicTools.Logging.GenericTrace.StaticTrace("MeasurementDevice", TraceLevels.Verbose, "Isis return code: " + ret);
                if (ret == iSisErrorType.WhiteTileDirty)
                {
                    _errorMessage = QUARORIODeviceResource.ISis_MeasureControl_SDKError_WhiteTileDirty;
                }
                isis.Reset();
                return false;
            }
            return true;
        }

        #endregion Private Methods
    }
}
