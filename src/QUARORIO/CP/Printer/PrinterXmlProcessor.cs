/*
 * Loads two XSLT stylesheets from resources once, in the static constructor, and exposes them
 * together with helpers that run a printer XML string through one of them. Both helpers return
 * null unchanged instead of transforming it.
 */
using System.Xml;
using System.Xml.Xsl;

using QUARORIO.CPTypes.Xml;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CP.Printer
{
    public class PrinterXmlProcessor : XmlProcessor
    {
        static readonly System.Xml.Xsl.XslCompiledTransform _transformerOnLoad;
        static readonly System.Xml.Xsl.XslCompiledTransform _transformerForLegacyPrinter;

        /// <summary>
        /// Runs once before the class is first used; if InitTransformer throws here, the exception
        /// surfaces as a TypeInitializationException on every later access to the class.
        /// </summary>
        static PrinterXmlProcessor()
        {
            _transformerOnLoad = XmlProcessor.InitTransformer(Resources.PrinterOnLoad_XmlTransform);
            _transformerForLegacyPrinter = XmlProcessor.InitTransformer(Resources.ForLegacyPrinter_XmlTransform);
        }

        // Transform the old XML into a new format. This method does not transform the XML from scratch but only migrates
        // the particular old XML nodes into the new XML layout.
        public static XslCompiledTransform TransformerOnLoad
        {
            get
            {
                return _transformerOnLoad;
            }
        }

        public static string TransformXmlOnLoad(string content)
        {
            if (content == null)
            {
                return content;
            }
            return Transform(content, _transformerOnLoad);
        }

        public static XslCompiledTransform TransformerForLegacyPrinter
        {
            get
            {
                return _transformerForLegacyPrinter;
            }
        }

        /// <summary>
        /// Same pass-through rule for null as TransformXmlOnLoad, but applies the second
        /// stylesheet.
        /// </summary>
        public static string TransformXmlForLegacyPrinter(string content)
        {
            if (content == null)
            {
                return content;
            }
            return Transform(content, _transformerForLegacyPrinter);
        }
    }
}
