/*
 * Puts directory and file existence checks, directory creation and flat or recursive file search
 * behind replaceable interfaces.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace BasicTools.FileSystem
{
  public interface IDirectoryWrapper
  {
    bool Exists(string path);
    DirectoryInfo CreateDirectory(string path);
    string[] GetFiles(string path, string searchPattern, SearchOption searchOption);
  }

  public interface IFileWrapper
  {
    bool Exists(string path);
  }
}
