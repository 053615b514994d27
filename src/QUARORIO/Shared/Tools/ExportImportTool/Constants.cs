namespace QUARORIO.Shared.Tools.ExportImportTool
{
  /// <summary>
  /// Constants of the export/import tool.
  /// </summary>
  public static class Constants
  {
    /// <summary>
    /// Why the tool stopped a task.
    /// </summary>
    public enum QuarorioExportImportToolError
    {
      /// <summary>The user cancelled the import.</summary>
      ImportCanceled
    }
  }
}
