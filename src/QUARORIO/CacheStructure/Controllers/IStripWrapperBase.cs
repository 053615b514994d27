/*
 * Frame wrapper for strips that also exposes the strip's processing type.
 */
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CacheStructure.Controllers
{
    public interface IStripWrapperBase : IFrameWrapperBase
    {
        StripProcessingType ProcessingType { get; }
    }
}
