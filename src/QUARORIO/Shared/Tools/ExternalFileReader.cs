using System;
using System.IO;
using QUARORIO.BasicTools.ExternalFiles;

namespace QUARORIO.Shared.Tools
{
  /// <summary>
  /// Opens the external files (printer configurations, gradations, distortions, channel
  /// configurations) of the program. They lie in the ExternalFiles folder beside the program; a
  /// Guid id names the file whose name without extension is that Guid, a name id is a path, taken
  /// relative to that folder unless it is rooted.
  /// </summary>
  public static class ExternalFileReader
  {
    public static string Folder
    {
      get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExternalFiles"); }
    }

    public static Stream ReadFile(IExternalFileId id)
    {
      return File.OpenRead(FindFile(id));
    }

    private static string FindFile(IExternalFileId id)
    {
      if (!id.IsGuid)
      {
        string path = Path.IsPathRooted(id.IdAsString) ? id.IdAsString : Path.Combine(Folder, id.IdAsString);
        if (File.Exists(path))
          return path;
      }
      else if (Directory.Exists(Folder))
      {
        foreach (string file in Directory.GetFiles(Folder, "*", SearchOption.AllDirectories))
        {
          Guid name;
          if (Guid.TryParse(Path.GetFileNameWithoutExtension(file), out name) && name == id.IdAsGuid)
            return file;
        }
      }
      throw new FileNotFoundException("External file " + id.IdAsString + " not found in " + Folder);
    }
  }
}
