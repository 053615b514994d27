/*
 * Registers one more printer model through attributes, reusing RolandVs without adding or
 * overriding any members.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.PrnShared.Api.Capabilities;
namespace QUARORIO.Printers.Roland.VersaCamm
{
    [QUARORIOLabel("Roland VersaCAMM VS-640i")]
    [QUARORIOId("2E83A61A-BC87-4ADE-8A05-BA1CD1DC1E00")]
    [QUARORIOLicense(3611)]
    [QUARORIOImage("Roland_VS640i")]
    internal class RolandVs640i : RolandVs
    {
       
    }
}
