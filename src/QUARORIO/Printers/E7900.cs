/*
 * Registers the Epson Stylus Pro 7900 with the product factory through its attributes and supplies
 * its model capabilities. The capabilities class keeps one print-mode container for all of its
 * instances and builds a new constraints object on each CreateMeasureDeviceConstraints call.
 */
using QUARORIO.CP.Printer;
using QUARORIO.Localized.Resources;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Printers
{
	using Resources = QUARORIO.Localized.Resources.Properties.Resources;

	[QUARORIOLabel("Epson Stylus Pro 7900", ResourceType = typeof(Resources), SearchValue = "EpsonStylusPro7900")]
	[QUARORIOId("632A0BF4-11EF-4bc0-B4CF-3871072C5ADB")]
	[QUARORIOLicense(1526)]
	[QUARORIOImage("EPSON_x900")]
	[FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(E7900.PrinterModelCapabilities))]
	public class E7900 : Ex900Base
	{
		public class PrinterModelCapabilities : Ex900Base.PrinterModelCapabilities
		{
			/// <summary>
			/// Static, so all capabilities objects of this model share one container; E9900
			/// declares its own field and so gets a separate one.
			/// </summary>
			private static PaperPrintmodesContainer s_modelPaperPrintmodes = new PaperPrintmodesContainer();

			protected override PaperPrintmodesContainer PaperPrintModeContainer
			{
				get { return s_modelPaperPrintmodes; }
			}

			protected override IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints()
			{
				var limits = new PrinterInternalMeasurementDeviceConstraints ();

				limits.ProofJobLimits.MaxRight = limits.CaliCheckJobLimits.MaxRight = 512.5;
				limits.CaliCheckJobLimits.MinLeft = 30;
				limits.CaliCheckJobLimits.MinTop = 100;
				limits.SheetSupported = true;

				return limits;
			}
		}
	}
}
