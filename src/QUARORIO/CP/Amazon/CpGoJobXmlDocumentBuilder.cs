/*
 * Builds a job XML document. The job string is parsed once at construction, WriteImages adds an
 * ImageIDs element with one entry per frame, and WriteCpId appends the escaped user id. Each frame
 * string is parsed into its own document, enriched there with channel-mapping validation errors
 * and profile/channel data, and then deep-imported. Both write methods return the builder for
 * chaining, and their call order decides the order of the new children under the root.
 */
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Tools.XML;
using QUARORIO.UIErrorUpdater;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace QUARORIO.CP.Amazon
{
    public class CpGoJobXmlDocumentBuilder : ICpGoJobXmlDocumentBuilder
    {
        /// <summary>
        /// Written twice at the head of every list element, even when there are no items.
        /// </summary>
        public static readonly string ARRAY_PLACEHOLDER = "~ARRAY~";
        public static readonly string CONTONE_PROOF = "ContoneProof";
        public static readonly string DOT_PROOF = "DotProof";
        public XmlDocument FullJobXmlDocument { get; }

        private readonly string _jobXML;
        private readonly string _userID;
        private readonly IList<string> _framesXML;
        private readonly IDictionary<Guid, IList<IValidatorResult<IJobElement>>> _validationResults;
        private readonly IDictionary<Guid, IList<string>> _framesWithProfileChannels;
        private readonly uint _profileChecksum;
        private readonly string _profileType;


        public CpGoJobXmlDocumentBuilder(string jobXML, string userID, IList<string> framesXML, IDictionary<Guid, IList<IValidatorResult<IJobElement>>> validationResults, IDictionary<Guid, IList<string>> framesWithProfileChannels, string profileType, uint profileChecksum)
        {
            _jobXML = jobXML;
            _userID = userID;
            _framesXML = framesXML;
            _validationResults = validationResults;
            _framesWithProfileChannels = framesWithProfileChannels;
            _profileType = profileType;
            _profileChecksum = profileChecksum;
            FullJobXmlDocument = XmlUtil.GetXmlDocumentFromString(_jobXML);
        }

        public ICpGoJobXmlDocumentBuilder WriteImages()
        {
            var frames = FullJobXmlDocument.CreateElement("ImageIDs");
            // When the parsed job has no root element, the ImageIDs element is built but attached
            // nowhere.
            FullJobXmlDocument.DocumentElement?.AppendChild(frames);

            foreach (var img in _framesXML)
            {
                var frame = FullJobXmlDocument.CreateElement("ImageID");
                frames.AppendChild(frame);

                var frameXmlDoc = XmlUtil.GetXmlDocumentFromString(img);

                WriteValidationResultsForFrame(frameXmlDoc, _validationResults);
                WriteProfileInfoAndChannelsForFrame(frameXmlDoc, _framesWithProfileChannels);

                // Nodes cannot be appended across documents, so the edited frame root is
                // deep-copied into the job document first.
                var imgNode = FullJobXmlDocument.ImportNode(frameXmlDoc.DocumentElement, true);
                frame.AppendChild(imgNode);
            }
            return this;
        }
        public ICpGoJobXmlDocumentBuilder WriteCpId()
        {
            // The id is escaped before being used as inner XML, so characters like < end up as
            // text and not markup.
            var cpIdNode = CreateNodeWithXml(FullJobXmlDocument, XmlTags.CpId, System.Security.SecurityElement.Escape(_userID));
            FullJobXmlDocument?.DocumentElement?.AppendChild(cpIdNode);
            return this;
        }

        /// <summary>
        /// Leaves the frame unchanged when there is no channel map, no ImageDef or no
        /// ColorProcessStandard. A missing or non-GUID ID throws.
        /// </summary>
        private void WriteProfileInfoAndChannelsForFrame(XmlDocument frameTreeRootXDoc, IDictionary<Guid, IList<string>> framesWithProfileChannels)
        {
            var imageDefNode = frameTreeRootXDoc.SelectSingleNode("//ImageDef");

            if (framesWithProfileChannels == null || imageDefNode == null)
            {
                return;
            }

            var idText = frameTreeRootXDoc.SelectSingleNode("//ID")?.InnerXml ?? throw new Exception("Error getting single node //ID from xml document");
            var frameId = Guid.Parse(idText);

            var channelsForFrame = GetListForFrameId(frameId, framesWithProfileChannels);
            var colorProcessNode = frameTreeRootXDoc.SelectSingleNode("//ImageDef/ColorProcessStandard");
            if (colorProcessNode == null)
            {
                return;
            }
            var profileInfoNode = CreateNodeWithXml(frameTreeRootXDoc, XmlTags.ProfileInfo, "");

            colorProcessNode.AppendChild(profileInfoNode);

            // The unsigned checksum is written as a decimal string.
            var checkSumNode = CreateNodeWithXml(frameTreeRootXDoc, XmlTags.Checksum, _profileChecksum.ToString());
            profileInfoNode.AppendChild(checkSumNode);

            var proofTypeNode = CreateNodeWithXml(frameTreeRootXDoc, XmlTags.ProofType, System.Security.SecurityElement.Escape(_profileType));
            profileInfoNode.AppendChild(proofTypeNode);

            // Each channel becomes a ChannelName fragment. For ["Cyan"], ProfileInfo ends up
            // holding Checksum, ProofType, two placeholder Channels and one Channels element
            // wrapping <ChannelName>Cyan</ChannelName>. A null list leaves only the placeholders.
            var channels = channelsForFrame?.Select(channel => XmlTag.ToXml(XmlTags.ChannelName, channel)).ToList();

            // Passing ProfileInfo as parent makes WriteGenericList search the whole frame document
            // with //ProfileInfo, so the channels go into the first ProfileInfo found there.
            WriteGenericList(frameTreeRootXDoc, colorProcessNode, channels, XmlTags.Channels, XmlTags.ProfileInfo);

            colorProcessNode.AppendChild(profileInfoNode);
        }

        /// <summary>
        /// When the map exists, the ValidationResults placeholders are always added at the frame
        /// root, even when this frame has no results.
        /// </summary>
        private void WriteValidationResultsForFrame(XmlDocument frameTreeRootXDoc, IDictionary<Guid, IList<IValidatorResult<IJobElement>>> validationResults)
        {
            if (validationResults == null)
            {
                return;
            }

            var idText = frameTreeRootXDoc.SelectSingleNode("//ID")?.InnerXml ?? throw new Exception("Error getting single node //ID from xml document");
            var frameGuid = Guid.Parse(idText);

            var results = GetListForFrameId(frameGuid, validationResults);
            // Takes the first result for this frame whose related item has channels.
            var valResult = results?.FirstOrDefault(valresult => valresult.relatedItem.ID.Equals(frameGuid) && (valresult.relatedItem.Channels != null));
            var errors = valResult?.errors.Select(err =>
            {
                // For each error, finds the channel whose formatted spot-not-found message ends
                // the error description, yielding its name or null.
                var errorChannels = valResult.relatedItem?.Channels?.Where(channel => err.Description?.EndsWith(string.Format(Localized.Resources.Properties.Resources.ErrMsg_Channel_SpotNotFound, channel.ChannelName)) == true)?.Select(channel => channel.ChannelName);
                return errorChannels?.FirstOrDefault();
            });

            // Each error becomes a ValidationType of ChannelMapping followed by an ErrorItem
            // holding the channel name.
            var valErrorItems = errors?.Select(ch => $"{XmlTag.ToXml(XmlTags.ValidationType, "ChannelMapping")}{XmlTag.ToXml(XmlTags.ErrorItem, ch)}").ToList();
            
            WriteGenericList(frameTreeRootXDoc, frameTreeRootXDoc?.DocumentElement, valErrorItems, XmlTags.ValidationResults);
        }

        private void WriteGenericList(XmlDocument context, XmlNode root, IList<string> itemsToWrite, XmlTags nodeToWriteTo, XmlTags parentNode = XmlTags.None)
        {
            // A null root writes nothing, not even the placeholders.
            if (root == null) return;

            var rootToWriteTo = root;
            // XmlTags.None maps to an empty name, so the list is written directly under the given
            // root.
            if (!string.IsNullOrEmpty(XmlTag.TagToString(parentNode)))
            {
                // The // path searches the whole document rather than only below root; if nothing
                // is found, it falls back to root.
                rootToWriteTo = root.SelectSingleNode($"//{parentNode}") ?? root;
            }

            for (var i = 0; i < 2; i++)
            {
                var node = CreateNodeWithXml(context, nodeToWriteTo, ARRAY_PLACEHOLDER);
                rootToWriteTo.AppendChild(node);
            }

            if (itemsToWrite == null)
            {
                return;
            }

            foreach (var itemText in itemsToWrite)
            {
                var node = CreateNodeWithXml(context, nodeToWriteTo, itemText);
                rootToWriteTo.AppendChild(node);
            }
        }

        private XmlNode CreateNodeWithXml(XmlDocument context, XmlTags nodeToWrite, string innerXml)
        {
            var itemNode = context.CreateNode(XmlNodeType.Element, XmlTag.TagToString(nodeToWrite), "");
            // The text is parsed as markup, so it must be a well-formed fragment or this
            // assignment throws; an empty string gives an empty element.
            itemNode.InnerXml = innerXml;
            return itemNode;
        }
        /// <summary>
        /// A null or empty map, or a missing frame ID, returns null; callers skip work through
        /// null-conditional access.
        /// </summary>
        private IList<T> GetListForFrameId<T>(Guid frameId, IDictionary<Guid, IList<T>> list)
        {
            if (list == null || list.Count == 0)
            {
                return null;
            }

            if (!list.TryGetValue(frameId, out var result))
            {
                return null;
            }

            return result;
        }
    }
}
