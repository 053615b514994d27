/*
 * Label view of a frame wrapper, exposing an Active flag.
 */
namespace QUARORIO.CacheStructure.Controllers
{
    public interface ILabelWrapperBase : IFrameWrapperBase
    {
        bool Active { get; }
    }
}
