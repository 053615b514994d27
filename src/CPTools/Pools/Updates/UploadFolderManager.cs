using System.IO;

namespace CPTools.Pools.Updates
{
    /// <summary>
    /// The local folder where entities are exported before they are uploaded.
    /// </summary>
    public static class UploadFolderManager
    {
        private static string Folder
        {
            get { return Path.Combine(Path.GetTempPath(), "QUARORIO", "Upload"); }
        }

        /// <summary>
        /// Path of the file in the upload folder; the folder is created when missing.
        /// </summary>
        public static string CreateLocalFilePath(string fileName)
        {
            Directory.CreateDirectory(Folder);
            return Path.Combine(Folder, fileName);
        }

        /// <summary>
        /// Deletes the exported files of an entity (named after its id, any extension).
        /// </summary>
        public static void DeleteLocalTempFile(string name)
        {
            if (!Directory.Exists(Folder))
                return;
            foreach (string file in Directory.GetFiles(Folder, name + ".*"))
                File.Delete(file);
        }
    }
}
