using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Common.Serialization
{
    public static class Cloner
    {
        /// <summary>
        /// Clone an object by serializing it to a string, create from that string the
        /// object again by way of deserialization.
        /// </summary>
        /// <typeparam name="T">generic type of the object to be cloned</typeparam>
        /// <param name="source">The object to be cloned.</param>
        /// <returns>A deep copy of the source.</returns>
        public static T CloneByXmlSrialization<T>(T source) where T : class
        {
            // A null source returns null without serializing anything.
            if (source == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();

            using (StringWriter writer = new StringWriter(sb))
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(writer))
                {
                    // The runtime type of the source is used, not T, so derived types are cloned
                    // as themselves; they must still be XML-serializable with public setters.
                    XmlSerializer ser = new XmlSerializer(source.GetType());
                    ser.Serialize(xmlWriter, source);
                }
            }
            using (StringReader reader = new StringReader(sb.ToString()))
            {
                XmlSerializer ser = new XmlSerializer(source.GetType());
                // Only members that XmlSerializer handles are copied; private fields and members
                // without setters come back with their default values.
                return (T)ser.Deserialize(reader);
            }
        }
    }
}
