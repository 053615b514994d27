/*
 * Checks the inputs for a cloud job XML document and constructs the builder only when they pass.
 * Each missing or empty input throws an XmlException, and both per-frame dictionaries must be
 * keyed only by IDs that appear in the frames XML. profileType and profileChecksum are passed
 * through unchecked.
 */
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Caching.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.Tools.XML;
using System.Xml;

namespace QUARORIO.CP.Amazon.Tools
{
    public sealed class CpGoJobXmlBuilderFactory
    {
        public static CpGoJobXmlDocumentBuilder CreateXmlBuilder(string jobXML, string userID, IList<string> framesXML, IDictionary<Guid, IList<IValidatorResult<IJobElement>>> validationResults, IDictionary<Guid, IList<string>> framesWithProfileChannels, string profileType, uint profileChecksum)
        {
            if (string.IsNullOrEmpty(jobXML))
            {
                throw new XmlException("job xml null or empty");
            }

            if (string.IsNullOrEmpty(userID))
            {
                throw new XmlException("cpId null or empty");
            }

            if (framesXML == null || framesXML.Count == 0)
            {
                throw new XmlException("frames xml null or empty");
            }

            if (validationResults == null)
            {
                throw new XmlException("validation results null");
            }

            if (framesWithProfileChannels == null)
            {
                throw new XmlException("profile channels null");
            }

            // Dictionaries may cover fewer frames than supplied, but not frames that are absent.
            DoDictionaryKeysMatchFrameIds(framesXML, validationResults);

            DoDictionaryKeysMatchFrameIds(framesXML, framesWithProfileChannels);
            return new CpGoJobXmlDocumentBuilder(jobXML, userID, framesXML, validationResults, framesWithProfileChannels, profileType, profileChecksum);
        }

        private static void DoDictionaryKeysMatchFrameIds <T> (IList<string> framesXML, IDictionary<Guid, IList<T>> dict)
        {
            // An empty dictionary passes without parsing any frame XML.
            if (dict.Count == 0)
            {
                return;
            }
            // Each frame's ID is the inner text of the first ID element anywhere in its document;
            // a frame without one throws XmlException, and text that is not a GUID makes
            // Guid.Parse throw FormatException.
            var frameGuids = framesXML.Select(frame => Guid.Parse(XmlUtil.GetXmlDocumentFromString(frame).SelectSingleNode("//ID")?.InnerXml ?? 
                                                       throw new XmlException("unable to find frame Guid from frame xml")));

            if (dict.Keys.Any(guid => !frameGuids.Contains(guid)))
            {
                throw new XmlException("mismatch between frame guids and profile channel / validation frame guids");
            }
        }
    }
}
