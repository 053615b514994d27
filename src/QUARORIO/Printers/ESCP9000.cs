/*
 * Declares a printer model that replaces only the base capabilities type. The nested capabilities
 * share a static print-mode container and create new measuring-device limits per call, with a
 * right limit of 1002.2. After the base builds a paper, they overwrite vacuum, thickness and feed
 * adjustment for one paper type. Calibration validation and pre-linearization are left to the
 * base.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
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
	/// The only FactoryProductVariant attribute pairs the base capabilities type with the nested
	/// class below.
	/// </summary>
	[QUARORIOLabelAttribute("Epson SC-P9000", ResourceType = typeof(Resources), SearchValue = "EpsonSCP9000")]
	[QUARORIOIdAttribute("52A94215-DFF0-4C9A-B4D1-8BE0DB3523B1")]
	[QUARORIOLicenseAttribute(new uint[] {
    		1533U})]
	[QUARORIOImageAttribute("Epson_SCP9000")]
	[FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities))]
    public class ESCP9000 : ESCPx000Base
    {
        #region PrinterModelCapabilities

        public class PrinterModelCapabilities : ESCPx000Base.PrinterModelCapabilities
        {
            /// <summary>
            /// The field is static, so every capabilities instance of this model reads and fills
            /// the same container.
            /// </summary>
            private static ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer s_modelPaperPrintmodes = new ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer();
            protected override ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer PaperPrintModeContainer
            {
                get { return s_modelPaperPrintmodes; }
            }

            /// <summary>
            /// Each call returns a new constraints object. Proof and cali-check jobs share a right
            /// limit of 1002.2, cali-check jobs need a left of at least 30 and a top of at least
            /// 100, and sheets are allowed.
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

            public override AdvancedPaperBase CreateAdvancedPaperUiFrontend(Guid paperType)
            {
                // Starts from the paper the base creates. Only the matching GUID combined with an
                // Ex900AdvancedPaper result gets the fixed values 51, 0.2 and 117. Every other
                // paper is returned exactly as the base built it.
                AdvancedPaperBase paper = base.CreateAdvancedPaperUiFrontend(paperType);
                if (((paperType == new Guid("8001B017-6965-4534-912C-A68CBEB0A654")) && paper is Ex900AdvancedPaper))
                {
                    (paper as Ex900AdvancedPaper).Vacuum = 51;
                    (paper as Ex900AdvancedPaper).PaperThickness = 0.2;
                    (paper as Ex900AdvancedPaper).PaperFeedAdjustForXml = 117;
                }

                return paper;
            }
        }
        #endregion PrinterModelCapabilities
    }
}
