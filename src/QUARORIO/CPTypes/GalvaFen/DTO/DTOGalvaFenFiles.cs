/*
 * Wraps a list of DTOGalvaFenFile entries and moves the whole set to and from XML. SetXml refills
 * the existing list in place, so any holder of Files sees the new entries.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.Tools.Attributes;
using System.IO;

namespace QUARORIO.CPTypes.GalvaFen.DTO
{
    /// <summary>
    /// Serialized as a "GalvaFenFiles" root with repeated "GalvaFenFile" children and no wrapper
    /// element.
    /// </summary>
    [Serializable]
    [XmlRoot("GalvaFenFiles")]
    public class DTOGalvaFenFiles
    {
        /// <summary>
        /// Starts empty, so Files is non-null and GetXml on a new instance writes an empty
        /// GalvaFenFiles root.
        /// </summary>
        private List<DTOGalvaFenFile> _files = new List<DTOGalvaFenFile>();

        [XmlElement("GalvaFenFile")]
        public List<DTOGalvaFenFile> Files
        {
            get { return _files; }
            set { _files = value; }
        }

        public void SetXml(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                XmlReader xmlReader = XmlReader.Create(reader);
                XmlSerializer serializer = new XmlSerializer(typeof(DTOGalvaFenFiles));

                object data = serializer.Deserialize(xmlReader);

                DTOGalvaFenFiles toCopy = (DTOGalvaFenFiles)data;

                // Reached only after Deserialize succeeds, so malformed XML throws and leaves the
                // old entries in place.
                _files.Clear();
                _files.AddRange(toCopy.Files);
            }
        }

        public string GetXml()
        {
            using (TextWriter sw = new StringWriter())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DTOGalvaFenFiles));
                serializer.Serialize(sw, this);

                return sw.ToString();
            }
        }
    }
}
