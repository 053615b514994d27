/*
 * Registers a model built on Ex890Base with its own capabilities. These keep a print mode
 * container per model class and set the limits of the integrated measurement device: a right limit
 * of 512.5 and sheet support.
 */
using QUARORIO.CP.Printer;
using BasicTools.Logging;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.PrnShared;
using static QUARORIO.CP.Printer.PrinterBase;
using QUARORIO.PrnShared.Utils;
using QUARORIO.Tools.Attributes;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Printers.IntegratedMeasurementDevices;

namespace QUARORIO.Printers
{
    [QUARORIOLabel("Epson Stylus Pro 7890", ResourceType = typeof(Resources),
        SearchValue = "EpsonStylusPro7890")]
    [QUARORIOId("006C64F5-DD75-484d-A56E-A906306F3878")]
    [QUARORIOLicense(1530)]
    [QUARORIOImage("EPSON_x900")]
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities))]
    public class E7890 : Ex890Base
    {
        public E7890()
        {

        }

        #region PrinterModelCapabilities

        /// <summary>
        /// Marked new because it hides the nested capabilities type inherited through Ex890Base; it
        /// derives from Ex900Base.PrinterModelCapabilities.
        /// </summary>
        public new class PrinterModelCapabilities : Ex900Base.PrinterModelCapabilities
        {
            /// <summary>
            /// Static, so every instance of this class shares one container, and it is separate
            /// from the E9890 and E4900 containers.
            /// </summary>
            private static PaperPrintmodesContainer s_modelPaperPrintmodes = new PaperPrintmodesContainer();

            protected override PaperPrintmodesContainer PaperPrintModeContainer
            {
                get { return s_modelPaperPrintmodes; }
            }

            /// <summary>
            /// Returns new constraints on each call, with proof and calibration check jobs sharing
            /// one right limit.
            /// </summary>
            protected override IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints()
            {
                PrinterInternalMeasurementDeviceConstraints constraints = new PrinterInternalMeasurementDeviceConstraints();
                // The chained assignment sets both right limits to 430.5 + 82.0 = 512.5.
                constraints.ProofJobLimits.MaxRight = constraints.CaliCheckJobLimits.MaxRight = 430.5 + 82.0;

                constraints.CaliCheckJobLimits.MinLeft = 30;
                constraints.CaliCheckJobLimits.MinTop = 100;
                constraints.SheetSupported = true;

                return constraints;
            }
        }
        #endregion
    }
}
