/*
 * Registers a smaller model with three factory pairings: model capabilities, job settings and an
 * advanced paper type mapped to Ex900AdvancedPaperNGE4900. Its capabilities share one static
 * paper/print-mode container. They set a narrower right limit of 439.5 and turn off sheet support.
 * For one specific paper-type GUID, they preset three advanced-paper values on the object built by
 * the base class. The job settings build the list of paper sources from the chosen paper size.
 * While doing so, they move the stored _paperPath into that list, so listing the paths also
 * changes the current selection.
 */
using System;
using System.Reflection;


using QUARORIO.Localized.Resources.Properties;

using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Scheduler;

using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;

using QUARORIO.Printers.IntegratedMeasurementDevices;

namespace QUARORIO.Printers
{
    [QUARORIOLabel("Epson SC-P5000", ResourceType = typeof(Resources), SearchValue = "EpsonSCP5000")]
    [QUARORIOId("048B27A0-8D79-4CC2-9981-34E5AE5E9A33")]
    [QUARORIOLicense(1540)]
    [QUARORIOImage("Epson_SCP5000")]

    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(ESCP5000.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(ESCP5000.JobSettings))]

    [FactoryProductVariant(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaper), typeof(QUARORIO.Printers.Epson.x900.Ex900AdvancedPaperNGE4900))]
    public class ESCP5000 : ESCPx000Base
    {
        public class PrinterModelCapabilities : ESCPx000Base.PrinterModelCapabilities
        {
            //
            // static m_members
            //
            /// <summary>
            /// Defines
            /// 1. which print modes are supported for which paper type,
            /// 2. which resolutions are valid for a print mode and
            /// 3. which quality modes are valid for print mode/ resolution combination
            /// </summary>
            static ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer s_modelPaperPrintmodes = new ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer();

            protected override ESCPx000Base.PrinterModelCapabilities.PaperPrintmodesContainer PaperPrintModeContainer
            {
                get { return PrinterModelCapabilities.s_modelPaperPrintmodes; }
            }

            protected override IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints()
            {
                PrinterInternalMeasurementDeviceConstraints constraints = new PrinterInternalMeasurementDeviceConstraints();

                // Proof and calibration-check jobs share the right limit of 439.5, which is lower
                // than the 512.5 used by ESCP10000 and ESCP20000.
                constraints.ProofJobLimits.MaxRight
                    = constraints.CaliCheckJobLimits.MaxRight
                    = 439.5;

                constraints.CaliCheckJobLimits.MinLeft = 30;
                constraints.CaliCheckJobLimits.MinTop = 100;

                // Sheet media is not supported for this model's measurement device.
                constraints.SheetSupported = false;

                return constraints;
            }

            /// <summary>
            /// The base class builds the object; this override only adjusts it afterward.
            /// </summary>
            public override AdvancedPaperBase CreateAdvancedPaperUiFrontend(Guid paperType)
            {
                AdvancedPaperBase retVal = base.CreateAdvancedPaperUiFrontend(paperType);
                // Presets are applied only when the paper type equals this GUID and the base
                // returned an Ex900AdvancedPaper. For any other type, or for a different object
                // type such as null, the base result is returned untouched.
                if (paperType == new Guid("8001B017-6965-4534-912C-A68CBEB0A654") && retVal is Ex900AdvancedPaper)
                {
                    (retVal as Ex900AdvancedPaper).Vacuum = 51;
                    (retVal as Ex900AdvancedPaper).PaperThickness = 0.2;
                    (retVal as Ex900AdvancedPaper).PaperFeedAdjustForXml = 117;
                }
                return retVal;
            }
        }

        public class JobSettings : ESCPx000Base.JobSettings
        {
            /// <summary>
            /// Called with reflection arguments that are not used. The result depends only on
            /// Media.PaperSize, and as a side effect the call rewrites _paperPath.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetPaperPathes(
                        object target, System.Reflection.PropertyInfo property)
            {			//Definition the paper pathes (= the definition where the media is feeded from
                QUARORIOPropertyItemCollection paths = new QUARORIOPropertyItemCollection();

                // An empty GUID means no paper size is chosen. In that case all three sources are
                // offered and the selection is forced to roll, discarding any earlier choice.
                if (base.Media.PaperSize == Guid.Empty)
                {
                    paths.Add(Resources.PaperPath_Roll, PaperPath.RL);
                    paths.Add(Resources.PaperPath_ManualTop, PaperPath.MT);
                    paths.Add(Resources.PaperPath_Cassette, PaperPath.CS);

                    _paperPath = PaperPath.RL;

                    return paths;
                }

                // A roll size offers only the roll source. A stored IM path is kept; any other
                // value, for example CS left over from a sheet size, becomes RL.
                if (Environment.PaperPool.IsPaperSizeRoll(base.Media.PaperSize))
                {
                    paths.Add(Resources.PaperPath_Roll, PaperPath.RL);

                    if (_paperPath != PaperPath.IM)
                    {
                        _paperPath = PaperPath.RL;
                    }
                }
                else
                {
                    // A non-roll size offers cassette and manual. MT or CS is kept, and anything
                    // else becomes CS. For example, RL left from a roll size becomes CS.
                    paths.Add(Resources.PaperPath_Cassette, PaperPath.CS);
                    paths.Add(Resources.PaperPath_Manual, PaperPath.MT);

                    if ((_paperPath != PaperPath.MT) && (_paperPath != PaperPath.CS))
                    {
                        _paperPath = PaperPath.CS;
                    }
                }

                return paths;
            }
        }
    }
}
