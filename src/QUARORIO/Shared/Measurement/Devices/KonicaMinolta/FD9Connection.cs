/*
 * Connects the FD9 device to the device framework. It answers whether a device is attached, claims
 * requests by device type or by the name constant, and builds a KonicaMinoltaFD9 instance for
 * measuring. The connection check creates its own Fd9Measure on each call, so it shares no SDK
 * state with the device object it creates.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using Microsoft.Win32;
using BasicTools.Logging;
using static QUARORIO.Shared.Measurement.MeasurementConstants;
using QUARORIO.BasicTypes.States;
using QUARORIO.MeasureStep.ChartRepository;
using QUARORIO.Shared.Measurement;
using Fd9;
using static Fd9.Fd9Base;

namespace QUARORIO.Shared.Measurement.Devices.KonicaMinolta
{
    [Log("MeasurementDevice")]
    public class FD9Connection : DeviceConnectionBase
    {
        #region Variables

        public const string KONIKA_MINOLTA_FD9 = "KonicaMinoltaFD9";

        #endregion

        #region Properties

        #endregion 

        #region Methods
        /// <summary>
        /// Counts as connected only when Register succeeds and returns a non-empty target name; the
        /// uvCut argument plays no part.
        /// </summary>
        protected override bool IsDeviceConnected(bool uvCut)
        {
            FD9_DeviceData deviceData;
            FileVersionInfo fvi
                = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);

            Fd9Measure ds9Measure = new Fd9Measure(fvi.ProductName);

            if (ds9Measure.Register(out deviceData) != KmResult.Success)
                return false;

            string deviceName = new String(deviceData.target);

            if (String.IsNullOrEmpty(deviceName))
                return false;

            return true;
        }

        protected override bool HasSoftwareFilters
        {
            get { return true; }
        }

        /// <summary>
        /// Matches only the exact KonicaMinoltaFD9 type; the linearisation flag is not consulted.
        /// </summary>
        public override bool IsResponsible(Type t, bool isWhiteLinearisation)
        {
            return (t.Equals(typeof(KonicaMinoltaFD9)));
        }

        public override bool IsResponsible(string deviceName)
        {
            return (deviceName == KONIKA_MINOLTA_FD9);
        }

        /// <summary>
        /// The device is fixed to CIELab, D50 and a two-degree observer. Only the software filter
        /// comes from the caller, and preLinType is not used.
        /// </summary>
        public override IMeasureDevice CreateDevice(MeasurementConstants.DeviceFilter softwareFilterSetting, PreLinType preLinType)
        {
            return new KonicaMinoltaFD9(ColorSpace.CIELab, softwareFilterSetting, Illumination.D50, Observer.TwoDegree);
        }

        public override AvailMeasurementDevice GetRepositoryDeviceType()
        {
            return AvailMeasurementDevice.KonicaMinoltaFD9;
        }

        public override System.Type GetMeasurementDeviceType()
        {
            return typeof(KonicaMinoltaFD9);
        }

        public override string GetPoolName()
        {
            return "MYIRO-9 (FD9)";
        }

        #endregion

    }
}
