/*
 * Adds SCPx300 page hardware settings to the common ones: an internal measurement device, its
 * backing, and automatic cutting, each a plain property over a field.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.PrnShared.Epson.SCPx300.CpAction
{
    public class EpCpPrintJobPageHwSettings : CpPrintJobPageHwSettings
	{
		#region MEMBER
		/// <summary>
		/// Defaults are no measurement device, black backing and auto cut on.
		/// </summary>
		private InternalMeasurementDevices _measurementDevice = InternalMeasurementDevices.NoDevice;

		private InternalMeasurementDeviceBackings _deviceBacking = InternalMeasurementDeviceBackings.BlackBacking;
		private bool _autoCut = true;

		#endregion
		#region IEpCpPrintJobPageHwSettings Members

		public InternalMeasurementDevices MeasurementDevice
		{
			get { return _measurementDevice; }
			set { _measurementDevice = value; }
		}

		public InternalMeasurementDeviceBackings MeasurementDeviceBacking
		{
			get { return _deviceBacking; }
			set { _deviceBacking = value; }
		}

		public bool AutoCut
		{
			get { return _autoCut; }
			set { _autoCut = value; }
		}
        #endregion
    }
}
