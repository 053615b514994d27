/*
 * Read-only position and layout size of a wrapped frame, plus a position that can be set before
 * saving.
 */
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CacheStructure.Controllers
{
    public interface IFrameWrapperBase
    {
        ElementPostion Position { get; }

        double LayoutHeight { get; }

        double LayoutWidth { get; }

        PositionItem UnsavedPosition { get; set; }
    }
}
