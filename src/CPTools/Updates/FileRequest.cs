/*
 * Splits a relative file name into its directory and file name and keeps an optional checksum; a
 * null or empty checksum leaves ProfileChecksum null.
 */
using System.IO;

namespace CPTools.Updates
{
    public class FileRequest
    {
        public readonly string RelativePath;
        public readonly string Name;
        public readonly string ProfileChecksum;

        public FileRequest(string relativeFileName, string profileChecksum = "")
        {
            // For "Profiles\a.icc" this gives Name "a.icc" and RelativePath "Profiles"; a bare
            // name gives an empty RelativePath.
            Name = Path.GetFileName(relativeFileName);
            RelativePath = Path.GetDirectoryName(relativeFileName); //non-rooted directory name relative to the product/distribution root
            if (!string.IsNullOrEmpty(profileChecksum))
            {
                ProfileChecksum = profileChecksum;
            }
        }
    }
}
