/*
 * Shrinks an image job element so that its frame stays inside the printable area of the job's
 * paper, first at the right edge and then, for sheet paper only, at the bottom. CropImageToSize
 * walks from the element to its parent frame and on to the frame's parent job, reads the paper
 * settings and the area left after any job label, and returns early when the frame lies outside
 * that area or wholly inside it. For each edge it first lowers the frame's X1 or Y1 in 1 mm steps.
 * If the frame still overflows, it computes the overflow, adds the size of the labels and strips
 * on that edge, and grows the element's Right or Bottom by that total plus 1 mm. The static unit
 * field is set at the start of every crop and read by the step helpers, so concurrent crops share
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.Localized.Resources.Properties;
  
using QUARORIO.BasicTypes.States;
using QUARORIO.Tools;

using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.PaperSettings;

using QUARORIO.CPTypes.FrameInfoHelper;

  
namespace QUARORIO.CP.ImageCrop
{
    public class ImageToSizeCropper
    {
        #region Fields

        /// <summary>
        /// System default length unit, stored by each CropImageToSize call so that the step helpers
        /// can express 1 mm in it. Because the field is static, every caller shares it.
        /// </summary>
        private static LengthUnit unit;

        #endregion

        #region Public methods

        /// <summary>
        /// Returns without changes if the element has no parent frame, the frame has no parent job,
        /// or no paper settings exist for the job's PaperSizeID. Changes are made in place:
        /// jobElement.Layout.Right and Bottom grow, and the frame's X1 and Y1 may be lowered.
        /// </summary>
        public static void CropImageToSize(IJobElement jobElement, ICPSystem cpSystem)
        {
            IJob parent = null;
            IFrame parentIFrame = null;
            // Must be set before any step helper runs, because they read it to compute the 1 mm
            // step.
            unit = cpSystem.SystemDefaults.DefaultUnit;


            parentIFrame = ProxyUtil.ExtractParent(jobElement) as IFrame;

            if (parentIFrame != null)
                parent = ProxyUtil.ExtractParent(parentIFrame) as IJob;

            if (parent != null)
            {
                Guid id = parent.PaperSizeID;

                PaperSizeSettings paperSettings = cpSystem.SystemPools.PaperPool.GetDbPaperSizeById(id);
                if (paperSettings != null)
                {
                    bool isRollPaper = paperSettings.Roll;

                    double frameOffsetX = parentIFrame.Layout.OffsetX;
                    double frameOffsetY = parentIFrame.Layout.OffsetY;

                    double frameWidth = parentIFrame.Layout.OrgWidth;
                    double frameHeight = parentIFrame.Layout.OrgHeight;

                    // These values are overwritten by CheckJobLabelExistance below, which takes
                    // any job label out of the available area.
                    double availableJobHeight = parent.Layout.OrgHeight;
                    double availableJobWidth = parent.Layout.OrgWidth;

                    // The overflow is measured from the element's cropped image size, not from the
                    // frame size read above; the casts assume the layout is a Layout.
                    double imageWidth = (jobElement.Layout as Layout).CroppedWidth;
                    double imageHeight = (jobElement.Layout as Layout).CroppedHeight;

                    double originalX1 = parentIFrame.X1;
                    double newX1 = originalX1;

                    double originalX0 = parentIFrame.X0;

                    double originalY0 = parentIFrame.Y0;

                    //collect the list of elements with constant and variable position
                    List<IJobElement> elementsWithConstPosition, elementsWithVariablePosition;
                    CollectConstantAndVariableElements(parentIFrame, out elementsWithConstPosition, out elementsWithVariablePosition);

                    //check job label existance and recalculate area for crop (making crop on Job without JobLabel
                    CheckJobLabelExistance(parent, out availableJobWidth, out availableJobHeight);
                    bool rightCropIsDone = true;

                    //return if service should not do any croping - frame is placed outside of the printable area
                    if (IsFramePlacedOutOfPrintableArea(availableJobWidth, availableJobHeight, isRollPaper, frameOffsetX, frameOffsetY))
                        return;

                    //if the whole frame fits on printable area (since frame could be smaller than image), then return - nothing to crop in this situation
                    if (WholeFrameFitsOnPrintableArea(availableJobWidth, availableJobHeight, isRollPaper, frameWidth, frameHeight, frameOffsetX, frameOffsetY))
                        return;

                    // A positive X1 is lowered first, and every amount removed from it is also
                    // removed from frameWidth, so the crop check below sees the narrower frame.
                    // Example with m as 1 mm, X1 = 3m and an overflow of 1.5m: X1 drops to m,
                    // frameWidth shrinks by 2m, the frame fits and the image is not cropped.
                    if (originalX1 > 0)
                    {
                        newX1 = DecreaseRightExtendedPaperTintArea(originalX1, availableJobWidth, frameOffsetX, frameWidth);
                        frameWidth -= originalX1 - newX1;
                    }

                    //check if crop is really needed
                    if (IsRightCropNeeded(availableJobWidth, frameWidth, frameOffsetX))
                    {
                        //calculate difference(middle crop area)
                        double diff = frameOffsetX + imageWidth + originalX0 - availableJobWidth;

                        //check whether right crop is possible
                        rightCropIsDone = IsRightCropPossibleForConstantPositionElements(elementsWithConstPosition, frameOffsetX, availableJobWidth);

                        // Returning here skips both the X1 write-back and the whole bottom pass,
                        // so a blocking bottom strip leaves the element and the frame unchanged.
                        if (!rightCropIsDone)
                            return;

                        // diff starts as the overflow of the image plus X0 past the available
                        // width, e.g. offsetX 10 + imageWidth 200 + X0 5 − width 180 = 35. The
                        // helpers then add the sizes of the elements on the right, and Right grows
                        // by the total plus 1 mm.
                        DoRightCroppingForConstantElements(elementsWithConstPosition, ref diff);
                        // Runs after the constant elements, so its orientation test uses the image
                        // width minus an overflow that already includes their widths.
                        DoRightCroppingForVariabilePositionElements(elementsWithVariablePosition, imageWidth, imageHeight, ref diff);

                        jobElement.Layout.Right += diff + UnitConverter.Convert(1, LengthUnit.mm, unit);
                    }

                    // X1 is written back only once the right pass has finished without returning
                    // early.
                    if (rightCropIsDone && originalX1 != newX1)
                        parentIFrame.X1 = newX1;

                    // Roll paper is never cropped at the bottom, in line with the roll-paper
                    // exemptions in the fit checks.
                    if (!isRollPaper)
                    {
                        double originalY1 = parentIFrame.Y1;

                        double newY1 = originalY1;
                        // Same trimming as for X1, applied to Y1 and frameHeight.
                        if (originalY1 > 0)
                        {
                            newY1 = DecreaseBottomExtendedPaperTintArea(originalY1, availableJobHeight, frameOffsetY, frameHeight);
                            frameHeight -= originalY1 - newY1;
                        }

                        bool bottomCropIsDone = true;

                        //check if crop is really needed
                        if (IsBottomCropNeeded(availableJobHeight, frameHeight, frameOffsetY))
                        {
                            //calculate difference(middle crop area)
                            double diff = frameOffsetY + imageHeight + originalY0 - availableJobHeight;

                            //check whether bottom crop is possible
                            bottomCropIsDone = IsBottomCropPossibleForConstantPositionElements(elementsWithConstPosition, frameOffsetY, availableJobHeight);

                            //if it is not possible return
                            if (!bottomCropIsDone)
                                return;

                            // Mirrors the right pass: constant elements at the bottom add their
                            // heights, and then variable elements are resolved against the reduced
                            // height.
                            DoBottomCroppingForConstantElements(elementsWithConstPosition, ref diff);
                            DoBottomCroppingForVariabilePositionElements(elementsWithVariablePosition, imageWidth, imageHeight, ref diff);

                            // Bottom grows by the overflow, plus the bottom elements, plus 1 mm.
                            // An early return at the check above leaves Y1 and Bottom unchanged
                            // but keeps any change already made on the right.
                            jobElement.Layout.Bottom += diff + UnitConverter.Convert(1, LengthUnit.mm, unit);
                        }

                        if (bottomCropIsDone && originalY1 != newY1)
                            parentIFrame.Y1 = newY1;
                    }
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Adds the OrgHeight of each constant element positioned at the bottom to the running
        /// overflow, casting elements that are not strips to ILabel. The return value is always
        /// true.
        /// </summary>
        private static bool DoBottomCroppingForConstantElements(List<IJobElement> constantPositionElements, ref double bottom)
        {
            foreach (IJobElement element in constantPositionElements)
            {
                if (element is IStrip)
                {
                    IStrip strip = element as IStrip;

                    if (strip.Position == LabelStripPosition.cspBottom)
                        bottom = bottom + strip.Layout.OrgHeight;
                }
                else
                {
                    ILabel label = element as ILabel;

                    if (label.Position == LabelStripPosition.cspBottom)
                        bottom = bottom + label.Layout.OrgHeight;
                }
            }

            return true;
        }

        /// <summary>
        /// Resolves each Portrait or Landscape element twice: against the current image size, and
        /// against the height left after removing bottom. An element that moves from the right to
        /// the bottom adds its OrgWidth, one that stays at the bottom adds its OrgHeight, and any
        /// other element adds nothing.
        /// </summary>
        private static bool DoBottomCroppingForVariabilePositionElements(List<IJobElement> variabilePositionElements, double imageWidth, double imageHeight, ref double bottom)
        {
            if (variabilePositionElements != null && variabilePositionElements.Count > 0)
            {
                double differenceHeight = imageHeight - bottom;

                LabelStripPosition position;
                LabelStripPosition currentRealPosition = LabelStripPosition.cspBottom;
                LabelStripPosition newRealPosition = LabelStripPosition.cspBottom;

                foreach (IJobElement element in variabilePositionElements)
                {
                    if (element is IStrip)
                        position = (element as IStrip).Position;
                    else
                        position = (element as ILabel).Position;

                    currentRealPosition = GetRealJobElementPosition(imageWidth, imageHeight, position);
                    newRealPosition = GetRealJobElementPosition(imageWidth, differenceHeight, position);

                    if (currentRealPosition == LabelStripPosition.cspRight && newRealPosition == LabelStripPosition.cspBottom)
                        bottom = bottom + element.Layout.OrgWidth;
                    else if (currentRealPosition == newRealPosition && currentRealPosition == LabelStripPosition.cspBottom)
                        bottom = bottom + element.Layout.OrgHeight;
                }
            }

            return true;
        }

        /// <summary>
        /// An element that moves from the bottom to the right after cropping adds its OrgHeight,
        /// and one that stays on the right adds its OrgWidth. In the second case right is then
        /// lowered one unit at a time until the element still resolves to the right. Example: a
        /// Portrait element on a 300×200 image with right at 120 gives 180 &lt; 200, so right steps
        /// down to 100, where 200 ≥ 200 resolves to the right again.
        /// </summary>
        private static bool DoRightCroppingForVariabilePositionElements(List<IJobElement> variabilePositionElements, double imageWidth, double imageHeight, ref double right)
        {
            if (variabilePositionElements != null && variabilePositionElements.Count > 0)
            {
                double differenceWidth = imageWidth - right;

                LabelStripPosition position;
                LabelStripPosition currentRealPosition = LabelStripPosition.cspBottom;
                LabelStripPosition newRealPosition = LabelStripPosition.cspBottom;

                foreach (IJobElement element in variabilePositionElements)
                {
                    if (element is IStrip)
                        position = (element as IStrip).Position;
                    else
                        position = (element as ILabel).Position;

                    currentRealPosition = GetRealJobElementPosition(imageWidth, imageHeight, position);
                    newRealPosition = GetRealJobElementPosition(differenceWidth, imageHeight, position);

                    if (currentRealPosition == LabelStripPosition.cspBottom && newRealPosition == LabelStripPosition.cspRight)
                        right = right + element.Layout.OrgHeight;
                    else if (currentRealPosition == newRealPosition && currentRealPosition == LabelStripPosition.cspRight)
                    {
                        right = right + element.Layout.OrgWidth;

                        newRealPosition = GetRealJobElementPosition(imageWidth - right, imageHeight, position);
                        while (newRealPosition != LabelStripPosition.cspRight)
                        {
                            right -= 1;
                            newRealPosition = GetRealJobElementPosition(imageWidth - right, imageHeight, position);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Landscape puts the element at the bottom of a landscape image and on the right of a
        /// portrait image; every other value does the opposite. Equal width and height count as
        /// landscape, so 200×200 with Landscape gives cspBottom.
        /// </summary>
        private static LabelStripPosition GetRealJobElementPosition(double width, double height, LabelStripPosition position)
        {
            LabelStripPosition realPosition = position;

            if (position == LabelStripPosition.Landscape)
                realPosition = IsLandscapeImage(width, height) ? LabelStripPosition.cspBottom : LabelStripPosition.cspRight;
            else
                realPosition = IsLandscapeImage(width, height) ? LabelStripPosition.cspRight : LabelStripPosition.cspBottom;

            return realPosition;
        }

        private static void CheckAndRecalculateRightCrop(double imageWidth, ref double right)
        {
        }

        /// <summary>
        /// Adds the OrgWidth of each constant element positioned on the right to the running
        /// overflow, casting elements that are not strips to ILabel. The return value is always
        /// true.
        /// </summary>
        private static bool DoRightCroppingForConstantElements(List<IJobElement> constantPositionElements, ref double right)
        {
            foreach (IJobElement element in constantPositionElements)
            {
                if (element is IStrip)
                {
                    IStrip strip = element as IStrip;

                    if (strip.Position == LabelStripPosition.cspRight)
                        right = right + strip.Layout.OrgWidth;
                }
                else
                {
                    ILabel label = element as ILabel;

                    if (label.Position == LabelStripPosition.cspRight)
                        right = right + label.Layout.OrgWidth;
                }
            }

            return true;
        }

        /// <summary>
        /// Lowers the bottom offset in 1 mm steps until the frame, shortened by the amount removed
        /// so far, no longer overflows, or until the offset is below one step. The offset therefore
        /// never goes negative and may keep a remainder under 1 mm. A frame that already fits gets
        /// the original offset back.
        /// </summary>
        private static double DecreaseBottomExtendedPaperTintArea(double frameOffsetBottom, double availableJobHeight, double frameOffsetY, double frameHeight)
        {
            double newFrameOffsetBottom = frameOffsetBottom;
            double margin = UnitConverter.Convert(1, LengthUnit.mm, unit);

            while (newFrameOffsetBottom >= margin)
            {
                if (!IsBottomCropNeeded(availableJobHeight, frameHeight - (frameOffsetBottom - newFrameOffsetBottom), frameOffsetY))
                    break;

                newFrameOffsetBottom = newFrameOffsetBottom - margin;
            }

            return newFrameOffsetBottom;
        }

        /// <summary>
        /// Right-side counterpart of the bottom helper, applied to X1 and the frame width, with the
        /// same step size and the same stopping rules.
        /// </summary>
        private static double DecreaseRightExtendedPaperTintArea(double frameOffsetRight, double availableJobWidth, double frameOffsetX, double frameWidth)
        {
            double newFrameOffsetRight = frameOffsetRight;
            double margin = UnitConverter.Convert(1, LengthUnit.mm, unit);

            while (newFrameOffsetRight >= margin)
            {
                if (!IsRightCropNeeded(availableJobWidth, frameWidth - (frameOffsetRight - newFrameOffsetRight), frameOffsetX))
                    break;

                newFrameOffsetRight = newFrameOffsetRight - margin;
            }

            return newFrameOffsetRight;
        }

        /// <summary>
        /// Bottom cropping is blocked by a constant right strip whose height, placed at the frame's
        /// Y offset, reaches past the available height. Labels are not checked.
        /// </summary>
        private static bool IsBottomCropPossibleForConstantPositionElements(List<IJobElement> constantPositionElements, double frameOffsetY, double availableJobHeight)
        {
            foreach (IJobElement element in constantPositionElements)
            {
                if (element is IStrip)
                {
                    IStrip strip = element as IStrip;

                    if (strip.Position == LabelStripPosition.cspRight && (strip.Layout.Height + frameOffsetY) > availableJobHeight)
                        return false;
                }
            }

            return true;
        }

        private static bool IsRightCropPossibleForNonConstantPositionelements(List<IJobElement> variablePositionElements, double frameOffsetX, double availableJobWidth, double imageWidth, double imageHeight, double right)
        {
            double differenceHeight = imageHeight - right;

            LabelStripPosition position;

            foreach (IJobElement element in variablePositionElements)
            {
                if (element is IStrip)
                    position = (element as IStrip).Position;
                else
                    position = (element as ILabel).Position;

                if (position == LabelStripPosition.Landscape)
                {
                    bool isLandscape = IsLandscapeImage(imageWidth, imageHeight);
                    bool isLandscape2 = IsLandscapeImage(differenceHeight, imageHeight);
                }
            }

            return true;
        }

        /// <summary>
        /// Right cropping is blocked by a constant bottom strip whose width, placed at the frame's
        /// X offset, reaches past the available width. Labels are not checked.
        /// </summary>
        private static bool IsRightCropPossibleForConstantPositionElements(List<IJobElement> constantPositionElements, double frameOffsetX, double availableJobWidth)
        {
            foreach (IJobElement element in constantPositionElements)
            {
                if (element is IStrip)
                {
                    IStrip strip = element as IStrip;

                    if (strip.Position == LabelStripPosition.cspBottom && (strip.Layout.Width + frameOffsetX) > availableJobWidth)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The comparison is strict, so a frame that ends exactly at the available edge needs no
        /// crop.
        /// </summary>
        private static bool IsBottomCropNeeded(double availableJobHeight, double frameHeight, double frameOffsetY)
        {
            return (frameOffsetY + frameHeight) > availableJobHeight;
        }

        private static bool IsRightCropNeeded(double availableJobWidth, double frameWidth, double frameOffsetX)
        {
            return (frameOffsetX + frameWidth) > availableJobWidth;
        }

        /// <summary>
        /// An offset equal to the available size already counts as outside, because then no part of
        /// the frame lies on the printable area.
        /// </summary>
        private static bool IsFramePlacedOutOfPrintableArea(double availableJobWidth, double availableJobHeight, bool isRoolPaper, double frameOffsetX, double frameOffsetY)
        {
            if (frameOffsetX >= availableJobWidth)
                return true;

            if (!isRoolPaper && frameOffsetY >= availableJobHeight)
                return true;

            //since, there is no need to crop roll paper along y-axis then return is raised only for frame offset along x axis

            return false;
        }

        /// <summary>
        /// Only the frame's own extent is tested here, not the image size, so a frame smaller than
        /// its image can end the crop early.
        /// </summary>
        private static bool WholeFrameFitsOnPrintableArea(double availableJobWidth, double availableJobHeight, bool isRollPaper, double frameWidth, double frameHeight, double frameOffsetX, double frameOffsetY)
        {
            if (frameOffsetX + frameWidth > availableJobWidth)
                return false;

            if (!isRollPaper && frameOffsetY + frameHeight > availableJobHeight)
                return false;

            //since, there is no need to crop roll paper along y-axis then return is raised only for frame offset along x axis

            return true;
        }

        /// <summary>
        /// Splits the frame's children. Enabled strips, and labels with enabled label elements, go
        /// to the constant list when positioned cspRight or cspBottom and to the variable list when
        /// Portrait or Landscape. Other positions and other child types are left out. Both lists
        /// are always created, so callers can iterate them even when empty.
        /// </summary>
        private static void CollectConstantAndVariableElements(IFrame frame, out List<IJobElement> elementsWithConstPosition, out List<IJobElement> elementsWithVariablePositions)
        {
            elementsWithConstPosition = new List<IJobElement>();
            elementsWithVariablePositions = new List<IJobElement>();

            foreach (var item in frame.ReadOnlyChildsList)
            {
                LabelStripPosition position;

                if (item is IStrip)
                {
                    IStrip strip = item as IStrip;

                    if (strip.Enable)
                    {
                        position = strip.Position;

                        switch (position)
                        {
                            case LabelStripPosition.cspRight:
                            case LabelStripPosition.cspBottom:
                                elementsWithConstPosition.Add(strip);
                                break;
                            case LabelStripPosition.Portrait:
                            case LabelStripPosition.Landscape:
                                elementsWithVariablePositions.Add(strip);
                                break;
                        }
                    }
                }
                else if (item is ILabel)
                {
                    ILabel label = item as ILabel;
                    if (label.HasEnabledLabelElements)
                    {

                        position = label.Position;

                        switch (position)
                        {
                            case LabelStripPosition.cspRight:
                            case LabelStripPosition.cspBottom:
                                elementsWithConstPosition.Add(label);
                                break;
                            case LabelStripPosition.Portrait:
                            case LabelStripPosition.Landscape:
                                elementsWithVariablePositions.Add(label);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts from the job's full size. When the job has a job label, the first child of frame
        /// type JobLabelSplit marks where the printable space ends: its OffsetY limits the height
        /// if the split's first label sits at the bottom, and its OffsetX limits the width
        /// otherwise. First throws if no such child or label exists, so HasJobLabel returning true
        /// must mean both are present.
        /// </summary>
        private static void CheckJobLabelExistance(IJob job, out double availableJobWidth, out double availableJobHeight)
        {
            availableJobWidth = job.Layout.OrgWidth;
            availableJobHeight = job.Layout.OrgHeight;

            if (job.HasJobLabel())
            {
                IJobElement jobLabelSplit = job.ReadOnlyChildsList.First(x => (FrameUtil.GetFrameType(x as IFrame) == FrameType.JobLabelSplit));
                if (((jobLabelSplit as IFrame).ReadOnlyChildsList.First(x => (x is ILabel)) as ILabel).Position == LabelStripPosition.cspBottom)
                    availableJobHeight = jobLabelSplit.Layout.OffsetY;
                else
                    availableJobWidth = jobLabelSplit.Layout.OffsetX;
            }
        }

        private static bool IsLandscapeImage(double width, double height)
        {
            return (width >= height);
        }

        #endregion
    }
}
