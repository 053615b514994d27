/*
 * Registers one printer model with the factory through its attributes and supplies that model's
 * capabilities class. The only thing the capabilities class changes is the measurement-device
 * constraints it builds. The inherited MeasureDeviceConstraints getter calls
 * CreateMeasureDeviceConstraints on every read, so each read returns a freshly built constraints
 * object.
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
    [QUARORIOLabel("Epson SCP7500", ResourceType = typeof(Resources), SearchValue = "EpsonSCP7500")]
    [QUARORIOLicense(1543)]
    [QUARORIOId("71A7D908-5F77-4C04-849F-B543D59E72A0")]
    [QUARORIOImage("Epson_SCP7500")]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(ESCP7500.PrinterModelCapabilities))]
    internal class ESCP7500 : ESCPx500base
    {
        public class PrinterModelCapabilities : ESCPx500base.PrinterModelCapabilities
        {
            protected override Printers.IntegratedMeasurementDevices.IPrinterInternalMeasurementDeviceConstraints
                CreateMeasureDeviceConstraints()
            {
                var measureDeviceConstraints =
                    new Printers.IntegratedMeasurementDevices.PrinterInternalMeasurementDeviceConstraints();

                // The chained assignment gives the proof job and the calibration-check job the
                // same right limit of 512.5.
                measureDeviceConstraints.ProofJobLimits.MaxRight =
                    measureDeviceConstraints.CaliCheckJobLimits.MaxRight = 512.5;
                // Only the calibration-check job gets minimum left and top limits; the proof job
                // limits keep whatever the constraints constructor sets.
                measureDeviceConstraints.CaliCheckJobLimits.MinLeft = 30;
                measureDeviceConstraints.CaliCheckJobLimits.MinTop = 100;
                measureDeviceConstraints.SheetSupported = true;
                return measureDeviceConstraints;
            }
        }
    }
}
