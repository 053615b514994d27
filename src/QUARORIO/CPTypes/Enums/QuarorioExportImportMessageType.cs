/*
 * Export and import message kinds with explicit values, Regular being 0.
 */
namespace QUARORIO.CPTypes.Enums
{
    public enum QuarorioExportImportMessageType
    {
        Regular = 0, 
        Warning = 1,
        Error = 2,
        Info = 3,
    }
}
