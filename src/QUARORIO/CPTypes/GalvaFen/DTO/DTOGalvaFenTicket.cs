using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes.GalvaFen.DTO
{
    /// <summary>
    /// XmlInclude lets the list hold DTOGalvaFenJobTicket under the abstract base type, and each
    /// entry is written with an xsi:type attribute. A new subclass needs its own XmlInclude here,
    /// or serialization throws.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(DTOGalvaFenJobTicket))]
    [XmlRoot("GalvaFenTickets")]
    public class DTOGalvaFenTicketList
    {
        private List<DTOGalvaFenTicket> _tickets = new List<DTOGalvaFenTicket>();

        [XmlElement("GalvaFenTicket")]
        public List<DTOGalvaFenTicket> Tickets
        {
            get { return _tickets; }
            set { _tickets = value; }
        }

        /// <summary>
        /// Same in-place refill as DTOGalvaFenFiles: throws on null or malformed XML, and the list
        /// keeps its identity.
        /// </summary>
        public void SetXml(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                XmlReader xmlReader = XmlReader.Create(reader);
                XmlSerializer serializer = new XmlSerializer(typeof(DTOGalvaFenTicketList));

                object data = serializer.Deserialize(xmlReader);

                DTOGalvaFenTicketList toCopy = (DTOGalvaFenTicketList)data;

                _tickets.Clear();
                _tickets.AddRange(toCopy.Tickets);
            }
        }

        public string GetXml()
        {
            using (TextWriter sw = new StringWriter())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DTOGalvaFenTicketList));
                serializer.Serialize(sw, this);

                return sw.ToString();
            }
        }
    }

    
    /// <summary>
    /// Abstract, so an XML entry without a known xsi:type cannot be read back.
    /// </summary>
    public abstract class DTOGalvaFenTicket
    {
        #region Fields
        
        private Guid _id;
        private DateTime _created;
        
        #endregion

        #region Properties
        
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public DateTime Created
        {
            get { return _created; }
            set { _created = value; }
        }
        #endregion
    }
}
