/*
 * Declares a printer model that replaces the base capabilities type and accepts a calibration only
 * when its name carries four required markers. The capabilities keep a static print-mode container
 * for this model and build measuring-device limits on each call, with the widest right limit shown
 * for the models in this document. Paper creation and pre-linearization are not overridden.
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
	/// <summary>
	/// The single FactoryProductVariant swaps only the capabilities type.
	/// </summary>
	[QUARORIOLabelAttribute("Epson SC-P8000", ResourceType = typeof(Resources), SearchValue = "EpsonSCP8000")]
	[QUARORIOIdAttribute("EE983F1B-E458-4668-AC5E-B6B158F7D916")]
	[QUARORIOLicenseAttribute(new uint[] {
    		1535U})]
	[QUARORIOImageAttribute("Epson_SCP8000")]
	[FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities))]
    public class ESCP8000 : ESCPx000Base
    {
        #region public member methods

        // The name must contain every one of the four substrings, in any order and with exact,
        // case-sensitive matches. Example: "QUARORIO Driver 8c 720 x 1440 Unidir" is valid, but a
        // name lacking "8c" is not. A null name throws.
        public override bool IsValidCali(string caliName, bool is8c)
        {
            return caliName.Contains("QUARORIO Driver") && caliName.Contains("8c") && caliName.Contains("720 x 1440") && caliName.Contains("Unidir");
        }

        #region PrinterModelCapabilities

        public class PrinterModelCapabilities : ESCPx000Base.PrinterModelCapabilities
        {
            /// <summary>
            /// The field is static, so one container serves every capabilities instance of this
            /// model.
            /// </summary>
            private static ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer s_modelPaperPrintmodes = new ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer();

            protected override ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer PaperPrintModeContainer
            {
                get { return s_modelPaperPrintmodes; }
            }

            /// <summary>
            /// Proof and cali-check jobs share a right limit of 1002.2. Cali-check jobs also get a
            /// minimum left of 30 and a minimum top of 100. Sheets are allowed.
            /// </summary>
            protected override IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints()
            {
                PrinterInternalMeasurementDeviceConstraints measureDeviceConstraints = new PrinterInternalMeasurementDeviceConstraints();
                measureDeviceConstraints.ProofJobLimits.MaxRight = measureDeviceConstraints.CaliCheckJobLimits.MaxRight = 1002.2f;
                measureDeviceConstraints.CaliCheckJobLimits.MinLeft = 30;
                measureDeviceConstraints.CaliCheckJobLimits.MinTop = 100;
                measureDeviceConstraints.SheetSupported = true;

                return measureDeviceConstraints;
            }
        }

        #endregion PrinterModelCapabilities

        #endregion public member methods
    }
}
