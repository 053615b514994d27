/*
 * Declares a printer model variant that replaces the base capabilities and caliset print-mode
 * configuration with the nested classes. The capabilities share one static print-mode container,
 * build new measuring-device limits per call, and adjust one paper type after base creation. They
 * also report that calibration needs Llk pre-linearization with no condition. The caliset class
 * narrows this so that Llk is required only for ICM calibrations. Job settings and
 * calibration-name validation are not overridden.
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
    /// Two FactoryProductVariant attributes pair the caliset configuration and capabilities base
    /// types with the nested classes. The image attribute reuses the non-Llk model's image name.
    /// </summary>
    [QUARORIOLabelAttribute("Epson SC-P9000 - Llk", ResourceType = typeof(Resources), SearchValue = "EpsonSCP9000Llk")]
    [QUARORIOIdAttribute("47580211-56DA-49B7-9F8C-7257C7E96C6B")]
    [QUARORIOLicenseAttribute(new uint[] {1537u})]
    [QUARORIOImageAttribute("Epson_SCP9000")]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrintmodeConfigurationForCaliset),
        typeof(PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities))]
    public class ESCP9000Llk : ESCPx000Base
    {
        #region PrinterModelCapabilities
        public class PrinterModelCapabilities : ESCPx000Base.PrinterModelCapabilities
        {
            /// <summary>
            /// The field is static, so all instances of this capabilities class share one
            /// container. It is distinct from the non-Llk model's container because each class
            /// declares its own field.
            /// </summary>
            private static ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer s_modelPaperPrintmodes = new ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer();
            protected override ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer PaperPrintModeContainer
            {
                get { return s_modelPaperPrintmodes; }
            }

            /// <summary>
            /// The limits are the same as the non-Llk model: a right of 1002.2 for proof and
            /// cali-check jobs, a left of 30 and top of 100 for cali-check jobs, and sheets
            /// allowed.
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
                // The base creates the paper. Vacuum, thickness and feed adjustment are
                // overwritten with 51, 0.2 and 117 only when the GUID matches and the result is an
                // Ex900AdvancedPaper.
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
            /// Always returns Llk, whatever the paper or mode.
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
                // GetRequiredCalibrationType decides the result: ICM gives Llk, and any other type
                // gives None. So a non-ICM caliset needs no pre-linearization here, even though
                // the capabilities report Llk.
                get { return GetRequiredCalibrationType() == CaliType.ICM ? PreLinType.Llk : PreLinType.None; }
            }
        }
        #endregion PrintmodeConfigurationForCaliset
    }
}
