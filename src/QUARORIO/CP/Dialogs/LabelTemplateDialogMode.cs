/*
 * Opens the label template dialog to create, edit, duplicate or repair a template.
 */
namespace QUARORIO.CP.Dialogs
{
    public enum LabelTemplateDialogMode
    {
        New,
        Edit,
        Duplicate,
        Repair
    }
}
