namespace QUARORIO.CP.Amazon
{
    /// <summary>
    /// Values start at 1, so a default of 0 (None) does not match any tag.
    /// </summary>
    internal enum XmlTags
    {
        None = 0,
        ProfileInfo = 1,
        Checksum = 2,
        ProofType = 3,
        Channels = 4,
        ChannelName = 5,
        ErrorItem = 6,
        ValidationResults = 7,
        ValidationType = 8,
        CpId = 9
    }
}
