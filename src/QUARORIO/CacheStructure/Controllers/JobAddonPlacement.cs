/*
 * Lays out a job's add-ons along the edges of the job and records the space each one takes as a
 * restricted rectangle. The add-ons are the standard proof strips, a calibration strip and a
 * label. The internal run places the proof strips first, then the calibration strip, then an
 * active label. A running bottom gap passed by ref makes each bottom element sit above the ones
 * placed before it. Finally a side calibration strip's rectangle is rewritten with its final
 * height. GetIntPrintArea then takes these rectangles away from the job to give the remaining
 * print area. The state is shared through _restrictedRectsLocal and through wrapper and gap fields
 * inherited from JobAddOnHelper.
 */
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace QUARORIO.CacheStructure.Controllers
{
    public class JobAddonPlacement : JobAddOnHelper
    {
        /// <summary>
        /// Restricted rectangles from the last placement run. Each run clears and refills this
        /// list, and it is emptied when a run fails.
        /// </summary>
        private List<RectHelper> _restrictedRectsLocal = new List<RectHelper>();

        public JobAddonPlacement(IJob job, LengthUnit unit)
            : base(job, unit) { }

        public JobAddonPlacement(List<IFrameWrapperBase> wrappers, double width, LengthUnit unit)
            : base(wrappers, width, unit) { }

        /// <summary>
        /// Restented areas calculate in the last run.
        /// </summary>
        public List<RectHelper> RestrictedRects
        {
            set
            {
                _restrictedRectsLocal = value;
            }
            get
            {
                return _restrictedRectsLocal;
            }
        }

        /// <summary>
        /// Null when no calibration strip wrapper exists. Otherwise it casts the base-class
        /// wrapper.
        /// </summary>
        private IStripWrapper CaliStrip
        {
            get
            {
                if (_stripCaliWrapper == null) return null;
                return (IStripWrapper)_stripCaliWrapper;
            }
        }

        /// <summary>
        /// ConvertAll builds a new list on each access, so adding to or removing from it leaves the
        /// base list untouched.
        /// </summary>
        private List<IStripWrapper> StdStrips
        {
            get
            {
                return _stripsWrapperStds.ConvertAll(s => (IStripWrapper)s);
            }
        }

        private ILabelWrapper Label
        {
            get
            {
                if (_labelWrapper == null) return null;
                return (ILabelWrapper)_labelWrapper;
            }
        }

        public bool SetJobAddOnsAndGetRestrictedAreas(double jobWidth, double jobHeight)
        {
            return SetJobAddOnsAndGetRestrictedAreas(jobWidth, jobHeight, jobWidth);
        }

        /// <summary>
        /// A maxRightStripEdge of zero or less falls back to the job width, so (200, 300, 0) lays
        /// out the same as (200, 300, 200). A failed run empties the restricted rectangles.
        /// </summary>
        public bool SetJobAddOnsAndGetRestrictedAreas(double jobWidth, double jobHeight, double maxRightStripEdge)
        {
            Trace(TraceLevels.Info, "JobSize: " + jobWidth + " " + jobHeight);
            maxRightStripEdge = (maxRightStripEdge > 0) ? maxRightStripEdge : jobWidth;
            bool status = SetJobAddOnsAndGetRestrictedAreasInternal(jobWidth, jobHeight, maxRightStripEdge);

            if (!status)
                _restrictedRectsLocal.Clear();

            return status;
        }

        /// <summary>
        /// Starts from the full job rectangle and trims it for each restricted rectangle. Left and
        /// Top also move the origin, while Right and Bottom only shrink the size. For example, on a
        /// 100 x 300 job, a left strip 10 wide and a bottom area 15 high give (10, 0, 90, 285).
        /// </summary>
        public Rectangle? GetIntPrintArea(double width, double height)
        {
            int x = 0;
            int y = 0;
            int w = RectUtil.GetRectInt(width);
            int h = RectUtil.GetRectInt(height);

            Rectangle printArea = new Rectangle(x, y, w, h);

            foreach (var restrictedRect in _restrictedRectsLocal)
            {
                // A label placed at right or at bottom cannot be trimmed away, so the method
                // returns null as soon as it meets one.
                if (restrictedRect.Pos == ElementPostion.Label_placed_at_right
                    || restrictedRect.Pos == ElementPostion.Label_Placed_at_bottom)
                {
                    return null;
                }

                switch (restrictedRect.Pos)
                {
                    case ElementPostion.Left:
                        printArea.X += RectUtil.GetRectInt(restrictedRect.Width);
                        printArea.Width -= RectUtil.GetRectInt(restrictedRect.Width);
                        break;
                    case ElementPostion.Top:
                        printArea.Y += RectUtil.GetRectInt(restrictedRect.Height);
                        printArea.Height -= RectUtil.GetRectInt(restrictedRect.Height);
                        break;
                    case ElementPostion.Right:
                        printArea.Width -= RectUtil.GetRectInt(restrictedRect.Width);
                        break;
                    case ElementPostion.Bottom:
                        printArea.Height -= RectUtil.GetRectInt(restrictedRect.Height);
                        break;
                }
            }
            Trace(TraceLevels.Info, "JobAddonRect: " + printArea.ToString());
            return printArea;
        }

        /// <summary>
        /// Reset the last set positions of the job addon elements.
        /// </summary>
        public void ResetJobAddonPositions()
        {
            if (Label != null)
                Label.Reset();

            if (CaliStrip != null)
                CaliStrip.Reset();

            foreach (var stdStrip in StdStrips)
            {
                stdStrip.Reset();
            }
        }

        /// <summary>
        /// Resets _lastBottomGap first, so a failed or rejected run leaves it at 0. A job with zero
        /// or negative width or height fails straight away.
        /// </summary>
        private bool SetJobAddOnsAndGetRestrictedAreasInternal(double jobWidth, double jobHeight, double maxRightStripEdge)
        {
            _lastBottomGap = 0;
            if (jobWidth <= 0 || jobHeight <= 0) return false;

            double caliStripHeight = 0;
            double leftGap = 0;
            double bottomGap = 0 + JobAddOnGap;
            double rightGap;

            // For a calibration strip on the left or right, its layout height minus the gap
            // becomes a lower limit for the Y of bottom elements, which keeps them below the side
            // strip.
            double minRightCaliStripHeight = 0;
            if (this.CaliStrip != null)
            {
                if (CaliStrip.Position == ElementPostion.Right || CaliStrip.Position == ElementPostion.Left)
                {
                    minRightCaliStripHeight = CaliStrip.JobStripLayoutHeight - JobAddOnGap;
                }
            }

            _restrictedRectsLocal.Clear();

            if (StdStrips.Count > 0)
                SetProofStripsAreaInternal(jobWidth, jobHeight, minRightCaliStripHeight, maxRightStripEdge, ref bottomGap);

            rightGap = 0;
            if (this.CaliStrip != null &&
                !SetCaliStripAreasInternal(jobHeight, jobWidth, minRightCaliStripHeight, ref caliStripHeight, ref bottomGap, ref rightGap, ref leftGap))
            {
                return false;
            }

            if (this.Label != null && Label.Active
                && !this.SetLabelAreasInternal(jobHeight, jobWidth, minRightCaliStripHeight, ref caliStripHeight, ref bottomGap, ref rightGap))
            {
                return false;
            }

            // A side calibration strip was first recorded with its layout height. Its rectangle is
            // replaced by one using the height worked out during placement, which a bottom label
            // may have shortened. The same height is then written back to LayoutOrgHeight.
            if (this.CaliStrip != null && CaliStrip.Position != ElementPostion.Bottom)
            {
                RectHelper oldCaliStripRect = RestrictedRects.Find(r => r.ID == CaliStrip.ID);
                RestrictedRects.RemoveAll(r => r.ID == CaliStrip.ID);
                RestrictedRects.Add(new RectHelper(oldCaliStripRect.ID, oldCaliStripRect.X, oldCaliStripRect.Y, oldCaliStripRect.Width, caliStripHeight, oldCaliStripRect.Pos));
                this.CaliStrip.LayoutOrgHeight = caliStripHeight;
            }

            _lastBottomGap = bottomGap;
            return true;
        }

        /// <summary>
        /// Sets the strip area's top to the larger of (job height minus area height) and (side
        /// calibration floor plus bottom label height). For example, a 300 high job, a 40 high
        /// area, a floor of 280 and a label 10 high give max(260, 290) = 290.
        /// </summary>
        private void SetProofStripsAreaInternal(double jobWidth, double jobHeight, double minRightCaliStripHeight, double maxRightStripEdge, ref double bottomGap)
        {
            double labelHeight = .0;

            if (this.Label != null && Label.Position == ElementPostion.Bottom) labelHeight = Label.LayoutHeight;

            double proofStripsAreaHeight = CalcLastBottomGapForStandardStrips(maxRightStripEdge);

            double proofStripYOffset = Math.Max(jobHeight - proofStripsAreaHeight
                                            , minRightCaliStripHeight + labelHeight);

            foreach (var stdStrip in StdStrips)
            {
                // Only strips with an unsaved position are moved. Their stored vertical offset is
                // counted from the top of the strip area.
                if (stdStrip.UnsavedPosition != null)
                {
                    stdStrip.LayoutOffsetX = stdStrip.UnsavedPosition.OffsetX;
                    stdStrip.LayoutOffsetY = stdStrip.UnsavedPosition.offY + proofStripYOffset;
                    Trace(TraceLevels.Info, "StripSize: " + stdStrip.LayoutOffsetX + " " + stdStrip.LayoutOffsetY);
                }
            }

            // The area spans the full job width, uses an empty ID and is tagged Bottom, so
            // GetIntPrintArea takes it off the height.
            RectHelper proofStripArea = new RectHelper(Guid.Empty, 0, proofStripYOffset, jobWidth, proofStripsAreaHeight, ElementPostion.Bottom);
            Trace(TraceLevels.Info, "Strips: " + proofStripArea.ToString());

            _restrictedRectsLocal.Add(proofStripArea);

            bottomGap = bottomGap + proofStripsAreaHeight;
        }

        /// <summary>
        /// A right label stacks to the left of anything already on the right edge. A bottom label
        /// stacks above the bottom gap. Any other position makes the whole run fail.
        /// </summary>
        private bool SetLabelAreasInternal(double jobHeight, double jobWidth, double minRightCaliStripHeight
                                                    , ref double stripCaliHeight, ref double bottomGap, ref double rightGap)
        {
            // 0.2 mm, or the same distance expressed in inches.
            double overlayGap = (_unit == LengthUnit.mm) ? 0.2 : 0.007874015748031498;

            if (Label.Position == ElementPostion.Right)
            {
                rightGap = rightGap + Label.LayoutWidth;
                // For example, with a job 200 wide, a right calibration strip 10 wide and a label
                // 20 wide, rightGap becomes 30 and X becomes 200 - 30 - 0.2 = 169.8.
                Label.LayoutOffsetX = jobWidth - rightGap - overlayGap;
                Label.LayoutOffsetY = .0;
                Label.LayoutOrgHeight = jobHeight - bottomGap - overlayGap;
            }
            else if (Label.Position == ElementPostion.Bottom)
            {
                bottomGap = bottomGap + CalcLabelBottomGap();
                // The label is kept no higher than the side calibration floor, then moved down by
                // one add-on gap.
                Label.LayoutOffsetY = Math.Max(jobHeight - bottomGap, minRightCaliStripHeight) + JobAddOnGap;
                Label.LayoutOffsetX = .0;
                Label.LayoutOrgWidth = jobWidth;

                // A side calibration strip loses the label's height, so the two do not overlap at
                // the bottom.
                if (this.CaliStrip != null && (CaliStrip.Position == ElementPostion.Right
                                    || CaliStrip.Position == ElementPostion.Left))
                {
                    double labelWidth = Label.LayoutHeight;
                    stripCaliHeight = stripCaliHeight - labelWidth;
                }
            }
            else
            {
                return false;
            }

            RectHelper labelRect = new RectHelper(Label.ID, Label.LayoutOffsetX, Label.LayoutOffsetY, Label.LayoutWidth, Label.LayoutHeight, Label.Position);
            Trace(TraceLevels.Info, "Label: " + labelRect.ToString());

            _restrictedRectsLocal.Add(labelRect);
            return true;
        }

        private bool SetCaliStripAreasInternal(double jobHeight, double jobWidth, double minRightCaliStripHeight
                                                        , ref double stripCaliHeight, ref double bottomGap, ref double rightGap, ref double leftGap)
        {
            // Left and right strips start at the top, and their height is the space above the
            // bottom gap, but never less than the side floor. A right strip sits 0.01 inside the
            // job's right edge.
            if (CaliStrip.Position == ElementPostion.Left)
            {
                CaliStrip.LayoutOffsetX = .0;
                CaliStrip.LayoutOffsetY = .0;
                stripCaliHeight = Math.Max(jobHeight - bottomGap, minRightCaliStripHeight);
                leftGap = CaliStrip.LayoutWidth;
            }
            else if (CaliStrip.Position == ElementPostion.Right)
            {
                CaliStrip.LayoutOffsetX = jobWidth - CaliStrip.LayoutWidth - 0.01;
                CaliStrip.LayoutOffsetY = .0;
                stripCaliHeight = Math.Max(jobHeight - bottomGap, minRightCaliStripHeight);
                rightGap = CaliStrip.LayoutWidth;
            }
            else if (CaliStrip.Position == ElementPostion.Bottom)
            {
                CaliStrip.LayoutOffsetX = .0;
                // A bottom calibration strip sits just above the proof strip area that has already
                // been placed.
                CaliStrip.LayoutOffsetY = jobHeight - bottomGap - CaliStrip.LayoutHeight + JobAddOnGap;
            }
            else
            {
                return false;
            }

            // The bottom gap grows for every position, including left and right.
            bottomGap = bottomGap + CalcCaliStripBottomGap();

            RectHelper caliStripRect = new RectHelper(CaliStrip.ID, CaliStrip.LayoutOffsetX, CaliStrip.LayoutOffsetY, CaliStrip.LayoutWidth, CaliStrip.LayoutHeight, CaliStrip.Position);

            Trace(TraceLevels.Info, "CaliStrip: " + caliStripRect.ToString());
            _restrictedRectsLocal.Add(caliStripRect);

            return true;
        }
    }
}
