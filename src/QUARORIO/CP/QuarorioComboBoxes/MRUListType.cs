/*
 * Identifies which MRU list a combo box uses, with None as 0; the values are fixed explicitly, so
 * they stay stable when stored or compared as numbers.
 */
namespace QUARORIO.CP.QuarorioComboBoxes
{
    public enum MRUListType
    {
        None = 0,
        Standard = 1,
        CaliSet = 2,
        Media = 3,
        StandardMediaStandardVersion = 4,
        FilterJob = 5,
        FilterMedia = 6,
        FilterCaliSet = 7,
        FilterStandard = 8,
        FilterSpotColor = 9,
        FilterHotfoldersByType = 10,
        ChannelMappingRuleFilter = 11,
    }
}
