/*
 * Adjusts the orientation data of images whose source file type gets RIPped, which
 * GetRipFileFormatFilter sets as PDF and PS always, plus Photoshop DCS and EPS unless the image's
 * DontRipPhotoshopEps is set. ModifyImageGeometricTransformationParamsForPrintChain rewrites the
 * layout of each such rotated image in a frame. SyncFrameImageRipLayoutWithCPLayout copies an
 * image's mirror, rotation, original size and CTM into its RipPageLayout.
 * GetCPImageGeometricTransformationParamsForRipChain reads the RipPageLayout rotation back out of
 * frame XML. Those first two methods leave images of other file types untouched.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using static QUARORIO.CP.Tools.ImageCOMInfo;
using QUARORIO.Caching.Interfaces;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.Rip;
using QUARORIO.Tools.XML;

namespace QUARORIO.CPTypes.Layout
{
    public class FrameGeometryTransformationSplitter
    {
        #region Public Static Methods
        /// <summary>
        /// Modify the orientation parameters for image frame element according to the transformation 
        /// parameters specified by RIP, in order for the IClearRIP to correctly receive the resulted data
        /// </summary>
        /// <param name="frame">frame</param>
        /// <returns>frame result</returns>
        public static IQuarorioResult ModifyImageGeometricTransformationParamsForPrintChain(ref IFrame frame)
        {
            // Only direct children that are IImage are handled; any other element type is skipped
            // without change.
            foreach (IJobElement frameElement in frame.ReadOnlyChildsList)
            {
                if (frameElement is IImage)
                {
                    IImage image = frameElement as IImage;
                    //print chain (IClearRIP) receives the rip output (in RIPped format - jpeg or psd) 
                    //so we must take different actions according to the different types of images rotation
                    if (GetRipFileFormatFilter(image).Contains(image.SourceImageDescription.FileTypeEnum))
                    {
                        ILayout layout = image.Layout;
                        switch (image.Layout.Rotate)
                        {
                            // An unrotated image needs no change, so continue moves straight on to
                            // the next child.
                            case RotationOption.rot0:
                                continue;
                            // Two left quarter turns give the half turn, and the clip is turned by
                            // 180 degrees to match.
                            case RotationOption.rot180:
                                layout.RotateLeft();
                                layout.RotateLeft();
                                layout.RotateClip(180);
                                image.Layout = layout;
                                break;
                            //The folowing 2 cases modify the image orientation in order to rotate it 
                            //accordingly to the expected effect (to do the same task that CP is doing
                            // for printing imposed images that have 90 or 270 degess angle rotation)
                            case RotationOption.rot270:
                                //needs a counter clockwise 90 degrees rotation 
                                layout.RotateRight();
                                // A quarter turn exchanges the horizontal and vertical axes, which
                                // is why the original size and the scale are swapped along with
                                // the rotation.
                                layout.SwapOrgWidthAndHeight();
                                layout.SwapScale();
                                // The clip angle depends on mirroring: unmirrored uses 270, and
                                // any mirroring uses 90. For example, rot270 with mirHorizontal
                                // gives RotateClip(90).
                                layout.RotateClip(image.Layout.Mirror == MirroringOption.mirNone ? 270 : 90);
                                image.Layout = layout;
                                break;
                            case RotationOption.rot90:
                                //needs a 90 degrees clockwise rotation 
                                layout.RotateLeft();
                                layout.SwapOrgWidthAndHeight();
                                layout.SwapScale();
                                // This is the reverse of the rot270 case: an unmirrored image gets
                                // a 90 degree clip, and a mirrored one gets 270.
                                layout.RotateClip(image.Layout.Mirror == MirroringOption.mirNone ? 90 : 270);
                                image.Layout = layout;
                                break;
                        }
                    }
                }
            }

            // No path here reports failure, so callers always receive success.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Sets cpRotateParam from the frame XML's RipPageLayout, or rot0 when that element is
        /// absent. Parse and deserialization errors are not caught here, so they reach the caller.
        /// </summary>
        public static IQuarorioResult GetCPImageGeometricTransformationParamsForRipChain(string frameXml,
                                        ref RotationOption cpRotateParam)
        {
            XmlDocument xmlDocument = XmlUtil.GetXmlDocumentFromString(frameXml);
            // The path is absolute from the document, so the root must be FrameTreeRoot, or the
            // node is null and the rotation defaults to rot0.
            XmlNode ripPlInfoNode = xmlDocument.SelectSingleNode("FrameTreeRoot/ImageDef/RipProperties/RipPageLayout");
            if (ripPlInfoNode == null)
            {
                cpRotateParam = RotationOption.rot0;
            }
            else
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(RipPageLayout));
                // The selected node's own markup is parsed as a standalone document, so the
                // serializer sees the RipPageLayout element as its root.
                using (XmlReader reader = new XmlTextReader(ripPlInfoNode.OuterXml, XmlNodeType.Document, null))
                {
                    RipPageLayout ripLayout = (RipPageLayout)(xmlSerializer.Deserialize(reader));
                    cpRotateParam = ripLayout.Rotate;
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Returns at once for file types that are not RIPped. Otherwise the mirror is copied
        /// first, and then the rotation is mapped. Under a single-axis mirror, 90 and 270 swap and
        /// 180 becomes 0, so rot90 with mirHorizontal is stored as rot270. Without mirroring, or
        /// with both mirrors, the rotation is copied as is.
        /// </summary>
        public static void SyncFrameImageRipLayoutWithCPLayout(IImage image)
        {
            if (!GetRipFileFormatFilter(image).Contains(image.SourceImageDescription.FileTypeEnum))
                return;
            image.RipProperties.RipPageLayout.Mirror = image.Layout.Mirror;
            switch (image.Layout.Mirror)
            {
                case MirroringOption.mirNone:
                    image.RipProperties.RipPageLayout.Rotate = image.Layout.Rotate;
                    break;
                case MirroringOption.mirHorizontal:
                    image.RipProperties.RipPageLayout.Rotate = image.Layout.Rotate;

                    if (image.RipProperties.RipPageLayout.Rotate != RotationOption.rot0)
                    {
                        switch (image.RipProperties.RipPageLayout.Rotate)
                        {
                            case RotationOption.rot90:
                                image.RipProperties.RipPageLayout.Rotate = RotationOption.rot270;
                                break;
                            case RotationOption.rot270:
                                image.RipProperties.RipPageLayout.Rotate = RotationOption.rot90;
                                break;
                            case RotationOption.rot180:
                                image.RipProperties.RipPageLayout.Rotate = RotationOption.rot0;
                                break;
                        }
                    }
                    break;
                case MirroringOption.mirVertical:
                    image.RipProperties.RipPageLayout.Rotate = image.Layout.Rotate;

                    if (image.RipProperties.RipPageLayout.Rotate != RotationOption.rot0)
                    {
                        switch (image.RipProperties.RipPageLayout.Rotate)
                        {
                            case RotationOption.rot90:
                                image.RipProperties.RipPageLayout.Rotate = RotationOption.rot270;
                                break;
                            case RotationOption.rot270:
                                image.RipProperties.RipPageLayout.Rotate = RotationOption.rot90;
                                break;
                            case RotationOption.rot180:
                                image.RipProperties.RipPageLayout.Rotate = RotationOption.rot0;
                                break;
                        }
                    }
                    break;
                case MirroringOption.mirBoth:
                    image.RipProperties.RipPageLayout.Rotate = image.Layout.Rotate;
                    break;
            }

            // Original size and CTM are copied for every RIPped image, whatever branch the
            // mirroring took.
            image.RipProperties.RipPageLayout.OrgHeight = image.Layout.OrgHeight;
            image.RipProperties.RipPageLayout.OrgWidth = image.Layout.OrgWidth;
            image.RipProperties.RipPageLayout.CTM.SetFromCPBasedCTM(image.Layout.GetCTM());
        }
        #endregion Public Static Methods

        #region Private Static Methods
        /// <summary>
        /// Builds a new list on each call, so a change to DontRipPhotoshopEps takes effect on the
        /// next check.
        /// </summary>
        private static List<FileType> GetRipFileFormatFilter(IImage image)
        {
            List<FileType> ripFileFormatFilter = new List<FileType>();
            ripFileFormatFilter.Add(FileType.iftPDF);
            ripFileFormatFilter.Add(FileType.iftPS);

            if (!image.RipProperties.DontRipPhotoshopEps)
            {
                ripFileFormatFilter.Add(FileType.iftPhotoshopDCS);
                ripFileFormatFilter.Add(FileType.iftPhotoshopEPS);
            }
            return ripFileFormatFilter;
        }
        #endregion Private Static Methods
    }
}
