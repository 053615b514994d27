using QUARORIO.MeasureStep.ChartRepository;
using ISIS;
using System;

// This code file contains all classes which are responsible to establish a connection to the measurement device.
// If there doesn't exist any file you have to write your own device connection. Please take a look on the base class for more information.
namespace QUARORIO.Shared.Measurement.Devices
{
#pragma warning disable 108,114
    /// <summary>
    /// Handler for the plain iSis device; only a device without the M1 illumination mode is
    /// accepted.
    /// </summary>
    public class ISysConnection : ISysBaseConnection
    {
        #region Members

        public const string GRETAG_MACBETH_ISIS_UV = "GretagMacbethISis UV";
        public const string GRETAG_MACBETH_ISIS = "GretagMacbethISis";

        #endregion Members

        #region DeviceConnectionBase Members

        /// <summary>
        /// Refuses white linearisation, so that mode never resolves to this handler.
        /// </summary>
        public override bool IsResponsible(Type t, bool isWhiteLinearisation)
        {
            if (t.Equals(typeof(QUARORIOMeasureDeviceISis)) && !isWhiteLinearisation)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// False makes the base class reject a device that reports M1, leaving it to the iSis2
        /// handler.
        /// </summary>
        protected override bool SupportsSoftwarefilter
        {
            get { return false; }
        }

        public override bool IsResponsible(string deviceName)
        {
            if (deviceName == GRETAG_MACBETH_ISIS_UV || deviceName == GRETAG_MACBETH_ISIS)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// No software filter is passed to this device; the setting and preLinType are ignored.
        /// </summary>
        public override IMeasureDevice CreateDevice(MeasurementConstants.DeviceFilter softwareFilterSetting, QUARORIO.BasicTypes.States.PreLinType preLinType)
        {
            return new QUARORIOMeasureDeviceISis(MeasurementConstants.ColorSpace.CIELab)
            {
                Illumination = QUARORIODllWrapperISis.ISisIlluminations.D50,
                Observer = MeasurementConstants.Observer.TwoDegree
            };
        }

        public override Type GetMeasurementDeviceType()
        {
            return typeof(QUARORIOMeasureDeviceISis);
        }

        public override string GetPoolName()
        {
            return "iSis";
        }

        /// <summary>
        /// Same repository type as the iSis2 handler.
        /// </summary>
        public override AvailMeasurementDevice GetRepositoryDeviceType()
        {
            return AvailMeasurementDevice.GretagMacbethISis;
        }

        #endregion DeviceConnectionBase Members
    }
}
