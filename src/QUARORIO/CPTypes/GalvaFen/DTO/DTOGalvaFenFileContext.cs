/*
 * Holds a list of page numbers and converts it to and from XML under a "Context" root, where the
 * list appears as a Pages element with one int child per entry.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.Tools.Attributes;
using System.IO;

namespace QUARORIO.CPTypes.GalvaFen.DTO
{
    [Serializable]
    [XmlRoot(ElementName = "Context")]
    public class DTOGalvaFenFileContext 
    {
        private List<int> _pages = new List<int>();

        public List<int> Pages
        {
            get { return _pages; }
            set { _pages = value; }
        }
  
        public void SetXml(string xml)
        {
            // Null or empty input is a no-op and keeps the current Pages.
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            using (StringReader reader = new StringReader(xml))
            {
                XmlReader xmlReader = XmlReader.Create(reader);
                XmlSerializer serializer = new XmlSerializer(typeof(DTOGalvaFenFileContext));

                object data = serializer.Deserialize(xmlReader);

                DTOGalvaFenFileContext toCopy = (DTOGalvaFenFileContext)data;

                // Replaces the list reference rather than refilling it, so a list obtained earlier
                // from Pages no longer tracks this object.
                _pages = toCopy.Pages;
            }
        }

        public string GetXml()
        {
            using (TextWriter sw = new StringWriter())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DTOGalvaFenFileContext));
                serializer.Serialize(sw, this);

                return sw.ToString();
            }
        }
    }
}
