/*
 * Answers from an overwrite dialog: OK, Yes or No.
 */
namespace QUARORIO.CPTypes.ExportImport
{
    public enum OverwriteDialogResult
    {
        OK,
        Yes,
        No
    }
}
