/*
 * Plane is 0, and the diameters run from 10 to 120 in steps of 10, each member's value equal to
 * the number in its name, so casting to int gives that number.
 */
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;


namespace QUARORIO.Printers.Roland.VersaUV
{
    public enum DiameterEnum
    {
        Plane = 0,
        d10 = 10,
        d20 = 20,
        d30 = 30,
        d40 = 40,
        d50 = 50,
        d60 = 60,
        d70 = 70,
        d80 = 80,
        d90 = 90,
        d100 = 100,
        d110 = 110,
        d120 = 120
    }
}
