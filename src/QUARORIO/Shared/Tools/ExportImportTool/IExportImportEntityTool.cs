namespace QUARORIO.Shared.Tools.ExportImportTool
{
  /// <summary>
  /// Packs the folder that an export task has filled (the container XML and the archived files)
  /// into the export file, and unpacks an export file into a folder for import. A password, where
  /// given, protects the export file.
  /// </summary>
  public interface IExportImportEntityTool
  {
    void Pack(string sourceFolder, string targetFile, string password);

    void Unpack(string sourceFile, string targetFolder, string password);
  }
}
