/*
 * Opens the smart hotfolder rule dialog to create, edit or duplicate a rule.
 */
namespace QUARORIO.CP.Dialogs
{
    public enum SmartHotfolderRuleDialogMode
    {
        New,
        Edit,
        Duplicate
    }
}
