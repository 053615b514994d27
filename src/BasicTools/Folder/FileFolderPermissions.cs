/*
 * Tests write access to an existing folder by creating a small file there that is deleted when
 * closed. An empty or missing path, an access denial, or any other exception gives false, and
 * other exceptions are logged.
 */
using System;
using BasicTools.Logging;
using System.IO;

namespace BasicTools.Folder
{
    public class FileFolderPermissions
    {
        public static bool HasFolderWritePermission(string destDir)
        {
            if (string.IsNullOrEmpty(destDir) || !Directory.Exists(destDir))
                return false;

            try
            {
                const int ReadByte = 1;
                using (File.Create(Path.Combine(destDir, "AccessTest.txt"), ReadByte, FileOptions.DeleteOnClose))
                {

                }
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (Exception ex)
            {
                Logging.Logging.LogException(ex);
                return false;
            }
        }
    }
}
