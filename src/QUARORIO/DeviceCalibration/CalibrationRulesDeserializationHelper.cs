using System.IO;
using System.Xml;
using QUARORIO.Tools.XML;

namespace QUARORIO.DeviceCalibration
{
    internal static class CalibrationRulesDeserializationHelper
    {
        /// <summary>
        /// The opening and closing tags of an empty serialized CalibrationRules, including any
        /// attributes and namespace declarations the serializer writes on the root.
        /// </summary>
        private static readonly string s_EmptyCalibrationRulesXmlPrefix;
        private static readonly string s_EmptyCalibrationRulesXmlSuffix;

        /// <summary>
        /// initializes the xml prefix 
        /// </summary>
        static CalibrationRulesDeserializationHelper()
        {
            // Contains no characters that XML escapes, so it appears verbatim in OuterXml and
            // IndexOf can find it.
            string textPlaceHolder = "XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";
            XmlDocument xDoc = new XmlDocument();

            xDoc.LoadXml(GenericXmlClassSerializer<CalibrationRules>.SaveXmlToStringWithoutDeclaration(new CalibrationRules()));

            XmlNodeList nodeList = xDoc.DocumentElement.ChildNodes;
            foreach (XmlNode n in nodeList)
            {
                xDoc.DocumentElement.RemoveChild(n);
            }

            // Setting InnerText replaces any remaining children with one text node. It also forces
            // a separate open and close tag even if the empty root was written self-closing.
            xDoc.DocumentElement.InnerText = textPlaceHolder;

            string xml = xDoc.OuterXml;

            int pos = xml.IndexOf(textPlaceHolder);

            // Everything before the placeholder is the prefix and everything after it is the
            // suffix. The placeholder itself is in neither.
            s_EmptyCalibrationRulesXmlPrefix = xml.Substring(0, pos);
            s_EmptyCalibrationRulesXmlSuffix = xml.Substring(pos + textPlaceHolder.Length);
        }

        ///<summary>
        /// This method convert the external Xml represent of CalibraionRules which with version 5.1 has chagned by adding RootElement around the its.
        /// It will return the new XMl after added the new RootElement if old Xml is valid otherwaise it will return the null.
        /// which represent the the Xml is null or its root be QUARORIOCalibrationRules.
        ///</summary> 
        /// <param name="old">
        /// paramter represents the external XML of CalibrationRule which its root is QUARORIOCalibraionRules
        ///</param>
        public static string ConvertXml(string old)
        {
            using (StringReader stingReader = new StringReader(old))
            using (XmlReader reader = XmlReader.Create(stingReader))
            {
                // Declarations, comments and whitespace before the first element are skipped.
                while (reader.Read())
                {
                    XmlNodeType nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.Element)
                    {
                        // Only the content of the old root is kept. Its name, attributes and
                        // namespace declarations are dropped and replaced by the new root's tags.
                        string content = reader.ReadInnerXml();
                        string converted = s_EmptyCalibrationRulesXmlPrefix + content + s_EmptyCalibrationRulesXmlSuffix;
                        return converted;
                    }
                }
            }
            // Input with no element at all yields null.
            return null;
        }
    }
}
