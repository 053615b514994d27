/*
 * Builds a preview request XML string from an image tree reader, optional frame XML, a page number
 * and a maximum preview size. Two public overloads wrap the private builder. One takes frame XML
 * and a caller-supplied image id. The other passes no frame and a newly generated Guid. Both catch
 * only XmlException: they log it through Trace, set the out string to empty and return an error
 * result. Any other exception reaches the caller. The output is a Preview root holding maxSize,
 * then an Images element with an optional Frame, the reader's raw XML, idImage, pageNo, and one
 * Files and one Channels element per entry.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Xml;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Image;
using QUARORIO.Tools.XML;

namespace QUARORIO.CPTypes.Preview
{
    [Guid("243EFD93-0217-41f5-8B38-3BB21EC24F43")]
    public class PreviewXmlConvertor
    {
        /// <summary>
        /// The out parameter is always assigned. It holds the built XML on success, or an empty
        /// string when an XmlException occurs, for example when frameXml is malformed.
        /// </summary>
        public static IQuarorioResult GetPreviewXml(string frameXml, ImageTreeXmlReader reader, string pageNo, Guid imageID,
            int previewSize, out string previewXml)
        {
            try
            {
                previewXml = CreatePreviewXML(frameXml, reader, pageNo, previewSize, imageID);
            }
            catch (XmlException ex)
            {
                Trace.TraceError(string.Format(@"{0}: {1}: {2}", @"PreviewXmlConvertor", @"GetPreviewXml", ex.Message));
                previewXml = string.Empty;
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
            return QuarorioResultFactory.GetSuccess();
        }
        /// <summary>
        /// Because a new Guid is generated on each call, two calls with identical input produce XML
        /// that differs in idImage.
        /// </summary>
        public static IQuarorioResult GetPreviewXml(ImageTreeXmlReader reader, string pageNo,
            int previewSize, out string previewXml)
        {
            try
            {
                previewXml = CreatePreviewXML(string.Empty, reader, pageNo, previewSize, Guid.NewGuid());
            }
            catch(XmlException ex)
            {

                Trace.TraceError(string.Format(@"{0}: {1}: {2}", @"PreviewXmlConvertor", @"GetPreviewXml", ex.Message));
                previewXml = string.Empty;
                return QuarorioResultFactory.GetErrorFromException(ex);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// The write order fixes the element order in the output. An unmatched WriteEndElement
        /// elsewhere would shift which element the final closes apply to.
        /// </summary>
        private static string CreatePreviewXML(string frameXml, ImageTreeXmlReader reader, string pageNo, int previewSize, Guid clsid)
        {
            using (var xwr = new XmlTextWriterString())
            {
                xwr.WriteStartDocument();
                xwr.WriteStartElement("Preview");
                xwr.WriteStartElement("maxSize");
                xwr.WriteElementString("pixelSize", previewSize.ToString());
                xwr.WriteEndElement();
                // start image element
                xwr.WriteStartElement("Images");
                // if the frame xml is not null append the frame structure the image
                if (!string.IsNullOrEmpty(frameXml))
                {
                    // LoadXml throws XmlException on malformed frame text, and the public
                    // overloads turn that into an error result.
                    var tmpDoc = new XmlDataDocument();
                    tmpDoc.LoadXml(frameXml);
                    // The query is relative to the document node, so it matches only when the root
                    // element is named FrameTreeRoot. Any other root means no Frame element is
                    // written.
                    var frameTreeNode = tmpDoc.SelectSingleNode("FrameTreeRoot");
                    if (frameTreeNode != null)
                    {
                        xwr.WriteStartElement("Frame");
                        // WriteRaw copies text without escaping or checking it. The result is well
                        // formed only if the inserted text is.
                        xwr.WriteRaw(frameTreeNode.OuterXml);
                        xwr.WriteEndElement();
                    }
                }
                // and append the other element
                if (!string.IsNullOrEmpty(reader.Xml))
                {
                    // The reader's XML is inserted raw as direct content of Images, ahead of
                    // idImage.
                    xwr.WriteRaw(reader.Xml);
                }
                xwr.WriteElementString("idImage", clsid.ToString());
                xwr.WriteElementString("pageNo", pageNo); //some times we can have "1,2,3,4 five pages
                // for each files
                foreach (string jdfFileno in reader.FilesArray)
                {
                    xwr.WriteStartElement("Files");
                    xwr.WriteRaw(jdfFileno);
                    xwr.WriteEndElement();
                }
                // ChannelIds, ChannelFileIds and ChannelFileChannelIds are all read at the index
                // of ChannelNames. Each must therefore have at least as many entries as
                // ChannelNames.
                for (var channelIndex = 0; channelIndex < reader.ChannelNames.Count; channelIndex++)
                {
                    xwr.WriteStartElement("Channels");
                    xwr.WriteElementString("idChannel", reader.ChannelIds[channelIndex]);
                    // Every channel is written as a spot colour. The colorName below is the
                    // zero-based channel index, not its name, so the third channel gets colorName
                    // "2".
                    xwr.WriteElementString("color", "ch_spot");
                    xwr.WriteStartElement("Spotcolor");
                    xwr.WriteElementString("colorName", channelIndex.ToString());
                    xwr.WriteEndElement();
                    // The file ids and file-channel ids for one channel are paired by position.
                    // Entry j of each becomes one Parts element.
                    for (var channelFileId = 0; channelFileId < reader.ChannelFileIds[channelIndex].Count; channelFileId++)
                    {
                        xwr.WriteStartElement("Parts");
                        xwr.WriteElementString("idFile", reader.ChannelFileIds[channelIndex][channelFileId]);
                        xwr.WriteElementString("idFileChannel", reader.ChannelFileChannelIds[channelIndex][channelFileId]);
                        xwr.WriteEndElement();
                    }
                    xwr.WriteEndElement();
                }
                // close document
                xwr.WriteEndElement();
                xwr.WriteEndElement();
                xwr.WriteEndDocument();
                // GetXml is read inside the using block, before the writer is disposed.
                return xwr.GetXml();
            }
        }
    }
}
