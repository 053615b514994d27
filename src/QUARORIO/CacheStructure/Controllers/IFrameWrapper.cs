/*
 * Frame wrapper contract adding an ID, writable layout offsets, a write-only original size and a
 * reset to the base position data.
 */
using System;

namespace QUARORIO.CacheStructure.Controllers
{
    public interface IFrameWrapper : IFrameWrapperBase
    {
        Guid ID { get; }

        double LayoutOffsetX { get; set; }

        double LayoutOffsetY { get; set; }

        double LayoutOrgHeight { set; }

        double LayoutOrgWidth { set; }

        void Reset();
    }
}
