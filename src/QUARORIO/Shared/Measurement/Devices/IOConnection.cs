/*
 * Checks for and sets up one device family that is reached through QUARORIODllWrapperIO. It
 * matches the QUARORIOMeasureDeviceIO type or either of two device names. It checks that the
 * device is open and that its physical filter matches the UV-cut request. During that check it
 * records whether the device has software filters, which HasSoftwareFilters reports. It creates
 * device instances preset to CIELab, D50 and a two-degree observer.
 */
using QUARORIO.CP.CaliContainers;
using QUARORIO.MeasureStep.ChartRepository;
using QUARORIO.Shared.Measurement.Devices.EyeOne;
using QUARORIO.Shared.Measurement.Devices.Literals;
using System;

// This code file contains all classes which are responsible to establish a connection to the measurement device.
// If there doesn't exist any file you have to write your own device connection. Please take a look on the base class for more information.
namespace QUARORIO.Shared.Measurement.Devices
{
    public class IOConnection : DeviceConnectionBase
    {
        #region Members

        public const string GRETAG_MACBETH_EYE_ONE_IO_UV_STR = "GretagMacbethEyeOne_iO UV";
        public const string GRETAG_MACBETH_EYE_ONE_IO_STR = "GretagMacbethEyeOne_iO";

        /// <summary>
        /// Written only by IsDeviceConnected, and only when the wrapper reports DERR_OK. Otherwise
        /// it keeps its earlier value, so HasSoftwareFilters is only meaningful after a connection
        /// check that reached the device.
        /// </summary>
        private bool _hasSoftwareFilter;

        #endregion Members

        #region MeasureDeviceBase members

        /// <summary>
        /// Matches on the exact type only and ignores isWhiteLinearisation. The iSis connections,
        /// by contrast, refuse white linearisation.
        /// </summary>
        public override bool IsResponsible(Type t, bool isWhiteLinearisation)
        {
            if (t.Equals(typeof(QUARORIOMeasureDeviceIO)))
            {
                return true;
            }
            return false;
        }

        protected override bool IsDeviceConnected(bool useUvCut)
        {
            bool connected = false;

            using (var wrapper = new QUARORIODllWrapperIO())
            {
                // Both sides are cast to int because IsConnectedAndOpen's result is compared
                // against the wrapper's tDevCode value.
                if ((int)wrapper.IsConnectedAndOpen() == (int)QUARORIODllWrapperIO.tDevCode.DERR_OK)
                {
                    string currentFilter = wrapper.RetrieveDevicePhysicalFilter();
                    // The filter string must be "1" when useUvCut is set and "0" when it is not.
                    // Any other text fails in both modes. For example, useUvCut = true with filter
                    // "0" gives false, and with filter "1" gives true.
                    if ((useUvCut && currentFilter != "1") || (!useUvCut && currentFilter != "0"))
                    {
                        connected = false;
                    }
                    else
                    {
                        connected = true;
                    }

                    // Recorded even when the filter mismatch has just set connected to false.
                    _hasSoftwareFilter = wrapper.Isi1ProV2;
                }

                // Called explicitly before the using block disposes the wrapper. It also runs when
                // the device was not reported open.
                wrapper.CloseDeviceAndDispose();
            }

            return connected;
        }

        protected override bool HasSoftwareFilters
        {
            get { return _hasSoftwareFilter; }
        }

        /// <summary>
        /// Exact, case-sensitive match against the two name constants.
        /// </summary>
        public override bool IsResponsible(string deviceName)
        {
            if (deviceName == GRETAG_MACBETH_EYE_ONE_IO_UV_STR || deviceName == GRETAG_MACBETH_EYE_ONE_IO_STR)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// preLinType is not used here; only softwareFilterSetting reaches the device.
        /// </summary>
        public override IMeasureDevice CreateDevice(MeasurementConstants.DeviceFilter softwareFilterSetting, QUARORIO.BasicTypes.States.PreLinType preLinType)
        {
            return new QUARORIOMeasureDeviceIO(MeasurementConstants.ColorSpace.CIELab, softwareFilterSetting)
            {
                Illumination = MeasurementConstants.Illumination.D50,
                Observer = MeasurementConstants.Observer.TwoDegree
            };
        }

        public override AvailMeasurementDevice GetRepositoryDeviceType()
        {
            return AvailMeasurementDevice.GretagMacbethEyeOne_iO;
        }

        public override Type GetMeasurementDeviceType()
        {
            return typeof(QUARORIOMeasureDeviceIO);
        }

        public override string GetPoolName()
        {
            return "iO";
        }

        #endregion MeasureDeviceBase members
    }
}
