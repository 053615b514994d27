using System;
using System.ComponentModel;

namespace QUARORIO.CPTypes.Cutting
{
    /// <summary>
    /// Processes image data after HotFolder reading to retrieve cutting information from the data.
    /// </summary>
    public interface ICuttingReaderProcessor
    {
        /// <summary>
        /// Cancellation method for readers
        /// </summary>
        void CancellProcessing();

        /// <summary>
        /// gets cutting data from the input
        /// </summary>
        /// <param name="inputData">pdf binary</param>
        /// <param name="readOutInformation">image tree xml string</param>
        void ReadCuttingInformation(string inputData, out string readOutInformation);

        /// <summary>
        /// for progress reporting
        /// </summary>
        event EventHandler<ProgressChangedEventArgs> ProgressChanged;
    }
}
