/*
 * Converts a dictionary of printer properties, keyed by printer GUID, to and from XML. Writing
 * puts the entry count in an attribute on the wrapper element. Then, for each entry, it writes a
 * WFPrinterSettings element holding a Printer element with the GUID text and a WFPrinterProperties
 * element filled by InterfaceSerializer. Reading takes the count and reads that many entries back
 * into the dictionary, building each properties object fresh and keying it by the parsed GUID.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;

using QUARORIO.Tools.XML;
using QUARORIO.Types;


namespace QUARORIO.Workflow
{
    [ComVisibleAttribute(false)]
    public class WFPrinterSettingsCollectionSerializer : IXmlSerializable
    {
        /// <summary>
        /// The empty default dictionary is what a parameterless instance reads into. The other
        /// constructor shares the caller's dictionary, so reading adds entries to it.
        /// </summary>
        private IDictionary<Guid, IWFPrinterProperties> _WFPrinterSettingsCollection = new Dictionary<Guid, IWFPrinterProperties>();
        public WFPrinterSettingsCollectionSerializer()
        { }

        public WFPrinterSettingsCollectionSerializer(IDictionary<Guid, IWFPrinterProperties> printerSettingsCollection)
        {
            _WFPrinterSettingsCollection = printerSettingsCollection;
        }

        public IDictionary<Guid, IWFPrinterProperties> WFPrinterSettingsCollection
        {
            get { return _WFPrinterSettingsCollection; }
        }

        #region "IXmlSerializable Members"

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // The entry count is read from an attribute on the wrapper element before any child is
            // consumed. A missing or empty attribute, or a count of zero, skips the whole wrapper
            // element and returns, so the reader is left after the wrapper.
            string countStr = reader.GetAttribute("WFPrinterSettingsDicCount");
            if (string.IsNullOrEmpty(countStr)) { reader.Skip(); return; }

            // Text that is not a number makes XmlConvert throw outside the try block, so that
            // exception is not traced here.
            int count = XmlConvert.ToInt32(countStr);
            if (count == 0) { reader.Skip(); return; }

            try
            {
                for (int i = 0; i < count; i++)
                {
                    // Each entry is read in the order WriteXml writes it: the start tags, then the
                    // printer GUID text and its end tag, then the properties element, then the
                    // entry's end tag.
                    reader.ReadStartElement();
                    reader.ReadStartElement();
                    if (reader.NodeType == System.Xml.XmlNodeType.Whitespace)
                    {
                        reader.MoveToContent();
                    }

                    string printerID = "nn";
                    printerID = reader.ReadString();
                    reader.ReadEndElement();

                    IWFPrinterProperties wFPrinterpropes = new WFPrinterProperties();
                    InterfaceSerializer<IWFPrinterProperties> printerSettingsNode = new InterfaceSerializer<IWFPrinterProperties>(wFPrinterpropes);
                    {
                        if (reader.NodeType == System.Xml.XmlNodeType.Whitespace)
                        {
                            reader.MoveToContent();
                        }
                        printerSettingsNode.ReadXml(reader);
                        wFPrinterpropes = printerSettingsNode.Node;
                    }
                    reader.ReadEndElement();
                    // new Guid throws FormatException for text that is not a GUID, and
                    // Dictionary.Add throws for a duplicate printer ID. Either exception is traced
                    // below, ending the loop while the entries read so far are kept.
                    _WFPrinterSettingsCollection.Add(new Guid(printerID), wFPrinterpropes);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "ReadXml", ex.Message));
            }

            // The wrapper's end tag is read after the loop, also when an entry failed and the
            // catch was taken.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // The count is written as an attribute before any child element, and ReadXml reads
            // exactly that many entries.
            writer.WriteAttributeString("WFPrinterSettingsDicCount", _WFPrinterSettingsCollection.Count.ToString());
            if (_WFPrinterSettingsCollection.Count > 0)
            {
                foreach (KeyValuePair<Guid, IWFPrinterProperties> printerSetting in _WFPrinterSettingsCollection)
                {
                    writer.WriteStartElement("WFPrinterSettings");
                    writer.WriteStartElement("Printer");
                    writer.WriteValue(printerSetting.Key.ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("WFPrinterProperties");
                    // Only the properties content is guarded. If it fails, the error is traced and
                    // both end elements below are still written.
                    try
                    {
                        InterfaceSerializer<IWFPrinterProperties> printerNodeSerializer = new InterfaceSerializer<IWFPrinterProperties>(printerSetting.Value);
                        printerNodeSerializer.WriteXml(writer);
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "WriteXml", ex.Message));
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
            }
        }

        #endregion
    }
}
