/*
 * Wraps an XML node together with a flag saying whether it is a folder-path node. Both come from
 * the constructor and are read-only, though the node object itself can still be modified.
 */
using System;
using System.Xml;

namespace QUARORIO.CPTypes.ExportImport
{
    public class UnrestorablePathNodeItem
    {
        private XmlNode _folderPathNode;
        private Boolean _isFolderPathNode;

        public XmlNode FolderPathNode
        {
            get { return _folderPathNode; }
        }

        public Boolean IsFolderPathNode
        {
            get { return _isFolderPathNode; }
        }

        public UnrestorablePathNodeItem(XmlNode folderPathNode, Boolean isFolderPathNode)
        {
            _folderPathNode = folderPathNode;
            _isFolderPathNode = isFolderPathNode;
        }
    }
}
