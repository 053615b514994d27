/*
 * Round-trips a two-level map through XML: each source index maps to a dictionary from a child ID
 * to a list of child indexes. WriteXml puts SrcChCount on the caller's open element and nests
 * SrcCh2DestChEntry, DestEntries, ChildDests and ChildIndexes elements, with a count attribute
 * ahead of each list level. ReadXml follows those counts in the same order to rebuild the
 * structure. The dictionary passed to the constructor or exposed by Multimap is the one both
 * methods use, so reading adds to it rather than replacing it.
 */
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace QUARORIO.Caching.JobElements
{
    public class SrcCh2DestChMapSerializer : IXmlSerializable
    {
        /// <summary>
        /// The outer key is the SrcIndex; the inner key is the ChildsID, whose list holds the
        /// ChildIndex values.
        /// </summary>
        private IDictionary<int, Dictionary<int, List<int>>> _multimap = new Dictionary<int, Dictionary<int, List<int>>>();

        public SrcCh2DestChMapSerializer()
        { 
        }
        public SrcCh2DestChMapSerializer(IDictionary<int, Dictionary<int, List<int>>>  multimap)
        {
            // Keeps the caller's dictionary itself rather than a copy of it.
            _multimap = multimap;
        }
        public IDictionary<int, Dictionary<int, List<int>>> Multimap
        {
            get { return _multimap; }
        }
        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the three counted levels in the order WriteXml writes them. An empty index or
        /// count at any level raises XmlException. A repeated SrcIndex, or a repeated ChildsID
        /// within one entry, raises ArgumentException. A missing SrcChCount returns without
        /// reading; a zero SrcChCount skips the empty wrapper element.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            string srcCntStr = reader.GetAttribute("SrcChCount");
            if (string.IsNullOrEmpty(srcCntStr)) { return; }
            int srcCnt = XmlConvert.ToInt32(srcCntStr);
            if (srcCnt == 0) { reader.Skip(); return; }

            reader.ReadStartElement();
            // Example: {5: {2: [7, 8]}} is written as SrcChCount="1", SrcIndex 5,
            // DestEntriesCount="1", ChildsID 2, ChildIndexesCount="2", ChildIndex 7 and 8; the
            // three loops then run once, once and twice.
            for (int i = 0; i < srcCnt; i++)
            {
                reader.ReadStartElement();
                string srcIdxStr = reader.ReadElementString("SrcIndex");
                if (string.IsNullOrEmpty(srcIdxStr)) { throw new System.Xml.XmlException(); }
                int srcIdx = XmlConvert.ToInt32(srcIdxStr);

                // GetAttribute reads whatever node ReadElementString left the reader on, so that
                // node must be the DestEntries element.
                string destCntStr = reader.GetAttribute("DestEntriesCount");
                if (string.IsNullOrEmpty(destCntStr)) { throw new System.Xml.XmlException(); }
                int destCnt = XmlConvert.ToInt32(destCntStr);
                // Captured before ReadStartElement moves past the element; an empty inner
                // dictionary is written as a self-closing DestEntries, which has no end tag to
                // read later.
                bool destEmpty = reader.IsEmptyElement;
                reader.ReadStartElement();
                Dictionary<int, List<int>> destCh_SrcCh_Map = new Dictionary<int, List<int>>();
                for (int j = 0; j < destCnt; j++)
                {
                    reader.ReadStartElement();
                    string childsIDStr = reader.ReadElementString("ChildsID");
                    if (string.IsNullOrEmpty(childsIDStr)) { throw new System.Xml.XmlException(); }
                    int childsID = XmlConvert.ToInt32(childsIDStr);
                    // The same positioning rule applies here: after ChildsID the reader must be on
                    // the ChildIndexes element.
                    string destSubIdxCntStr = reader.GetAttribute("ChildIndexesCount");
                    if (string.IsNullOrEmpty(destSubIdxCntStr)) { throw new System.Xml.XmlException(); }
                    int destSubIdxCnt = XmlConvert.ToInt32(destSubIdxCntStr);
                    // Same reason as destEmpty, for a child list written with no ChildIndex
                    // elements.
                    bool childIdxEmpty = reader.IsEmptyElement;
                    reader.ReadStartElement();
                    List<int> ChildIndexes = new List<int>();
                    for (int k = 0; k < destSubIdxCnt; k++)
                    {
                        string childIdxStr = reader.ReadElementString("ChildIndex");
                        if (string.IsNullOrEmpty(childIdxStr)) { throw new System.Xml.XmlException(); }
                        int childIdx = XmlConvert.ToInt32(childIdxStr);
                        ChildIndexes.Add(childIdx);
                    }
                    // Closes ChildIndexes first (unless it was self-closing), then ChildDests.
                    if (!childIdxEmpty) { reader.ReadEndElement(); }
                    reader.ReadEndElement();
                    destCh_SrcCh_Map.Add(childsID, ChildIndexes);
                }
                // The inner dictionary joins the map only after every ChildDests in it has been
                // read, so an exception mid-entry keeps earlier source entries and drops this one.
                _multimap.Add(srcIdx, destCh_SrcCh_Map);
                // Closes DestEntries first (unless it was self-closing), then SrcCh2DestChEntry.
                if (!destEmpty) { reader.ReadEndElement(); }
                reader.ReadEndElement();
            }
            // Consumes the end tag of the caller's wrapper element that the ReadStartElement
            // before the loop opened.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Written first because attributes of the open wrapper must come before any of its
            // child elements.
            writer.WriteAttributeString("SrcChCount", _multimap.Count.ToString());
            foreach (KeyValuePair< int, Dictionary<int, List<int>>> kvp in _multimap)
            {
                writer.WriteStartElement("SrcCh2DestChEntry");
                writer.WriteElementString("SrcIndex", kvp.Key.ToString());
                writer.WriteStartElement("DestEntries");
                writer.WriteAttributeString("DestEntriesCount", kvp.Value.Count.ToString());
                foreach (KeyValuePair<int, List<int>> dest_chs in kvp.Value)
                {
                    writer.WriteStartElement("ChildDests");
                    writer.WriteElementString("ChildsID", dest_chs.Key.ToString());
                    writer.WriteStartElement("ChildIndexes");
                    writer.WriteAttributeString("ChildIndexesCount", dest_chs.Value.Count.ToString());
                    foreach (int destChIdx in dest_chs.Value)
                    {
                        writer.WriteElementString("ChildIndex", destChIdx.ToString());
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
        #endregion
    }
}
