using System;

namespace QUARORIO.Shared.Tools.ExportImportTool
{
  /// <summary>
  /// Thrown from inside a running task (for example by the callback that repairs a missing file)
  /// to stop it; the task ends with the error, as cancelled for ImportCanceled.
  /// </summary>
  public class QuarorioExportImportToolException : Exception
  {
    private readonly Constants.QuarorioExportImportToolError _errorType;

    public QuarorioExportImportToolException(Constants.QuarorioExportImportToolError errorType, string message)
      : base(message)
    {
      _errorType = errorType;
    }

    public Constants.QuarorioExportImportToolError ErrorType
    {
      get { return _errorType; }
    }
  }
}
