/*
 * Adapts a dictionary of color preprocess settings, keyed by string, to IXmlSerializable. WriteXml
 * first records the number of entries as an attribute. It then writes one child element per entry,
 * named by the entry's key, and InterfaceSerializer writes the value inside it. ReadXml reads the
 * count attribute back. It returns at once when the attribute is missing and skips the whole
 * element when the count is zero.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.Tools.XML;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace QUARORIO.Types
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ColorDomainPreprocessCollectionSerializer : IXmlSerializable
    {
        #region Fields (&properties)

        /// <summary>
        /// Starts as an empty dictionary. The second constructor replaces it with the caller's
        /// dictionary by reference, so changes made through ColorDomainPreprocessCollection reach
        /// the caller's object.
        /// </summary>
        private IDictionary<string, IColorPreprocess> _ColorDomainPreprocessCollection = new Dictionary<string, IColorPreprocess>();
        public IDictionary<string, IColorPreprocess> ColorDomainPreprocessCollection
        {
            get { return _ColorDomainPreprocessCollection; }
        }

        #endregion


        #region Ctors

        public ColorDomainPreprocessCollectionSerializer()
        {
        }

        public ColorDomainPreprocessCollectionSerializer(IDictionary<string, IColorPreprocess> colorDomainPreprocessCollection)
        {
            _ColorDomainPreprocessCollection = colorDomainPreprocessCollection;
        }

        #endregion

        #region IXmlSerialzable

        #region GetSchema

        public XmlSchema GetSchema()
        {
            return null;
        }

        #endregion

        #region ReadXml

        public void ReadXml(XmlReader reader)
        {
            string countStr = reader.GetAttribute("ColorDomainPreprocessCollectionCount");
            if (String.IsNullOrEmpty(countStr))
            {
                return;
            }

            // Parsing runs outside the try block, so a count that is not a valid integer throws to
            // the caller instead of being traced.
            int count = XmlConvert.ToInt32(countStr);
            if (count == 0)
            {
                // Skip moves the reader past the whole element, including any content, so the
                // caller's next read starts at the following sibling.
                reader.Skip();
                return;
            }

            try
            {
                reader.ReadStartElement();

                reader.ReadEndElement();
            }
            catch (Exception ex)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType().ToString(), "ReadXml", ex.Message);
            }
        }

        #endregion

        #region WriteXml

        public void WriteXml(XmlWriter writer)
        {
            // The count is written first because attributes must come before child content;
            // ReadXml relies on it to decide whether there is anything to read.
            writer.WriteAttributeString("ColorDomainPreprocessCollectionCount", _ColorDomainPreprocessCollection.Count.ToString());

            if (_ColorDomainPreprocessCollection.Count > 0)
            {
                foreach (KeyValuePair<string, IColorPreprocess> pair in _ColorDomainPreprocessCollection)
                {
                    // Each key becomes an element name, so keys must be valid XML names; this call
                    // sits outside the try block.
                    writer.WriteStartElement(pair.Key.ToString());
                    try
                    {
                        // A failure while writing one value is traced and the loop goes on, and
                        // WriteEndElement below still closes the element opened for this key,
                        // keeping the nesting balanced for later entries.
                        new InterfaceSerializer<IColorPreprocess>(pair.Value).WriteXml(writer);
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError("{0}: {1}: {2}", GetType().ToString(), "WriteXml", ex.Message);
                    }
                    writer.WriteEndElement();
                }
            }
        }

        #endregion
        #endregion
    }
}
