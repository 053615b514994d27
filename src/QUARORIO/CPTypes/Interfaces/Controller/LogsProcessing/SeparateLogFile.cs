/*
 * Pairs a prefix identifier with an archive file path. Both are fixed at construction and exposed
 * read-only, with no validation, so null or empty values pass through as given.
 */
namespace QUARORIO.CPTypes.Interfaces.Controller.LogsProcessing
{
    public class SeparateLogFile
    {
        private readonly string _prefixIdentifier;
        private readonly string _archiveFilePath;

        public SeparateLogFile(string prefixIdentifier, string archiveFilePath)
        {
            _prefixIdentifier = prefixIdentifier;
            _archiveFilePath = archiveFilePath;
        }

        public string PrefixIdentifier
        {
            get { return _prefixIdentifier; }
        }

        public string ArchiveFilePath
        {
            get { return _archiveFilePath; }
        }
    }
}
