/*
 * Adds a printer model identified by its attributes; all settings and behaviour come unchanged
 * from RolandVs.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.PrnShared.Api.Capabilities;
namespace QUARORIO.Printers.Roland.VersaCamm
{
    [QUARORIOLabel("Roland VersaCAMM VS-540i")]
    [QUARORIOId("9C7E0FF2-356A-4633-8440-03272389AFD3")]
    [QUARORIOLicense(3609)]
    [QUARORIOImage("Roland_VS540i")]
    internal class RolandVs540i : RolandVs
    {
     
    }
}
