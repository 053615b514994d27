/*
 * How a smart hotfolder rule matches a proof; it has Equals where the image variant has InFolder.
 */
using System.ComponentModel;

namespace QUARORIO.CPTypes.Classes
{
    [TypeConverter(typeof(SmartHotfolderRuleSearchMatchProofTypeConverter))]
    public enum SmartHotfolderRuleSearchMatchProof
    {
        BeginsWith,
        EndsWith,
        Contains,
        Equals
    }
}
