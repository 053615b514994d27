namespace QUARORIO.CP.Dialogs.SaveFileDialogClasses.Controls
{
    /// <summary>
    /// View modes of the file list of the native file dialog: the command IDs sent to its list
    /// view (Default leaves the dialog's own choice).
    /// </summary>
    public enum FolderViewMode
    {
        Default = 0x7028,
        Icon = Default + 1,
        SmallIcon = Default + 2,
        List = Default + 3,
        Details = Default + 4,
        Thumbnails = Default + 5,
        Title = Default + 6,
        Thumbstrip = Default + 7
    }
}
