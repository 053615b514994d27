/*
 * Two printer models with the same HPDJZ9bbase behaviour, which differ only in the right-hand
 * limit of their internal measurement device. Each class's FactoryProductVariant attribute pairs
 * PrinterBase.PrinterModelCapabilities with its own nested capabilities type. That nested type
 * overrides CreateMeasureDeviceConstraints and builds a fresh constraints object on each call.
 */
using QUARORIO.CP.Printer;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Printers
{
    [QUARORIOLabel("HP DesignJet Z9 24", ResourceType = typeof(Resources))]
    [QUARORIOId("E4B2DFF3-ADC4-4901-828A-31AC133F042B")]
    [QUARORIOLicense(new uint[] { 3618 })]
    [QUARORIOImage("HPZ9_24")]
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(HPDJZ9_24.PrinterModelCapabilities))]
    internal class HPDJZ9_24 : HPDJZ9bbase
    {
        #region nested classes

        //--------------- nested classes: -------------------

        public class PrinterModelCapabilities : HPDJZ9bbase.PrinterModelCapabilities
        {
            protected override IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints()
            {
                PrinterInternalMeasurementDeviceConstraints cons = new PrinterInternalMeasurementDeviceConstraints();
                // The chained assignment gives proof jobs and calibration-check jobs the same
                // right limit of 600.0. The remaining limits and sheet support match the 44
                // variant below.
                cons.ProofJobLimits.MaxRight = cons.CaliCheckJobLimits.MaxRight = 600.0;
                cons.CaliCheckJobLimits.MinLeft = 30.0;
                cons.CaliCheckJobLimits.MinTop = 100.0;
                cons.SheetSupported = true;

                return cons;
            }
        }

        #endregion

    }

    [QUARORIOLabel("HP DesignJet Z9 44", ResourceType = typeof(Resources))]
    [QUARORIOId("418FECB1-A1F7-4B61-AB33-94DFD86BFA48")]
    [QUARORIOLicense(new uint[] { 3619 })]
    [QUARORIOImage("HPZ9_44")]
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(HPDJZ9_44.PrinterModelCapabilities))]
    internal class HPDJZ9_44 : HPDJZ9bbase
    {
        #region nested classes

        //--------------- nested classes: -------------------

        public class PrinterModelCapabilities : HPDJZ9bbase.PrinterModelCapabilities
        {
            protected override IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints()
            {
                PrinterInternalMeasurementDeviceConstraints cons = new PrinterInternalMeasurementDeviceConstraints();
                // The only value that differs from the 24 variant: the right limit of both proof
                // and calibration-check jobs is 1100.0 instead of 600.0.
                cons.ProofJobLimits.MaxRight = cons.CaliCheckJobLimits.MaxRight = 1100.0;
                cons.CaliCheckJobLimits.MinLeft = 30.0;
                cons.CaliCheckJobLimits.MinTop = 100.0;
                cons.SheetSupported = true;

                return cons;
            }
        }

        #endregion
    }
}
