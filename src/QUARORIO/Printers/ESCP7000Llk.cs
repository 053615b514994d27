/*
 * Declares a printer model variant that replaces the base capabilities and caliset print-mode
 * configuration with the nested classes, both requesting Llk pre-linearization. The capabilities
 * class shares one static print-mode container, creates new measuring-device limits per call, and
 * adjusts one paper type after the base has built it. It reports Llk as needed for calibration
 * with no condition. The caliset class makes the required pre-linearization depend on the
 * calibration type. Job settings stay as the base defines them.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using QUARORIO.BasicTools;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.States;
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

namespace QUARORIO.Printers
{
    /// <summary>
    /// Two FactoryProductVariant attributes pair the caliset configuration and the capabilities
    /// base types with the nested classes below. The image attribute names the same image as the
    /// non-Llk model.
    /// </summary>
    [QUARORIOLabelAttribute("Epson SCP7000 Llk", ResourceType = typeof(Resources), SearchValue = "EpsonSCP7000Llk")]
    [QUARORIOIdAttribute("46270FF7-7957-4E85-967E-D2A1C94C065D")]
    [QUARORIOLicenseAttribute(new uint[] {1536u})]
    [QUARORIOImageAttribute("Epson_SCP7000")]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrintmodeConfigurationForCaliset),
        typeof(PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities))]
    public class ESCP7000Llk : ESCPx000Base
    {
        #region PrinterModelCapabilities
        public class PrinterModelCapabilities : ESCPx000Base.PrinterModelCapabilities
        {
            /// <summary>
            /// The field is static, so all capabilities instances of this model share one
            /// container. It is separate from the non-Llk model's container because each class
            /// declares its own.
            /// </summary>
            private static ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer s_modelPaperPrintmodes = new ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer();
            protected override ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer PaperPrintModeContainer
            {
                get { return s_modelPaperPrintmodes; }
            }

            /// <summary>
            /// The limits match the non-Llk model: a right of 512.5 for both job kinds, a left of
            /// 30 and top of 100 for cali-check jobs, and sheets allowed.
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
                // The paper adjustment applies only when the GUID matches and the base returned an
                // Ex900AdvancedPaper. In that case vacuum, thickness and feed adjustment are set
                // to 51, 0.2 and 117.
                AdvancedPaperBase paper = base.CreateAdvancedPaperUiFrontend(paperType);
                if (paperType == new Guid("8001B017-6965-4534-912C-A68CBEB0A654") && paper is Ex900AdvancedPaper)
                {
                    (paper as Ex900AdvancedPaper).Vacuum = 51;
                    (paper as Ex900AdvancedPaper).PaperThickness = 0.2;
                    (paper as Ex900AdvancedPaper).PaperFeedAdjustForXml = 117;
                }

                return paper;
            }

            /// <summary>
            /// Returns Llk for every case, so calibration on this model always reports a
            /// pre-linearization need.
            /// </summary>
            public override PreLinType PrinterTypeNeedsPreLinForCalibration
            {
                get { return PreLinType.Llk; }
            }
        }
        #endregion PrinterModelCapabilities

        #region PrintmodeConfigurationForCaliset
        public class PrintmodeConfigurationForCaliset : ESCPx000Base.PrintmodeConfigurationForCaliset
        {
            // TP 544 - Old printer models need Llk for their ICM calis
            protected override PreLinType RequiredPrelinTypeInternal
            {
                // Returns Llk only when the required calibration type is ICM, and None for every
                // other type. Example: a non-ICM calibration gets None even though the
                // capabilities above report Llk.
                get { return GetRequiredCalibrationType() == CaliType.ICM ? PreLinType.Llk : PreLinType.None; }
            }
        }
        #endregion PrintmodeConfigurationForCaliset
    }
}
