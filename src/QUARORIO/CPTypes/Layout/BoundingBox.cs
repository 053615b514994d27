using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using QUARORIO.Caching.Interfaces;
using QUARORIO.BasicTypes.Types;
using static QUARORIO.CP.Tools.ImageCOMInfo;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Tools.XML;
using System.Runtime.InteropServices;
// XML tag names.
#region PDFoutBBoxModel
/*
<ImageInfo>
    <page number="1">
        <info>
            <PDFoutParams>
                <BBoxes>
                    <MediaBox>
				        <x0/>
				        <y0/>
				        <x1/>
				        <y1/>
				        <width pts="true"/>
				        <height pts="true"/>
                    </MediaBox>
                    <CropBox>
				        <x0/>
				        <y0/>
				        <x1/>
				        <y1/>
				        <width pts="true"/>
				        <height pts="true"/>
                    </CropBox>
                    <ArtBox>
				        <x0/>
				        <y0/>
				        <x1/>
				        <y1/>
				        <width pts="true"/>
				        <height pts="true"/>
                    </ArtBox>
                    <BleedBox>
				        <x0/>
				        <y0/>
				        <x1/>
				        <y1/>
				        <width pts="true"/>
				        <height pts="true"/>
                    </BleedBox>
                    <TrimBox>
				        <x0/>
				        <y0/>
				        <x1/>
				        <y1/>
				        <width pts="true"/>
				        <height pts="true"/>
                    </TrimBox>
                </BBoxes>
            </PDFoutParams>
        </info>
        <rotate/>
    </page>
</ImageInfo>
*/
#endregion PDFoutBBoxModel

namespace QUARORIO.CPTypes.Layout
{
    /// <summary>
    /// Sets an image's Top, Right, Bottom and Left margins from the page boxes its source file
    /// reports through hfTools, in the XML shape above. Margins are in the job unit and scaled by
    /// the layout scale.
    /// </summary>
    [Guid("154B470C-DA04-48ea-ACF7-3D21CF282442")]
    public class BoundingBox
    {
        #region Public Static Methods
        /// <summary>
        /// Set bounding box for element. Select bounding box according to the settings.
        /// </summary>
        /// <param name="image">Image.</param>
        /// <param name="unitList">List of length units.</param>
        /// <param name="hfTools">Colorflow interop document.</param>
        public static void SetBoundingBoxForElement(IImage image, Dictionary<LengthUnit, Guid> unitList, IInteropHFTools hfTools)
        {
            // Layout.MediaBox holds the selected box type. None, a failed read or a missing page
            // MediaBox all set the four margins to zero.
            BoundingBoxType boundingType = image.Layout.MediaBox;

            // None
            if (boundingType != BoundingBoxType.None)
            {
                string path = image.FilePathName;

                //don't read the original pdf in case of proofs only if we have the original file avaliable
                if (image.SourceImageDescription.FileTypeEnum == FileType.iftProof && image.SourceImageDescription.FileInfoList.Count > 0)
                {
                    if (image.SourceImageDescription.FileInfoList[0].OrigFileType == FileType.iftPDF.ToString())
                    {
                        path = image.SourceImageDescription.FileInfoList[0].OrigFilePathName;
                    }
                }               

                // ExtractParams swallows errors and returns an empty document. Its lookups then
                // fail, and that leads to ResetValues.
                XmlDocument xmlDoc = ExtractParams(hfTools, path);

                if (xmlDoc != null)
                {
                    double[] initialPosition;

                    if (CalculateInitialPosition(xmlDoc, image, unitList, out initialPosition))
                    {
                        // The fallback runs Art, Bleed or Trim to CropBox, then to MediaBox, then
                        // to zero margins. Any other box type leaves the margins as they were.
                        switch (boundingType)
                        {
                            // MediaBox.
                            case BoundingBoxType.MediaBox:
                                TrySetMediaBoxValues(xmlDoc, image, unitList, initialPosition);
                                break;

                            // CropBox.
                            case BoundingBoxType.CropBox:
                                TrySetCropBoxValues(xmlDoc, image, unitList, initialPosition);
                                break;

                            // Other bounding boxes.
                            case BoundingBoxType.ArtBox:
                            case BoundingBoxType.BleedBox:
                            case BoundingBoxType.TrimBox:
                                TrySetBoundingBoxValues(xmlDoc, image, boundingType, unitList, initialPosition);
                                break;
                        }
                    }
                    else
                    {
                        ResetValues(image);
                    }
                }
                else
                {
                    ResetValues(image);
                }
            }
            else
            {
                ResetValues(image);
            }
        }

        /// <summary>
        /// Try to set bounding box values. 
        /// </summary>
        /// <param name="xmlDoc">Xml document.</param>
        /// <param name="image">Image.</param>
        /// <param name="boundingBoxType">Type of bounding box.</param>
        /// <param name="unitList">List of length units.</param>
        /// <param name="initialPosition">Initial position of MediaBox.</param>
        private static void TrySetBoundingBoxValues(XmlDocument xmlDoc, IImage image, BoundingBoxType boundingBoxType, Dictionary<LengthUnit, Guid> unitList, double[] initialPosition)
        {
            if (!SetBoundingBoxValues(xmlDoc, image, boundingBoxType, unitList, initialPosition))
            {
                // If the values for the other boxes (ArtBox, BleedBox and TrimBox)
                // can't be set, set them for CropBox.
                TrySetCropBoxValues(xmlDoc, image, unitList, initialPosition);
            }
        }

        /// <summary>
        /// Try to set the bounding box values for CropBox.
        /// </summary>
        /// <param name="xmlDoc">Xml document.</param>
        /// <param name="image">Image.</param>
        /// <param name="unitList">List of length units.</param>
        /// <param name="initialPosition">Initial position of MediaBox.</param>
        private static void TrySetCropBoxValues(XmlDocument xmlDoc, IImage image, Dictionary<LengthUnit, Guid> unitList, double[] initialPosition)
        {
            if (!SetBoundingBoxValues(xmlDoc, image, BoundingBoxType.CropBox, unitList, initialPosition))
            {
                // If the values for CropBox can't be set,
                // set them for MediaBox.
                TrySetMediaBoxValues(xmlDoc, image, unitList, initialPosition);
            }
        }

        /// <summary>
        /// Try to set the bounding box values for MediaBox.
        /// </summary>
        /// <param name="xmlDoc">Xml document.</param>
        /// <param name="image">Image.</param>
        /// <param name="unitList">List of length units.</param>
        /// <param name="initialPosition">Initial position of MediaBox.</param>
        private static void TrySetMediaBoxValues(XmlDocument xmlDoc, IImage image, Dictionary<LengthUnit, Guid> unitList, double[] initialPosition)
        {
            if(!SetBoundingBoxValues(xmlDoc, image, BoundingBoxType.MediaBox, unitList, initialPosition))
            {
                //if a valid bounding box can't be set => reset all values for the current image
                ResetValues(image);
            }
        }

        /// <summary>
        /// Reset values for layout.
        /// </summary>
        /// <param name="image">Image</param>
        private static void ResetValues(IImage image)
        {
            image.Layout.Top = 0;
            image.Layout.Bottom = 0;
            image.Layout.Left = 0;
            image.Layout.Right = 0;
        }

        /// <summary>
        /// Set values for bounding boxes.
        /// </summary>
        /// <param name="xmlDoc">Xml document.</param>
        /// <param name="image">Image.</param>
        /// <param name="boundingBoxType">Type of bounding box.</param>
        /// <param name="unitList">List of length units.</param>
        /// <param name="initialPosition">Initial position of MediaBox.</param>
        /// <returns>True if the values were set.</returns>
        private static bool SetBoundingBoxValues(XmlDocument xmlDoc, IImage image, BoundingBoxType boundingBoxType, Dictionary<LengthUnit, Guid> unitList, double[] initialPosition)
        {
            // Returns false when the page has no such box or any step throws. The margins stay
            // untouched, and the caller falls back to the next box. Errors are logged in full.
            bool success = false;

            try
            {
                int imagePageNumber = XmlConvert.ToInt32(image.PageNumber);
                // PageNumber is zero-based while XPath positions start at 1, so page 0 is page[1].
                // A non-integer PageNumber throws and gives false.
                imagePageNumber++;

                string xmlPath = "/ImageInfo/page[" + XmlConvert.ToString(imagePageNumber) + "]/info/PDFoutParams/BBoxes/" +
                                 boundingBoxType.ToString();

                string rotateXmlPath = "/ImageInfo/page[" + XmlConvert.ToString(imagePageNumber) + "]/rotate";

                XmlNode bboxNode = xmlDoc.SelectSingleNode(xmlPath);
                XmlNode rotateNode = xmlDoc.SelectSingleNode(rotateXmlPath);

                if (bboxNode != null)
                {
                    LengthUnit jobUnit = image.Layout.GetLayoutUnit(unitList);

                    double orgWidth = image.Layout.OrgWidth;
                    double orgHeight = image.Layout.OrgHeight;

                    // order holds [0] top, [1] right, [2] bottom, [3] left. Each is measured from
                    // the MediaBox origin and scaled in percent. Example in inches at 100 %:
                    // OrgHeight 10, MediaBox y0 0 and box y1 684 pt (9.5 in) give a top of 0.5.
                    // OrgWidth and OrgHeight must be in the job unit.
                    double[] order = new double[4];
                    order[0] =
                        Rounder.Round((orgHeight - Math.Abs(initialPosition[1] -
                        ExtractAndConvertValue("y1", jobUnit, bboxNode))) * image.Layout.ScaleY / 100);

                    order[1] =
                        Rounder.Round((orgWidth - Math.Abs(initialPosition[0] -
                        ExtractAndConvertValue("x1", jobUnit, bboxNode))) * image.Layout.ScaleX / 100);

                    order[2] =
                        Rounder.Round((Math.Abs(initialPosition[1] -
                        ExtractAndConvertValue("y0", jobUnit, bboxNode) )) * image.Layout.ScaleY / 100);

                    order[3] =
                        Rounder.Round((Math.Abs(initialPosition[0] -
                        ExtractAndConvertValue("x0", jobUnit, bboxNode) )) * image.Layout.ScaleX / 100);

                    // Mirroring and layout rotation are applied first. The page's own rotate entry
                    // is applied on top of them.
                    ReoderLayoutCoordinates(image.Layout, order);

                    if (rotateNode != null && !string.IsNullOrEmpty(rotateNode.InnerText))
                    {
                        // Only the exact texts 0, 90, 180 and 270 act. Any other value leaves the
                        // order as it is.
                        switch(rotateNode.InnerText)
                        {
                            case "0": // No rotation.
                                break;
                            case "90": // 90 degrees clockwise.
                                Rotate(order, 1);
                                break;
                            case "180": // 180 degrees.
                                Rotate(order, 2);
                                break;
                            case "270": // 90 degrees counterclockwise.
                                Rotate(order, 3);
                                break;
                        }   
                    }

                    image.Layout.Top = order[0];
                    image.Layout.Right = order[1];
                    image.Layout.Bottom = order[2];
                    image.Layout.Left = order[3];

                    success = true;
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}",
                                               "BoundingBox",
                                               "SetBoundingBoxValues",
                                               "Set Bounding Boxes values error: " + ex.ToString()));
            }

            return success;
        }

        /// <summary>
        /// Reorder layout coordinates.
        /// </summary>
        /// <param name="layout">Layout.</param>
        /// <param name="order">Array of coordinates.</param>
        private static void ReoderLayoutCoordinates(ILayout layout, double[] order)
        {
            // Horizontally swaps top and bottom, and Vertically swaps right and left. The rotation
            // shift is applied after the swap.
            switch(layout.Mirror)
            {
                // Horizontal mirroring.
                case MirroringOption.mirHorizontal:
                    ExchangeValues(ref order[0], ref order[2]);
                    break;

                // Vertical mirroring.
                case MirroringOption.mirVertical:
                    ExchangeValues(ref order[1], ref order[3]);
                    break;

                // Both horizontal and vertical mirroring.
                case MirroringOption.mirBoth:
                    ExchangeValues(ref order[0], ref order[2]);
                    ExchangeValues(ref order[1], ref order[3]);
                    break;

                // No mirroring.
                case MirroringOption.mirNone:
                default:
                    break;
            }

            switch(layout.Rotate)
            {
                // 90 degrees clockwise.
                case RotationOption.rot90:
                    Rotate(order, 1);
                    break;

                // 180 degrees.
                case RotationOption.rot180:
                    Rotate(order, 2);
                    break;

                // 90 degrees counterclockwise.
                case RotationOption.rot270:
                    Rotate(order, 3);
                    break;

                // No rotation.
                case RotationOption.rot0:
                default:
                    break;
            }
        }

        /// <summary>
        /// Rotate array.
        /// </summary>
        /// <param name="order">Array of coordinates.</param>
        /// <param name="amount">Amount by which array is rotated.</param>
        private static void Rotate(double[] order, int amount)
        {
            // Three reversals shift each entry amount places to the right, wrapping around.
            // Example with amount 1: [top, right, bottom, left] becomes [left, top, right,
            // bottom]. order must have exactly four entries, and amount must be 0 to 4.
            Array.Reverse(order, 0, 4 - amount);
            Array.Reverse(order, 4 - amount, amount);
            Array.Reverse(order);
        }

        /// <summary>
        /// Exchange values of two double variables.
        /// </summary>
        /// <param name="first">First double variable.</param>
        /// <param name="second">Second double variable.</param>
        private static void ExchangeValues(ref double first, ref double second)
        {
            double swap = first;
            first = second;
            second = swap;
        }

        /// <summary>
        /// Extract xml document with Bounding Boxes parameters.
        /// </summary>
        /// <param name="hfTools">Colorflow interop document.</param>
        /// <param name="fileName">File name.</param>
        /// <returns>Xml document.</returns>
        private static XmlDocument ExtractParams(IInteropHFTools hfTools, string fileName)
        {
            // Starts as an empty document, which the caller receives when the interop call or the
            // parsing throws.
            XmlDocument xmlDoc = new XmlDocument();

            try
            {
                string input = string.Empty;
                string output = string.Empty;

                InputParams inputParams = new InputParams();
                inputParams.FilePathName = fileName;

                input = inputParams.SaveToXML();
                hfTools.ImageGetParams(input, out output);

                xmlDoc = XmlUtil.GetXmlDocumentFromStringIgnoreNS(output);
            }
            catch{}

            return xmlDoc;
        }

        /// <summary>
        /// Extract value from xml document and convert it to specific unit.
        /// </summary>
        /// <param name="valueName">Coordinate name, e.g. x0, y0.</param>
        /// <param name="jobUnit">Job unit.</param>
        /// <param name="node">Xml node from which will be extracted value.</param>
        /// <returns>Converted value.</returns>
        private static double ExtractAndConvertValue(string valueName, LengthUnit jobUnit, XmlNode node)
        {
            double value = 0;

            try
            {
                // Box values are in points, 72 per inch, so 144 becomes 2 inches before conversion
                // to the job unit. A missing or unparsable element gives 0 with no error, and it
                // reads as a real coordinate.
                value = XmlConvert.ToDouble(node.SelectSingleNode(valueName).InnerText) / 72;
                value = UnitConverter.Convert(value, LengthUnit.inch, jobUnit);
            }
            catch{}

            return value;
        }

        /// <summary>
        /// Calculate initial position of the image (offset that must be substracted
        /// because it's not zero based).
        /// </summary>
        /// <param name="xmlDoc">Xml document.</param>
        /// <param name="image">Image.</param>
        /// <param name="unitList">List of length units.</param>
        /// <param name="initialPosition">The initial position.</param>
        /// <returns>True or false.</returns>
        private static bool CalculateInitialPosition(XmlDocument xmlDoc, IImage image, Dictionary<LengthUnit, Guid> unitList, out double[] initialPosition)
        {
            bool success = false;
            // The MediaBox lower-left corner is the origin every other box is measured from.
            // Without a MediaBox for the page this returns false, and the caller zeroes the
            // margins.
            initialPosition = new double[2];

            try
            {
                int imagePageNumber = XmlConvert.ToInt32(image.PageNumber);
                imagePageNumber++;

                string xmlPath = "/ImageInfo/page[" + XmlConvert.ToString(imagePageNumber) + "]/info/PDFoutParams/BBoxes/" +
                     (BoundingBoxType.MediaBox).ToString();

                XmlNode bboxNode = xmlDoc.SelectSingleNode(xmlPath);
                if (bboxNode != null)
                {
                    LengthUnit jobUnit = image.Layout.GetLayoutUnit(unitList);
                    initialPosition[0] = Rounder.Round(ExtractAndConvertValue("x0", jobUnit, bboxNode));
                    initialPosition[1] = Rounder.Round(ExtractAndConvertValue("y0", jobUnit, bboxNode));

                    success = true;
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}",
                                               "BoundingBox",
                                               "CalculateInitialPosition",
                                               "Calculate Initial Positions for image bounding boxes error: " + ex.Message));
            }

            return success;
        }
        #endregion Private Static Methods
    }
}
