/*
 * What a smart hotfolder rule searches for; these values convert through their own TypeConverter.
 */
using System.ComponentModel;

namespace QUARORIO.CPTypes.Classes
{
    [TypeConverter(typeof(SmartHotfolderRuleSearchTypeTypeConverter))]
    public enum SmartHotfolderRuleSearchType
    {
        SearchProofStandard,
        SearchCustomProfile,
        Profile,
        SimulationProfilesAvailable,
    }
}
