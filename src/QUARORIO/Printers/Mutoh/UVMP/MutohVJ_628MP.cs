/*
 * Declares the VJ-628MP model, reusing all MutohVJ behaviour and adding only identifying
 * attributes.
 */
namespace QUARORIO.Printers.Mutoh.UVMP
{
    using QUARORIO.Tools.Attributes;

    [QUARORIOId("A5A4745F-9813-46C3-B877-CC79C573FCEA"), QUARORIOImage("Mutoh_VJ_628MP"), QUARORIOLabel("Mutoh VJ-628MP"), QUARORIOLicense(7999)]
    internal class MutohVJ_628MP : MutohVJ
    {
    }
}
