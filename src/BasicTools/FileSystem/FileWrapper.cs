/*
 * Answers file existence checks through IFileWrapper by calling File.Exists.
 */
using System.IO;

namespace BasicTools.FileSystem
{
    public class FileWrapper : IFileWrapper
    {
        public bool Exists(string path)
        {
            return File.Exists(path);
        }
    }
}
