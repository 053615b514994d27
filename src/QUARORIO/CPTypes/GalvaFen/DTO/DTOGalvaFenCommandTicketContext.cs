/*
 * Holds one job ticket Guid and turns it to and from XML under a "Context" root. SetXml parses the
 * text into a throwaway instance and copies its one value into this object, so callers keep their
 * reference; GetXml serializes this object back.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.Tools.Attributes;
using System.IO;

namespace QUARORIO.CPTypes.GalvaFen.DTO
{
    [Serializable]
    [XmlRoot(ElementName = "Context")]
    public class DTOGalvaFenCommandTicketContext
    {
        private Guid _jobTicketId;

        public Guid JobTicketId
        {
            get { return _jobTicketId; }
            set { _jobTicketId = value; }
        }

        #region Methods

        public void SetXml(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                XmlReader xmlReader = XmlReader.Create(reader);
                XmlSerializer serializer = new XmlSerializer(typeof(DTOGalvaFenCommandTicketContext));

                // Throws on malformed XML before _jobTicketId is touched, so a failed call leaves
                // the old value; a null string already throws at the StringReader.
                object data = serializer.Deserialize(xmlReader);

                DTOGalvaFenCommandTicketContext toCopy = (DTOGalvaFenCommandTicketContext)data;

                _jobTicketId = toCopy.JobTicketId;
            }
        }

        public string GetXml()
        {
            using (TextWriter sw = new StringWriter())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DTOGalvaFenCommandTicketContext));
                serializer.Serialize(sw, this);

                return sw.ToString();
            }
        }
        #endregion
    }
}
