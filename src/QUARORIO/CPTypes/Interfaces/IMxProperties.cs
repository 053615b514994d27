namespace QUARORIO.CPTypes.Interfaces
{
    /// <summary>
    /// The MX profile settings of a standard: the contone and the dot-proof profile, read from
    /// and written to the standard's XML.
    /// </summary>
    public interface IMxProperties
    {
        bool InUse { get; }

        string ContoneProfile { get; }

        string DotProofProfile { get; }

        /// <summary>
        /// Loads the settings from serialized XML; false when the XML cannot be read.
        /// </summary>
        bool SetXml(string serXml);
    }
}
