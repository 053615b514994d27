/*
 * Converts a System.Drawing.Font to and from the XML element of the font type it wraps, using one
 * shared XmlSerializer for both directions. Reading deserializes the given node and returns the
 * font that type builds. Writing wraps the font and serializes it to the writer's backend without
 * namespace declarations.
 */
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.Tools.QUARORIOFont;
using QUARORIO.Tools.XML;

namespace BasicTools.Font
{
    /// <summary>
    /// Writes a font as its LOGFONT "Font" element (QUARORIOFont's XML form) and reads it back.
    /// </summary>
    public static class LogFontSerializer
    {
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(QUARORIOFont));

        public static System.Drawing.Font ReadFontFromNode(XmlNode fontNode)
        {
            // The node must be the serialized element itself; an element of another name makes
            // Deserialize throw.
            using (XmlNodeReader reader = new XmlNodeReader(fontNode))
            {
                QUARORIOFont font = (QUARORIOFont)s_serializer.Deserialize(reader);
                return font.AsFont;
            }
        }

        public static void WriteFont(System.Drawing.Font font, XmlTextWriterString writer)
        {
            XmlSerializerNamespaces noNamespaces = new XmlSerializerNamespaces();
            // Mapping an empty prefix to an empty namespace keeps the serializer from adding its
            // default xmlns:xsi and xmlns:xsd attributes.
            noNamespaces.Add(string.Empty, string.Empty);
            s_serializer.Serialize(writer.Backend, new QUARORIOFont(font), noNamespaces);
        }
    }
}
