/*
 * Registers the Epson Stylus Pro 9900 as a factory product variant and gives it its own
 * capabilities: a static print-mode container shared by all its instances, and measurement-device
 * constraints created anew per call.
 */
using QUARORIO.CP.Printer;
using QUARORIO.Localized.Resources;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Printers
{
	using Resources = QUARORIO.Localized.Resources.Properties.Resources;

	[QUARORIOLabel("Epson Stylus Pro 9900", ResourceType = typeof(Resources), SearchValue = "EpsonStylusPro9900")]
	[QUARORIOId("43043103-A1DE-4eb5-B1C6-B849E720FA35")]
	[QUARORIOLicense(1527)]
	[QUARORIOImage("EPSON_x900")]
	[FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(E9900.PrinterModelCapabilities))]
	public class E9900 : Ex900Base
	{
		public class PrinterModelCapabilities : Ex900Base.PrinterModelCapabilities
		{
			private static PaperPrintmodesContainer s_modelPaperPrintmodes = new PaperPrintmodesContainer();

			protected override PaperPrintmodesContainer PaperPrintModeContainer
			{
				get { return s_modelPaperPrintmodes; }
			}

			protected override IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints()
			{
				var limits = new PrinterInternalMeasurementDeviceConstraints ();

				// The chained assignment gives proof jobs and calibration-check jobs the same
				// right bound, while the left and top minimums below apply to calibration checks
				// only.
				limits.ProofJobLimits.MaxRight = limits.CaliCheckJobLimits.MaxRight = 1002.2f;
				limits.CaliCheckJobLimits.MinLeft = 30;
				limits.CaliCheckJobLimits.MinTop = 100;
				limits.SheetSupported = true;

				return limits;
			}
		}
	}
}
