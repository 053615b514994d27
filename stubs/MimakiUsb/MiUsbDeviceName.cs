// Stand-in for the Mimaki USB SDK device enumeration (a printer device end, not rebuilt here).
// No Mimaki printer is attached through it, so both lists are empty.
using System.Collections.Generic;

namespace QUARORIO.PrnShared.Mimaki.Capabilities
{
    public static class MiUsbDeviceName
    {
        /// <summary>
        /// Connection strings of the Mimaki printers attached by USB.
        /// </summary>
        public static List<string> MiUsbConnectionString()
        {
            return new List<string>();
        }

        /// <summary>
        /// Names of the status devices of the Mimaki printers attached by USB.
        /// </summary>
        public static List<string> MiUsbStatusDeviceString()
        {
            return new List<string>();
        }
    }
}
