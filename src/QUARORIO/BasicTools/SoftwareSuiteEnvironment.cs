using System;
using System.IO;

namespace QUARORIO.BasicTools
{
    /// <summary>
    /// Where the programs of the suite find their files: the folder the programs are started from
    /// (their configuration files and helper programs lie beside them) and the data folder that all
    /// programs of the suite share.
    /// </summary>
    public static class SoftwareSuiteEnvironment
    {
        /// <summary>
        /// The programs of the suite; a name with ".exe" appended is the program's file name in the
        /// root bin folder.
        /// </summary>
        public enum SuiteName
        {
            JobCreator,
            HqRecipeEditor
        }

        private const string SuiteFolderName = "QUARORIO";

        /// <summary>
        /// The folder the running program was started from, with a trailing separator.
        /// </summary>
        public static string GetRootBinPathForSuite()
        {
            return WithTrailingSeparator(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// The data folder shared by all programs of the suite (the QUARORIO folder in the common
        /// application data), with a trailing separator; it is created when it does not exist yet.
        /// </summary>
        public static string GetAppDataPathForSuite()
        {
            string path = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), SuiteFolderName);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return WithTrailingSeparator(path);
        }

        private static string WithTrailingSeparator(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }
            char last = path[path.Length - 1];
            return last == Path.DirectorySeparatorChar || last == Path.AltDirectorySeparatorChar
                ? path
                : path + Path.DirectorySeparatorChar;
        }
    }
}
