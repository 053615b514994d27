/*
 * Passes directory existence checks, creation and file searches straight to System.IO.Directory
 * behind IDirectoryWrapper, so callers use the interface rather than the static class.
 */
using System.IO;

namespace BasicTools.FileSystem
{
    public class DirectoryWrapper : IDirectoryWrapper
    {
        public bool Exists(string path)
        {
            return Directory.Exists(path);
        }

        public DirectoryInfo CreateDirectory(string path)
        {
            return Directory.CreateDirectory(path);
        }

        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            return Directory.GetFiles(path, searchPattern, searchOption);
        }
    }
}
