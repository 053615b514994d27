/*
 * Decides whether two file paths count as the same imported file. Two null or empty names are
 * equal. Otherwise both files must exist and have equal hashes. Files inside the suite's
 * imported-files folder need only equal hashes, while any other pair must also have the same path,
 * ignoring case.
 */
using System;
using System.IO;
using BasicTools.FileHash;
using QUARORIO.BasicTools;

namespace BasicTools.Files
{
    public class ImportFilesComparer
    {
        const string DefaultImportedFilesFolderName = "ImportedFiles";

        public static bool AreEqual(string fileNameFirst, string fileNameSecond)
        {
            bool toReturn = false;

            // One empty name with one non-empty name, or a name whose file is missing, falls
            // through to false; e.g. "" and "a.txt" gives false.
            if (string.IsNullOrEmpty(fileNameFirst) && string.IsNullOrEmpty(fileNameSecond))
            {
                toReturn = true;
            }
            else if (File.Exists(fileNameFirst) && File.Exists(fileNameSecond) && !string.IsNullOrEmpty(fileNameFirst) && !string.IsNullOrEmpty(fileNameSecond))
            {
                string imporedFileFolder = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), DefaultImportedFilesFolderName);
                if (fileNameFirst.StartsWith(imporedFileFolder) && fileNameSecond.StartsWith(imporedFileFolder))
                {
                    toReturn = QuarorioFileHashTool.AreEqual(fileNameFirst, fileNameSecond);
                }
                else
                {
                    toReturn = QuarorioFileHashTool.AreEqual(fileNameFirst, fileNameSecond) && string.Equals(fileNameFirst, fileNameSecond, StringComparison.InvariantCultureIgnoreCase);
                }
            }
            return toReturn;
        }
    }
}
