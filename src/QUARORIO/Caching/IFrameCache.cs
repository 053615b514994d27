using BasicTools.Interfaces;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Caching
{
    /// <summary>
    /// Cache for frames: Get reads a frame from the database when it is not cached or has changed
    /// since the last round.
    /// </summary>
    public interface IFrameCache : IEntityCache<IFrame>
    {
    }
}
