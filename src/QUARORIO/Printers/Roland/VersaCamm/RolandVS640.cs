/*
 * Registers a printer model via attributes only; the empty class body leaves every behaviour to
 * RolandVs.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.PrnShared.Api.Capabilities;
namespace QUARORIO.Printers.Roland.VersaCamm
{
    [QUARORIOLabel("Roland VersaCAMM VS-640")]
    [QUARORIOId("cc640e57-5d29-4560-96c5-cd9dfa3f8770")]
    [QUARORIOLicense(3607)]
    [QUARORIOImage("Roland_VS640")]
    internal class RolandVs640 : RolandVs
    {
      
    }
}
