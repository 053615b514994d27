using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Canon.Api
{
    /// <summary>
    /// Adds the media library, the minimum paper length and the borderless sizes to the shared
    /// printing capability.
    /// </summary>
    public interface ICnPrinting : ICapPrinting
    {
        /// <summary>
        /// Gets the name of the printer media library
        /// </summary>
        string MediaLibName { get; }

        /// <summary>
        /// Gets the printer minimum paper length
        /// </summary>
        double MinPaperLength { get; }

        /// <summary>
        /// Gets the printer borderless sizes
        /// </summary>
        ICapSize[] BorderlessSizes { get; }

        /// <summary>
        /// Gets any asset data that needs to be sent to the printer
        /// </summary>
        /// <param name="paper">Paper for which the data is needed</param>
        /// <param name="printMode">PrintMode for which the data is needed</param>
        /// <returns>Null if no data needs to be sent, object with sending data if needed</returns>
        ICnData GetProcessingData(ICnPaper paper, ICnPrintMode printMode);
    }
}
