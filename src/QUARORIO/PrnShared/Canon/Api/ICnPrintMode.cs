using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Canon.Api
{
    /// <summary>
    /// Interface describing canon imagePROGRAF print mode capability
    /// </summary>
    public interface ICnPrintMode : ICapPrintmode
    {
        /// <summary>
        /// Gets the print quality
        /// </summary>
        CnQuality Quality { get; }

        /// <summary>
        /// Gets the optimized level value
        /// </summary>
        CnOptimizedLevel OptimizedLevel { get; }

        /// <summary>
        /// Gets the bidirectional flag
        /// </summary>
        CnBidir BiDirId { get; }

        /// <summary>
        /// Gets the PassModel
        /// </summary>
        short PassMode { get; }

        /// <summary>
        /// Gets the print quality value
        /// </summary>
        /// <remarks>
        /// The table file name will be written to printer.
        /// </remarks>
        ushort PrintQuality { get; }

        /// <summary>
        /// Gets the optimize level value
        /// </summary>
        /// <remarks>
        /// The table file name will be written to printer.
        /// </remarks>
        ushort OptimizeFlag { get; }
        
        /// <summary>
        /// Gets the value of the Cmd_INPUTRESOLUTIONID
        /// </summary>
        ushort InputResolutionId { get; }
    }
}
