/*
 * Walks a job tree (job root, job, frame, image) and fills in the screen settings of every channel
 * of 1-bit images from the one-bit settings of the frame's workflow. VisitFrame looks up the
 * workflow in the cache and stores it in _currentWorkflow just before it dispatches each image
 * child, and VisitImage reads that field, so images only get workflow-based values when reached
 * through a frame. Create must be called first to get an instance, then Start is called with the
 * root element. Child results are ignored, and every visit method returns success.
 */
using BasicTools;
using BasicTools.Interfaces;
using BasicTools.Logging;
using QUARORIO.Caching;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CacheStructure.Controllers.Base;
using QUARORIO.CPTypes.QuarorioResult;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace QUARORIO.Types
{
	/// <summary>
	/// This class is responsible for mapping the one bit screening settings
	/// of the workflow to the channels of the images of the current job.
	/// </summary>
	[ComVisible(false)]
    class WorkflowToJobDescreeningMappingVisitor : VisitorBase<WorkflowToJobDescreeningMappingVisitor>, IVisitorLauncher<IJobElement>
    {
        /// <summary>
        /// Looked up once for each image child of a frame, using the frame's WorkflowID.
        /// </summary>
        IWorkflowCache _workflowCache;
        /// <summary>
        /// Target unit for screen frequencies: existing dot-shape-only values are converted to it,
        /// and reset channels get it as their default unit.
        /// </summary>
        QUARORIO.BasicTypes.Types.ScreenSizeUnit _defaultScreenUnit;
        /// <summary>
        /// Replaced each time a frame reaches an image child, and becomes null if the cache has no
        /// such workflow; it is not cleared when the frame is done.
        /// </summary>
        IWorkflow _currentWorkflow;

        private WorkflowToJobDescreeningMappingVisitor(IWorkflowCache workflowCache, QUARORIO.BasicTypes.Types.ScreenSizeUnit defaultScreenUnit)
        {
            _defaultScreenUnit = defaultScreenUnit;
            _workflowCache = workflowCache;
        }

        /// <summary>
        /// The creator of the visitor.
        /// </summary>
        internal static WorkflowToJobDescreeningMappingVisitor Create(IWorkflowCache workflowCache, QUARORIO.BasicTypes.Types.ScreenSizeUnit defaultScreenUnit)
        {
            try
            {
                // A null cache yields null instead of an instance, so callers must check the
                // returned value.
                if (workflowCache == null) { return null; }

                return new WorkflowToJobDescreeningMappingVisitor(workflowCache, defaultScreenUnit);
            }
            catch (Exception ex)
            {
                // Construction failures are traced and turned into a null return rather than
                // rethrown.
                TraceBase<WorkflowToJobDescreeningMappingVisitor>.StaticTrace(ex, "Create");
                return null;
            }
        }

        /// <summary>
        /// The starter function for the particular visitor
        /// </summary>
        public IQuarorioResult Start(IJobElement jobElement)
        {
            try
            {
                Trace(TraceLevels.Verbose, ".Start()");

                // The traversal starts from whatever element is passed, not only from a job root.
                return VisitChildPattern.VisitChild(this, jobElement);
            }
            catch (Exception ex)
            {
                // Any exception thrown anywhere in the traversal ends here and becomes an error
                // result.
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        /// <summary>
        /// This function is responsible for the particular element IJobElement
        /// IJobElement
        /// {
        ///   string XmlFragment { set; get; }
        ///   IJobElement VisitDispatcher(ISimpleVisitor vis);
        /// }
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        public override IQuarorioResult VisitJob(QUARORIO.Caching.JobElements.Job job)
        {
            Trace(TraceLevels.Verbose, ".VisitJob()");

            // Child results are discarded, so a job reports success even if a child visit fails.
            foreach (IJobElement elem in job.ChildsList)
            {
                VisitChildPattern.VisitChild(this, elem);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// This function is responsible for the particular element IJobElement
        /// IJobElement
        /// {
        ///   string XmlFragment { set; get; }
        ///   IJobElement VisitDispatcher(ISimpleVisitor vis);
        /// }
        /// </summary>
        /// <param name="frame"></param>
        /// <returns></returns>
        public override IQuarorioResult VisitFrame(QUARORIO.Caching.JobElements.Frame frame)
        {
            Trace(TraceLevels.Verbose, ".VisitFrame()");

            IQuarorioResult retVal = QuarorioResultFactory.GetSuccess();

            foreach (IJobElement elem in frame.ChildsList)
            {
                // The lookup runs only for image children and is repeated for each one, so frames
                // without images never touch the cache.
                if (elem is IImage)
                {
                    _currentWorkflow = _workflowCache.Get(frame.WorkflowID);
                }
                // Non-image children are still dispatched, but they see whatever workflow was
                // stored last.
                VisitChildPattern.VisitChild(this, elem);
            }

            return retVal;
        }

        /// <summary>
        /// This function is responsible for the particular element IJobElement
        /// IJobElement
        /// {
        ///   string XmlFragment { set; get; }
        ///   IJobElement VisitDispatcher(ISimpleVisitor vis);
        /// }
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public override IQuarorioResult VisitImage(QUARORIO.Caching.JobElements.ImageDef image)
        {
            Trace(TraceLevels.Verbose, ".VisitImage()");

            IQuarorioResult retVal = QuarorioResultFactory.GetSuccess();

            // A missing workflow is not an error; the image's channels are left unchanged.
            if (_currentWorkflow == null)
            {
                Trace(TraceLevels.Verbose, "Internal Message: WorkflowToJobDescreeningMappingVisitor::VisitImage: No workflow found. This is no problem when you have imported a job from a workflow which does not exist on your system");
                return retVal;
            }

            // Only images with exactly 1 bit per channel are mapped; an 8-bit image, for example,
            // returns here untouched.
            if (1 != image.SourceImageDescription.BitsPerChannel)
            {
                return retVal;
            }

            // The loop changes the screen info of each channel in place through Current.
            IEnumerator<IChannel> e = image.Channels.GetEnumerator();

            while (e.MoveNext())
            {
                // Channels whose last search was dot-shape-only keep their angle, type and
                // frequency value; they only get their frequency moved into the default unit when
                // it is in a different unit.
                if (e.Current.ScreenInfo != null && e.Current.ScreenInfo.ModeOfLastSearch == QUARORIO.BasicTypes.Types.SearchMode.DotShapeOnly)
                {
                    if (e.Current.ScreenInfo.FreqUnit != _defaultScreenUnit)
                    {
                        double dNewScreenFreq = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(e.Current.ScreenInfo.ScreenFreq, e.Current.ScreenInfo.FreqUnit, _defaultScreenUnit);

                        e.Current.ScreenInfo.FreqUnit = _defaultScreenUnit;
                        e.Current.ScreenInfo.ScreenFreq = dNewScreenFreq;
                    }

                    // Skips the reset below, so the stored settings of these channels are never
                    // replaced by defaults.
                    continue;
                }

                // Every other channel gets these defaults: the default unit, an undefined search
                // mode, angle 0, frequency 60 and automatic screening. Later branches only refine
                // them.
                e.Current.AddScreenInfo();
                e.Current.ScreenInfo.FreqUnit = _defaultScreenUnit;
                e.Current.ScreenInfo.ModeOfLastSearch = QUARORIO.BasicTypes.Types.SearchMode.Undefined;
                e.Current.ScreenInfo.ScreenAngle = 0;
                e.Current.ScreenInfo.ScreenFreq = 60;
                e.Current.ScreenInfo.ScreenType = QUARORIO.CPTypes.Types.ScreenState.Auto;

                // For a spot-colour channel with automatic search turned off, the mode and type
                // change to dot-shape-only and bypass, while angle 0 and frequency 60 stay.
                if (e.Current.ColorDefinition.ChannelColor == QUARORIO.BasicTypes.Types.ChannelType.UniColor)
                {
                    if (!_currentWorkflow.OneBitSearchModes.UseAutoSearchModeSpotcolor)
                    {
                        e.Current.ScreenInfo.ModeOfLastSearch = QUARORIO.BasicTypes.Types.SearchMode.DotShapeOnly;
                        e.Current.ScreenInfo.ScreenType = QUARORIO.CPTypes.Types.ScreenState.Bypass;
                    }
                }
                else if (e.Current.ColorDefinition.ChannelColor == QUARORIO.BasicTypes.Types.ChannelType.CyanPlate ||
                         e.Current.ColorDefinition.ChannelColor == QUARORIO.BasicTypes.Types.ChannelType.YellowPlate ||
                         e.Current.ColorDefinition.ChannelColor == QUARORIO.BasicTypes.Types.ChannelType.MagentaPlate ||
                         e.Current.ColorDefinition.ChannelColor == QUARORIO.BasicTypes.Types.ChannelType.BlackPlate)
                {
                    // Process-colour plates take nominal values from the workflow's one-bit screen
                    // set only when automatic search is turned off; otherwise they keep the
                    // automatic defaults.
                    if (!_currentWorkflow.OneBitSearchModes.UseAutoSearchMode)
                    {
                        IScreenSetChannel ssChannel = null;

                        foreach (IScreenSetChannel currScreenSetChannel in _currentWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList)
                        {
                            // The screen-set name is suffixed with "Plate", then compared with
                            // the enum name of the channel colour. For example, a channel named
                            // "Black" becomes "BlackPlate". The comparison is ordinal and ignores
                            // case.
                            if (string.Equals(string.Format("{0}Plate", currScreenSetChannel.ChannelName), e.Current.ColorDefinition.ChannelColor.ToString(), StringComparison.OrdinalIgnoreCase))
                            {
                                // The first match wins, so a later screen-set channel with the
                                // same name is never used.
                                ssChannel = currScreenSetChannel;
                                break;
                            }
                        }

                        // Without a match the plate keeps the defaults set above. With a match,
                        // the unit comes from the screen set and can differ from the default unit.
                        if (ssChannel != null)
                        {
                            e.Current.ScreenInfo.ModeOfLastSearch = QUARORIO.BasicTypes.Types.SearchMode.DotShapeOnly;
                            e.Current.ScreenInfo.FreqUnit = ssChannel.Unit;
                            e.Current.ScreenInfo.ScreenAngle = ssChannel.NominalScreenAngle;
                            e.Current.ScreenInfo.ScreenFreq = ssChannel.NominalScreenFrequency;
                            e.Current.ScreenInfo.ScreenType = QUARORIO.CPTypes.Types.ScreenState.Manual;
                        }
                    }
                }
            }

            // Success is returned whether or not any channel was changed.
            return retVal;
        }

        /// <summary>
        /// This function is responsible for the particular element IJobElement
        /// IJobElement
        /// {
        ///   string XmlFragment { set; get; }
        ///   IJobElement VisitDispatcher(ISimpleVisitor vis);
        /// }
        /// </summary>
        /// <param name="jobRoot"></param>
        /// <returns></returns>
        public override IQuarorioResult VisitJobRoot(QUARORIO.Caching.JobElements.JobRoot jobRoot)
        {
            Trace(TraceLevels.Verbose, ".VisitJobRoot()");

            // Like VisitJob, this ignores child results and always reports success.
            foreach (IJobElement elem in jobRoot.ChildsList)
            {
                VisitChildPattern.VisitChild(this, elem);
            }

            return QuarorioResultFactory.GetSuccess();
        }

    }

}
