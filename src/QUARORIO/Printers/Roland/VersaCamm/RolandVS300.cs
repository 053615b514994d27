/*
 * Registers a printer model through its label, id, license and image attributes; all behaviour is
 * inherited from RolandVs.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.Printers.Roland.VersaCamm
{
    [QUARORIOLabel("Roland VersaCAMM VS-300")]
    [QUARORIOId("cc300260-f6ef-4637-b038-0f49dc764315")]
    [QUARORIOLicense(3606)]
    [QUARORIOImage("Roland_VS300")]
    internal class RolandVs300 : RolandVs
    {

    }
}
