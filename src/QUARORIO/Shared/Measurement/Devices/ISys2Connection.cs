using QUARORIO.MeasureStep.ChartRepository;
using System;

// This code file contains all classes which are responsible to establish a connection to the measurement device.
// If there doesn't exist any file you have to write your own device connection. Please take a look on the base class for more information.
namespace QUARORIO.Shared.Measurement.Devices
{
#pragma warning disable 108,114
    /// <summary>
    /// Handler for the iSis2 device, which requires the M1 illumination mode (see
    /// SupportsSoftwarefilter).
    /// </summary>
    public class ISys2Connection : ISysBaseConnection
    {
        #region Members

        public const string GRETAG_MACBETH_ISIS2 = "GretagMacbethISis2";

        #endregion Members

        #region DeviceConnectionBase Members

        /// <summary>
        /// Refuses white linearisation, so that mode never resolves to this handler.
        /// </summary>
        public override bool IsResponsible(Type t, bool isWhiteLinearisation)
        {
            return (t.Equals(typeof(QUARORIOMeasureDeviceISis2)) && !isWhiteLinearisation);
        }

        /// <summary>
        /// True makes the base class reject a device whose illumination modes lack M1.
        /// </summary>
        protected override bool SupportsSoftwarefilter
        {
            get { return true; }
        }

        public override bool IsResponsible(string deviceName)
        {
            return deviceName == GRETAG_MACBETH_ISIS2;
        }

        /// <summary>
        /// Passes the software filter setting through; illumination uses the iSis wrapper's own D50
        /// value.
        /// </summary>
        public override IMeasureDevice CreateDevice(MeasurementConstants.DeviceFilter softwareFilterSetting, QUARORIO.BasicTypes.States.PreLinType preLinType)
        {
            return new QUARORIOMeasureDeviceISis2(MeasurementConstants.ColorSpace.CIELab, softwareFilterSetting)
            {
                Illumination = QUARORIODllWrapperISis.ISisIlluminations.D50,
                Observer = MeasurementConstants.Observer.TwoDegree
            };
        }

        public override Type GetMeasurementDeviceType()
        {
            return typeof(QUARORIOMeasureDeviceISis2);
        }

        public override string GetPoolName()
        {
            return "iSis2";
        }

        /// <summary>
        /// Shares the repository type with the plain iSis handler, so both map to the same chart
        /// device.
        /// </summary>
        public override AvailMeasurementDevice GetRepositoryDeviceType()
        {
            return AvailMeasurementDevice.GretagMacbethISis;
        }

        #endregion DeviceConnectionBase Members
    }
}
