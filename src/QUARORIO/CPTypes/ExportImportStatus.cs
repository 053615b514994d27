/*
 * Marks an item as untouched, imported or exported; None is the zero default.
 */
namespace QUARORIO.CPTypes
{
  public enum ExportImportStatus
  {
    None,
    Imported,
    Exported
  }
}
