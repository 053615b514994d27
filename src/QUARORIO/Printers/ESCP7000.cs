/*
 * Declares a printer model whose capabilities type the factory replaces with the nested class.
 * That class shares one static print-mode container across its instances and builds
 * measuring-device limits on each call. After the base creates a paper, it overwrites a few
 * settings for one paper type. Calibration validation and pre-linearization are left to the base.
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
	/// The single FactoryProductVariant swaps only the capabilities type. Job settings and caliset
	/// configuration come from the base.
	/// </summary>
	[QUARORIOLabelAttribute("Epson SCP7000", ResourceType = typeof(Resources), SearchValue = "EpsonSCP7000")]
    [QUARORIOIdAttribute("609DAECE-8C77-4A68-A1D7-6EBD4E42DAF2")]
    [QUARORIOLicenseAttribute(new uint[] {1532u})]
    [QUARORIOImageAttribute("Epson_SCP7000")]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities))]
    public class ESCP7000 : ESCPx000Base
    {
        public class PrinterModelCapabilities : ESCPx000Base.PrinterModelCapabilities
        {
            /// <summary>
            /// The field is static, so every capabilities instance of this model uses the same
            /// container.
            /// </summary>
            private static ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer s_modelPaperPrintmodes = new ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer();

            protected override ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer PaperPrintModeContainer
            {
                get { return s_modelPaperPrintmodes; }
            }

            /// <summary>
            /// Proof and cali-check jobs share a right limit of 512.5. Cali-check jobs also need a
            /// left of at least 30 and a top of at least 100. Sheets are allowed.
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

            public override AdvancedPaperBase CreateAdvancedPaperUiFrontend(Guid paperType)
            {
                // The base builds the paper. Only for the matching GUID, and only when the paper
                // is an Ex900AdvancedPaper, are vacuum, thickness and feed adjustment set to 51,
                // 0.2 and 117. Any other paper is returned unchanged.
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
    }
}
