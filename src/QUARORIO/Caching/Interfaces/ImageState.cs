using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Caching.Interfaces
{
    /// <summary>
    /// Status of reading an image file.
    /// </summary>
    public enum ImageState
    {
        /// <summary>
        /// Reading of the picture was successfull.
        /// </summary>
        [QUARORIOLabel("Ready", ResourceType = typeof(CPTypes.Properties.Resources), SearchValue = "ImageReadyStatus")]
        Ready,

        /// <summary>
        /// Error occured while reading the image.
        /// </summary>
        [QUARORIOLabel("Error", ResourceType = typeof(CPTypes.Properties.Resources), SearchValue = "ImageErrorStatus")]
        Error,
        ChannelCountExceeded,
    }
}
