/*
 * Registers another printer model by attributes alone, with no members of its own beyond those of
 * RolandVs.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.PrnShared.Api.Capabilities;
namespace QUARORIO.Printers.Roland.VersaCamm
{
    [QUARORIOLabel("Roland VersaCAMM VS-420")]
    [QUARORIOId("cc4207b1-c350-4a6b-9cac-f9a12f441610")]
    [QUARORIOLicense(3604)]
    [QUARORIOImage("Roland_VS420")]
    internal class RolandVs420 : RolandVs
    {
        
    }
}
