/*
 * Registers the SCP9500 as a printer model on the shared SCPx500 base and, through the factory
 * variant attribute, makes the framework build its nested capabilities class, whose constraints
 * factory feeds the built-in measuring device its page limits.
 */
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.SCPx500;
using QUARORIO.PrnShared.Epson.SCPx500.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.Printers.Adapter;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Printers
{
    /// <summary>
    /// SCP9500 model; it differs from the SCP7500 only in the wider right-hand limit set below.
    /// </summary>
    [QUARORIOLabel("Epson SCP9500", ResourceType = typeof(Resources), SearchValue = "EpsonSCP9500")]
    [QUARORIOLicense(1544)]
    [QUARORIOId("DCD701BC-10F3-4403-8FFB-F3EA3F0F3AF5")]
    [QUARORIOImage("Epson_SCP9500")]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(ESCP9500.PrinterModelCapabilities))]
    internal class ESCP9500 : ESCPx500base
    {
        /// <summary>
        /// The factory variant above substitutes this class for the base capabilities type, so its
        /// override is the one the base MeasureDeviceConstraints property calls.
        /// </summary>
        public class PrinterModelCapabilities : ESCPx500base.PrinterModelCapabilities
        {
            /// <summary>
            /// Runs on every read of MeasureDeviceConstraints, so each caller gets a fresh object
            /// holding these values.
            /// </summary>
            protected override Printers.IntegratedMeasurementDevices.IPrinterInternalMeasurementDeviceConstraints
                CreateMeasureDeviceConstraints()
            {
                var measureDeviceConstraints = new Printers.IntegratedMeasurementDevices.PrinterInternalMeasurementDeviceConstraints();

                // Proof and calibration-check jobs share this right-hand limit through the chained
                // assignment; the left and top minimums match the SCP7500.
                measureDeviceConstraints.ProofJobLimits.MaxRight =
                    measureDeviceConstraints.CaliCheckJobLimits.MaxRight = 1002.2000122070312;
                // Only calibration-check jobs get these minimums; proof jobs keep whatever
                // defaults the constraints object starts with.
                measureDeviceConstraints.CaliCheckJobLimits.MinLeft = 30;
                measureDeviceConstraints.CaliCheckJobLimits.MinTop = 100;
                measureDeviceConstraints.SheetSupported = true;
                return measureDeviceConstraints;
            }
        }
    }
}
