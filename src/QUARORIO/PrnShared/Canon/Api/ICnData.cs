using System.Collections.Generic;

namespace QUARORIO.PrnShared.Canon.Api
{
    /// <summary>
    /// Interface describing canon ipf data
    /// </summary>
    public interface ICnData
    {
        /// <summary>
        /// Gets the table list
        /// </summary>
        IList<byte[]> TableList { get; }
    }
}
