using System.IO;

namespace BasicTools.FilePaths
{
    /// <summary>
    /// Helpers for showing file paths: a file in a hidden folder is shown by its name only, so the
    /// hidden location is not displayed.
    /// </summary>
    public static class FilePathsHelper
    {
        /// <summary>
        /// Whether the given entry or one of the folders above it (the drive root aside) has the
        /// hidden attribute. Entries that do not exist are skipped.
        /// </summary>
        /// <param name="info">The file or folder.</param>
        public static bool IsHidden(FileSystemInfo info)
        {
            FileSystemInfo entry = info;
            while (entry != null)
            {
                DirectoryInfo directory = entry as DirectoryInfo;
                if (directory != null && directory.Parent == null)
                    break;

                if (entry.Exists && (entry.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                    return true;

                entry = directory != null ? directory.Parent : ((FileInfo)entry).Directory;
            }
            return false;
        }

        /// <summary>
        /// The file name alone where the file lies in a hidden folder, else the path unchanged.
        /// </summary>
        /// <param name="filePath">The path of a file.</param>
        public static string CutFilePathIfHiddenDir(this string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || filePath.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return filePath;

            string directory = Path.GetDirectoryName(filePath);
            if (string.IsNullOrEmpty(directory))
                return filePath;

            return IsHidden(new DirectoryInfo(directory)) ? Path.GetFileName(filePath) : filePath;
        }
    }
}
