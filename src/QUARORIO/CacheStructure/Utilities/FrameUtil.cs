/*
 * Extension and helper methods that answer questions about job frames and change them. A frame's
 * kind comes from its child elements: most helpers reach the frame's image through
 * GetImageFromFrame and then read or change that image's layout. The rotation helpers share
 * RotateFrameToOrientation, which turns the layout a quarter turn only when its margin-reduced
 * orientation differs from the target, and they toggle a caller-held flag so repeated calls track
 * whether the frame is currently turned. Size XML readers parse a frame's size document, reject
 * missing values and optionally convert to a caller-given length unit.
 */
using QUARORIO.BasicTypes.Types;

using QUARORIO.Caching.Interfaces;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.StaticFct;

using QUARORIO.CPInterop;

using System;

using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using QUARORIO.Tools;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.Classes.JobTicket;



using QUARORIO.CPTypes.Types;

namespace QUARORIO.CacheStructure.Utilities
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public static class FrameUtil
    {
        public static FrameType GetFrameType(this QUARORIO.Caching.Interfaces.IFrame frame)
        {
            // NotSupported is returned for a null frame, a frame without children, or a first
            // child of none of the three checked kinds.
            QUARORIO.CPTypes.Types.FrameType frameType = QUARORIO.CPTypes.Types.FrameType.NotSupported;

            if (frame != null)
            {
                IList<IJobElement> childs = frame.ReadOnlyChildsList;
                if (childs.Count > 0)
                {
                    // Only the first child decides the type. The checks run in order (image,
                    // strip, label), so an element matching several kinds takes the earliest.
                    IJobElement elem = childs[0];
                    if (elem is IImage)
                    {
                        frameType = QUARORIO.CPTypes.Types.FrameType.ImageFrame;
                    }
                    else if (elem is IJobStrip)
                    {
                        frameType = QUARORIO.CPTypes.Types.FrameType.Specials;
                    }
                    else if (elem is ILabel)
                    {
                        frameType = QUARORIO.CPTypes.Types.FrameType.JobLabelFrame;
                    }
                }
            }

            return frameType;
        }

        public static bool IsRipFrame(IFrame frame)
        {
            QUARORIO.Caching.Interfaces.IImage image = GetImageFromFrame(frame);
            if (image == null)
            {
                return false;
            }
            // Frames without an image are never rip frames; otherwise the decision is left
            // entirely to ImageTool.
            return ImageTool.IsRipCandidate(image);
        }

        public static string GetImageName(this IFrame frame)
        {
            QUARORIO.Caching.Interfaces.IImage image = GetImageFromFrame(frame);
            if (image != null)
                return image.Name;
            // An empty string, not null, marks a frame without an image, so callers can
            // concatenate the result directly.
            return "";
        }

        public static string GetImagePageNo(this IFrame frame)
        {
            QUARORIO.Caching.Interfaces.IImage image = GetImageFromFrame(frame);
            if (image != null)
                return image.PageNumber;
            // As with GetImageName, an empty string stands for a missing image.
            return "";
        }

        public static int GetFramesInstanceInt(Guid printAreaUnitID, double framesDistance, LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList)
        {
            // Resolves the unit from its ID first; GetUnit throws when the ID is absent, so the
            // conversion below never runs with an unknown unit.
            LengthUnit framesUnit = GetUnit(printAreaUnitID, unitList);

            if (framesUnit != defaultUnit)
            {
                framesDistance = UnitConverter.Convert(framesDistance, framesUnit, defaultUnit);
            }

            // The distance, now in defaultUnit, is turned into the integer rectangle scale that
            // RectUtil and GetRectFromLayout use for frame rectangles.
            return RectUtil.GetRectInt(framesDistance);
        }

        private static LengthUnit GetUnit(Guid unitID, Dictionary<LengthUnit, Guid> unitList)
        {
            // Reverse lookup by value with a linear scan; if several units share an ID, the first
            // in dictionary enumeration order wins.
            foreach (KeyValuePair<LengthUnit, Guid> pair in unitList)
            {
                if (unitID == pair.Value)
                    return pair.Key;
            }
            throw new ArgumentOutOfRangeException("No unit found in list");
        }

        public static bool IsImageFrame(IJobElement jobElement)
        {
            if (jobElement == null)
            {
                return false;
            }

            // Null and non-frame elements are rejected here, so FrameTool.IsImageFrame is only
            // called with a non-null frame.
            if (!(jobElement is IFrame))
            {
                return false;
            }

            return FrameTool.IsImageFrame(jobElement as IFrame);
        }

        public static bool GetImageAndStripsFromImageFrame(IJobElement jobElement,
                                                          out QUARORIO.Caching.Interfaces.IImage image,
                                                          out List<IStrip> strips)
        {
            // Both outputs are reset first, so every false return leaves image and strips null.
            image = null;
            strips = null;

            if (jobElement == null)
            {
                return false;
            }

            IFrame frame = jobElement as IFrame;
            if (frame == null)
            {
                return false;
            }

            // All children are scanned: if a frame holds several images the last one is kept, and
            // strips collects every strip in child order.
            foreach (IJobElement element in frame.ReadOnlyChildsList)
            {
                Type etype = element.GetType();

                if (typeof(IImage).IsAssignableFrom(etype))
                {
                    image = element as IImage;
                }
                else if (typeof(IStrip).IsAssignableFrom(etype))
                {
                    if (strips == null)
                    {
                        // The list is created lazily, so strips stays null (not empty) when the
                        // frame has no strip children.
                        strips = new List<IStrip>(1);
                    }

                    strips.Add(element as IStrip);
                }
            }

            // Success depends on the image alone; a frame with strips but no image returns false
            // while strips is still filled.
            return image != null;
        }

        /// <summary>
        /// Returns the first image child, unlike GetImageAndStripsFromImageFrame, which keeps the
        /// last; null when the element is not an image frame.
        /// </summary>
        public static QUARORIO.Caching.Interfaces.IImage GetImageFromFrame(this IJobElement frame)
        {
            if (!IsImageFrame(frame))
            {
                return null;
            }

            foreach (IJobElement element in (frame as IFrame).ReadOnlyChildsList)
            {
                if (element is IImage)
                {
                    return element as IImage;
                }
            }

            return null;
        }

        public static bool RotateFrameForArea(IFrame frame, Rectangle printArea, ref bool isRotated)
        {
            // Strictly greater is required for Horizontal, so a square print area counts as
            // Vertical.
            Orientation areaOrientation = printArea.Width > printArea.Height ? Orientation.Horizontal : Orientation.Vertical;
            bool controlRotated = false;

            if (!RotateFrameToOrientation(frame, areaOrientation, out controlRotated))
            {
                return false;
            }

            if (controlRotated)
            {
                // The flag is flipped rather than set, so it records the parity of turns across
                // calls; callers must pass in the frame's current state.
                isRotated = !isRotated;
            }

            return true;
        }

        public static bool RotateFrame(IFrame frame)
        {
            // Unlike the orientation-driven overloads, this one turns the layout regardless of its
            // current orientation.
            QUARORIO.Caching.Interfaces.IImage image = GetImageFromFrame(frame);
            if (image == null)
            {
                return false;
            }

            ILayout layout = image.Layout;
            if (layout == null)
            {
                return false;
            }

            // The turn direction depends on the current rotation: rot0 and rot270 turn left, rot90
            // and rot180 turn right. Any other value leaves the layout unchanged and still returns
            // true.
            switch (layout.Rotate)
            {
                case RotationOption.rot0:
                    layout.RotateLeft();
                    break;
                case RotationOption.rot270:
                    layout.RotateLeft();
                    break;
                case RotationOption.rot90:
                    layout.RotateRight();
                    break;
                case RotationOption.rot180:
                    layout.RotateRight();
                    break;
                default:
                    break;
            }

            return true;
        }

        public static bool RotateFrame(IFrame frame, bool rotateHorizontal, ref bool isRotated)
        {
            bool controlRotated = false;
            // Same flow as RotateFrameForArea, except the target orientation comes from the flag
            // instead of a print area's shape.
            Orientation targetOrientation = rotateHorizontal ? Orientation.Horizontal : Orientation.Vertical;

            if (!RotateFrameToOrientation(frame, targetOrientation, out controlRotated))
            {
                return false;
            }

            if (controlRotated)
            {
                isRotated = !isRotated;
            }

            return true;
        }

        private static bool RotateFrameToOrientation(IJobElement frame, Orientation targetOrientation, out bool isRotated)
        {
            // Reset first, so a false return (no image or no layout) never reports a rotation.
            isRotated = false;
            QUARORIO.Caching.Interfaces.IImage image = GetImageFromFrame(frame);
            if (image == null)
            {
                return false;
            }

            ILayout layout = image.Layout;
            if (layout == null)
            {
                return false;
            }

            // Orientation uses the margin-reduced size from GetOrientationFromLayout, not the raw
            // layout size.
            Orientation imgOrientation = GetOrientationFromLayout(layout);

            // Just rotate image when target orientation is different from image orientation
            if (targetOrientation != imgOrientation)
            {
                switch (layout.Rotate)
                {
                    case RotationOption.rot0:
                        layout.RotateLeft();
                        break;
                    case RotationOption.rot270:
                        layout.RotateLeft();
                        break;
                    case RotationOption.rot90:
                        layout.RotateRight();
                        break;
                    case RotationOption.rot180:
                        layout.RotateRight();
                        break;
                    default:
                        break;
                }

                // Set whenever the orientations differ, which makes the public wrappers toggle
                // their caller's flag.
                isRotated = true;
            }

            return true;
        }

        public static Orientation GetOrientationFromLayout(ILayout layout)
        {
            // Example: Width 210, Left 10, Right 10 gives 190; Height 297, Top 5, Bottom 5 gives
            // 287, so the result is Vertical. Equal values also give Vertical. A null layout
            // throws here.
            double width = layout.Width - layout.Left - layout.Right;
            double height = layout.Height - layout.Top - layout.Bottom;
            return width > height ? Orientation.Horizontal : Orientation.Vertical;
        }

        public static Orientation GetOrientationFromImage(IJobElement elem)
        {
            QUARORIO.Caching.Interfaces.IImage image = GetImageFromFrame(elem);
            if (image == null || image.Layout == null)
            {
                // Vertical is the fallback when the element has no image or the image has no
                // layout.
                return Orientation.Vertical;
            }

            return GetOrientationFromLayout(image.Layout);
        }

        public static bool IsMultiPage(string typesXml, IInteropHFTools hfTools, IFrame frame, out int pageCount)
        {
            // pageCount stays 1 on every early return, so callers can read it even when the result
            // is false.
            pageCount = 1;
            QUARORIO.Caching.Interfaces.IImage image = FrameTool.TryToGetImage(frame);
            if (image == null)
            {
                return false;
            }

            // Only formats ImageTool accepts as multi-page reach the interop call, which keeps
            // single-page files from being opened for counting.
            if (!ImageTool.IsMultiPageImageFormat(image))
            {
                return false;
            }

            // Only the page count is used; the page names, colour flag, page sign and error text
            // are discarded.
            hfTools.GetPageCount (image.FilePathName,image.Password,true,Guid.Empty, typesXml, out pageCount, out string[] pageNamesARR, out bool colors, out bool pagesign  , out string error);
            return pageCount > 1;
        }

        public static Rectangle GetImageFrameUnion(IList<IJobElement> jobElements)
        {
            // Accumulation starts from an empty rectangle at the origin, and Rectangle.Union takes
            // the minimum and maximum of both, so one frame at (100,100,50,50) yields
            // (0,0,150,150). With no image frames, the result stays empty.
            Rectangle framesUnion = new Rectangle();
            foreach (IJobElement elem in jobElements)
            {
                if (IsImageFrame(elem))
                {
                    Rectangle frameRect = RectUtil.GetRectFromLayout(elem as IFrame);
                    framesUnion = Rectangle.Union(framesUnion, frameRect);
                }
            }

            return framesUnion;
        }

        public static List<IJobElement> GetImageFrames(IJob job)
        {
            List<IJobElement> imageFrames = new List<IJobElement>();

            // Only direct children of the job are examined, in list order; nested elements are not
            // searched.
            foreach (IJobElement element in job.ReadOnlyChildsList)
            {
                if (IsImageFrame(element))
                {
                    imageFrames.Add(element);
                }
            }

            return imageFrames;
        }

        public static int GetImageFrameCount(IJob job)
        {
            int count = 0;

            // Counts with the same test as GetImageFrames without building a list.
            foreach (IJobElement element in job.ReadOnlyChildsList)
            {
                if (IsImageFrame(element))
                {
                    count++;
                }
            }

            return count;
        }

        public static bool HasImageFrames(IJob job)
        {
            foreach (IJobElement element in job.ReadOnlyChildsList)
            {
                // Stops at the first image frame found, so an empty job returns false.
                if (IsImageFrame(element))
                {
                    return true;
                }
            }

            return false;
        }

        public static IQuarorioResult ReadRotatedFrameSize(string sizeXml, LengthUnit defaultUnit, out double width, out double height)
        {
            width = 0;
            height = 0;

            // A null or empty string is reported as an error result wrapping a
            // NullReferenceException; nothing is thrown.
            if (string.IsNullOrEmpty(sizeXml))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Empty Frame Size XML"));
            }

            XmlDocument xDoc = new XmlDocument();
            // Clearing the resolver stops LoadXml from fetching external resources referenced by
            // the XML. Malformed XML still throws from LoadXml, because it is not caught here.
            xDoc.XmlResolver = null;
            xDoc.LoadXml(sizeXml);
            XmlElement root = xDoc.DocumentElement;

            // -1 is the fallback for a missing or unreadable node, so any absent value fails the
            // check below; on that path the out values keep -1.
            width = XmlTool.ReadXmlNodeDouble(root, "RotatedImageSize/width", -1);
            height = XmlTool.ReadXmlNodeDouble(root, "RotatedImageSize/height", -1);

            if (width < 0 || height < 0)
            {
                return QuarorioResultFactory.GetError(QUARORIO.CPTypes.QuarorioResult.QuarorioResultType.InvalidSize);
            }

            string unit = XmlTool.ReadXmlNode(root, "RotatedImageSize/unit");
            // The unit name is parsed case-insensitively. A missing or unknown name makes
            // Enum.Parse throw, because this is not turned into a result.
            LengthUnit lengthUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit), unit, true);
            if (defaultUnit != lengthUnit)
            {
                width = UnitConverter.Convert(width, lengthUnit, defaultUnit);
                height = UnitConverter.Convert(height, lengthUnit, defaultUnit);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public static IQuarorioResult GetSizeFromSizeXML(IJobElement element, ref double width, ref double height, ref double rwidth, ref double rheight)
        {
            if (element == null || !(element is IFrame))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("JobElement is not a IFrame"));
            }

            // Delegates to the overload without a unit, so the values stay in whatever unit the
            // XML uses.
            return GetSizeFromSizeXML((element as IFrame).SizeXml, ref width, ref height, ref rwidth, ref rheight);
        }

        public static IQuarorioResult GetSizeFromSizeXML(string sizeXml, LengthUnit defaultUnit, ref double width, ref double height, ref double rwidth, ref double rheight)
        {
            if (string.IsNullOrEmpty(sizeXml))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Empty Frame Size XML"));
            }

            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.LoadXml(sizeXml);
            XmlElement root = xDoc.DocumentElement;

            // Both the rotated and unrotated sizes are read. The ref values are overwritten before
            // validation, so a failed call can leave -1 in them.
            rwidth = XmlTool.ReadXmlNodeDouble(root, "RotatedImageSize/width", -1);
            rheight = XmlTool.ReadXmlNodeDouble(root, "RotatedImageSize/height", -1);
            width = XmlTool.ReadXmlNodeDouble(root, "ImageSize/width", -1);
            height = XmlTool.ReadXmlNodeDouble(root, "ImageSize/height", -1);

            if (width < 0 || height < 0 ||
                rwidth < 0 || rheight < 0)
            {
                return QuarorioResultFactory.GetError(QUARORIO.CPTypes.QuarorioResult.QuarorioResultType.InvalidSize);
            }

            // Only RotatedImageSize carries the unit, and it is applied to both size pairs.
            string unit = XmlTool.ReadXmlNode(root, "RotatedImageSize/unit");
            LengthUnit lengthUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit), unit, true);
            if (defaultUnit != lengthUnit)
            {
                rwidth = UnitConverter.Convert(rwidth, lengthUnit, defaultUnit);
                rheight = UnitConverter.Convert(rheight, lengthUnit, defaultUnit);
                width = UnitConverter.Convert(width, lengthUnit, defaultUnit);
                height = UnitConverter.Convert(height, lengthUnit, defaultUnit);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Same reading and validation as the unit-aware overload, but without conversion; any unit
        /// node is ignored.
        /// </summary>
        public static IQuarorioResult GetSizeFromSizeXML(string sizeXml, ref double width, ref double height, ref double rwidth, ref double rheight)
        {
            if (string.IsNullOrEmpty(sizeXml))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Empty Frame Size XML"));
            }

            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.LoadXml(sizeXml);
            XmlElement root = xDoc.DocumentElement;

            rwidth = XmlTool.ReadXmlNodeDouble(root, "RotatedImageSize/width", -1);
            rheight = XmlTool.ReadXmlNodeDouble(root, "RotatedImageSize/height", -1);
            width = XmlTool.ReadXmlNodeDouble(root, "ImageSize/width", -1);
            height = XmlTool.ReadXmlNodeDouble(root, "ImageSize/height", -1);

            if (width < 0 || height < 0 ||
                rwidth < 0 || rheight < 0)
            {
                return QuarorioResultFactory.GetError(QUARORIO.CPTypes.QuarorioResult.QuarorioResultType.InvalidSize);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public static bool JobContainsFrame(IJob job, IFrame frame)
        {
            // Matches by ID rather than by reference and only among the job's direct children. A
            // null frame throws here once the job has children.
            foreach (IJobElement elem in job.ReadOnlyChildsList)
            {
                if (elem.ID == frame.ID)
                    return true;
            }

            return false;
        }

        public static bool HasProcessDefinition(QUARORIO.Caching.Interfaces.IImage image)
        {
            ProcessDefinition p = null;
            // The definition itself is discarded; only whether one exists is returned.
            return TryGetProcessDefiniton(image, out p);
        }

        public static bool TryGetProcessDefiniton(QUARORIO.Caching.Interfaces.IImage image, out ProcessDefinition p)
        {
            // Each null step (image or its source description) yields null, so this never throws
            // and returns false in those cases.
            p = image == null ? null : image.SourceImageDescription == null ? null : image.SourceImageDescription.ProcessDefinition;
            return p != null;
        }
    }
}
