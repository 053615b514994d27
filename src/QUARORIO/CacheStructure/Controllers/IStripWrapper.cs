/*
 * Strip wrapper that also reports the layout height of its job strip.
 */
namespace QUARORIO.CacheStructure.Controllers
{
    public interface IStripWrapper : IFrameWrapper, IStripWrapperBase
    {
        double JobStripLayoutHeight { get; }
    }
}
