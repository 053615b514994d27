/*
 * Actions a channel mapping rule can take; conversion of these values goes through their own
 * TypeConverter.
 */
using System.ComponentModel;

namespace QUARORIO.CPTypes.Classes
{
    [TypeConverter(typeof(ChannelMappingRuleActionTypeTypeConverter))]
    public enum ChannelMappingRuleActionType
    {
        ReplaceRuleDetail,
        DontPrintRuleDetail,
        DefineRuleDetail,
        MapToDb3,
        Invert,  
        SetPrintOrder,
    }
}
