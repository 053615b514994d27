/*
 * Registers a model built on Ex890Base with its own capabilities. They use a model-specific static
 * print mode container and constraints for the integrated measurement device with a wider right
 * limit and sheet support.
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
    [QUARORIOLabel("Epson Stylus Pro 9890", ResourceType = typeof(Resources),
        SearchValue = "EpsonStylusPro9890")]
    [QUARORIOId("5B6D49E6-7F8A-40e8-AC2A-74D55E2CF8D4")]
    [QUARORIOLicense(1531)]
    [QUARORIOImage("EPSON_x900")]
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities))]
    public class E9890 : Ex890Base
    {
        public E9890()
        {

        }

        #region PrinterModelCapabilities

        /// <summary>
        /// Marked new because it hides the nested capabilities type reached through Ex890Base; it
        /// derives from Ex900Base.PrinterModelCapabilities.
        /// </summary>
        public new class PrinterModelCapabilities : Ex900Base.PrinterModelCapabilities
        {
            /// <summary>
            /// Static, so all instances of this capabilities class share one container, separate
            /// from E7890's.
            /// </summary>
            private static PaperPrintmodesContainer s_modelPaperPrintmodes = new PaperPrintmodesContainer();

            protected override PaperPrintmodesContainer PaperPrintModeContainer
            {
                get { return s_modelPaperPrintmodes; }
            }
            /// <summary>
            /// Creates new constraints on every call; apart from the right limit they match E7890.
            /// </summary>
            protected override IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints()
            {
                PrinterInternalMeasurementDeviceConstraints constraints = new PrinterInternalMeasurementDeviceConstraints();
                // The chained assignment sets the proof and calibration check right limits to
                // 430.5 + 571.70001220703125 = 1002.20001220703125.
                constraints.ProofJobLimits.MaxRight = constraints.CaliCheckJobLimits.MaxRight = 430.5 + 571.70001220703125;

                constraints.CaliCheckJobLimits.MinLeft = 30;
                constraints.CaliCheckJobLimits.MinTop = 100;
                constraints.SheetSupported = true;

                return constraints;
            }
        }

        #endregion
    }
}
