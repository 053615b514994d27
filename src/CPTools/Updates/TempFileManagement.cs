using System;
using System.Collections.Generic;
using System.IO;

namespace CPTools.Updates
{
  /// <summary>
  /// Records every temp file it creates so that all of them can be deleted in one call.
  /// </summary>
  static class TempFileManagement
  {
    /// <summary>
    /// A list of files that we created
    /// </summary>
    private static readonly List<string> s_tempFileNames = new List<string>();
    /// <summary>
    /// A lock object for s_tempFileNames
    /// </summary>
    private static readonly Object s_lock = new Object();

    /// <summary>
    /// Creates a new temporary file and returns its name
    /// The file will be deleted on application exit
    /// </summary>
    public static string GetTempFileName()
    {
      // Path.GetTempFileName already creates an empty file on disk, so the name is recorded right
      // after it is created.
      string fileName = Path.GetTempFileName();
      lock(s_lock)
      {
        s_tempFileNames.Add(fileName);
      }

      return fileName;
    }

    /// <summary>
    /// Deletes all temporary files
    /// </summary>
    public static void DeleteAllTempFiles()
    {
      lock (s_lock)
      {
        foreach (string fileName in s_tempFileNames)
        {
          // A failed delete is ignored so the other files are still deleted. Names are never
          // removed from the list, so a later call tries them again.
          try
          {
            if (File.Exists(fileName))
            {
              File.Delete(fileName);
            }
          }
          catch { }
        }
      }
    }
  }
}
