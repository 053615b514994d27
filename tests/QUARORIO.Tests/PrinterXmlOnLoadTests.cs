using QUARORIO.CP.Printer;
using QUARORIO.Printers;
using Xunit;

namespace QUARORIO.Tests
{
    // Printer XML processing on load (PrinterXmlProcessor.TransformXmlOnLoad, 010): a printer's calibration binding
    // (PrinterCalisetBinding, made by the printer type pool) loads stored hardware and settings XML through SetXml, which
    // migrates the XML first, as the calibration wizard's settings step reloads it (CaliCreationWizardSettingStep).
    public class PrinterXmlOnLoadTests
    {
        [Fact]
        public void PrinterXmlInTheCurrentLayoutLoadsUnchanged()
        {
            var stored = new PrinterCalisetBinding(typeof(HP30));
            string hardware = stored.GetHardwareXml();
            string settings = stored.GetSettingsXml().Replace("<PrintMode>2<", "<PrintMode>3<").Replace("<Resolution>600<", "<Resolution>1200<");

            var loaded = new PrinterCalisetBinding(typeof(HP30));
            Assert.True(loaded.SetXml(hardware, settings));
            Assert.Equal(hardware, loaded.GetHardwareXml());
            Assert.Equal(settings, loaded.GetSettingsXml());
        }

        // A printer's dates (last calibration, maintenance runs) are written to its XML and read back whole, seconds
        // and fractions included.
        [Fact]
        public void PrinterDateIsReadBackAsWritten()
        {
            var calibrated = new System.DateTime(2026, 3, 14, 13, 45, 30, 250, System.DateTimeKind.Local);
            string text = QUARORIO.Tools.XML.QUARORIOXmlSerializePropertyAttribute.GetPropertyString(calibrated, typeof(System.DateTime));

            object read = QUARORIO.Tools.XML.QUARORIOXmlSerializePropertyAttribute.GetPropertyObject(text, typeof(System.DateTime));
            Assert.Equal(calibrated, read);
            Assert.Equal(System.DateTimeKind.Local, ((System.DateTime)read).Kind);
        }
    }
}
