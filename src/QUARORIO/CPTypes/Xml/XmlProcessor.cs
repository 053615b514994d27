/*
 * Static XSLT helpers for subclasses: InitTransformer compiles a stylesheet given as a string, and
 * the Transform overloads run a compiled transform either between a caller-owned string reader and
 * writer or from one string to a result string.
 */
using System;
using System.Xml;
using System.Xml.Xsl;
using System.IO;


namespace QUARORIO.CPTypes.Xml
{
    public class XmlProcessor
    {

        protected static XslCompiledTransform InitTransformer(string xslt)
        {
            using (var stylesheetReader = new StringReader(xslt))
                using (var styleSheetXmlReader = XmlReader.Create(stylesheetReader))
                {
                    var transformer = new XslCompiledTransform();
                    // Load throws for a stylesheet that cannot be parsed or compiled; nothing is
                    // caught here.
                    transformer.Load(styleSheetXmlReader);
                    return transformer;
                }
        }

        protected static void Transform(StringReader reader, StringWriter writer, XslCompiledTransform transformer)
        {
            using (var contentReader = XmlReader.Create(reader))
            {
                var outWriter = XmlWriter.Create(writer);
                transformer.Transform(contentReader, outWriter);
            }
        }

        protected static string Transform(string content, XslCompiledTransform transformer)
        {
            string retVal = null;

            using (var contentReader = new StringReader(content))
            {
                using (var xmlContentReader = new XmlTextReader(contentReader) { Namespaces = true })
                {
                    using (var writer = new StringWriter())
                    {
                        using (var outWriter = new XmlTextWriter(writer) { Namespaces = true })
                        {
                            transformer.Transform(xmlContentReader, outWriter);

                        }
                        // Read only after the inner XmlTextWriter is disposed, which flushes
                        // buffered output into the StringWriter; reading earlier could return
                        // incomplete text.
                        retVal = writer.ToString();
                    }

                }
            }
            return retVal;
           
        }

    }
}
