using QUARORIO.Tools.Attributes;
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Types
{
	[Guid("09014877-F9F4-44da-919F-CDFAC8B48321")]
	public enum StripType
	{
		/// <summary>
		/// Values 0 to 4 are explicit; printerCalibration is 0 and so the default. multiColor uses
		/// the same label and search value as ColorSpace.csMulti.
		/// </summary>
		[QUARORIOLabel("Printer Calibration", ResourceType = typeof(Properties.Resources), SearchValue = "PrinterCalibration")]
		printerCalibration = 0,

		[QUARORIOLabel("Proof Standard", ResourceType = typeof(Properties.Resources), SearchValue = "ProofStandard")]
		proofStandard = 1,

		[QUARORIOLabel("Spotcolor", ResourceType = typeof(Properties.Resources), SearchValue = "Spotcolor")]
		spotColor = 2,

		[QUARORIOLabel("Open Color", ResourceType = typeof(Properties.Resources), SearchValue = "OpenColor")]
		openColor = 3,

		[QUARORIOLabel("Multi Color", ResourceType = typeof(Properties.Resources), SearchValue = "MultiColor")]
		multiColor = 4,
		ContentStrip = 5,
		OutputCalibration = 6,
		MeasurementQuality = 7,
		ColorControlStrip = 8,
		JobTicket = 9,
		ValidationInternal = 10,
		Internal = 11,
		ISOFoi = 12
	}
}
