/*
 * Rewrites the length and screen-frequency values of a job element tree, in place, into one
 * default length unit and one default screen unit. Start checks the element and hands it to
 * VisitChildPattern, which routes it back into the matching Visit method. Each Visit method first
 * converts the data specific to its element type, then the element's layout, then goes on to the
 * children, and returns the first failed result it meets. Layouts name their unit by a Guid, so
 * _unitList translates between LengthUnit values and those Guids. A layout's unit Guid is switched
 * to the default only after its values are converted, and the type-specific steps run before
 * ChangeLayout because several of them read the layout's unit before it is switched.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.StaticFct;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    /// <summary>
    /// Holds only the target units, which are set once in the constructor and never changed. The
    /// same instance serves every Visit method of the tree, and no state is kept between elements.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class UnitVisitor : IVisitorLauncher<IJobElement>, IVisitor, IRelatedJobsVisitor
    {
        #region private member
        /// <summary>
        /// Maps each length unit to the Guid that layouts store in UnitID. Every guard indexes it
        /// with _defaultUnit, so the default unit must be a key or a KeyNotFoundException is
        /// thrown.
        /// </summary>
        private Dictionary<LengthUnit, Guid> _unitList;
        private LengthUnit _defaultUnit;
        /// <summary>
        /// Target unit for screen frequencies; only ChangeImage uses it, and length values never
        /// do.
        /// </summary>
        private ScreenSizeUnit _defaultScreenUnit;
        #endregion


        #region construction

        /// <summary>
        /// The dictionary is kept by reference, not copied, so later changes the caller makes to it
        /// are seen by this visitor.
        /// </summary>
        public UnitVisitor(ScreenSizeUnit defaultScreenUnit, LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList)
        {
            _unitList = unitList;
            _defaultUnit = defaultUnit;
            _defaultScreenUnit = defaultScreenUnit;
        }
        #endregion

        #region Visitor Methods

        public IQuarorioResult Start(IJobElement jobElement)
        {
            // The trace is written only when the switch level is exactly Info, so nothing is
            // written at Verbose either.
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this + ".Start()");

            // A null element, or one that does not implement IVisited, is reported as an error
            // result instead of throwing. Both cases wrap a NullReferenceException whose message
            // names the failed check.
            if (jobElement == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("IJobElement element"));

            if (!(jobElement is IVisited))
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("IJobElement interface"));

            // VisitChildPattern routes the element back into this visitor, and its result is
            // returned unchanged.
            return VisitChildPattern.VisitChild(this, jobElement);
        }

        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            // A job root has no type-specific values here, so only its layout is converted before
            // its children.
            IQuarorioResult result = ChangeLayout(jobRoot);
            if (!result.Succeeded)
                return result;

            return VisitChildPattern.VisitChilds(this, jobRoot);
        }

        public IQuarorioResult VisitJob(Job job)
        {
            // Paper settings must be converted before the layout. ChangePaperSettings skips all
            // work once job.Layout.UnitID equals the default Guid, and ChangeLayout sets exactly
            // that Guid, so swapping the two calls would leave every margin in the old unit.
            IQuarorioResult result = ChangePaperSettings(job);
            if (!result.Succeeded)
                return result;
            
            result = ChangeLayout(job);
            if (!result.Succeeded)
                return result;
            
            // Children are reached only when both conversions succeed; an earlier failure returns
            // at once and leaves the subtree untouched.
            return VisitChildPattern.VisitChilds(this, job);
        }

        public IQuarorioResult VisitFrame(Frame frame)
        {
            // ChangeFrame converts the netto mark and the paper tint area from frame.Layout's
            // unit, so it has to read that unit before ChangeLayout replaces it with the default.
            IQuarorioResult result = ChangeFrame(frame);
            if (!result.Succeeded)
                return result;

            result = ChangeLayout(frame);
            if (!result.Succeeded)
                return result;

            return VisitChildPattern.VisitChilds(this, frame);
        }

        public IQuarorioResult VisitImage(ImageDef image)
        {
            // ChangeImage touches only screen frequencies, so its result does not depend on the
            // layout unit, but a failure still stops the visit of this image.
            IQuarorioResult result = ChangeImage(image);
            if (!result.Succeeded)
                return result;
            
            result = ChangeLayout(image);
            if (!result.Succeeded)
                return result;
            
            return VisitChildPattern.VisitChilds(this, image);
        }

        public IQuarorioResult VisitStrip(Strip strip)
        {
            IQuarorioResult result = ChangeLayout(strip);
            if (!result.Succeeded)
                return result;

            return VisitChildPattern.VisitChilds(this, strip);
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            IQuarorioResult result = ChangeLayout(jobStrip);
            if (!result.Succeeded)
                return result;

            return VisitChildPattern.VisitChilds(this, jobStrip);
        }

        public IQuarorioResult VisitLabel(Label label)
        {
            // ChangeLabel reads the label layout's unit to convert LabelSetHeight, so it runs
            // before ChangeLayout rewrites that unit.
            IQuarorioResult result = ChangeLabel(label);
            if (!result.Succeeded)
                return result;

            result = ChangeLayout(label);
            if (!result.Succeeded)
                return result;

            return VisitChildPattern.VisitChilds(this, label);
        }

        public IQuarorioResult VisitSideJob(SideJob sidejob)
        {
            IQuarorioResult result = ChangeLayout(sidejob);
            if (!result.Succeeded)
                return result;

            return VisitChildPattern.VisitChilds(this, sidejob);
        }

        public IQuarorioResult VisitCutImage(CutImage cutImage)
        {
            // ChangeCutImage is guarded by cutImage.Layout's unit. Run after ChangeLayout, its
            // guard would always match and the tree-path transformations would stay in their old
            // unit.
            IQuarorioResult result = ChangeCutImage(cutImage);
            if (!result.Succeeded)
                return result;

            result = ChangeLayout(cutImage);
            if (!result.Succeeded)
                return result;

            return VisitChildPattern.VisitChilds(this, cutImage);
        }

        public IQuarorioResult VisitLayerJob(LayerJob layerJob)
        {
            // A layer job without a layout is accepted as it is. The children of a layer job are
            // never visited here; only its own layout is converted.
            if (layerJob.Layout == null)
                return QuarorioResultFactory.GetSuccess();
            
            return ChangeLayout(layerJob);
        }
        #endregion


        #region private methods

        /// <summary>
        /// Converts the size, offsets and edge positions of the element's layout from its current
        /// unit to the default, then records the default unit on the layout. A second call on the
        /// same element finds the default Guid and returns at once, so a repeated visit does not
        /// convert the values twice.
        /// </summary>
        private IQuarorioResult ChangeLayout(IJobElement jobElement)
        {
            if (jobElement.Layout.UnitID == _unitList[_defaultUnit])
                return QuarorioResultFactory.GetSuccess();

            // All writes go through ILayoutAdmin, which supplies the Org and Offset properties and
            // the unit getter and setter used below.
            ILayoutAdmin theLayout = jobElement.Layout as ILayoutAdmin;
            // For images, the original width and height are rebuilt from the source image
            // description, each from its own unit, instead of from the layout's current width and
            // height.
            if (jobElement is IImage)
            {
                IImage imageTemp = jobElement as IImage;
                theLayout.OrgWidth = UnitConverter.Convert(imageTemp.SourceImageDescription.Width, imageTemp.SourceImageDescription.WidthUnit, _defaultUnit);
                theLayout.OrgHeight = UnitConverter.Convert(imageTemp.SourceImageDescription.Height, imageTemp.SourceImageDescription.HeightUnit, _defaultUnit);
            }
            else
            {
                theLayout.OrgWidth = UnitConverter.Convert(theLayout.OrgWidth, theLayout.GetLayoutUnit(_unitList), _defaultUnit);
                theLayout.OrgHeight = UnitConverter.Convert(theLayout.OrgHeight, theLayout.GetLayoutUnit(_unitList), _defaultUnit);
            }
            // GetLayoutUnit is read again for each value and still returns the old unit, because
            // SetLayoutUnit is called only at the end. Moving that call up would make the
            // remaining conversions convert from the default unit to itself.
            theLayout.OffsetX = UnitConverter.Convert(theLayout.OffsetX, theLayout.GetLayoutUnit(_unitList), _defaultUnit);
            theLayout.OffsetY = UnitConverter.Convert(theLayout.OffsetY, theLayout.GetLayoutUnit(_unitList), _defaultUnit);
            theLayout.OrgTop = UnitConverter.Convert(theLayout.OrgTop, theLayout.GetLayoutUnit(_unitList), _defaultUnit);
            theLayout.OrgBottom = UnitConverter.Convert(theLayout.OrgBottom, theLayout.GetLayoutUnit(_unitList), _defaultUnit);
            theLayout.OrgLeft = UnitConverter.Convert(theLayout.OrgLeft, theLayout.GetLayoutUnit(_unitList), _defaultUnit);
            theLayout.OrgRight = UnitConverter.Convert(theLayout.OrgRight, theLayout.GetLayoutUnit(_unitList), _defaultUnit);
            theLayout.SetLayoutUnit(_unitList, _defaultUnit);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Each layout in TreePathTransformations is converted from its own unit, but whether any
        /// of them is converted is decided by the cut image's own layout unit.
        /// </summary>
        private IQuarorioResult ChangeCutImage(CutImage cutImage)
        {
            if (cutImage.Layout.UnitID == _unitList[_defaultUnit])
                return QuarorioResultFactory.GetSuccess();

            foreach (ILayout layout in cutImage.TreePathTransformations)
            {
                ILayoutAdmin theLayout = layout as ILayoutAdmin;
                theLayout.OrgWidth = UnitConverter.Convert(theLayout.OrgWidth, theLayout.GetLayoutUnit(_unitList), _defaultUnit);
                theLayout.OrgHeight = UnitConverter.Convert(theLayout.OrgHeight, theLayout.GetLayoutUnit(_unitList), _defaultUnit);
                theLayout.OffsetX = UnitConverter.Convert(theLayout.OffsetX, theLayout.GetLayoutUnit(_unitList), _defaultUnit);
                theLayout.OffsetY = UnitConverter.Convert(theLayout.OffsetY, theLayout.GetLayoutUnit(_unitList), _defaultUnit);
                ILayout theStandardLayout = theLayout as ILayout;
                if (theStandardLayout != null)
                {
                    theStandardLayout.Top = UnitConverter.Convert(theStandardLayout.Top, theLayout.GetLayoutUnit(_unitList), _defaultUnit);
                    theStandardLayout.Bottom = UnitConverter.Convert(theStandardLayout.Bottom, theLayout.GetLayoutUnit(_unitList), _defaultUnit);
                    theStandardLayout.Left = UnitConverter.Convert(theStandardLayout.Left, theLayout.GetLayoutUnit(_unitList), _defaultUnit);
                    theStandardLayout.Right = UnitConverter.Convert(theStandardLayout.Right, theLayout.GetLayoutUnit(_unitList), _defaultUnit);
                }
                // The unit is switched last, after every value of this transformation has been
                // read in the old unit.
                theLayout.SetLayoutUnit(_unitList, _defaultUnit);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// The netto mark and the paper tint area carry no unit of their own; they are converted
        /// from the frame layout's unit, and a null netto mark or a null tint area is skipped.
        /// </summary>
        private IQuarorioResult ChangeFrame(IFrame frame)
        {
            if (frame.Layout.UnitID == _unitList[_defaultUnit])
                return QuarorioResultFactory.GetSuccess();
            
            if (frame.NettoMark != null)
            {
                frame.NettoMark.Left = UnitConverter.Convert(frame.NettoMark.Left, frame.Layout.GetLayoutUnit(_unitList), _defaultUnit);
                frame.NettoMark.Right = UnitConverter.Convert(frame.NettoMark.Right, frame.Layout.GetLayoutUnit(_unitList), _defaultUnit);
                frame.NettoMark.Top = UnitConverter.Convert(frame.NettoMark.Top, frame.Layout.GetLayoutUnit(_unitList), _defaultUnit);
                frame.NettoMark.Bottom = UnitConverter.Convert(frame.NettoMark.Bottom, frame.Layout.GetLayoutUnit(_unitList), _defaultUnit);

            }

            if (frame.PaperTintArea != null)
            {
                frame.PaperTintArea.X0 = UnitConverter.Convert(frame.PaperTintArea.X0, frame.Layout.GetLayoutUnit(_unitList), _defaultUnit);
                frame.PaperTintArea.X1 = UnitConverter.Convert(frame.PaperTintArea.X1, frame.Layout.GetLayoutUnit(_unitList), _defaultUnit);
                frame.PaperTintArea.Y0 = UnitConverter.Convert(frame.PaperTintArea.Y0, frame.Layout.GetLayoutUnit(_unitList), _defaultUnit);
                frame.PaperTintArea.Y1 = UnitConverter.Convert(frame.PaperTintArea.Y1, frame.Layout.GetLayoutUnit(_unitList), _defaultUnit);

            }

            return QuarorioResultFactory.GetSuccess();
        }

        private IQuarorioResult ChangeImage(IImage image)
        {
            // Channel screen frequencies are converted only for images with one bit per channel;
            // for other images, channel ScreenInfo is left as it is.
            if (image.SourceImageDescription.BitsPerChannel == 1)
            {
                foreach (IChannel channel in image.Channels)
                {
                    // Channels without ScreenInfo, or already in the default screen unit, are
                    // skipped. The frequency is converted before FreqUnit is changed, because
                    // Convert needs the old unit as its source.
                    if ((channel.ScreenInfo != null) && (channel.ScreenInfo.FreqUnit != _defaultScreenUnit))
                    {
                        channel.ScreenInfo.ScreenFreq = UnitConverter.Convert(channel.ScreenInfo.ScreenFreq, channel.ScreenInfo.FreqUnit, _defaultScreenUnit);
                        channel.ScreenInfo.FreqUnit = _defaultScreenUnit;

                    }
                }
            }
            // RIP channels are handled regardless of bit depth. Each channel in another unit has
            // both its nominal and its actual frequency converted, and only then is its unit set
            // to the default.
            if (image.RipProperties != null  && image.RipProperties.RipChannels !=null)
            {
                foreach (IScreenSetChannel theChannel in image.RipProperties.RipChannels)
                {
                    if (theChannel.Unit != _defaultScreenUnit)
                    {
                        ((theChannel as ScreenSetChannel)).NominalScreenFrequency = UnitConverter.Convert(theChannel.NominalScreenFrequency, theChannel.Unit, _defaultScreenUnit);
                        ((theChannel as ScreenSetChannel)).ScreenFrequency = UnitConverter.Convert(theChannel.ScreenFrequency, theChannel.Unit, _defaultScreenUnit);
                        ((theChannel as ScreenSetChannel)).Unit = _defaultScreenUnit;
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        private IQuarorioResult ChangePaperSettings(IJob job)
        {
            // All thirteen paper values are converted from the job layout's unit. Once that layout
            // is in the default unit, nothing here is touched, which is why VisitJob calls this
            // method first.
            if (job.Layout.UnitID == _unitList[_defaultUnit])
                return QuarorioResultFactory.GetSuccess();

            if (job.PaperSettings != null)
            {
                IJobPaperSettings theSettings = job.PaperSettings;
                LengthUnit sourceUnit = UnitConverter.GetUnitFromID(job.Layout.UnitID, _unitList);
                theSettings.BorderlessBottomMargin = UnitConverter.Convert(theSettings.BorderlessBottomMargin, sourceUnit, _defaultUnit);
                theSettings.BorderlessLeftMargin = UnitConverter.Convert(theSettings.BorderlessLeftMargin, sourceUnit, _defaultUnit);
                theSettings.BorderlessRightMargin = UnitConverter.Convert(theSettings.BorderlessRightMargin, sourceUnit, _defaultUnit);
                theSettings.BorderlessTopMargin = UnitConverter.Convert(theSettings.BorderlessTopMargin, sourceUnit, _defaultUnit);
                theSettings.BottomMargin = UnitConverter.Convert(theSettings.BottomMargin, sourceUnit, _defaultUnit);
                theSettings.LeftMargin = UnitConverter.Convert(theSettings.LeftMargin, sourceUnit, _defaultUnit);
                theSettings.RightMargin = UnitConverter.Convert(theSettings.RightMargin, sourceUnit, _defaultUnit);
                theSettings.TopMargin = UnitConverter.Convert(theSettings.TopMargin, sourceUnit, _defaultUnit);
                theSettings.PrinterBottomMargin = UnitConverter.Convert(theSettings.PrinterBottomMargin, sourceUnit, _defaultUnit);
                theSettings.PrinterLeftMargin = UnitConverter.Convert(theSettings.PrinterLeftMargin, sourceUnit, _defaultUnit);
                theSettings.PrinterRightMargin = UnitConverter.Convert(theSettings.PrinterRightMargin, sourceUnit, _defaultUnit);
                theSettings.PrinterTopMargin = UnitConverter.Convert(theSettings.PrinterTopMargin, sourceUnit, _defaultUnit);
                theSettings.FixedLengthSize = UnitConverter.Convert(theSettings.FixedLengthSize, sourceUnit, _defaultUnit);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        private IQuarorioResult ChangeLabel(ILabel label)
        {
            // Unlike the other guards, this one compares LengthUnit values, after resolving the
            // layout's Guid through GetUnitFromID.
            LengthUnit sourceUnit = UnitConverter.GetUnitFromID(label.Layout.UnitID, _unitList);

            // The early return depends only on the layout unit. When the layout is already in the
            // default unit, the logo size stays in CustomerLogoUnit, whatever that unit is.
            if (sourceUnit == _defaultUnit)
                return QuarorioResultFactory.GetSuccess();

            label.LabelSetHeight = UnitConverter.Convert(label.LabelSetHeight, sourceUnit, _defaultUnit);
            label.CustomerLogoWidth = UnitConverter.Convert(label.CustomerLogoWidth, label.CustomerLogoUnit, _defaultUnit);
            label.CustomerLogoHeight = UnitConverter.Convert(label.CustomerLogoHeight, label.CustomerLogoUnit, _defaultUnit);
            // The logo values are converted from the logo's own unit, which is then set to the
            // default unit.
            label.CustomerLogoUnit = _defaultUnit;
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion
    }
}
