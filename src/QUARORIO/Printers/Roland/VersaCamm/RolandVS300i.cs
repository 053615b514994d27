/*
 * Declares a printer model entry purely through attributes; its behaviour comes entirely from the
 * RolandVs base class.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.PrnShared.Api.Capabilities;
namespace QUARORIO.Printers.Roland.VersaCamm
{
    [QUARORIOLabel("Roland VersaCAMM VS-300i")]
    [QUARORIOId("5B520C90-E0C5-4400-8E15-C931D7B1DD83")]
    [QUARORIOLicense(3610)]
    [QUARORIOImage("Roland_VS300i")]
    internal class RolandVs300i : RolandVs
    {

    }
}
