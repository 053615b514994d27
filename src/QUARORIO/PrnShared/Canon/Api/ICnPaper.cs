using System;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Canon.Api
{
    /// <summary>
    /// Paper interface
    /// </summary>
    public interface ICnPaper : ICapPaper
    {
        /// <summary>
        /// Gets or sets the paper Guid
        /// </summary>
        Guid PaperGuid { get; set; }

        /// <summary>
        /// Gets the media type
        /// </summary>
        UInt16 PaperType { get; }

        /// <summary>
        /// Gets the Ex media type
        /// </summary>
        UInt16 PaperTypeEx { get; }

        /// <summary>
        /// Gets a value indicating whether is borderless paper
        /// </summary>
        bool Borderless { get; }

        /// <summary>
        /// Gets the parent paper
        /// </summary>
        ICnPaper ParentPaper { get; }
    }
}
