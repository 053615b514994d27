/*
 * Fluent builder whose Write methods return the builder so calls chain, exposing the finished
 * XmlDocument.
 */
using System.Xml;

namespace QUARORIO.CP.Amazon.Interfaces
{
    public interface ICpGoJobXmlDocumentBuilder
    {
        XmlDocument FullJobXmlDocument { get; }

        ICpGoJobXmlDocumentBuilder WriteImages();
        ICpGoJobXmlDocumentBuilder WriteCpId();
    }
}
