/*
 * Mutable data holder for a file record: an id, a file path, a URL, created and last-modified
 * times, an integer status and a workflow id.
 */
using System;

namespace QUARORIO.CPTypes.GalvaFen.DTO
{
    public class DTOFile
    {
        private Guid _id;
        private string _filePathName;
        private string _url;
        private DateTime _created;
        private DateTime _lastModified;
        /// <summary>
        /// Kept as a plain int; nothing here checks its range or meaning.
        /// </summary>
        private int _status;
        private Guid _workflowId;

        /// <summary>
        /// Leaves every Guid empty, every string null and both dates at DateTime.MinValue until
        /// they are set.
        /// </summary>
        public DTOFile() { }

        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string FilePathName
        {
            get { return _filePathName; }
            set { _filePathName = value; }
        }

        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }

        public DateTime Created
        {
            get { return _created; }
            set { _created = value; }
        }

        public DateTime LastModified
        {
            get { return _lastModified; }
            set { _lastModified = value; }
        }

        public int Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public Guid WorkflowID
        {
            get { return _workflowId; }
            set { _workflowId = value; }
        }

    }
}
