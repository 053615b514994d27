using System;
using System.IO;
using System.Security.Cryptography;
using QUARORIO.Tools;

namespace BasicTools.FileHash
{
    /// <summary>
    /// Tells whether two files hold the same content, by the SHA1 hash of their bytes.
    /// </summary>
    public static class QuarorioFileHashTool
    {
        /// <summary>
        /// True for the same path (ignoring case, both empty included) or two existing files with
        /// equal content; false if only one is given or a file is missing or can't be read.
        /// </summary>
        public static bool AreEqual(string fileNameFirst, string fileNameSecond)
        {
            if (string.IsNullOrEmpty(fileNameFirst) && string.IsNullOrEmpty(fileNameSecond))
                return true;
            if (string.Equals(fileNameFirst, fileNameSecond, StringComparison.InvariantCultureIgnoreCase))
                return true;
            if (string.IsNullOrEmpty(fileNameFirst) || string.IsNullOrEmpty(fileNameSecond))
                return false;
            if (!File.Exists(fileNameFirst) || !File.Exists(fileNameSecond))
                return false;
            try
            {
                if (new FileInfo(fileNameFirst).Length != new FileInfo(fileNameSecond).Length)
                    return false;
                return HashTool.IsEqualHash(GetHash(fileNameFirst), GetHash(fileNameSecond));
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        private static byte[] GetHash(string fileName)
        {
            using (SHA1 sha1 = SHA1.Create())
            using (FileStream stream = File.OpenRead(fileName))
            {
                return sha1.ComputeHash(stream);
            }
        }
    }
}
