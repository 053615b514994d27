/*
 * Plain record for one file entry, linked to a ticket through GalvaFenTicketId. XmlSerializer
 * writes it under a "GalvaFenFile" root when alone and as a repeated element inside
 * DTOGalvaFenFiles. Every property reads and writes its own field with no checks, and only Context
 * gets a starting value.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes.GalvaFen.DTO
{
    [Serializable]
    [XmlRoot(ElementName="GalvaFenFile")]
    public class DTOGalvaFenFile
    { 
        private Guid _id;
        private Guid _fileId;
        private Guid _galvaFenTicketId;
        private TransferState _state;
        private string _checksum;
        private long _totalSize;
        private string _fileName;
        /// <summary>
        /// Written inline as a nested Context element built from its public Pages list.
        /// </summary>
        private DTOGalvaFenFileContext _context;

        public DTOGalvaFenFile()
        {
            // Created up front so Context is non-null after construction; if parsed XML has no
            // Context element, this empty one stays.
            _context = new DTOGalvaFenFileContext();
        }

        public Guid ID 
        {
            get { return _id; }
            set { _id = value; }
        }

        public Guid FileId
        {
            get { return _fileId; }
            set { _fileId = value; }
        }

        public Guid GalvaFenTicketId
        {
            get { return _galvaFenTicketId; }
            set { _galvaFenTicketId = value; }
        }

        public TransferState State 
        {
            get { return _state; }
            set { _state = value; }
        }

        public string Checksum 
        {
            get { return _checksum; }
            set { _checksum = value; }
        }

        public long TotalSize 
        {
            get { return _totalSize; }
            set { _totalSize = value; }
        }

        public string FileName 
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public DTOGalvaFenFileContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

    }
}
