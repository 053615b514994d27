using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Xml.Schema;

namespace QUARORIO.Tools.XML
{
    /// <summary>
    /// Allows deserialization of XML stream which contains " and ' e.g.
    /// </summary>
    /// <example>
    /// usage:
    /// <code>
    /// [XmlRoot("payload")]
    /// public class MyLogEntry
    /// {
    ///   [XmlElement(typeof(VariablePathString))]
    ///   public VariablePathString PackageMetaFile = new VariablePathString();
    /// }
    /// </code>
    /// </example>
    public class VariablePathString : IXmlSerializable
    {
        private string _path = string.Empty;
        private bool _convert = true;
        private string _attributeName = "Convert";

        public VariablePathString()
        {
        }

        /// <summary>
        /// Creates a new Instance of type VariablePathString
        /// </summary>
        /// <param name="path">Value of xml element to be serialized</param>
        /// <param name="convert">Value written to the Convert attribute of the element</param>
        public VariablePathString(string path, bool convert)
        {
            _path = path;
            _convert = convert;
        }

        #region properties
        public string Path
        {
            get
            {
                return _path;
            }
            set
            {
                _path = value;
            }
        }

        public bool Convert
        {
            get
            {
                return _convert;
            }
            set
            {
                _convert = value;
            }
        }
        #endregion 

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Deserializes <see cref="VariablePathString"/> from xml
        /// </summary>
        /// <param name="reader">Instance of xmlreader</param>
        public void ReadXml(XmlReader reader)
        {
            // XmlConvert.ToBoolean accepts only true, false, 1 or 0, so a missing or different
            // Convert attribute throws.
            _convert = XmlConvert.ToBoolean(reader.GetAttribute(_attributeName));
            // ReadElementString reads the text content and moves past the end tag; it throws if
            // the element has child elements.
            _path = reader.ReadElementString();
        }

        /// <summary>
        /// Serializes <see cref="VariablePathString"/> to xml
        /// </summary>
        /// <param name="writer">Instance of xmlwriter</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString(_attributeName, XmlConvert.ToString(_convert));
            // WriteValue escapes quotes and markup characters, so a path containing them reads
            // back unchanged.
            writer.WriteValue(_path);
        }
    }

    /// <summary>
    /// Serializer for XML of type Dictionary. Dictionaries can not be serialized with XmlSerializer so this class must be used to do so...
    /// </summary>
    /// <typeparam name="TKey">Type of key of dictionary</typeparam>
    /// <typeparam name="TValue">Type of value of dictionary</typeparam>
    public class DictionarySerializer<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        /// <summary>
        /// Creates a new instance of type Dictionary serializeable by .NET.
        /// </summary>
        /// <param name="dict">The dictionary to convert</param>
        public DictionarySerializer(IDictionary<TKey, TValue> dict) : base(dict)
        {
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Deserializes an xml element to a Dictionary of key <typeparamref name="TKey"/> and of value <typeparamref name="TValue"/>.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            bool wasEmpty = reader.IsEmptyElement;

            // The reader moves past the start tag; for an empty element that is the whole element,
            // so there is nothing more to read.
            reader.Read();
            if (wasEmpty) return;
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                // Each entry is an Item element holding the key and then the value, matching the
                // order in WriteXml.
                reader.ReadStartElement("Item");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                Add(key, value);
                // After the value the reader is normally already at the Item end tag; this skips
                // to the next Item, or it stops at the parent end tag when none is left.
                reader.ReadToNextSibling("Item");
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Use this method to serialize an instance to XML.
        /// </summary>
        /// <param name="writer">.NET internal write parameter</param>
        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            foreach (TKey key in this.Keys)
            {
                // A value is looked up by its key on each pass, so the keys must not change while
                // writing.
                writer.WriteStartElement("Item");
                keySerializer.Serialize(writer, key);
                valueSerializer.Serialize(writer, this[key]);
                writer.WriteEndElement();
            }
        }
    }

    /// <summary>
    /// Utility-Class for reading and writing XML
    /// </summary>
    public class XmlUtil
    {
        /// <summary>
        /// Replaces all xml special characters with xml saveable characters
        /// </summary>
        /// <param name="exp"></param>
        /// <returns>new string representative for xml</returns>
        public static string ReplaceXmlSpecChars(string exp)
        {
            string ret = string.Empty;
            if (!string.IsNullOrEmpty(exp))
            {
                // &amp; is decoded first, so "&amp;lt;" turns into "<" rather than staying as
                // "&lt;"; this double decoding makes the method not an exact inverse of
                // ReplaceTextSpecChhars.
                exp = exp.Replace("&amp;", "&");
                exp = exp.Replace("&gt;", ">");
                exp = exp.Replace("&lt;", "<");
                exp = exp.Replace("&quot;", "\"");
                exp = exp.Replace("&apos;", "'");
                ret = exp;
            }
            // Both null and empty input return an empty string, never null.
            return ret;
        }

        /// <summary>
        /// Replaces text special characters with xml saveable characters
        /// </summary>
        /// <param name="exp"></param>
        /// <returns>new string representative for text</returns>
        public static string ReplaceTextSpecChhars(string exp)
        {
            string ret = string.Empty;
            if (!string.IsNullOrEmpty(exp))
            {
                // & must be replaced first; otherwise the & in the entities added below would be
                // escaped a second time, e.g. "<" would end up as "&amp;lt;".
                exp = exp.Replace("&", "&amp;");
                exp = exp.Replace(">", "&gt;");
                exp = exp.Replace("<", "&lt;");
                exp = exp.Replace("\"", "&quot;");
                exp = exp.Replace("'", "&apos;");
                ret = exp;
            }
            return ret;
        }
        /// <summary>
        /// Writes a node to stream
        /// </summary>
        /// <param name="reader">Xml reader for _node selection</param>
        /// <param name="writer">Xml Writer</param>
        public static void WriteShallowNode(XmlReader reader, XmlWriter writer)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (writer == null)
                throw new ArgumentNullException("writer");

            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                    writer.WriteAttributes(reader, true);
                    // An empty element has no EndElement node of its own in the reader, so it is
                    // closed here; a non-empty element stays open until its EndElement node
                    // arrives.
                    if (reader.IsEmptyElement)
                        writer.WriteEndElement();
                    break;

                case XmlNodeType.Text:
                    writer.WriteString(reader.Value);
                    break;

                case XmlNodeType.Whitespace:
                case XmlNodeType.SignificantWhitespace:
                    writer.WriteWhitespace(reader.Value);
                    break;

                case XmlNodeType.CDATA:
                    writer.WriteCData(reader.Value);
                    break;

                case XmlNodeType.EntityReference:
                    writer.WriteEntityRef(reader.Name);
                    break;

                case XmlNodeType.ProcessingInstruction:
                case XmlNodeType.XmlDeclaration:
                    // The XML declaration is copied as a processing instruction named xml; some
                    // writers reject this when they emit their own declaration.
                    writer.WriteProcessingInstruction(reader.Name, reader.Value);
                    break;

                case XmlNodeType.DocumentType:
                    writer.WriteDocType(reader.Name, reader.GetAttribute("PUBLIC"), reader.GetAttribute("SYSTEM"), reader.Value);
                    break;

                case XmlNodeType.Comment:
                    writer.WriteComment(reader.Value);
                    break;

                case XmlNodeType.EndElement:
                    // WriteFullEndElement always writes a separate end tag, even for an element
                    // with no content.
                    writer.WriteFullEndElement();
                    break;
            }
        }

        /// <summary>
        /// Reads xml content from string
        /// </summary>
        /// <param name="xml">xml as string</param>
        /// <returns></returns>
        public static XmlDocument GetXmlDocumentFromString(string xml)
        {
            return GetXmlDocumentFromStringNS(xml, true);
        }

        public static XmlDocument GetXmlDocumentFromStringIgnoreNS(string xml)
        {
            return GetXmlDocumentFromStringNS(xml, false);
        }

        [Obsolete()]
        public static XmlDataDocument GetXmlDataDocumentFromString(string xml)
        {
            // These two control characters are not allowed in XML 1.0 and would stop the parser,
            // so they are turned into spaces before loading.
            xml = xml.Replace('\x16', ' ');
            xml = xml.Replace('\x0B', ' ');

            XmlDataDocument xd = new XmlDataDocument();
            using (StringReader stream = new StringReader(xml))
            {
                // With XmlResolver set to null no external entities or DTDs are fetched while
                // loading.
                using (XmlTextReader textReader = new XmlTextReader(stream) { Namespaces = true, XmlResolver = null, })
                {
                    xd.Load(textReader);
                }
            }

            return xd;
        }

        private static XmlDocument GetXmlDocumentFromStringNS(string xml, bool namespacesSupport)
        {
            // Machine XML is not XML 1.0 conform by default
            // -> XML parse errors appear
            // -> workaround:
            xml = xml.Replace('\x16', ' ');
            // These control characters are invalid in XML 1.0, so each is replaced by a space
            // before parsing.
            xml = xml.Replace('\x0B', ' ');

            XmlDocument xd = new XmlDocument();
            using (StringReader stream = new StringReader(xml))
            {
                // With XmlResolver set to null no external resources are resolved; with Namespaces
                // false, prefixed names are kept as plain names.
                using (XmlTextReader textReader = new XmlTextReader(stream) { Namespaces = namespacesSupport, XmlResolver = null, })
                {
                    xd.Load(textReader);
                }
            }

            return xd;
        }
    }
}
