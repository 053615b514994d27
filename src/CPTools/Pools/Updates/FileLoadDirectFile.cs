using System;
using System.Collections.Generic;
using System.IO;
using BasicTools.Logging;
using QUARORIO.CPTypes.Interfaces.FileLoadService;

namespace CPTools.Pools.Updates
{
    /// <summary>
    /// Puts system files (default profiles, spot colour libraries …) straight from the update
    /// source folder into the program's file system (the suite's AppData folder), without the
    /// update dialog. The files are named by their path relative to both folders. Without
    /// overwriting, only files missing in the file system are restored.
    /// </summary>
    public class FileLoadDirectFile
    {
        private readonly string _sourceFolder;
        private readonly IFileLoadServiceEnv _env;
        private readonly bool _overwriteExisting;

        public FileLoadDirectFile(string sourceFolder, IFileLoadServiceEnv env, bool overwriteExisting)
        {
            _sourceFolder = sourceFolder;
            _env = env;
            _overwriteExisting = overwriteExisting;
        }

        /// <summary>
        /// Copies each file, trying up to copyAttempts times (at least once). A file that is not in
        /// the source folder or cannot be copied is logged; with stopOnError the remaining files
        /// are then left alone. False when a file could not be put in place.
        /// </summary>
        public bool LoadFilesDirect(List<string> files, bool stopOnError, int copyAttempts)
        {
            bool allLoaded = true;
            foreach (string file in files)
            {
                string target = Path.Combine(_env.AppDataPath, file);
                if (!_overwriteExisting && File.Exists(target))
                {
                    continue;
                }

                if (!CopyFile(Path.Combine(_sourceFolder ?? string.Empty, file), target, Math.Max(1, copyAttempts)))
                {
                    allLoaded = false;
                    if (stopOnError)
                    {
                        break;
                    }
                }
            }
            return allLoaded;
        }

        private static bool CopyFile(string source, string target, int attempts)
        {
            if (!File.Exists(source))
            {
                Logging.LogMessage("FileLoadDirectFile: source file not found: " + source);
                return false;
            }

            for (int attempt = 1; attempt <= attempts; attempt++)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(source, target, true);
                    // A copied library may keep the read-only flag of its source.
                    new FileInfo(target).IsReadOnly = false;
                    return true;
                }
                catch (Exception ex)
                {
                    if (attempt == attempts)
                    {
                        Logging.LogException(ex);
                    }
                }
            }
            return false;
        }
    }
}
