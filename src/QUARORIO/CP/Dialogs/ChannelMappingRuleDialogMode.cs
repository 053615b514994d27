/*
 * Selects whether the channel mapping rule dialog creates, edits or duplicates a rule.
 */
namespace QUARORIO.CP.Dialogs
{
    public enum ChannelMappingRuleDialogMode
    {
        New,
        Edit,
        Duplicate
    }
}
