/*
 * Where an add-on window sits beside the file dialog: nowhere, right or bottom.
 */
namespace QUARORIO.CP.Dialogs.SaveFileDialogClasses.Controls
{
    public enum AddonWindowLocation
    {
        None,
        Right,
        Bottom
    }
}
