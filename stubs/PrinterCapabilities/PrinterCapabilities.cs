// Stand-in for the printer capability server (QUARORIO.PrinterCapabilities), the driver-side
// component that answers from the printer makers' capability databases (print modes and media
// of a printer type) and asks a connected printer which measuring device it has built in.
// No maker's capability database is here: the print modes and media query answers one generic
// paper with one print mode for every printer type (papers the printer does not know take the
// generic paper's modes); the other queries report failure (a negative result, no XML, no device).
using System;

namespace QUARORIO
{
    public class PrinterCapabilities : IDisposable
    {
        private const int NoCapabilityData = -1;

        private const string GenericPaperAndMode =
            "<PrintModesAndMedia><Paper><ID>3d2ad119-9238-4d65-8427-f4dd53b64e03</ID><Name>Generic paper</Name>" +
            "<Print_Mode><ID>6f1e2d3c-4b5a-4978-8a6b-5c4d3e2f1a0b</ID><Name>720 x 720 dpi</Name>" +
            "<ResH>720</ResH><ResV>720</ResV><ResOutputH>720</ResOutputH><ResOutputV>720</ResOutputV></Print_Mode></Paper></PrintModesAndMedia>";

        /// <summary>Print modes and media of the printer type as XML: the generic paper and mode.</summary>
        public int allPrintModesAndMediaXML(ref string xml, Guid printerTypeID)
        {
            xml = GenericPaperAndMode;
            return 0;
        }

        public int allMediaAndPrintModesXML(ref string xml, Guid printerTypeID)
        {
            xml = string.Empty;
            return NoCapabilityData;
        }

        /// <summary>Takes the printer's new media into the capability database; no printer answers.</summary>
        public int updateHpDBfileWithNewMediaFromPrinter(ref string ipAddress, ref string printerModel, Guid printerTypeID)
        {
            return NoCapabilityData;
        }

        /// <summary>Asks the printer for its built-in measuring device; no printer answers.</summary>
        public void GetEpsonMeasurementDeviceType(string printerModelName, string ipAddress, out string deviceType, out bool consumer)
        {
            deviceType = string.Empty;
            consumer = false;
        }

        public void Dispose()
        {
        }
    }
}
