/*
 * Abstract base for workflow and container items that holds the fields they share: an id, a name,
 * an attribute, a checksum and a version, all as plain settable values with no checks.
 */
using System;

namespace QUARORIO.CPTypes.GalvaFen.DTO
{
    public abstract class DTOGalvaFenItem
    {
        private Guid _id;
        private string _name;
        private string _attribute;
        private string _checksum;
        /// <summary>
        /// Checksum and version are kept as strings; nothing here parses or compares them.
        /// </summary>
        private string _version;

        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Attribute
        {
            get { return _attribute; }
            set { _attribute = value; }
        }

        public string Checksum
        {
            get { return _checksum; }
            set { _checksum = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
    }
}
