using System.Security.Cryptography;
using System.Text;

namespace CPTools.Pools.Updates
{
    /// <summary>
    /// Checksums that tell whether an entity changed since its last upload.
    /// </summary>
    public static class ChecksumUtil
    {
        /// <summary>
        /// MD5 of the UTF-8 text as lower-case hex.
        /// </summary>
        public static string GetChecksumForString(string text)
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                var sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
