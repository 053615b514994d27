/*
 * Returns the trimmed inner XML of the first node that matches an XPath under the given node, or
 * an empty string when nothing matches.
 */
using System.Xml;

namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public class XmlHelper
    {
        public static string GetXmlNodeValue(XmlNode node, string xpath)
        {
            string nodeValue = string.Empty;

            if (node.SelectSingleNode(xpath) != null)
            {
                nodeValue = node.SelectSingleNode(xpath).InnerXml.Trim();
            }

            return nodeValue;
        }
    }
}
