/*
 * Declares a printer model whose factory capabilities type is replaced by the nested class. The
 * model accepts a calibration only by checking its name. The capabilities keep a static print-mode
 * container for this model and build new measuring-device limits on each call. Paper creation and
 * pre-linearization are not overridden here.
 */
using System;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using QUARORIO.BasicTools;
using QUARORIO.BasicTypes;
using QUARORIO.Controls;
using QUARORIO.CP.Printer;
using static QUARORIO.CP.Printer.PrinterBase;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Printers;
using QUARORIO.Printers.Epson.x900;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.Tools.Attributes;
using System.Windows.Forms;

namespace QUARORIO.Printers {
	[QUARORIOLabelAttribute("Epson SC-P6000", ResourceType = typeof(Resources), SearchValue = "EpsonSCP6000")]
	[QUARORIOIdAttribute("91E947CA-DACC-46DD-844A-880831998F58")]
	[QUARORIOLicenseAttribute(new uint[] {
    		1534U})]
	[QUARORIOImageAttribute("Epson_SCP6000")]
	[FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities))]
    public class ESCP6000 : ESCPx000Base
    {
        #region public member methods

        // A calibration is valid only if its name contains all four substrings, in any order.
        // Contains is ordinal and case-sensitive, so "unidir" fails. Example: "QUARORIO Driver 8c
        // 720 x 1440 Unidir" passes, but the same name ending in "Bidir" does not. A null name
        // throws.
        public override bool IsValidCali(string caliName, bool is8c)
        {
            return caliName.Contains("QUARORIO Driver") && caliName.Contains("8c") && caliName.Contains("720 x 1440") && caliName.Contains("Unidir");
        }

        public class PrinterModelCapabilities : ESCPx000Base.PrinterModelCapabilities
        {
            /// <summary>
            /// The field is static and declared in this class, so all capabilities instances of
            /// this model share one container.
            /// </summary>
            private static ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer s_modelPaperPrintmodes = new ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer();

            protected override ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer PaperPrintModeContainer
            {
                get { return s_modelPaperPrintmodes; }
            }

            /// <summary>
            /// Sets a right limit of 512.5 for both job kinds, a left of 30 and top of 100 for
            /// cali-check jobs, and allows sheets.
            /// </summary>
            protected override IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints()
            {
                PrinterInternalMeasurementDeviceConstraints measureDeviceConstraints = new PrinterInternalMeasurementDeviceConstraints();
                measureDeviceConstraints.ProofJobLimits.MaxRight = measureDeviceConstraints.CaliCheckJobLimits.MaxRight = 512.5;
                measureDeviceConstraints.CaliCheckJobLimits.MinLeft = 30;
                measureDeviceConstraints.CaliCheckJobLimits.MinTop = 100;
                measureDeviceConstraints.SheetSupported = true;

                return measureDeviceConstraints;
            }
        }

        #endregion public member methods
    }
}
