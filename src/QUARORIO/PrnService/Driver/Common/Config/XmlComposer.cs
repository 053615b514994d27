/*
 * Collects XML fragments in the order they are added, ignoring null. ToXml joins their text as the
 * content of one root element and returns the whole document, replacing rather than adding to the
 * earlier content on each call. Every part must yield well-formed XML, since InnerXml parses the
 * joined text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using QUARORIO.PrnService.Driver.Api;

namespace QUARORIO.PrnService.Driver.Common.Config
{
    public class XmlComposer : IXml
    {
        private XmlDocument _doc = new XmlDocument();
        private List<IXml> _parts = new List<IXml>();

        public XmlComposer(string root)
        {
            XmlElement rootElement = _doc.CreateElement(root);
            _doc.AppendChild(rootElement);
        }

        public void AddXmlPart(IXml xmlPart)
        {
            if (xmlPart != null)
                _parts.Add(xmlPart);
        }

        public string ToXml()
        {
            StringBuilder sb = new StringBuilder();

            foreach (IXml xmlPart in _parts)
            {
                sb.Append(xmlPart.ToXml());
            }

            _doc.DocumentElement.InnerXml = sb.ToString();
            return _doc.OuterXml;
        }
    }
}
