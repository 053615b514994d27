/*
 * How a smart hotfolder rule matches an image: begins with, ends with, contains, or in folder.
 */
using System.ComponentModel;

namespace QUARORIO.CPTypes.Classes
{
    [TypeConverter(typeof(SmartHotfolderRuleSearchMatchImageTypeConverter))]
    public enum SmartHotfolderRuleSearchMatchImage
    {
        BeginsWith,
        EndsWith,
        Contains,
        InFolder        
    }
}
