/*
 * Registers one printer model with the factory through its class attributes and supplies that
 * model's measurement-device limits. The nested capabilities class implements the base factory
 * method, so the base MeasureDeviceConstraints property builds a fresh constraints object from
 * these values on every read.
 */
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Printer.Epson;
using QUARORIO.Printers.IntegratedMeasurementDevices;

namespace QUARORIO.Printers
{
    [QUARORIOLabel("Epson SCP7300", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            SearchValue = "EpsonSCP7300")]
    [QUARORIOId("020552C6-B0AC-44ED-B612-59561A17726C")]
    [QUARORIOLicense(new uint[] { 7999u })]
    [QUARORIOImage("Epson_SCP7300")]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(ESCP7300.PrinterModelCapabilities))]
    //Epson SC-P7300
    internal class ESCP7300 : ESCPx300base
    {
        #region nested types
        public class PrinterModelCapabilities : ESCPx300base.PrinterModelCapabilities
        {
            protected override IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints()
            {
                PrinterInternalMeasurementDeviceConstraints result = new PrinterInternalMeasurementDeviceConstraints();
                // The chained assignment gives the proof-job and calibration-check limits the same
                // right edge, so changing one number changes both.
                result.ProofJobLimits.MaxRight = result.CaliCheckJobLimits.MaxRight = 512.5 ; //mm
                result.CaliCheckJobLimits.MinLeft = 30;//mm
                result.CaliCheckJobLimits.MinTop = 100;//mm
                // Sheet media is allowed for the measuring device; the left and top minimums apply
                // only to calibration-check jobs.
                result.SheetSupported = true;
                return result;
            }
        }
        #endregion nested types
    }
}
