/*
 * Writes trace output for rectangle placement through TraceBase, under the "Placement" log
 * attribute. Overloads without a rotation forward to their rotation-taking versions with a null
 * rotation. The job-element writer first computes each element's layout rectangle through
 * EnhancedPackingHelper.
 */
using BasicTools;
using BasicTools.Logging;
using System.Drawing;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CacheStructure.Packaging
{ 
    [Log("Placement")]
    internal class EnhancedPackingLogger : TraceBase<EnhancedPackingLogger>
    {
        public static void WriteDebugMessage(string message)
        {
            // The message is passed on at TraceLevels.Verbose, the only level this class uses.
            StaticTrace(TraceLevels.Verbose, message);
        }

        public static void WriteDebugFrameInfo(IFrame frame, Rectangle rectangle)
        {
            WriteDebugFrameInfo(frame, rectangle, null);
        }

        public static void WriteDebugFrameInfo(IFrame frame, Rectangle rectangle, RecRotation? recRotation)
        {

        }

        public static void WriteDebugFrameInfo(IFrame frame, Size size)
        {
            WriteDebugFrameInfo(frame, size, null);
        }

        public static void WriteDebugFrameSizes(Size size, Size rotatedSize)
        {
            
        }

        public static void WriteDebugFrameInfo(IFrame frame, Size size, RecRotation? recRotation)
        {

        }

        public static void WriteDebugFreeAreas(List<Rectangle> freeAreas, double paperUsage)
        {
            
        }

        public static void WriteDebugSortedJobElements(List<IJobElement> jobElements, LengthUnit unit)
        {
            foreach (var jobElement in jobElements)
            {
                Rectangle layoutSize = Rectangle.Empty;
                Rectangle contentSize = Rectangle.Empty;
                // Both rectangles start as Empty and are filled through ref; an element that is
                // not an IFrame becomes null through the as-cast and is passed on as null.
                EnhancedPackingHelper.GetLayoutSizeRectangles(jobElement as IFrame, ref layoutSize, ref contentSize, unit);
                // Only the layout rectangle is written; contentSize is discarded.
                WriteDebugFrameInfo(jobElement as IFrame, layoutSize);
            }
        }
    }
}
