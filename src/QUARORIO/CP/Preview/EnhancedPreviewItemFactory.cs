using System;
using System.Runtime.InteropServices;

using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Preview
{
    /// <summary>
    /// Optimized version of FramePreviewItemFactory.cs
    /// </summary>
    [ComVisible(false)]
    public static class EnhancedPreviewItemFactory
    {
        /// <summary>Creates a frame tree preview component that accepts the parent's relative location properties.
        /// This system usually presenting a spot/exposure/page tree meaning that in the preview tool.</summary>
        /// <param name="iSystem">The i system.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="onChange">The on change.</param>
        /// <param name="parentX">The parent x.</param>
        /// <param name="parentY">The parent y.</param>
        /// <returns></returns>
        public static IFrameTreePreviewItem Create(ICPSystem iSystem, IFrame frame, EventHandler<LayoutPreviewEventArgs> onChange, float parentX, float parentY)
        {
            // Items placed relative to a parent position are always decorated with rounding.
            return CreateInternal(iSystem, frame, onChange, parentX, parentY, decorateWithRounding: true);
        }

        /// <summary>Creates a frame tree preview component that does not accept parent's relative location properties.
        /// This system usually presenting a spot/exposure/page tree meaning that in the preview tool.</summary>
        /// <param name="iSystem">The i system.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="onChange">The on change.</param>
        /// <returns></returns>
        public static IFrameTreePreviewItem Create(ICPSystem iSystem, IFrame frame, EventHandler<LayoutPreviewEventArgs> onChange)
        {
            // Standalone items use a parent origin of zero on both axes and are never decorated
            // with rounding.
            return CreateInternal(iSystem, frame, onChange, 0, 0, decorateWithRounding: false);
        }

        /// <summary>Creates a frame tree preview component.
        /// This system usually presenting a spot/exposure/page tree meaning that in the preview tool.</summary>
        /// <param name="iSystem">The i system.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="onChange">The on change.</param>
        /// <param name="parentX">The parent x.</param>
        /// <param name="parentY">The parent y.</param>
        /// <param name="decorateWithRounding">if set to <c>true</c> [decorate with rounding].</param>
        /// <returns></returns>
        private static IFrameTreePreviewItem CreateInternal(ICPSystem iSystem, IFrame frame, EventHandler<LayoutPreviewEventArgs> onChange, float parentX, float parentY,bool decorateWithRounding)
        {
            try
            {
                // A missing frame or layout yields null instead of an exception, so callers must
                // check the result.
                if (frame == null) return null;

                var frameLayout = frame.Layout;
                if (frameLayout == null) return null;

                var defaultUnit = iSystem.SystemDefaults.DefaultUnit;

                // The layout unit is resolved through the system's unit pool, so the comparison
                // depends on that pool's contents.
                var layoutUnit = frameLayout.GetLayoutUnit(iSystem.SystemPools.Units.GetPoolDic());
                if (layoutUnit != defaultUnit)
                {
                    // A unit mismatch is only traced, not corrected; the item is still built with
                    // the system's default unit, never the layout's own unit.
                    TraceBase<FrameTreePreviewItem>.StaticTrace(TraceLevels.Info, "Different units!");
                }


                var previewItem = new FrameTreePreviewItem(defaultUnit, frame, onChange, parentX, parentY, decorateWithRounding);
                // Callers receive the decorator exposed by the item rather than the item itself.
                return previewItem.FrameTreePreviewItemDecorator;
            }
            catch (Exception)
            {
                // Any exception while building the item, including one from a null iSystem or its
                // defaults, is swallowed, so callers see the same null as for missing data.
                return null;
            }
        }
    }
}
