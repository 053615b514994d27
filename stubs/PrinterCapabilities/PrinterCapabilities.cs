// Stand-in for the printer capability server (QUARORIO.PrinterCapabilities), the driver-side
// component that answers from the printer makers' capability databases (print modes and media
// of a printer type) and asks a connected printer which measuring device it has built in.
// Neither a capability database nor a printer is present here: every query reports failure
// (a negative result, no XML, no device), and callers keep what they already have.
using System;

namespace QUARORIO
{
    public class PrinterCapabilities : IDisposable
    {
        private const int NoCapabilityData = -1;

        /// <summary>Print modes and media of the printer type as XML; none are installed.</summary>
        public int allPrintModesAndMediaXML(ref string xml, Guid printerTypeID)
        {
            xml = string.Empty;
            return NoCapabilityData;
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
