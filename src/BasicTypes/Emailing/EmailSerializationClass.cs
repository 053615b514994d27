using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace BasicTypes.Emailing
{
    /// <summary>
    /// Content of a notification mail as XML; the mail's .xslt template turns it into the message.
    /// </summary>
    public class EmailSerializationClass
    {
        public string Intro { get; set; }
        public string Eventname { get; set; }
        public string WarningText { get; set; }
        public List<EmailDetailsSerializationClass> EventDetails { get; set; } = new List<EmailDetailsSerializationClass>();
        public string Disclaimerexplanation { get; set; }
        public string Disclaimeraction { get; set; }
        public string CompanyWebAdress { get; set; }
        public string CompanyWebLogo { get; set; }

        /// <summary>
        /// The object as XML text (UTF-8, no namespace declarations).
        /// </summary>
        public string GetXml()
        {
            var serializer = new XmlSerializer(typeof(EmailSerializationClass));
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
                    serializer.Serialize(writer, this, namespaces);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
