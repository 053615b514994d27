using System.Collections.Generic;
using QUARORIO.CPTypes.Classes;

namespace QUARORIO.CPTypes.Interfaces
{
    /// <summary>
    /// Plain data holder: all three members are writable, and nothing here ties Number or Rows to
    /// the length of the list.
    /// </summary>
    public interface IIndexChannelDefinition
    {
        /// <summary>
        /// Gets or sets the channel indexes.
        /// </summary>
        /// <value>The channel indexes.</value>
        List<ChannelIndex> ChannelIndexes { get; set; }

        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>The number.</value>
        int Number { get; set; }

        /// <summary>
        /// Gets or sets the rows.
        /// </summary>
        /// <value>The rows.</value>
        int Rows { get; set; }

    }
}
