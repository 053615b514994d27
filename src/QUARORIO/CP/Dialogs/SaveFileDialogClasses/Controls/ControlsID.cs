/*
 * Names the numeric ids of controls in the standard file dialog; each value must equal the id the
 * dialog assigns, or a lookup by id misses the intended control.
 */
namespace QUARORIO.CP.Dialogs.SaveFileDialogClasses.Controls
{
    /// <summary>
    /// Control ids of the standard file dialog.
    /// </summary>
    internal enum ControlsID
    {
        ButtonOpen = 1,
        ButtonCancel = 2,
        ButtonHelp = 1038,
        GroupFolder = 1088,
        LabelFileType = 1089,
        LabelFileName = 1090,
        LabelLookIn = 1091,
        DefaultView = 1121,
        LeftToolBar = 1184,
        ComboFileName = 1148,
        ComboFileType = 1136,
        ComboFolder = 1137,
        CheckBoxReadOnly = 1040
    }
}
