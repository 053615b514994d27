using System;
using System.Globalization;
using System.Xml;

namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public class QuarorioManualNormalizerProperties
    {
        public String IccProfileFolder { get; set; }
        public bool AllowDefaultFont { get; set; }
        public string DefaultFontName { get; set; }
        public int MaxWidth { get; set; }
        public int MaxHeight { get; set; }
        public int Resolution { get; set; }
        public double ScaleFactor { get; set; }

        public string Serialize()
        {
            XmlDocument doc = new XmlDocument();
            // The declaration node is created but never appended. That is why the return statement
            // adds the declaration text by hand.
            doc.CreateXmlDeclaration("1.0", "", "");
            XmlNode rootNode = doc.CreateNode(XmlNodeType.Element, "NormalizerProperties", "");
            doc.AppendChild(rootNode);
            
            rootNode = doc.CreateNode(XmlNodeType.Element, "ScaleFactor", "");
            // ScaleFactor uses the current culture both here and in Deserialize, so a round trip
            // only holds when both sides share the culture. For example, 1.5 is written as "1,5"
            // where the comma is the decimal separator.
            rootNode.InnerText = ScaleFactor.ToString();
            doc.DocumentElement.AppendChild(rootNode);

            rootNode = doc.CreateNode(XmlNodeType.Element, "DefaultFontName", "");
            // A null name becomes an empty element, so Deserialize returns an empty string, not
            // null.
            rootNode.InnerText = !string.IsNullOrEmpty(DefaultFontName) ? DefaultFontName : string.Empty;
            doc.DocumentElement.AppendChild(rootNode);

            rootNode = doc.CreateNode(XmlNodeType.Element, "AllowDefaultFont", "");
            // bool.ToString gives "True" or "False", which Convert.ToBoolean reads back.
            rootNode.InnerText = AllowDefaultFont.ToString();
            doc.DocumentElement.AppendChild(rootNode);
            
            rootNode = doc.CreateNode(XmlNodeType.Element, "MaxWidth", "");
            // The integers use the invariant culture, so they round-trip on any machine.
            rootNode.InnerText = MaxWidth.ToString(NumberFormatInfo.InvariantInfo);
            doc.DocumentElement.AppendChild(rootNode);

            rootNode = doc.CreateNode(XmlNodeType.Element, "MaxHeight", "");
            rootNode.InnerText = MaxHeight.ToString(NumberFormatInfo.InvariantInfo);
            doc.DocumentElement.AppendChild(rootNode);

            rootNode = doc.CreateNode(XmlNodeType.Element, "Resolution", "");
            rootNode.InnerText = Resolution.ToString(NumberFormatInfo.InvariantInfo);
            doc.DocumentElement.AppendChild(rootNode);

            rootNode = doc.CreateNode(XmlNodeType.Element, "IccProfileFolder", "");
            rootNode.InnerText = !string.IsNullOrEmpty(IccProfileFolder) ? IccProfileFolder : string.Empty;
            doc.DocumentElement.AppendChild(rootNode);

            // doc.OuterXml has no declaration of its own, because none was appended above.
            return "<?xml version=\"1.0\"?>" + doc.OuterXml;
        }

        /// <summary>
        /// Reads only the argument. The instance this is called on is left untouched, and a new
        /// object is returned.
        /// </summary>
        public QuarorioManualNormalizerProperties Deserialize(string serializedData)
        {
            QuarorioManualNormalizerProperties quarorioManualNormalizerProperties = new QuarorioManualNormalizerProperties();

            XmlDocument xmlDoc = new XmlDocument();
            // Malformed XML makes LoadXml throw. Nothing here catches it.
            xmlDoc.LoadXml(serializedData);
            // Selects the root element by name. If the root has another name, node is null and the
            // first XmlHelper call throws.
            XmlNode node = xmlDoc.SelectSingleNode("NormalizerProperties");
            quarorioManualNormalizerProperties.ScaleFactor = Convert.ToDouble(XmlHelper.GetXmlNodeValue(node, "ScaleFactor"));
            quarorioManualNormalizerProperties.DefaultFontName = XmlHelper.GetXmlNodeValue(node, "DefaultFontName");
            quarorioManualNormalizerProperties.AllowDefaultFont = Convert.ToBoolean(XmlHelper.GetXmlNodeValue(node, "AllowDefaultFont"), NumberFormatInfo.InvariantInfo);
            quarorioManualNormalizerProperties.MaxWidth = Convert.ToInt32(XmlHelper.GetXmlNodeValue(node, "MaxWidth"),CultureInfo.InvariantCulture);
            quarorioManualNormalizerProperties.MaxHeight = Convert.ToInt32(XmlHelper.GetXmlNodeValue(node, "MaxHeight"),CultureInfo.InvariantCulture);
            quarorioManualNormalizerProperties.Resolution = Convert.ToInt32(XmlHelper.GetXmlNodeValue(node, "Resolution"),CultureInfo.InvariantCulture);
            quarorioManualNormalizerProperties.IccProfileFolder = XmlHelper.GetXmlNodeValue(node, "IccProfileFolder");
            return (quarorioManualNormalizerProperties);
        }
    }
}
