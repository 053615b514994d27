using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace QUARORIO.Cz.Network.Utility
{
    /// <summary>
    /// MD5 checksums as lower-case hex, to compare data with what was sent or received.
    /// </summary>
    public static class Checksum
    {
        /// <summary>Checksum of the UTF-8 bytes of the text; empty for null.</summary>
        public static string GetChecksumForString(string text)
        {
            if (text == null)
                return string.Empty;
            using (MD5 md5 = MD5.Create())
                return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
        }

        /// <summary>Checksum of the file's content.</summary>
        public static string GetChecksumForFile(string path)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(path))
                return ToHex(md5.ComputeHash(stream));
        }

        private static string ToHex(byte[] hash)
        {
            return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
        }
    }
}
