using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson
{
    /// <summary>
    /// HTM sally paper data interface
    /// </summary>
    internal interface IEpHtmSallyPaper
    {
        /// <summary>
        /// Internal, so it can only be used within this assembly.
        /// </summary>
        EpPaperBaseMedia BaseMedia { get; }
        int HtmIdPb { get; }
        int HtmIdMb { get; }
    }
}
