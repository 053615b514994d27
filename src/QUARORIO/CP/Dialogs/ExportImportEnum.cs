/*
 * Tells a dialog whether to run an export or an import.
 */
namespace QUARORIO.CP.Dialogs
{
    public enum ExportImportEnum
    {
        Export,
        Import
    }
}
