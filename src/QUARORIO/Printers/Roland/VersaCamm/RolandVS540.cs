/*
 * Printer model registration through label, id, license and image attributes; everything else is
 * inherited from RolandVs.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.PrnShared.Api.Capabilities;
namespace QUARORIO.Printers.Roland.VersaCamm
{
    [QUARORIOLabel("Roland VersaCAMM VS-540")]
    [QUARORIOId("cc5402c0-f7fc-4622-8e48-434bb915f94b")]
    [QUARORIOLicense(3605)]
    [QUARORIOImage("Roland_VS540")]
    internal class RolandVs540 : RolandVs
    {
       
    }
}
