/*
 * Round-trips a map from destination index to a list of source indexes as the custom body of an
 * element that the caller opens and closes. WriteXml puts the key count as DestChCount on that
 * element and writes one DestCh2SrcChEntry per key, holding a DestIndex and a SourceEntries
 * element counted by SourceEntriesCount. ReadXml walks the same layout back by those counts rather
 * than by looking for end tags. Both methods work on the one dictionary given to the constructor
 * or exposed by Multimap, so reading adds to it instead of replacing it.
 */
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace QUARORIO.Caching.JobElements
{
    public class DestCh2SrcChMapSerializer : IXmlSerializable
    {
        private IDictionary<int, List<int>> _multimap = new Dictionary<int, List<int>>();

        public DestCh2SrcChMapSerializer()
        {
        }
        /// <summary>
        /// Keeps the caller's dictionary itself, so WriteXml sees later changes to it and ReadXml
        /// adds straight into it; keys already present there also make ReadXml throw.
        /// </summary>
        public DestCh2SrcChMapSerializer(IDictionary<int, List<int>> multimap)
        {
            _multimap = multimap;
        }
        public IDictionary<int, List<int>> Multimap
        {
            get { return _multimap; }
        }
        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Expects the layout WriteXml produces, in the same order. An empty DestIndex,
        /// SourceEntriesCount or SourceIndex raises XmlException. A DestIndex seen twice raises
        /// ArgumentException from Dictionary.Add. A missing or zero DestChCount skips the element
        /// and returns.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            string destCntStr = reader.GetAttribute("DestChCount");
            if (string.IsNullOrEmpty(destCntStr)) { reader.Skip(); return; }
            int destCnt = XmlConvert.ToInt32(destCntStr);
            if (destCnt == 0) { reader.Skip(); return; }

            reader.ReadStartElement();

            // Example: the map {3: [0, 1]} is written as DestChCount="1", one entry with DestIndex
            // 3 and SourceEntriesCount="2", then SourceIndex 0 and 1; this loop runs once and the
            // inner loop twice.
            for (int i = 0; i < destCnt; i++)
            {
                reader.ReadStartElement();
                string destIdxStr = reader.ReadElementString("DestIndex");
                if (string.IsNullOrEmpty(destIdxStr)) { throw new System.Xml.XmlException(); }
                int destIdx = XmlConvert.ToInt32(destIdxStr);
                // ReadElementString leaves the reader on the node after the DestIndex end tag; one
                // whitespace node is stepped over so GetAttribute reads the SourceEntries element.
                if (reader.NodeType == XmlNodeType.Whitespace) { reader.Read(); }
                string srcCntStr = reader.GetAttribute("SourceEntriesCount");
                
                if (string.IsNullOrEmpty(srcCntStr)) { reader.Read(); throw new System.Xml.XmlException(); }
                int srcCnt = XmlConvert.ToInt32(srcCntStr);
                // Taken before ReadStartElement moves past the element: an empty list is written
                // as a self-closing SourceEntries with no end tag, so the ReadEndElement below
                // must then be skipped.
                bool srcEmpty = reader.IsEmptyElement;
                reader.ReadStartElement();
                List<int> srcList = new List<int>();
                for (int j = 0; j < srcCnt; j++)
                {
                    string srcIdxStr = reader.ReadElementString("SourceIndex");

                    if (string.IsNullOrEmpty(srcIdxStr)) { throw new System.Xml.XmlException(); }
                    int srcIdx = XmlConvert.ToInt32(srcIdxStr);
                    srcList.Add(srcIdx);
                }
                // The entry is added only once its list is complete, so an exception partway
                // through it keeps earlier entries and drops this one.
                _multimap.Add(destIdx, srcList);
                if (!srcEmpty) { reader.ReadEndElement(); }
                reader.ReadEndElement();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // DestChCount belongs to the caller's open element, so it has to be written before any
            // child element.
            writer.WriteAttributeString("DestChCount", _multimap.Count.ToString());
            foreach (KeyValuePair<int, List<int>> kvp in _multimap)
            {
                writer.WriteStartElement("DestCh2SrcChEntry");
                writer.WriteElementString("DestIndex", kvp.Key.ToString());
                writer.WriteStartElement("SourceEntries");
                writer.WriteAttributeString("SourceEntriesCount", kvp.Value.Count.ToString());
                foreach (int srcIdx in kvp.Value)
                {
                    writer.WriteElementString("SourceIndex", srcIdx.ToString());
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
