/*
 * Registers a second, wider model of the same family and supplies its measurement-device limits.
 * The nested capabilities class implements the base factory method, and the base
 * MeasureDeviceConstraints property calls it afresh on each read. Only the right-edge limit
 * differs from the sibling model.
 */
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Printer.Epson;
using QUARORIO.Printers.IntegratedMeasurementDevices;

namespace QUARORIO.Printers
{
    [QUARORIOLabel("Epson SCP9300", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            SearchValue = "EpsonSCP9300")]
    [QUARORIOId("9198E29E-0260-4DE6-9D08-6DACD8735082")]
    [QUARORIOLicense(new uint[] { 7999u })]
    [QUARORIOImage("Epson_SCP9300")]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(ESCP9300.PrinterModelCapabilities))]
    //Epson SC-P9300
    internal class ESCP9300 : ESCPx300base
    {
        #region nested types
        public class PrinterModelCapabilities : ESCPx300base.PrinterModelCapabilities
        {
            protected override IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints()
            {
                var result = new PrinterInternalMeasurementDeviceConstraints();
                // One assignment sets both the proof-job and calibration-check right limits; the
                // left and top minimums below apply only to calibration checks.
                result.ProofJobLimits.MaxRight = result.CaliCheckJobLimits.MaxRight = 1002.2000122070312; //mm
                result.CaliCheckJobLimits.MinLeft = 30;//mm
                result.CaliCheckJobLimits.MinTop = 100;//mm
                result.SheetSupported = true;
                return result;
            }
        }
        #endregion nested types
    }
}
