using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;

using BTLogging = BasicTools.Logging.Logging;

namespace QUARORIO.PrnShared.Common.Serialization
{
    /// <summary>
    /// This class serializes a connection object into its representing xml string form and deserializes
    /// an xml string into its connection object representation.
    /// </summary>
    public static class Helper
    {
        private const string xmlPrefix = "<?xml ";


        /// <summary>
        /// Added in front of any fragment that lacks a declaration, so that the document can be
        /// parsed.
        /// </summary>
        private const string xmlPrefixDefault = "<?xml version=\"1.0\" ?>";

        /// <summary>
        /// Serialize a connection to its xml representation. We skip the xml preamble builded
        /// by the serializer class. Otherwise we can not put more than one serialized connection
        /// in a single xml document.
        /// </summary>
        /// <param name="objectToSave">The object to serialize.</param>
        /// <returns>The xml representation of input object.</returns>
        public static string Object2XmlFragment(object objectToSave)
        {
            if (objectToSave == null)
            {
                return String.Empty;
            }
            // An empty container serializes to an empty string, which XmlFragment2Object later
            // reads back as null.
            if ((objectToSave is ISerializationContainer) && ((ISerializationContainer)objectToSave).IsEmpty)
            {
                return String.Empty;
            }

            XmlSerializer xs = new XmlSerializer(objectToSave.GetType());
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops the serializer from writing
            // the xsi and xsd namespace declarations on the root.
            ns.Add(string.Empty, string.Empty);
            StringWriter sw = new StringWriter();
            xs.Serialize(sw, objectToSave, ns);
            sw.Close();

            XmlDocument xd = new XmlDocument();
            xd.LoadXml(sw.ToString());
            // Child 0 is the XML declaration the serializer writes and child 1 is the root
            // element, so this returns the element without the preamble.
            return xd.ChildNodes[1].OuterXml;
        }

        /// <summary>
        /// Calls <see cref="Object2XmlFragment"/> and attaches the remaining parts of an
        /// xml document as well as think about the calls <see cref="XmlFragment2Object"/>.
        /// </summary>
        /// <param name="objectToSave">the objec to serialize</param>
        /// <returns>an xml document of the serialized inputobject</returns>
        public static string Object2XmlFragmentWithPrefix(object objectToSave)
        {
            // For null or empty objects this returns only the declaration, with no root element.
            return xmlPrefixDefault + Object2XmlFragment(objectToSave);
        }

        /// <summary>
        /// Creates depending on the input the object it represents.
        /// if the xmlFragment is null or an empty string null is returned.
        /// </summary>
        /// <typeparam name="T">Generic type parameter which specifies the object to deserialize the xmlFragment into!</typeparam>
        /// <param name="xmlFragment">The serialized object, without xml-preamble.</param>
        /// <returns>The deserialized object.</returns>
        public static T XmlFragment2Object<T>(string xmlFragment)
        {
            return (T)XmlFragment2Object(typeof(T), xmlFragment);
        }

        /// <summary>
        /// Creates depending on the input the object it represents.
        /// if the xmlFragment is null or an empty string null is returned.
        /// </summary>
        /// <typeparam name="T">Generic type parameter which specifies the object to deserialize the xmlFragment into!</typeparam>
        /// <param name="xmlFragment">The serialized objects, without xml-preamble.</param>
        /// <returns>The deserialized objects.</returns>
        public static T[] XmlFragment2Object<T>(string[] xmlFragment)
        {
            // Each entry is converted on its own; null, empty or bad entries come back as null,
            // and for value types T the cast of null throws.
            return Array.ConvertAll<string, T>(xmlFragment, delegate (string x) { return (T)XmlFragment2Object(typeof(T), x); });
        }

        /// <summary>
        /// This method tries to deserialize a string-representation of a given type.
        /// If the yype parameter or the xmlFragment parameter is a null reference or
        /// the string is empty a null reference is returned.
        /// In case of a formatting error a null reference is returned.
        /// </summary>
        /// <param name="xmlFragment">the string to deserialize</param>
        /// <param name="type">the type of the object to deserialize.</param>
        /// <returns>The deserialized object.</returns>
        public static Object XmlFragment2Object(Type type, string xmlFragment)
        {
            return DeserializeType(type, xmlFragment);
        }

        /// <summary>
        /// The reader is used as given with no preamble added, and read errors are logged and give
        /// null, as in the string overload.
        /// </summary>
        public static Object XmlFragment2Object(Type type, XmlReader reader)
        {
            return DeserializeType(type, reader);
        }

        /// <summary>
        /// The string representation is converted to its object representation.
        /// </summary>
        /// <param name="type">the encoded object type.</param>
        /// <param name="reader">the Xml source stream.</param>
        /// <returns>the decoded object</returns>
        private static Object DeserializeType(Type type, XmlReader reader)
        {
            try
            {
                // Any failure, including a bad type or malformed XML, is logged and gives null
                // instead of an exception.
                XmlSerializer xs = new XmlSerializer(type);
                return xs.Deserialize(reader);
            }
            catch (InvalidOperationException ioe)
            {
                BTLogging.LogException(ioe);
                return null;
            }
            catch (Exception e)
            {
                BTLogging.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// The string representation is converted to its object representation.
        /// </summary>
        /// <param name="type">the encoded object type.</param>
        /// <param name="xmlFragment">the string representation of the object.</param>
        /// <returns>the decoded object</returns>
        private static Object DeserializeType(Type type, String xmlFragment)
        {
            // Null or empty input gives null without logging anything.
            if (string.IsNullOrEmpty(xmlFragment))
            {
                return null;
            }
            using (StringReader reader = new StringReader(BuildXmlWithPrefix(xmlFragment)))
            {
                XmlReader xr = XmlReader.Create(reader);
                return DeserializeType(type, xr);
            }
        }

        /// <summary>
        /// The fragment is transformed first and the output is deserialized through the string
        /// overload, which adds a preamble when it is missing.
        /// </summary>
        private static Object DeserializeType(Type type, String xmlFragment, XslCompiledTransform transform)
        {
            if (string.IsNullOrEmpty(xmlFragment))
            {
                return null;
            }
            using (StringReader reader = new StringReader(BuildXmlWithPrefix(xmlFragment)))
            {
                StringWriter writer = new StringWriter();
                XmlReader xr = XmlReader.Create(reader);
                XmlWriter xw = XmlWriter.Create(writer);
                transform.Transform(xr, xw);
                return DeserializeType(type, writer.ToString());
            }
        }

        private static String BuildXmlWithPrefix(String xmlFragment)
        {
            StringBuilder sb = new StringBuilder();
            // The check is ordinal and case-sensitive, so a fragment with leading whitespace
            // before its declaration gets a second declaration.
            if (!xmlFragment.StartsWith(xmlPrefix))
            {
                sb.Append(xmlPrefixDefault);
            }
            sb.Append(xmlFragment);
            return sb.ToString();
        }
    }
}
