/*
 * Maps XmlTags values to element names and wraps escaped values in matching tags, for example
 * ChannelName with A&B giving <ChannelName>A&amp;B</ChannelName>.
 */
namespace QUARORIO.CP.Amazon
{
    internal class XmlTag
    {
        /// <summary>
        /// Unmapped values, None included, give an empty string, which callers treat as no tag.
        /// CpId maps to cpID.
        /// </summary>
        public static string TagToString(XmlTags tag) => tag switch
        {
            XmlTags.ProfileInfo => "ProfileInfo",
            XmlTags.Checksum => "Checksum",
            XmlTags.ProofType => "ProofType",
            XmlTags.Channels => "Channels",
            XmlTags.ChannelName => "ChannelName",
            XmlTags.ErrorItem => "ErrorItem",
            XmlTags.ValidationResults => "ValidationResults",
            XmlTags.ValidationType => "ValidationType",
            XmlTags.CpId => "cpID",
            _ => string.Empty
        };
        /// <summary>
        /// The opening and closing tags both use TagToString, so they always match.
        /// </summary>
        public static string ToXml(XmlTags tag, string value) => $"<{TagToString(tag)}>{System.Security.SecurityElement.Escape(value)}</{TagToString(tag)}>";
    }
}
