/*
 * Places the image frames of a job inside the printer's measurable print area by building a
 * MeasurableAreaEnhancedPacking for each packing pass. Each packer gets the print area, the frame
 * distance in the layout unit, the comparer and the measurement device constraints of the job
 * printer's model. Start checks the job and dispatches it, VisitJob packs all image frames at
 * once, and VisitFrame reports progress before VisitFrameIntern checks the frame size and repacks.
 * Every packer updates the shared _CurrentUnionRect by reference. On roll paper, the bottom of
 * that rectangle plus the roll bottom gap becomes the job height handed to the job add-on helper.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CacheStructure.Packaging;
using QUARORIO.CacheStructure.Strip;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Printers.IntegratedMeasurementDevices;


#endregion

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    public class MeasurableAreaAutoPlacementVisitor : LayoutVisitor<IJob>
    {

        #region Private member variables

        /// <summary>
        /// Passed by reference to every PackFrames call. Its Y + Height afterwards gives the lowest
        /// packed edge used for the roll job height.
        /// </summary>
        private Rectangle _CurrentUnionRect;
        private ImageOrientation _orientationMode;
        /// <summary>
        /// Defaults to true; only the orientation/large-image constructor recomputes it through
        /// GetLargeImageRotation.
        /// </summary>
        private bool _largeImageRotation = true;
        private bool _noVerticalTranslationAllowed;
        /// <summary>
        /// 100 means the full width. It is handed to the packer only for inline proof frames, and
        /// only when vertical translation is disallowed and the value is below 100.
        /// </summary>
        private int _percentageOfWidthFreeForUse = 100;

        #endregion

        #region Property
        public bool NoVerticalTranslationAllowed
        {
            get
            {
                return _noVerticalTranslationAllowed;
            }
            set
            {
                _noVerticalTranslationAllowed = value;
            }
        }
        public int PercentageOfWidthFreeForUse
        {
            get
            {
                return this._percentageOfWidthFreeForUse;
            }
            set
            {
                this._percentageOfWidthFreeForUse = value;
            }
        }
        #endregion
        #region constructors
        /// <summary>
        /// Chains to the comparer constructor, then stores the orientation and derives the
        /// large-image rotation flag from it.
        /// </summary>
        public MeasurableAreaAutoPlacementVisitor(IJob jobRoot,
                                                ImagePlacement imagePlacement,
                                                IPrinterPool iPrinterPool,
                                                IPaperPool iPaperPool,
                                                LengthUnit defaultUnit,
                                                Dictionary<LengthUnit, Guid> unitList,
                                                ImageOrientation orientationMode,
                                                LargeImage largeImage,
                                                IComparer<IJobElement> comparer)
            : this(jobRoot, imagePlacement, iPrinterPool, iPaperPool, defaultUnit, unitList, comparer)
        {
            this._imagePlacement = imagePlacement;
            this._orientationMode = orientationMode;
            this._largeImageRotation = GetLargeImageRotation(largeImage, orientationMode);
        }

        /// <summary>
        /// XOnly and Optimum force BothNotRotated. Other modes pass in the current field, which no
        /// earlier step of this constructor chain sets, so it keeps its initial value.
        /// </summary>
        public MeasurableAreaAutoPlacementVisitor(IJob jobRoot,
                                          ImagePlacement imagePlacement,
                                          IPrinterPool iPrinterPool,
                                          IPaperPool iPaperPool,
                                          LengthUnit defaultUnit,
                                          Dictionary<LengthUnit, Guid> unitList,
                                          AutoPlacementMode placementMode, 
                                          IComparer<IJobElement> comparer)
            : this(jobRoot, imagePlacement, iPrinterPool, iPaperPool, defaultUnit, unitList, comparer)
        {
            this._imagePlacement = imagePlacement;
            this._orientationMode = GetOrientationMode(placementMode, this._orientationMode);
        }
        /// <summary>
        /// Stores the comparer that every packer created by this visitor uses to order job
        /// elements.
        /// </summary>
        public MeasurableAreaAutoPlacementVisitor(IJob jobRoot,
                                                ImagePlacement imagePlacement,
                                                IPrinterPool iPrinterPool,
                                                IPaperPool iPaperPool,
                                                LengthUnit defaultUnit,
                                                Dictionary<LengthUnit, Guid> unitList,
                                                IComparer<IJobElement> comparer)
            : base(jobRoot, imagePlacement, iPrinterPool, iPaperPool, defaultUnit, unitList)
        {
            this._imagePlacement = imagePlacement;
            this._comparer = comparer;
        }

        /// <summary>
        /// Builds the visitor with the orientation/large-image constructor, then sets the two
        /// inline-proof options through an object initializer.
        /// </summary>
        internal static IVisitor Create(IJob jobRoot,
                                        ImagePlacement imagePlacement,
                                        IPrinterPool iPrinterPool,
                                        IPaperPool iPaperPool,
                                        LengthUnit defaultUnit,
                                        Dictionary<LengthUnit, Guid> unitList,
                                        ImageOrientation orientationMode,
                                        LargeImage largeImage,                                        
                                        IComparer<IJobElement> comparer,
                                        bool noVerticalTranslationAllowed,
                                        int percentageOfWidthFreeForUse)
        {
            return new MeasurableAreaAutoPlacementVisitor(jobRoot, imagePlacement, iPrinterPool, iPaperPool, defaultUnit, unitList, orientationMode, largeImage, comparer) { NoVerticalTranslationAllowed = noVerticalTranslationAllowed, PercentageOfWidthFreeForUse = percentageOfWidthFreeForUse };
        }
        #endregion constructors
        #region public methods


        /// <summary>
        /// Progress and cancellation callback: VisitJob hands it to the packer, and VisitFrame
        /// invokes it directly.
        /// </summary>
        public SetInfoDelegate OperationInfo
        {
            get
            {
                return _operationInfo;
            }
            set
            {
                _operationInfo = value;
            }
        }

        /// <summary>
        /// The checks run in order: the job must be non-null, then IVisited, then a concrete Job.
        /// Each failure returns an error result instead of throwing.
        /// </summary>
        public override CPTypes.QuarorioResult.IQuarorioResult Start(IJob job)
        {
            System.Diagnostics.Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info,
                                                 this.ToString() + ".Start()");

            if (null == job) return QuarorioResultFactory.GetErrorFromException(new System.NullReferenceException("Job element"));
            if (!(job is IVisited)) return QuarorioResultFactory.GetErrorFromException(new System.NullReferenceException("Job interface"));
            if (!(job is Job)) return QuarorioResultFactory.GetErrorFromException(new System.NullReferenceException("Job interface"));

            return VisitChildPattern.VisitChild(this, job);
        }
        #endregion public methods

        #region IVisitor methods
        public override IQuarorioResult VisitJob(Job job)
        {
            if (null == job) return QuarorioResultFactory.GetErrorFromException(new System.NullReferenceException("Job element"));

            IQuarorioResult res = QuarorioResultFactory.GetSuccess();

            // The layout unit is resolved from the print area's unit ID, so the frame distance is
            // expressed in the same integer units as _PrintArea.
            LengthUnit layoutUnit = UnitConverter.GetUnitFromID(this._PrintAreaUnitID, _unitList);
            Point distance = _imagePlacement.GetFrameDistanceAsInt(layoutUnit);

            PrinterBase printer = this._iPrinterPool.GetPrinter(job.Printer);
            IPrinterInternalMeasurementDeviceConstraints constraints = printer.Model.MeasureDeviceConstraints;

                IEnhancedPacking packaging = MeasurableAreaEnhancedPacking.Create(this._PrintArea, distance,
                                                                     job.Layout.GetLayoutUnit(_unitList), _unitList, _comparer, constraints);
                packaging.OperationInfo = _operationInfo; 
                packaging.ImageOrientation = _orientationMode;
                packaging.RotateLargeImages = _largeImageRotation;

                // All image frames of the job are packed in one call, and the union rectangle
                // grows by reference.
                res = packaging.PackFrames(FrameUtil.GetImageFrames(job), ref this._CurrentUnionRect);

            // Example: union Y = 100 and Height = 400 give a bottom of 500, which is converted to
            // double before BottomGapForRoll is added. Unlike VisitFrameIntern, no frame distance
            // is subtracted here.
            if (this._iPaperPool.IsPaperSizeRoll(this._JobRoot.PaperSizeID))
            {
                double iCurrentJobWidth = this._JobRoot.Layout.Width;
                double iHeightCurrentJob = RectUtil.GetRectDouble(this._CurrentUnionRect.Y + this._CurrentUnionRect.Height) + this._jobAddOnhelper.BottomGapForRoll;
                this._jobAddOnhelper.SetJobAddOnsAndGetRestrictedAreas(iCurrentJobWidth, iHeightCurrentJob);
            }
            return res;
        }
        /// <summary>
        /// Progress is reported once per frame, for the first child with a non-empty file path. The
        /// name is that child's image name, or empty if the child is not an IImage. An abort
        /// request throws JobElementOperationCanceledException rather than returning an error
        /// result.
        /// </summary>
        public override CPTypes.QuarorioResult.IQuarorioResult VisitFrame(Frame frame)
        {
            if (_operationInfo != null)
            {
                bool abort = false;
                string _name = string.Empty;
                foreach (IJobElement elem in frame.ReadOnlyChildsList)
                {
                    if (!string.IsNullOrEmpty(elem.FilePathName))
                    {
                        if (elem is IImage)
                            _name = ((IImage)elem).Name;
                        _operationInfo(100.0, _name, ref abort);
                        break;
                    }
                }
                if (abort) throw new JobElementOperationCanceledException();
            }
            if (null == frame)
                return QuarorioResultFactory.GetErrorFromException(new System.NullReferenceException("Frame element"));

            return this.VisitFrameIntern(frame);
        }
        #endregion IVisitor methods

        #region private methods

        /// <summary>
        /// The frame's layout unit must equal the print area unit, because widths are compared
        /// directly against _PrintArea.
        /// </summary>
        private IQuarorioResult VisitFrameIntern(Frame frame)
        {
            ILayout layout = frame.Layout;
            if(layout.UnitID != this._PrintAreaUnitID)
                return QuarorioResultFactory.GetErrorFromException(new System.InvalidOperationException("Invalid unit"));

            IQuarorioResult res = QuarorioResultFactory.GetSuccess();
            // A frame wider than the print area is still accepted if its rotated height fits.
            // Example: print area width 1000, frame width 1200 and rotated height 900 lets layout
            // continue, while a rotated height of 1100 fails.
            if (RectUtil.GetRectInt(layout.Width) > this._PrintArea.Width)
            {
                res = FrameUtil.ReadRotatedFrameSize(frame.SizeXml, layout.GetLayoutUnit(_unitList), out double iRotHeight, out double iRotWidth);
                if (res.IsError)
                    return res;

                // With PaperTintBleed, the tint margins are added to the rotated dimensions before
                // the fit test.
                if(frame.PaperTintAreaType == PaperTintAreaType.PaperTintBleed)
                {
                    iRotHeight += frame.PaperTintArea.X0 + frame.PaperTintArea.X1;
                    iRotWidth += frame.PaperTintArea.Y0 + frame.PaperTintArea.Y1;
                }
                if (RectUtil.GetRectInt(iRotHeight) > this._PrintArea.Width)
                {
                    // Add-on positions are reset before the too-large error is returned with its
                    // localized user message.
                    this._jobAddOnhelper.ResetJobAddonPositions();
                    res = QuarorioResultFactory.GetError(QuarorioResultType.GENERAL_ERROR);
                    res.UserMessage = QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_FrameToLarge;
                    return res;
                }
            }
            LengthUnit layoutUnit = UnitConverter.GetUnitFromID(this._PrintAreaUnitID, _unitList);
            Point distance = this._imagePlacement.GetFrameDistanceAsInt(layoutUnit);

            // The job root is required here for the printer lookup and the roll check.
            if (this._JobRoot == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new System.InvalidOperationException("Job is null."));
            }
            PrinterBase printer = this._iPrinterPool.GetPrinter(this._JobRoot.Printer);
            IPrinterInternalMeasurementDeviceConstraints constraints = printer.Model.MeasureDeviceConstraints;
            FrameType fType = FrameUtil.GetFrameType(frame);

            // Any frame other than an inline proof reinitializes the job environment, then repacks
            // all image frames of the job root from scratch.
            if (fType != FrameType.InlineProofFrame)
                {
                    res = this.InitJobEnvironment();
                    if (res.IsError)
                        return res;
                    IEnhancedPacking constraintpaging = MeasurableAreaEnhancedPacking.Create(this._PrintArea, distance,
                                                                             layout.GetLayoutUnit(_unitList), _unitList, _comparer, constraints);
                    constraintpaging.ImageOrientation = _orientationMode;
                    constraintpaging.RotateLargeImages = _largeImageRotation;
                    res = constraintpaging.PackFrames(FrameUtil.GetImageFrames(_JobRoot),
                                                        ref this._CurrentUnionRect);
                }
            else
                    {
                        // Inline proof frames get their own packer, which carries the
                        // vertical-translation options in addition to orientation and large-image
                        // rotation.
                        IEnhancedPacking packaging = MeasurableAreaEnhancedPacking.Create(this._PrintArea, distance,
                                                                             layout.GetLayoutUnit(_unitList), _unitList, _comparer, constraints);
                        packaging.NoVerticalTranslationAllowed = this._noVerticalTranslationAllowed;
                if (this._noVerticalTranslationAllowed && this._percentageOfWidthFreeForUse < 100)
                {
                    packaging.PercentageOfWidthFreeForUse = this._percentageOfWidthFreeForUse;
                }
                        if (!res.Succeeded)
                        {
                            return res;
                        }

                        // Layout of the inline proof frame starts again from the origin.
                        this._NextFramePosition = new Point(0, 0);

                        packaging.ImageOrientation = _orientationMode;
                        packaging.RotateLargeImages = _largeImageRotation;
                        IList<IJobElement> images = FrameUtil.GetImageFrames(this._JobRoot);
                        // The inline proof frame is appended after the job's image frames so that
                        // it is packed together with them.
                        images.Add(frame);
                        res = packaging.PackFrames(images, ref this._CurrentUnionRect);
                    }
            if (this._iPaperPool.IsPaperSizeRoll(this._JobRoot.PaperSizeID))
            {
                double iCurrentJobWidth = this._JobRoot.Layout.Width;
                // Unlike VisitJob, distance.Y is subtracted from the bottom. Example: Y = 0,
                // Height = 520 and distance.Y = 20 give 500 before the roll gap is added.
                double iHeightCurrentJob = RectUtil.GetRectDouble(this._CurrentUnionRect.Y + this._CurrentUnionRect.Height - distance.Y) + this._jobAddOnhelper.BottomGapForRoll;
                this._jobAddOnhelper.SetJobAddOnsAndGetRestrictedAreas(iCurrentJobWidth, iHeightCurrentJob);
            }
            return res;
        }
        private ImageOrientation GetOrientationMode(AutoPlacementMode placement, ImageOrientation orientation)
        {
            if (placement == AutoPlacementMode.XOnly || placement == AutoPlacementMode.Optimum)
            {
                return ImageOrientation.BothNotRotated;
            }
            return orientation;

        }
        /// <summary>
        /// NeverRotated always yields true whatever the large-image mode. Otherwise rotate,
        /// never-resize and resize-to-smaller yield true, keep-orientation, force-rotate and
        /// never-print-large yield false, and unlisted values yield true.
        /// </summary>
        private bool GetLargeImageRotation(LargeImage largeImage, ImageOrientation orientation)
        {
            if (orientation == ImageOrientation.NeverRotated)
            {
                return true;
            }
            switch (largeImage)
            {
                case LargeImage.lImgRotate: return true;
                case LargeImage.NeverResizeAndPrintLarge: return true;
                case LargeImage.ResizeToNextSmallerSupportedMedia: return true;
                case LargeImage.Allow_Rotate_KeepOrientation: return false;
                case LargeImage.Force_Rotate: return false;
                case LargeImage.NeverPrintLarge: return false;
                default: return true;
            }
        }

        #endregion private methods
        #region private member variables

        /// <summary>
        /// Optional; when null, VisitFrame skips progress reporting and cancellation entirely.
        /// </summary>
        private SetInfoDelegate _operationInfo;
        private IComparer<IJobElement> _comparer;



        #endregion private member variables
    }
}
