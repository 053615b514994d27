
/*
 * Registers a second printer model through class attributes and pairs the base capabilities type
 * with its own nested PrinterModelCapabilities class. The capabilities class returns one static
 * paper/print-mode container shared by all of its instances. It builds measurement-device
 * constraints whose values match ESCP10000.
 */
using QUARORIO.Localized.Resources.Properties;

using QUARORIO.CP.Printer;

using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;

using QUARORIO.Printers.IntegratedMeasurementDevices;

namespace QUARORIO.Printers
{
    [QUARORIOLabel("Epson SC-P 20000", ResourceType = typeof(Resources), SearchValue = "EpsonSCP20000")]
    [QUARORIOId("AB47597E-3FDE-4B7D-B937-E040D62AE6D7")]
    [QUARORIOLicense(1539)]
    [QUARORIOImage("Epson_SCP20000")]

    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(ESCP20000.PrinterModelCapabilities))]

    public class ESCP20000 : ESCPx0000Base
    {
        public class PrinterModelCapabilities : ESCPx0000Base.PrinterModelCapabilities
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
            static ESCPx0000Base.PrinterModelCapabilities.PaperPrintmodesContainer s_modelPaperPrintmodes = new ESCPx0000Base.PrinterModelCapabilities.PaperPrintmodesContainer();

            /// <summary>
            /// The static container is returned each time, so all instances of this capabilities
            /// class share one paper/print-mode table.
            /// </summary>
            protected override ESCPx0000Base.PrinterModelCapabilities.PaperPrintmodesContainer PaperPrintModeContainer
            {
                get { return PrinterModelCapabilities.s_modelPaperPrintmodes; }
            }

            /// <summary>
            /// Builds a new constraints object per call, so callers never share or mutate a cached
            /// instance.
            /// </summary>
            protected override IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints()
            {
                PrinterInternalMeasurementDeviceConstraints constraints = new PrinterInternalMeasurementDeviceConstraints();

                // Proof jobs and calibration-check jobs share one right limit through the chained
                // assignment.
                constraints.ProofJobLimits.MaxRight
                    = constraints.CaliCheckJobLimits.MaxRight
                    = 512.5;

                // The left and top minimums apply to calibration-check jobs only.
                constraints.CaliCheckJobLimits.MinLeft = 30;
                constraints.CaliCheckJobLimits.MinTop = 100;

                // Sheet media is enabled; the rest of the object keeps its constructor defaults.
                constraints.SheetSupported = true;
                return constraints;
            }
        }
    }
}
