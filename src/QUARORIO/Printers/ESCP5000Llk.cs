/*
 * Declares a printer model variant through class attributes that pair base types with the nested
 * types defined here, covering capabilities, job settings, advanced paper and caliset print-mode
 * configuration. The capabilities class keeps one static print-mode container, builds the limits
 * for the built-in measuring device, adjusts one paper type after the base has created it, and
 * requests Llk pre-linearization with no condition. The job settings class builds the list of
 * paper paths for the current media and, as a side effect, moves the stored path to one that fits.
 * The caliset configuration needs Llk only when the required calibration is ICM.
 */
using System;
using System.Drawing.Drawing2D;
using System.Reflection;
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
    /// Each FactoryProductVariant pairs a base type with the type used for this model. Unlike the
    /// other models in this document, this one also replaces JobSettings and maps IAdvancedPaper to
    /// Ex900AdvancedPaperNGE4900.
    /// </summary>
    [QUARORIOLabelAttribute("Epson SC-P5000 - Llk", ResourceType = typeof(Resources), SearchValue = "EpsonSCP5000Llk")]
    [QUARORIOIdAttribute("EDE933C1-E5A9-4514-AC23-A1E7106361C6")]
    [QUARORIOLicenseAttribute(new uint[] {1541u})]
    [QUARORIOImageAttribute("Epson_SCP5000")]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.JobSettings), typeof(JobSettings))]
    [FactoryProductVariant(typeof(IAdvancedPaper), typeof(Ex900AdvancedPaperNGE4900))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrintmodeConfigurationForCaliset),
        typeof(PrintmodeConfigurationForCaliset))]
    public class ESCP5000Llk : ESCPx000Base
    {
        #region PrinterModelCapabilities
        public class PrinterModelCapabilities : ESCPx000Base.PrinterModelCapabilities
        {
            /// <summary>
            /// The field is static, so every capabilities instance of this model shares one
            /// container. Each model class declares its own field, so models do not share a
            /// container.
            /// </summary>
            private static ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer s_modelPaperPrintmodes = new ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer();
            protected override ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer PaperPrintModeContainer
            {
                get { return s_modelPaperPrintmodes; }
            }

            /// <summary>
            /// Each call returns a new object. Proof and cali-check jobs share a right limit of
            /// 439.5, which is narrower than the 512.5 and 1002.2 used by the other models here.
            /// Cali-check jobs also get a minimum left of 30 and a minimum top of 100.
            /// </summary>
            protected override IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints()
            {
                PrinterInternalMeasurementDeviceConstraints measureDeviceConstraints = new PrinterInternalMeasurementDeviceConstraints();
                measureDeviceConstraints.ProofJobLimits.MaxRight = measureDeviceConstraints.CaliCheckJobLimits.MaxRight = 439.5;
                measureDeviceConstraints.CaliCheckJobLimits.MinLeft = 30;
                measureDeviceConstraints.CaliCheckJobLimits.MinTop = 100;
                // This is the only model in this document that marks sheets as unsupported for the
                // measuring device.
                measureDeviceConstraints.SheetSupported = false;

                return measureDeviceConstraints;
            }

            public override AdvancedPaperBase CreateAdvancedPaperUiFrontend(Guid paperType)
            {
                // The base creates the paper first. The fixed values below overwrite it only when
                // the GUID matches and the result is an Ex900AdvancedPaper. Any other paper type,
                // or a paper of another class, is returned as the base built it.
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
            /// Returns Llk for every print mode and paper, unlike the caliset configuration below,
            /// which depends on the calibration type.
            /// </summary>
            public override PreLinType PrinterTypeNeedsPreLinForCalibration
            {
                get { return PreLinType.Llk; }
            }


        }
        #endregion PrinterModelCapabilities

        #region JobSettings
        public class JobSettings : ESCPx000Base.JobSettings
        {
            /// <summary>
            /// Building the list also rewrites _paperPath, so each call can change the stored
            /// selection. Callers that read _paperPath afterwards see a value that matches the
            /// returned list.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection paperPathes = new QUARORIOPropertyItemCollection();

                // No paper size has been chosen yet (Guid.Empty). All three paths are offered and
                // the selection is forced back to Roll, whatever it was before.
                if (Media.PaperSize == Guid.Empty)
                {
                    paperPathes.Add(Resources.PaperPath_Roll, PaperPath.Roll);
                    paperPathes.Add(Resources.PaperPath_ManualTop, PaperPath.ManualTop);
                    paperPathes.Add(Resources.PaperPath_Cassette, PaperPath.Cassette);

                    _paperPath = PaperPath.Roll;
                    return paperPathes;
                }

                // For a roll size, only Roll is listed. A stored RollWithPeelofferr is left as it
                // is, and any other value becomes Roll.
                if (((IPrinterModelCapabilitiesEnvironment)Environment).PaperPool.IsPaperSizeRoll(Media.PaperSize))
                {
                    paperPathes.Add(Resources.PaperPath_Roll, PaperPath.Roll);
                    if (_paperPath != PaperPath.RollWithPeelofferr)
                    {
                        _paperPath = PaperPath.Roll;
                    }
                }
                else
                {
                    paperPathes.Add(Resources.PaperPath_Cassette, PaperPath.Cassette);
                    // For a sheet size, ManualTop is listed under the PaperPath_Manual label, not
                    // the PaperPath_ManualTop label used above. Example: a stored Roll with a
                    // sheet size becomes Cassette, while a stored ManualTop stays ManualTop.
                    paperPathes.Add(Resources.PaperPath_Manual, PaperPath.ManualTop);

                    if (_paperPath != PaperPath.ManualTop && _paperPath != PaperPath.Cassette)
                    {
                        _paperPath = PaperPath.Cassette;
                    }
                }
                return paperPathes;
            }
        }

        #endregion JobSettings

        #region PrintmodeConfigurationForCaliset
        public class PrintmodeConfigurationForCaliset : ESCPx000Base.PrintmodeConfigurationForCaliset
        {
            // TP 544 - Old printer models need Llk for their ICM calis
            protected override PreLinType RequiredPrelinTypeInternal
            {
                // The result is Llk only when GetRequiredCalibrationType returns ICM. Every other
                // calibration type yields None.
                get { return GetRequiredCalibrationType() == CaliType.ICM ? PreLinType.Llk : PreLinType.None; }
            }
        }
        #endregion PrintmodeConfigurationForCaliset
    }
}
