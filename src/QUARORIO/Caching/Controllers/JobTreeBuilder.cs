/*
 * Builds print job trees from groups of image files. Each job sits under its own job root and
 * holds frames; a frame carries an image tree, primer and derivate strips when a primer template
 * exists, and an optional label, while job-level strip frames and a job label frame sit beside the
 * image frames. CreateJobTrees starts one job and places frames through layout size and position
 * visitors. When a frame reports MaxImagesReached and multiple jobs are allowed, it opens a
 * further job. AddImagesToJobTree places new frames into an existing job. Template-derived
 * constraint fields are rebuilt per call and per frame so no element instance ends up under two
 * parents.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Threading;
using System.Linq;
using System.Diagnostics;

using System.Linq.Expressions;
using System.Windows.Forms;

using QUARORIO.CP;
using QUARORIO.Db;
using QUARORIO.Util;
using QUARORIO.Util.Interfaces;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.MarkerTypes;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.BasicTypes.Types;

using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Standard;
using QUARORIO.CP.SpotColors;

using QUARORIO.Types;
using PelreVan.JobTemplateParams;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Managers;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Utilities;
using QUARORIO.CacheStructure.Controllers.Helper;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Localized.Resources.Properties;

using BasicTools;
using BasicTools.Logging;
using BasicTools.Util;

using QUARORIO.Tools;
using QUARORIO.Tools.XML;
 
namespace QUARORIO.Caching.Controllers
{
    /// <summary>
    /// Per-call state lives in fields. The template objects and constraint elements set by
    /// CreateJobTrees or AddImagesToJobTree are read later by the private builders, so calls on one
    /// instance are not independent of each other. The public entry points must set these fields
    /// before the helpers that use them run.
    /// </summary>
    [Log("Job")]
    class JobTreeBuilder : global::BasicTools.TraceBase<JobTreeBuilder>, IJobTreeBuilder
    {
        #region fieldMembers
        /// <summary>
        /// Source of new frames, jobs, strips, labels and images. It also supplies the
        /// IJobTreeRules that every AddChild in this class is checked against first.
        /// </summary>
        JobElementFactory _jobElementFactory = null;

        /// <summary>
        /// Template stored by the last public entry point. AddFrameToNewJob reads it to give a
        /// split-off job the same job strips and job label as the first job.
        /// </summary>
        DefaultAdditionalJobElements _defaultAdditionalJobElements = null;

        /// <summary>
        /// Job template stored by CreateJobTrees. AddFrameToNewJob reuses it so each split-off job
        /// gets the same copies, priority and paper tint settings as the first one.
        /// </summary>
        JobTemplateParams _defaultJobTemplateParams = null;
        /// <summary>
        /// Scale option passed to every Layout created in this class and to the image tree builder.
        /// </summary>
        ScaleOption _defaultScaleType = ScaleOption.NotSet;
        /// <summary>
        /// Colour engine passed on to each image tree builder created in
        /// BuildAndFillImageTreeForFrame.
        /// </summary>
        ICCEngine _defaultEngine = ICCEngine.NotSet;

        /// <summary>
        /// Database access. It supplies the file settings XML that decides whether an image is
        /// multi-page and is also handed to the image tree builder.
        /// </summary>
        IDbCommon _db = null;

        /// <summary>
        /// Current processing parameters: job name, printer, calibration container and standard
        /// detail. SetJobProperties reads the calibration container from this field rather than
        /// from its parameter, so the field must be set before a job is built.
        /// </summary>
        ProccessingParamsIDs _jobProccessingParameters = null;
        /// <summary>
        /// Frame label for the next frame. It is added to a frame as it is, not cloned, so
        /// RefreshConstraintsBasedJobElements replaces it before each frame to keep two frames from
        /// sharing one label.
        /// </summary>
        ILabel _constraintLabel = null;
        /// <summary>
        /// Primer strip for the next frame. Like the label it is added directly and replaced per
        /// frame, and it is a disabled placeholder when the template has none.
        /// </summary>
        IStrip _constraintStripPrimer = null;
        /// <summary>
        /// Derivate strip for the next frame, handled exactly like the primer strip.
        /// </summary>
        IStrip _constraintStripDerivate = null;
        /// <summary>
        /// Prepared job strip trees, each a frame holding a strip and a label.
        /// BuildAndFillStripsForJob clones these per job, so the list entries themselves stay
        /// outside every tree.
        /// </summary>
        List<IJobElement> _jobStrips = null;
        /// <summary>
        /// Prepared job label tree that BuildAndFillLabelForJob clones into each job. It is null
        /// when the template has no job label or the tree rules refused it.
        /// </summary>
        IJobElement _jobLabel = null;

        /// <summary>
        /// Pools of printers, papers, standards, strips, calibration containers and units that most
        /// lookups in this class go through.
        /// </summary>
        IWorkflowPools _iPools = null;
        IPathTranslate _pathTranslator = null;
        IInterop _interop = null;

        /// <summary>
        /// Maps each length unit to its ID. The constructor indexes it with the system default
        /// unit, so that unit must be present or the Dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        Dictionary<LengthUnit, Guid> _unitList = null;

        /// <summary>
        /// ID of the system default length unit. Frames, jobs, strips and labels are normalized to
        /// it with PhysicalUnitsConverter.NormalizeToUnit.
        /// </summary>
        Guid _defaultUnitID = Guid.Empty;
       
        JMSystemDefaults _systemDefaults = null;

        #endregion

        #region properties
        /// <summary>
        /// Set by each public entry point, so a value assigned from outside is replaced by the next
        /// CreateJobTrees, AddImagesToJobTree or CreateFrame call.
        /// </summary>
        public ProccessingParamsIDs JobProccessingParameters { get { return _jobProccessingParameters; } set { _jobProccessingParameters = value; } }
        /// <summary>
        /// Folder handed to every image tree builder created in BuildAndFillImageTreeForFrame.
        /// </summary>
        public String FileSystemFolder { get { return _fileSystemFolder; } set { _fileSystemFolder = value; } }

        private string _fileSystemFolder;

        /// <summary>
        /// Progress callback. When it is null, no progress is reported and no cancel is possible.
        /// When the callback sets its ref flag to true, the builder throws
        /// JobElementOperationCanceledException.
        /// </summary>
        public QUARORIO.Caching.JobElements.SetInfoDelegate OperationInfo { get => _operationInfo; set => _operationInfo = value; }

        private QUARORIO.Caching.JobElements.SetInfoDelegate _operationInfo;

        #endregion
        #region construction

        /// <summary>
        /// Stores the shared services and resolves the default unit ID once. It also prepares a
        /// placeholder label and two disabled placeholder strips so the constraint fields are not
        /// null before the first build.
        /// </summary>
        public JobTreeBuilder(JobElementFactory jobElementFactory, IWorkflowPools iPools, IInterop interop, Dictionary<LengthUnit, Guid> unitList, JMSystemDefaults systemDefaults,
                                    ScaleOption defaultScaleType, ICCEngine defaultEngine, IDbCommon db, IPathTranslate pathTranslator)
        {
            Trace(TraceLevels.Verbose, "JobTreeBuilder()");

            _iPools = iPools;

            _defaultScaleType = defaultScaleType;
            _defaultEngine = defaultEngine;

            _interop = interop;

            _unitList = unitList;
            _systemDefaults = systemDefaults;

            _defaultUnitID = _unitList[_systemDefaults.DefaultUnit];

            _jobElementFactory = jobElementFactory;

            _pathTranslator = pathTranslator;

            _constraintLabel = jobElementFactory.GetLabel(false);

            _constraintStripPrimer = jobElementFactory.GetStrip();
            // The placeholder is disabled so that, if it is ever added before a refresh, it stays
            // inactive instead of being processed as a real strip.
            _constraintStripPrimer.Enable = false;

            _constraintStripDerivate = jobElementFactory.GetStrip();
            _constraintStripDerivate.Enable = false;

            _jobStrips = new List<IJobElement>();

            _db = db;
        }
        #endregion

        #region publicMethods

        /// <summary>
        /// Creates all elements for Job tree based on template (default elements)
        /// </summary>
        public IQuarorioResult CreateJobTrees(List<ImageFileGroup> imageFileGroupList, DefaultAdditionalJobElements defaultAdditionalJobElements, JobTemplateParams defJobTemplParams, ProccessingParamsIDs jobProccessingParameters,bool allowMultipleJobs, IRipProperties ripProperties , PrinterBase printer, Guid patternId, ref List<IJobRoot> jobList)
        {
            Trace(TraceLevels.Verbose, ".CreateJobTrees()");

            // Starts as NotSet and is overwritten by every step. If imageFileGroupList is empty,
            // the frame loop never runs and one job without image frames is returned, provided the
            // earlier steps succeeded.
            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.NotSet);

            this._defaultAdditionalJobElements = defaultAdditionalJobElements;
            this._defaultJobTemplateParams = defJobTemplParams;
            // Stored in fields because AddFrameToNewJob, called while splitting, builds further
            // jobs from the same template and parameters.
            _jobProccessingParameters = jobProccessingParameters;

            //single constraints for jobstrip, label, primer- and derivatestrip are created because they should not be childs of multiple parents!
            result = CreateConstraintsBasedJobElements(imageFileGroupList, defaultAdditionalJobElements, jobProccessingParameters);
            
            if (!result.Succeeded)
                return result;

            // Collects one root per job in creation order. It reaches the caller through jobList
            // only when the whole build succeeds, so on failure jobList keeps its previous
            // content.
            List<IJobRoot> jobRootList = new List<IJobRoot>();

            IJobTreeRules iJobTreeRules = this._jobElementFactory.GetJobTreeRules();
            
            IJobRoot jobRoot = _jobElementFactory.GetJobRoot();

            //first create a job and add it to root
            IJob currentJob = _jobElementFactory.GetJob();
            // Besides name, copies and printer, SetJobProperties computes the job layout from the
            // printer's paper, so the job has a size before strips and label are laid out.
            result = this.SetJobProperties(currentJob, jobProccessingParameters, defJobTemplParams);

            if (!result.Succeeded)
                return result;

            result = this.AddJobToJobRoot(iJobTreeRules, jobRoot, currentJob);

            if (!result.Succeeded)
                return result;

            jobRootList.Add(jobRoot);

            //layoutvisitor for single frame (with strips but without label!!)
           IVisitorLauncher<IJobElement> layoutsizeVisitor = VisitorFactory.GetLayoutSizeVisitor(PhysicalUnitsConverter.GetUnitFromID(_defaultUnitID, _unitList), _unitList, _interop, _pathTranslator);
           (layoutsizeVisitor as QUARORIO.CacheStructure.Controllers.LayoutSizeVisitor).CPSystemPools = _iPools;
           (layoutsizeVisitor as QUARORIO.CacheStructure.Controllers.LayoutSizeVisitor).Job = currentJob;

            //and set strips befor layout is calculated
           if (defaultAdditionalJobElements.DefaultJobStripList.Count > 0)
           {
               // Job strips and the job label become children before the first size pass on the
               // job, because that pass measures the job together with them.
               result = this.BuildAndFillStripsForJob(currentJob);
               if (!result.Succeeded)
                   return result;
           }

            //and set label befor layout is calculated
            if (defaultAdditionalJobElements.DefaultJobLabel != null)
            {
                result = this.BuildAndFillLabelForJob(currentJob);
                if (!result.Succeeded)
                    return result;
            }

            if (defaultAdditionalJobElements.SpotSetItems != null)
            {
                // The cast assumes the template's spot set items already implement
                // IEnumerable<ISpotSetItem>; any other object makes it throw InvalidCastException.
                currentJob.SpotSetItems = (System.Collections.Generic.IEnumerable<ISpotSetItem>)defaultAdditionalJobElements.SpotSetItems;
            }

            // Sizes the job with its strips and label but with no image frames yet.
            result = layoutsizeVisitor.Start(currentJob);
            if (!result.Succeeded)
                return result;  
               
            // Positions frames in the first job. AddFrameToNewJob replaces it by reference when a
            // new job is opened, so later frames are measured against that job.
            IVisitorLauncher<IFrame> layoutPositionVisitor = VisitorFactory.GetLayoutPositionVisitor(currentJob, _systemDefaults.ImagePlacement, _iPools.PrinterPool, _iPools.PaperPool, _systemDefaults.DefaultUnit, _unitList);

            // A fresh size visitor used for single frames from here on; the earlier instance has
            // run over the whole job.
            layoutsizeVisitor = VisitorFactory.GetLayoutSizeVisitor(PhysicalUnitsConverter.GetUnitFromID(_defaultUnitID, _unitList), _unitList, _interop, _pathTranslator);
            (layoutsizeVisitor as QUARORIO.CacheStructure.Controllers.LayoutSizeVisitor).CPSystemPools = _iPools;
            (layoutsizeVisitor as QUARORIO.CacheStructure.Controllers.LayoutSizeVisitor).Job = currentJob;

            // This positioning visitor is created for the first job and renewed for each job opened by splitting.
            IVisitorLauncher<IFrame> visitorPosLauncher = VisitorFactory.GetAddImageLayoutPositionVisitor(currentJob, _systemDefaults.ImagePlacement, _systemDefaults.DefaultUnit, _unitList, _iPools.PrinterPool, _iPools.PaperPool);

            //get printable area of printer and paper settings for job
            RectangleF printableArea;

            // The printable area and paper size set up the job size visitor, which runs once per
            // job after all frames are placed.
            result = this.GetPrintableArea(currentJob, out printableArea);

            // Only an IsError result stops here, and its user message is traced before returning.
            if(result.IsError){
                Trace(TraceLevels.Info, result.UserMessage);
                return result;
            }

            PaperSizeSettings paperSizeSettings = _iPools.PaperPool.GetPaperSizeSettings(currentJob.PaperSizeID);

            IVisitorLauncher<IJob> jobsizeVisitor = VisitorFactory.GetJobSizeVisitor(printableArea, paperSizeSettings);

            //final build and fill frames
            foreach (ImageFileGroup imageFileGroup in imageFileGroupList)
            {
                IFrame currentFrame = null;

                // CreateFrame refreshes the constraint strips and label first, so this frame gets
                // its own instances. The workflow argument is null, so a multi-channel image still
                // gets its strips here.
                result = CreateFrame(imageFileGroup, defaultAdditionalJobElements, defJobTemplParams, jobProccessingParameters, ripProperties, printer, null, patternId, out currentFrame);

                if (!result.Succeeded)
                    return result;

                //refresh frame layout
                result = layoutsizeVisitor.Start(currentFrame);
                if (!result.Succeeded)
                    return result;

                //calculate if job gets to large
                if (currentJob.ReadOnlyChildsList.Count > _systemDefaults.MaxImagesInJob)
                {
                    // The count covers every child of the job, job strip and job label frames
                    // included, and is taken before the current frame is added. For example, with
                    // MaxImagesInJob 10 and 11 children already present, this frame goes to the
                    // split branch below.
                    result = QuarorioResultFactory.GetError(QuarorioResultType.MaxImagesReached);
                }

                if (result.Succeeded)
                {
                    //until reaching layout position region!!
                    result = layoutPositionVisitor.Start(currentFrame);
                    // MaxImagesReached from the positioning visitors is tolerated and handled
                    // below; any other failure ends the build.
                    if (!result.Succeeded && QuarorioResultType.MaxImagesReached != result.ResultType)
                    {
                        return result;
                    }

                    //try to get a position and add Frame to Job (recurisvely)
                    result = visitorPosLauncher.Start(currentFrame);

                    // The result now comes from visitorPosLauncher alone, so a MaxImagesReached
                    // from layoutPositionVisitor above is replaced by this call's outcome.
                    if (!result.Succeeded && QuarorioResultType.MaxImagesReached != result.ResultType)
                    {
                        return result;
                    }
                }
        
                if (result.Succeeded)
                {
                    // A placed frame joins the current job only when the tree rules allow it;
                    // otherwise TreeRule ends the build.
                    result = AddFrameToJob(currentJob, iJobTreeRules, currentFrame);
                }
                else if (!result.Succeeded && result.ResultType == QuarorioResultType.MaxImagesReached)
                {
                    // Split case. The full job gets its add-on layout position pass, with failures
                    // only traced, and the frame then starts a new job. The position launcher is
                    // rebuilt because currentJob now refers to that new job. Without multiple jobs
                    // the frame is added to the full job anyway.
                    if (allowMultipleJobs)
                    {
                        IQuarorioResult res = VisitorFactory.GetJobAddOnLayoutPositionVisitor(_iPools.Units, _iPools.PaperPool, _iPools.PrinterPool, _systemDefaults.DefaultUnit).Start(currentJob);
                        TraceIf(!res.Succeeded, TraceLevels.Info, res.UserMessage);
                        result = AddFrameToNewJob(iJobTreeRules, currentFrame, ref jobRootList, ref layoutPositionVisitor, ref currentJob); //if there is a limit in images per file -> ne job per image
                        visitorPosLauncher = VisitorFactory.GetAddImageLayoutPositionVisitor(currentJob, _systemDefaults.ImagePlacement, _systemDefaults.DefaultUnit, _unitList, _iPools.PrinterPool, _iPools.PaperPool);
                    }
                    else
                    {
                        //No multiple Jobs alllowed, just add it to the current job
                        result = AddFrameToJob(currentJob, iJobTreeRules, currentFrame);
                    }
                }

                if (!result.Succeeded)
                {
                    return result;
                }
            }
            // Only the first image frame of the last job is checked. A V2 label placed at the
            // bottom there triggers one more size pass over that job.
            bool needToRecalcaulateJob = false;
            //Check if the label of the first image frame is placed down
            foreach (IJobElement jelem in currentJob.ReadOnlyChildsList)
            {
                if (FrameUtil.GetFrameType(jelem as IFrame) == FrameType.ImageFrame)
                {
                    foreach (IJobElement jelem2 in (jelem as IFrame).ReadOnlyChildsList)
                    {
                        if (jelem2 is ILabel)
                        {
                            ILabel jl = jelem2 as ILabel;
                            if (jl.DesignVersion == LabelDesignVersion.V2 && jl.Position == LabelStripPosition.cspBottom)
                            {
                                needToRecalcaulateJob = true;
                                break;
                            }
                        }
                    }
                    // Leaves after the first image frame, whether or not a matching label was
                    // found.
                    break;
                }
            }
            //calc without frames, just label
            if (needToRecalcaulateJob)
            {
                // A fresh size visitor runs over the whole job so the bottom label is taken into
                // account.
                layoutsizeVisitor = VisitorFactory.GetLayoutSizeVisitor(PhysicalUnitsConverter.GetUnitFromID(_defaultUnitID, _unitList), _unitList, _interop, _pathTranslator);
                (layoutsizeVisitor as QUARORIO.CacheStructure.Controllers.LayoutSizeVisitor).CPSystemPools = _iPools;
                (layoutsizeVisitor as QUARORIO.CacheStructure.Controllers.LayoutSizeVisitor).Job = currentJob;
                result = layoutsizeVisitor.Start(currentJob);
                if (!result.Succeeded)
                    return result;
            }

            // Screen frequencies in every job are converted to the default screen unit before the
            // final passes.
            foreach (IJobRoot jr in jobRootList)
                SetScreeningInfoUnits(GetJobFromJobRoot(jr));

            if (result.Succeeded)
            {
                foreach (IJobRoot jr in jobRootList)
                {
                    // For each job: fit the layout to the paper, run the add-on position pass with
                    // failures only traced, choose preferred software filters per frame, then mark
                    // the job Init.
                    IJob job = GetJobFromJobRoot(jr);
                    //layout resizing to paperfit and backsized is done now here 
                    jobsizeVisitor.Start(job);

                    IQuarorioResult res = VisitorFactory.GetJobAddOnLayoutPositionVisitor(_iPools.Units, _iPools.PaperPool, _iPools.PrinterPool, _systemDefaults.DefaultUnit).Start(job);
                    TraceIf(!res.Succeeded, TraceLevels.Info, res.UserMessage);

                    StartPreferedSoftwareFilterVisitor(job);

                    job.State = PrintStatus.Init;
                }

                jobList = jobRootList; //everything went fine
            }

            return result;
        }

        private void StartPreferedSoftwareFilterVisitor(IJob job)
        {
            // Every child of the job is cast to IFrame; the image, strip and label frames built
            // here are all frames. Visitor failures are traced and do not change the build result.
            PrinterBase printer = _iPools.PrinterPool.GetPrinter(job.Printer);

            foreach (IJobElement je in job.ReadOnlyChildsList)
            {

               IQuarorioResult result = VisitorFactory.GetPreferedSoftwareFilterVisitor(_iPools.StripPool,_iPools.StdPool, printer).Start((IFrame)je);
               TraceIf(!result.Succeeded, TraceLevels.Info, result.UserMessage);
            }
        }


        private void SetScreeningInfoUnits(IJob job)
        {
            // Walks job to frames to images to channels. Only IImage children that have channels
            // are touched, and only channels whose frequency unit differs from the default screen
            // unit; a channel already in the default unit is left as it is.
            IList<IJobElement> frameList = job.ReadOnlyChildsList;

            for (int i = 0; i < frameList.Count; i++)
            {
                IChilds childs = frameList[i] as IChilds;
                if (childs != null)
                {
                    foreach (IJobElement child in childs.ReadOnlyChildsList)
                    {
                        if (child is IImage && ((IJobElement)child).Channels != null)
                        {
                            foreach (IChannel chan in ((IJobElement)child).Channels)
                            {
                                if (chan.ScreenInfo != null && chan.ScreenInfo.FreqUnit != _systemDefaults.DefaultScreenUnit)
                                {
                                    // The frequency is converted before FreqUnit is overwritten,
                                    // because the conversion needs the old unit as its source.
                                    double freq = CPTypes.StaticFct.UnitConverter.Convert(chan.ScreenInfo.ScreenFreq, chan.ScreenInfo.FreqUnit, _systemDefaults.DefaultScreenUnit);

                                    chan.ScreenInfo.FreqUnit = _systemDefaults.DefaultScreenUnit;
                                    chan.ScreenInfo.ScreenFreq = freq;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// creates a frame with all necessary components  based on one single imagefile and a default Frame
        /// </summary>
        public IQuarorioResult CreateFrame(ImageFileGroup imageFileGroup, DefaultAdditionalJobElements defaultAddons, JobTemplateParams defJobTemplParams, ProccessingParamsIDs jobProccessingParameters, IRipProperties ripProperties, PrinterBase printer, Types.IWorkflow workflowDef, Guid patternId, out IFrame frame)
        {
            // The frame is created before anything can fail, so the out parameter holds a frame
            // even when an error is returned.
            frame = _jobElementFactory.GetFrame();

            // Fresh copies of the strip and label templates for this frame, with dynamic labels
            // taken from this group's image info XML.
            IQuarorioResult result = RefreshConstraintsBasedJobElements(imageFileGroup, defaultAddons, jobProccessingParameters);

            if (!result.Succeeded)
                return result;

            result = SetFrameProperties(frame, defaultAddons.DefaultImageFrame, _defaultUnitID);

            if (!result.Succeeded)
                return result;
            
            // Stored because BuildAndFillImageTreeForFrame, strip preparation and later job builds
            // read the field.
            this._jobProccessingParameters = jobProccessingParameters;
        
            PrinterBase.PrinterModelCapabilities printerModel = null;

            // Both printer and workflowDef may be null. A null printer means no printer model, and
            // a null workflow means no workflow colour management and no multi-channel strip skip.
            if (printer != null)
                printerModel = printer.Model;

            IColorManagement wfColorManagementSettings = null;
            
            if (workflowDef != null)
                wfColorManagementSettings = workflowDef.ColorManagementSettings;

            result = BuildAndFillImageTreeForFrame(frame, imageFileGroup, ripProperties, printerModel, defJobTemplParams, defaultAddons, wfColorManagementSettings, patternId);

            if (!result.Succeeded)
                return result;

            // Both primer and derivate strips are added when a primer template exists; a missing
            // derivate template yields a disabled placeholder strip.
            if (defaultAddons.DefaultPrimerImageStrip != null)
                result = BuildAndFillStripsForFrame(frame, workflowDef);

            if (!result.Succeeded)
                return result;

            // The frame label is the refreshed constraint label, added only when the template
            // defines an image label.
            if (defaultAddons.DefaultImageLabel != null)
                result = BuildAndFillLabelForFrame(frame);

            return result;
        }


        /// <summary>
        /// Adds frames for new image groups to an existing job without splitting. Frames that find
        /// no position are left out, and the IDs of added frames are appended to
        /// addedFrameIDCollection. Progress is reported per frame, and a cancel request throws
        /// JobElementOperationCanceledException with earlier frames already added.
        /// </summary>
        public IQuarorioResult AddImagesToJobTree(List<ImageFileGroup> imageFileGroupList, DefaultAdditionalJobElements defaultAdditionalJobElements, JobTemplateParams defaultJobTemplParams, ProccessingParamsIDs jobProccessingParameters, IRipProperties ripProperties, PrinterBase printer, Guid patternId, ref IJob job, ref IList<Guid> addedFrameIDCollection)
        {
            Trace(TraceLevels.Verbose, ".AddImagesToJobTree()");

            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.NotSet);

            this._defaultAdditionalJobElements = defaultAdditionalJobElements;
            _jobProccessingParameters = jobProccessingParameters;

            //constraint elements for strips and label are created because they should not exist multiple in Job tree (they become layout child after calculation)!
            result = CreateConstraintsBasedJobElements(imageFileGroupList, defaultAdditionalJobElements, jobProccessingParameters);

            if (!result.Succeeded)
                return result;

            IJob currentJob = job;

            // Position launcher built once for the given job. Every placed frame is added straight
            // away, so later frames are positioned with it present.
            IVisitorLauncher<IFrame> visitorPosLauncher = VisitorFactory.GetAddImageLayoutPositionVisitor(currentJob, _systemDefaults.ImagePlacement, _systemDefaults.DefaultUnit, _unitList, _iPools.PrinterPool, _iPools.PaperPool);
            IVisitorLauncher<IJobElement> layoutSizeVisitor = VisitorFactory.GetLayoutSizeVisitor(PhysicalUnitsConverter.GetUnitFromID(_defaultUnitID, _unitList), _unitList, _interop, _pathTranslator);

            // Reused one-element list for AddChilds, cleared before each add.
            IList<IJobElement> frameList = new List<IJobElement>();
            // Counts processed frames for progress, starting at 0. With 4 groups the reports are
            // 0, 0.25, 0.5 and 0.75.
            double frameNameProgress = 0;
            foreach (ImageFileGroup imageFileGroup in imageFileGroupList)
            {
                //single constraints for jobstrip, label, primer- and derivatestrip are created because they should not be childs of multiple parents!

                result = RefreshConstraintsBasedJobElements(imageFileGroup, defaultAdditionalJobElements, jobProccessingParameters);

                if (!result.Succeeded)
                    return result;

                IFrame currentFrame = _jobElementFactory.GetFrame();

                result = SetFrameProperties(currentFrame, defaultAdditionalJobElements.DefaultImageFrame, _defaultUnitID);

                if (!result.Succeeded)
                    return result;

                // Unlike CreateFrame, no workflow colour management is passed. printer must not be
                // null here because its Model is read.
                result = BuildAndFillImageTreeForFrame(currentFrame, imageFileGroup, ripProperties, printer.Model, defaultJobTemplParams, defaultAdditionalJobElements, null, patternId);

                if (!result.Succeeded)
                    return result;

                // Progress is reported after the image tree exists, so the frame's image name or
                // file path can be shown.
                SetProgressAndAskForCancel(imageFileGroupList, frameNameProgress, currentFrame);
                frameNameProgress++;

                if (defaultAdditionalJobElements.DefaultPrimerImageStrip != null)
                    result = this.BuildAndFillStripsForFrame(currentFrame, null);

                if (!result.Succeeded)
                    return result;

                if (defaultAdditionalJobElements.DefaultImageLabel != null)
                    result = this.BuildAndFillLabelForFrame(currentFrame);

                if (!result.Succeeded)
                    return result;

                //refresh frame layout
                result = layoutSizeVisitor.Start(currentFrame);

                if (!result.Succeeded)
                    return result;

                // Tree rules are fetched per frame and checked against the job's current children.
                IJobTreeRules jobTreeRules = _jobElementFactory.GetJobTreeRules();

                // Success means a position was found. A tree rule refusal then ends the whole call
                // with TreeRule.
                result = visitorPosLauncher.Start(currentFrame);

                if (result.Succeeded)
                {
                    //a position was found -> add the new frame to the frame list
                    if (jobTreeRules.IsAllowed2AddAsChild(currentJob, ((IChilds)currentJob).ReadOnlyChildsList, currentFrame))
                    {
                        frameList.Clear();
                        frameList.Add(currentFrame);
                        ((IComposite)currentJob).AddChilds(frameList);

                        //add added IDs
                        addedFrameIDCollection.Add(currentFrame.ID);
                        //everything is fine a position was found and added to the Frame list
                        continue;
                    }
                    return QuarorioResultFactory.GetError(QuarorioResultType.TreeRule);
                }

                // MaxImagesReached is only traced. Any other failed placement also leaves the
                // frame out and the loop goes on, so only the last group's result reaches the
                // State update and the return value.
                if (!result.Succeeded && QuarorioResultType.MaxImagesReached == result.ResultType)
                {
                    //image does not fit on this paper -> ignore
                    Trace(TraceLevels.Info, "it not fits paper size");
                }
            }

            if (result.Succeeded)
                job.State = PrintStatus.Init;

            // A final report passes 100 with the preprocessing text. Cancelling here still throws,
            // after the frames have been added to the job.
            if (this._operationInfo != null)
            {
                bool cancelOperation = false;
                this._operationInfo(100, Resources.Preprocessing, ref cancelOperation);
                if (cancelOperation)
                {
                    throw new JobElementOperationCanceledException();
                }
            }

            return result;
        }

        private void SetProgressAndAskForCancel(List<ImageFileGroup> imageFileGroupList, double frameNameProgress, IFrame currentFrame)
        {
            if (this._operationInfo != null)
            {
                // Builds the text shown with the progress from the first child that has a file
                // path. For an image the image name is used, and when PageNumber is not "0" the
                // page word and the number are appended, each through Resources.SentenceFormat.
                string s = string.Empty;

                foreach (IJobElement je in currentFrame.ReadOnlyChildsList)
                {
                    if (!string.IsNullOrEmpty(je.FilePathName))
                    {
                        s = je.FilePathName;
                        if (!(je is IImage)) break;
                        s = ((IImage)je).Name;
                        if (((IImage)je).PageNumber == "0") break;
                        s = string.Format(Resources.SentenceFormat, s, Resources.Page);
                        s = string.Format(Resources.SentenceFormat, s, ((IImage)je).PageNumber);
                        break;
                    }
                }

                bool cancelOperation = false;
                // Fraction of groups done, for example 1 / 4 = 0.25. The count is at least one
                // here because this runs inside the loop over the groups.
                this._operationInfo(frameNameProgress / imageFileGroupList.Count, s, ref cancelOperation);
                if (cancelOperation)
                {
                    throw new JobElementOperationCanceledException();
                }
            }
        }

        IQuarorioResult AddFrameToJob(IJob currentJob, IJobTreeRules jobTreeRules, IFrame frame)
        {
            // Adds the frame only when the tree rules allow it; otherwise TreeRule is returned and
            // the job is unchanged.
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            if (jobTreeRules.IsAllowed2AddAsChild(currentJob, currentJob.ReadOnlyChildsList, frame))
            {
                currentJob.AddChild(frame);
            }
            else
            {
                result = QuarorioResultFactory.GetError(QuarorioResultType.TreeRule);
            }

            return result;
        }

        /// <summary>
        /// add frame to new job an create all ne components
        /// </summary>
        /// <param name="jobTreeRules">tree tool</param>
        /// <param name="frame">added frame</param>
        /// <param name="jobList">job collection</param>
        /// <param name="visitorPosLauncher">visitorpos for job</param>
        /// <param name="currentJob">returns the new job for further use</param>
        IQuarorioResult AddFrameToNewJob(IJobTreeRules jobTreeRules, IFrame frame, ref List<IJobRoot> jobList, ref IVisitorLauncher<IFrame> visitorPosLauncher, ref IJob currentJob)
        {
            // Opens a job for a frame that did not fit. currentJob is replaced before any check,
            // so the caller sees the new job even when a later step fails. The new root joins
            // jobList only at the very end.
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            IJobRoot jobRoot = _jobElementFactory.GetJobRoot();

            currentJob = _jobElementFactory.GetJob();
            result = this.SetJobProperties(currentJob, _jobProccessingParameters, _defaultJobTemplateParams);
            if (!result.Succeeded)
                return result;

            result = this.AddJobToJobRoot(jobTreeRules, jobRoot, currentJob);

            if (!result.Succeeded)
                return result;

            // Gives the new job the same job strips and job label as the first job, built from the
            // fields saved by CreateJobTrees.
            if (_defaultAdditionalJobElements.DefaultJobStripList.Count > 0)
            {
                result = this.BuildAndFillStripsForJob(currentJob);
                if (!result.Succeeded)
                    return result;
            }

            if (_defaultAdditionalJobElements.DefaultJobLabel != null)
            {
                result = this.BuildAndFillLabelForJob(currentJob);
                if (!result.Succeeded)
                    return result;
            }

            //refresh layout as a layout based on primaryfit is needed for visitor
            IVisitorLauncher<IJobElement> layoutsizeVisitor = VisitorFactory.GetLayoutSizeVisitor(PhysicalUnitsConverter.GetUnitFromID(_defaultUnitID, _unitList), _unitList, _interop, _pathTranslator);
            // Sizes the new job with its strips and label before a position visitor is created for
            // it.
            result = layoutsizeVisitor.Start(currentJob);
            if (!result.Succeeded)
                return result;

            //and set default size if frame is added
            visitorPosLauncher = VisitorFactory.GetLayoutPositionVisitor(currentJob, _systemDefaults.ImagePlacement, _iPools.PrinterPool, _iPools.PaperPool, 
                _systemDefaults.DefaultUnit, _unitList);

            // The frame is sized again, positioned in the new job through the replaced visitor and
            // then added. A frame that cannot be positioned even in an empty job fails the whole
            // build.
            layoutsizeVisitor = VisitorFactory.GetLayoutSizeVisitor(PhysicalUnitsConverter.GetUnitFromID(_defaultUnitID, _unitList), _unitList, _interop, _pathTranslator);
            result = layoutsizeVisitor.Start(frame);

            if (!result.Succeeded)
                return result;

            result = visitorPosLauncher.Start(frame);

            if (!result.Succeeded)
                return result;

            result = AddFrameToJob(currentJob, jobTreeRules, frame);
            
            if (!result.Succeeded)
                return result;
            
            jobList.Add(jobRoot);

            return result;
        }

        

        IJob GetJobFromJobRoot(IJobRoot iJobRoot)
        {
            // A root is expected to hold exactly one job; zero or several children give null.
            if (iJobRoot != null && iJobRoot.ReadOnlyChildsList.Count == 1)
            {
                return iJobRoot.ReadOnlyChildsList[0] as IJob;
             }
            return null;
        }

        IQuarorioResult AddJobToJobRoot(IJobTreeRules jobTreeRules, IJobRoot currentJobRoot, IJob currentJob)
        {
            IJobElement element = currentJobRoot;
            IJobElement child = currentJob;

            IEnumerable<IJobElement> childList = ((IChilds)element).ReadOnlyChildsList;

            if (element == null || child == null || jobTreeRules == null)
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.TreeRule);
            }

            // The job joins the root only when the tree rules allow it; otherwise TreeRule is
            // returned.
            bool canAdd = jobTreeRules.IsAllowed2AddAsChild(element, childList, child);

            if (canAdd)
            {
                ((IComposite)element).AddChild(child);
            }
            else
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.TreeRule);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        IQuarorioResult GetPrintableArea(IJob job, out RectangleF printableArea)
        {
            // printableArea starts as an empty rectangle, which is what callers get on any early
            // error.
            printableArea = new RectangleF();
            
            if(_iPools == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
                        
            if(job == null && job == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
    
            IJob currentJob = job;

            //get paperSiteSetting
            PaperSizeSettings paperSizeSettings = this._iPools.PaperPool.GetPaperSizeSettings(currentJob.PaperSizeID);

            if (paperSizeSettings == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

            PrinterBase printer = _iPools.PrinterPool.GetPrinter(currentJob.Printer);

            // Sheet paper, where Roll is false, takes the orientation of the printer's media
            // before the area is computed. Roll paper keeps the job's own orientation.
            if (paperSizeSettings.Roll == false)
            {
                job.PaperSettings.PaperOrientation = printer.Media.PaperOrientation;
            }

            IJobTreeAccessor jobTreeAccessor = JobTreeAccessorFactory.CreateJobTreeAccessor();

            if (jobTreeAccessor == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No JobTreeAccessor"));;

            // The accessor computes the area from the job, the paper size settings, the printer
            // type settings and the unit list.
            return jobTreeAccessor.GetPrintableArea(currentJob, paperSizeSettings, printer.PrinterTypeSettings, _unitList, out printableArea);
        }

        /// <summary>
        /// A clone of the template strip, or a disabled strip where there is no template, with a
        /// fresh ID.
        /// </summary>
        IStrip NewConstraintStrip(IStrip template)
        {
            // With a template, the strip is a clone and keeps the template's Enable. Without one,
            // a new factory strip is disabled. Either way a fresh ID keeps frames from sharing one
            // strip ID.
            IStrip strip = template != null ? (IStrip)((ICloneable)template).Clone() : _jobElementFactory.GetStrip();
            if (template == null)
                strip.Enable = false;
            strip.ID = Guid.NewGuid();
            return strip;
        }

        IQuarorioResult RefreshConstraintsBasedJobElements(ImageFileGroup imageFileGroup, DefaultAdditionalJobElements defaultAdditionalJobElements, ProccessingParamsIDs jobProccessingParameters)
        {
            Trace(TraceLevels.Verbose, ".RefreshConstraintsBasedJobElements()");

            // Called once per frame. The strips and label added to the previous frame stay there,
            // and new instances serve the next one.
            _constraintStripPrimer = NewConstraintStrip(defaultAdditionalJobElements.DefaultPrimerImageStrip);
            _constraintStripDerivate = NewConstraintStrip(defaultAdditionalJobElements.DefaultDerivateImageStrip);

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            _constraintLabel = defaultAdditionalJobElements.DefaultImageLabel != null
                ? (ILabel)((ICloneable)defaultAdditionalJobElements.DefaultImageLabel).Clone()
                : _jobElementFactory.GetLabel(false);
            // A fresh ID for each frame's label, since it is a clone of the same template.
            _constraintLabel.ID = Guid.NewGuid();
            // Label localization follows the culture of the calling thread.
            _constraintLabel.Localization = Thread.CurrentThread.CurrentCulture.Name;

            // Without a unit pool, the logo unit is looked up in the unit list instead.
            if (_iPools == null || _iPools.Units == null)
                _constraintLabel.CustomerLogoUnit = PhysicalUnitsConverter.GetUnitFromID(_defaultUnitID, _unitList);
            else
                _constraintLabel.CustomerLogoUnit = _iPools.Units.GetLengthUnit(_defaultUnitID);

            // Each non-empty dynamicLabels element in this group's image info XML is passed to the
            // label, in document order.
            XmlNodeList nodes = XmlUtil.GetXmlDocumentFromString((string)imageFileGroup.ImageFilesGroup.files.file.ImageInfoXml).GetElementsByTagName("dynamicLabels");
            foreach (XmlNode node in nodes)
            {
                if (!string.IsNullOrEmpty(node.OuterXml) && !string.IsNullOrEmpty(node.InnerXml))
                {
                    _constraintLabel.RefreshDynamicLabels(node.OuterXml);
                }
            }
            return result;
        }


        IQuarorioResult CreateConstraintsBasedJobElements(List<ImageFileGroup> imageFileGroupList, DefaultAdditionalJobElements defaultAdditionalJobElements, ProccessingParamsIDs jobProccessingParameters)
        {
            Trace(TraceLevels.Verbose, ".CreateConstraintsBasedJobElements()");

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            IJobTreeRules jobTreeRules = this._jobElementFactory.GetJobTreeRules();

            // Template strip trees are built once per call and appended to _jobStrips.
            foreach (IJobStrip jobstrip in defaultAdditionalJobElements.DefaultJobStripList)
            {
                // MxN strip types are forced to Top on the template object itself, before it is
                // cloned into a tree.
                if (jobstrip.TypeOfStripProcessing == StripProcessingType.CreateMxn || jobstrip.TypeOfStripProcessing == StripProcessingType.CreateMxnPdf)
                    jobstrip.Position = LabelStripPosition.Top;

                IJobElement jobStripTree = this.GetJobStripTreeFromDefault(jobTreeRules, jobstrip, null);

                if (jobStripTree != null)
                {
                    _jobStrips.Add(jobStripTree);
                }
            }

            _jobLabel = this.GetJobLabelTreeFromDefault(jobTreeRules, defaultAdditionalJobElements.DefaultJobLabel);

            // These clones prepare the label and strips used before the first frame: culture, logo
            // unit and the first group's dynamic labels. RefreshConstraintsBasedJobElements
            // replaces them per frame.
            if (defaultAdditionalJobElements.DefaultPrimerImageStrip != null)
                _constraintStripPrimer = (IStrip)((ICloneable)defaultAdditionalJobElements.DefaultPrimerImageStrip).Clone();

            if (defaultAdditionalJobElements.DefaultDerivateImageStrip != null)
            {
                _constraintStripDerivate = (IStrip)((ICloneable)defaultAdditionalJobElements.DefaultDerivateImageStrip).Clone();
            }

            if (defaultAdditionalJobElements.DefaultImageLabel != null)
                _constraintLabel = (ILabel)((ICloneable)defaultAdditionalJobElements.DefaultImageLabel).Clone();
            _constraintLabel.Localization = Thread.CurrentThread.CurrentCulture.Name;

            if (_iPools == null || _iPools.Units == null)
                _constraintLabel.CustomerLogoUnit = PhysicalUnitsConverter.GetUnitFromID(_defaultUnitID, _unitList);
            else
                _constraintLabel.CustomerLogoUnit = _iPools.Units.GetLengthUnit(_defaultUnitID);

            // Only the first group's dynamic labels are read, and an empty list skips this step.
            if (imageFileGroupList.Count > 0)
            {
                XmlNodeList nodes = XmlUtil.GetXmlDocumentFromString((string)imageFileGroupList[0].ImageFilesGroup.files.file.ImageInfoXml).GetElementsByTagName("dynamicLabels");
                foreach (XmlNode node in nodes)
                {
                    if (!string.IsNullOrEmpty(node.OuterXml) && !string.IsNullOrEmpty(node.InnerXml))
                    {
                        _constraintLabel.RefreshDynamicLabels(node.OuterXml);
                    }
                }
            }
            return result;
        }

        IJobElement GetJobStripTreeFromDefault(IJobTreeRules jobTreeRules, IJobStrip strip,ILabel labelForJobStrip)
        {
            if (strip == null)
                return null;

            // Wraps a clone of the strip in a new frame whose layout uses the strip's unit. The
            // strip is added before the label, so BuildAndFillStripsForJob finds it at index 0. A
            // rule refusal returns null, and the caller drops the strip.
            IFrame frame = _jobElementFactory.GetFrame();

            IJobElement jobStripTree = frame;

            jobStripTree.Layout = new Layout(_defaultScaleType);

            IComposite iJobStripTree = frame;

            IJobElement iJobStrip = (IJobElement)((ICloneable)strip).Clone();
            jobStripTree.Layout.UnitID = iJobStrip.Layout.UnitID;

            //add stripe to frame
            bool canAdd = jobTreeRules.IsAllowed2AddAsChild(jobStripTree, frame.ReadOnlyChildsList, iJobStrip);
            if (canAdd)
            {
                iJobStripTree.AddChild(iJobStrip);
            }
            else
                return null;

            //label prepare
            if (labelForJobStrip == null)
            {
                // Without a given label, a new one is made. Strips at the bottom or right get a
                // bottom label and all others a top one; for example, a Left strip gets Top.
                labelForJobStrip = _jobElementFactory.GetLabel(false);
                ((IJobElement)labelForJobStrip).Layout = new Layout(_defaultScaleType);
                ((IJobElement)labelForJobStrip).Layout.UnitID = iJobStrip.Layout.UnitID;
                JobStripsBuilder.CompleteLabelForJobStrip(labelForJobStrip, (strip.Position == LabelStripPosition.cspBottom || strip.Position == LabelStripPosition.cspRight ? LabelStripPosition.cspBottom : LabelStripPosition.Top));
            }

            //clone it for each other jobStripTree
            IJobElement labelForJobStrip_Clone = (IJobElement)((ICloneable)labelForJobStrip).Clone();

            //add label to empty Frame
            canAdd = jobTreeRules.IsAllowed2AddAsChild(jobStripTree, frame.ReadOnlyChildsList, labelForJobStrip_Clone);
            if (canAdd)
            {
                iJobStripTree.AddChild(labelForJobStrip_Clone);
            }
            else
                return null;

            //frame with strip and label is complete
            return jobStripTree;
        }

        IJobElement GetJobLabelTreeFromDefault(IJobTreeRules jobTreeRules, ILabel label)
        {
            if (label == null)
                return null;

            // Same frame wrapping as for job strips, but holding only a clone of the label.
            // Returns null when the label is null or the rules refuse it.
            IFrame frame = _jobElementFactory.GetFrame();

            IJobElement jobLabelTree = frame;

            jobLabelTree.Layout = new Layout(_defaultScaleType);

            IComposite iJobLabelTree = frame;

            IJobElement ijobLabel = (IJobElement)((ICloneable)label).Clone();
            jobLabelTree.Layout.UnitID = ijobLabel.Layout.UnitID;


            //add stripe to frame
            bool canAdd = jobTreeRules.IsAllowed2AddAsChild(jobLabelTree, frame.ReadOnlyChildsList, ijobLabel);
            if (canAdd)
            {
                iJobLabelTree.AddChild(ijobLabel);
            }
            else
                return null;

            return jobLabelTree;
        }

        IQuarorioResult GetPaperSettingsAndCalculateLayout(LengthUnit defaultUnit, IJob job, ProccessingParamsIDs jobProccessingParameters, out ILayout layout)
        {
            Trace(TraceLevels.Verbose, ".CalculateLayout()");

            layout = null;

            // A job whose printer is not found fails with ArgumentNullException before any job
            // setting changes.
            PrinterBase printer = _iPools.PrinterPool.GetPrinter(job.Printer);

            if (printer == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            IJobPaperSettings jobPaperSettings = new JobPaperSettings();

            Guid defaultLengthUnit;

            // Fills the job paper settings from the paper pool and printer, and returns the unit
            // ID that the layouts use.
            IQuarorioResult result = JobPaperSettingsCreator.GetJobPaperSettings(_iPools.PaperPool, printer, job.PaperSizeID, _unitList, defaultUnit, ref jobPaperSettings, out defaultLengthUnit);

            if (!result.Succeeded)
                return result;

            job.PaperSettings = jobPaperSettings;

            if (job == null || jobProccessingParameters == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No job to calculate layout size")); ;

            // The job first gets an empty layout in that unit; the computed printable-area layout
            // is only returned through the out parameter.
            job.Layout = new Layout(_defaultScaleType);

            job.Layout.UnitID = defaultLengthUnit;

            RectangleF printableArea;

            result = GetPrintableArea(job, out printableArea);

            if (!result.Succeeded)
                return result;

            // The result layout is the printable area. For example, X 5, Y 10, width 200 and
            // height 280 give a 200 by 280 layout offset by 5 and 10.
            layout = new Layout(printableArea.Width, printableArea.Height, _defaultScaleType);

            layout.OffsetX = printableArea.X;
            layout.OffsetY = printableArea.Y;

            layout.UnitID = defaultLengthUnit;

            return QuarorioResultFactory.GetSuccess();
        }

        IQuarorioResult SetJobProperties(IJob job, ProccessingParamsIDs jobProccessingParameters, JobTemplateParams defJobTemplParams)
        {
            Trace(TraceLevels.Verbose, ".SetJobProperties()");

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            IJobElement jobElement = job;

            job.Name = jobProccessingParameters.JobName;

            if (defJobTemplParams != null)
            {
                // Copies below 1 become 1. Without a template, the job gets 1 copy, priority 5 and
                // both paper tint options on.
                if (defJobTemplParams.Copies > 0)
                {
                    job.Copies = defJobTemplParams.Copies;
                }
                else
                {
                    job.Copies = 1;
                }

                job.Priority = defJobTemplParams.Priority;
                job.PaperTintSimulation = defJobTemplParams.PaperTintSimulation;
                job.GaplessPaperTint = defJobTemplParams.GaplessPaperTintSimulation;
            }
            else
            {
                job.Copies = 1;
                job.Priority = 5;
                job.PaperTintSimulation = true;
                job.GaplessPaperTint = true;
            }
            job.Created = DateTime.Now;
            job.LastPrinted = DateTime.MinValue;
            job.Message = "JobCreation";
            job.Progress = 0;
            // The job starts with progress 0 and state Undefined; CreateJobTrees and
            // AddImagesToJobTree set Init only after a successful build.
            job.Printer = jobProccessingParameters.PrinterID;

            PrinterBase printer = _iPools.PrinterPool.GetPrinter(jobProccessingParameters.PrinterID);

            // Paper size comes from the printer's current media.
            job.PaperSizeID = printer.Media.PaperSize;
            job.State = PrintStatus.Undefined;

            QUARORIO.CP.Proxy.ColorProcessCalibration cpCali = new QUARORIO.CP.Proxy.ColorProcessCalibration();
            cpCali.PrinterTypeID = printer.PrinterTypeID;
            cpCali.PaperTypeID = printer.Media.PaperType;

            // A failed calibration binding is only traced, so the job is built without stopping.
            result = cpCali.SetCalibrationBindingSystem(_iPools.PrinterPool, _iPools.CaliContainers,
                                         _jobProccessingParameters.CaliContainerID, jobProccessingParameters.PrinterID);

            TraceIf(!result.Succeeded, TraceLevels.Info, result.UserMessage);

            cpCali.PrinterAdvanced = printer.GetJobSettingsXml();

            job.ColorProcess = cpCali;

            //Set paperSettings and layout als layout of JobElement
            ILayout outLayout;
            // Paper settings and layout are computed from the printer. A null layout without an
            // error still fails with NotSet.
            result = this.GetPaperSettingsAndCalculateLayout(_systemDefaults.DefaultUnit, job, jobProccessingParameters, out outLayout);

            if (!result.Succeeded)
                return result;

            if (outLayout == null)
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.NotSet);
            }

            // Fresh ID first, then the computed layout, then the whole job is normalized to the
            // default unit.
            jobElement.ID = Guid.NewGuid();

            jobElement.Layout = outLayout;
         
            result = PhysicalUnitsConverter.NormalizeToUnit(_defaultUnitID, job, _unitList);

            return result;
        }

        IQuarorioResult SetFrameProperties(IFrame frame, IFrame defaultFrame, Guid defaultUnitID)
        {
            Trace(TraceLevels.Verbose, ".SetFrameProperties()");

            frame.ID = Guid.NewGuid();

            // Starts with a zero-size layout in the default unit; the layout size visitors give it
            // its real size later.
            frame.Layout = new Layout(0, 0, _defaultScaleType);
            frame.Layout.UnitID = defaultUnitID;
            
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            if (defaultFrame != null)
            {
                // Area, paper tint and markers are copied from the default frame. Tint colours and
                // markers are built as new objects, so the frame does not hold the template's
                // instances.
                frame.UseArea = defaultFrame.UseArea;
                frame.X0 = defaultFrame.X0;
                frame.X1 = defaultFrame.X1;
                frame.Y0 = defaultFrame.Y0;
                frame.Y1 = defaultFrame.Y1;
                frame.PaperTintAreaType = defaultFrame.PaperTintAreaType;
                frame.PaperTintColor.Clear();
                foreach (ColorVal cVal in defaultFrame.PaperTintColor)
                {
                    ColorVal c = new ColorVal(cVal.ChType, cVal.ChannelValue);
                    c.SpotcolorName = cVal.SpotcolorName;
                    frame.PaperTintColor.Add(c);
                }

                frame.MarkDescription = new MarkDescripiton(defaultFrame.MarkDescription);

                // A missing marker is first created on the default frame itself. The template is
                // therefore changed once, and later frames copy that same marker.
                if (defaultFrame.BruttoMark == null) defaultFrame.BruttoMark = new BruttoMarker();

                frame.BruttoMark = new BruttoMarker(defaultFrame.BruttoMark);

                if (defaultFrame.NettoMark == null)
                    defaultFrame.NettoMark = new NettoMarker();

                frame.NettoMark = new NettoMarker(defaultFrame.NettoMark);

                if (defaultFrame.MiddleMark == null)
                    defaultFrame.MiddleMark = new MiddleMarker();

                frame.MiddleMark = new MiddleMarker(defaultFrame.MiddleMark);
            }

            result = PhysicalUnitsConverter.NormalizeToUnit(defaultUnitID, frame, _unitList);

            return result;
        }


        IQuarorioResult BuildAndFillImageTreeForFrame(IFrame iFrame, ImageFileGroup imageFileGroup, IRipProperties ripProperties, PrinterBase.PrinterModelCapabilities printerModel, JobTemplateParams defaultJobTemplParams, DefaultAdditionalJobElements defaultAdditionalJobElements, IColorManagement wfColorManagementSettings, Guid patternId)
        {
            // The name lookup runs only when verbose tracing is on.
            if (TraceLevel == System.Diagnostics.TraceLevel.Verbose)
            {
                string name = FrameUtil.GetImageName(iFrame);
                string pageNo = FrameUtil.GetImagePageNo(iFrame);
                Trace(TraceLevels.Verbose, "BuildAndFillImageTreeForFrame( Frame: " + name + " " + pageNo + ")");
            }

            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.NotSet);

            Dictionary<Guid, RipResParams> ripResParams = defaultAdditionalJobElements.DefaultRipResParams;

            IJobTreeRules jobTreeRules = this._jobElementFactory.GetJobTreeRules();

            //1st build up image tree
            int pageCnt = 0;
            // Page count is 1 plus the number of sub images: 3 sub images give 4, and none give 1.
            if (imageFileGroup.ImageFilesGroup.files.file.SubImages == null)
            {
                pageCnt = 1;
            }
            else if (imageFileGroup.ImageFilesGroup.files.file.SubImages.files.Length == 0)
            {
                pageCnt = 1;
            }
            else
            {
                pageCnt = 1 + imageFileGroup.ImageFilesGroup.files.file.SubImages.files.Length;
            }
            if (pageCnt == 0)
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.NotSet);
            }
            IJobElement parentJe = iFrame;

            // Pattern and rip defaults (rip properties, printer model, resolution parameters) are
            // set on the image before the image tree builder fills it.
            IImage jobElementImage = _jobElementFactory.GetImage();

            jobElementImage.PatternId = patternId;

            RipDefaultSetter.SetDefaults(jobElementImage, ripProperties, printerModel, ripResParams);

            IJobElement jobElement = jobElementImage;

            // A new image tree builder per frame, given the shared pools and units plus the folder
            // and one-bit invert default.
            IImageTreeBuilder iTBuilder = ImageTreeBuilderFactory.GetImageTreeBuilder(_jobElementFactory, _iPools, _interop, _unitList, _defaultUnitID, _defaultScaleType, _defaultEngine, _db);

            iTBuilder.FileSystemFolder = _fileSystemFolder;

            if (_systemDefaults != null)
            {
                iTBuilder.DefaultOneBitInverted = _systemDefaults.ManualOneBitImageInvert;
            }
            result = iTBuilder.CreateImageTree(imageFileGroup, _jobProccessingParameters, ripProperties, printerModel, defaultAdditionalJobElements, wfColorManagementSettings, ref jobElementImage);

            if (!result.Succeeded)
                return result;
            
            int pageNumber;

            // Returns the page text and sets the numeric index; both are used just below.
            string p = GetPageNumber(imageFileGroup, out pageNumber);

            // set the page number... whatever that is
            // ripCandidates always get a number, other files only if there's any in the filename
            if (ImageTool.IsRipCandidate(jobElementImage))
            {
                jobElementImage.PageNumber = p;
            }

            // set the index
            jobElementImage.SourceImageDescription.PageNo = pageNumber;

            // Runs after the page number and index are set, so it sees the values just assigned.
            ImageTool.FixPageNumberForPhotoshopDCS(jobElementImage);

            // Cleanup and backup settings are copied field by field into a new object. Unit
            // strings go through GetTimeUnitFromString, so "Hours" maps to Hours and an unknown
            // word maps to Minutes.
            if (defaultJobTemplParams != null && defaultJobTemplParams.CleanupBackupParams != null)
            {
                ICleanupBackupParams cleanupBackup = new QUARORIO.Caching.JobElements.CleanupBackupParams();

                cleanupBackup.DeleteFile = defaultJobTemplParams.CleanupBackupParams.DeleteFile;
                cleanupBackup.DeleteFileTime = defaultJobTemplParams.CleanupBackupParams.DeleteFileTime;

                cleanupBackup.DeleteFileTimeUnit = GetTimeUnitFromString(defaultJobTemplParams.CleanupBackupParams.DeleteFileTimeUnit);

                cleanupBackup.DoBackup = defaultJobTemplParams.CleanupBackupParams.DoBackup;
                cleanupBackup.DestinationFolder = defaultJobTemplParams.CleanupBackupParams.DestinationFolder;
                cleanupBackup.BackupPrefix = defaultJobTemplParams.CleanupBackupParams.BackupPrefix;
                cleanupBackup.BackupSuffix = defaultJobTemplParams.CleanupBackupParams.BackupSuffix;
                cleanupBackup.Overwrite = defaultJobTemplParams.CleanupBackupParams.Overwrite;
                
                cleanupBackup.DeleteFromBackupFolder = defaultJobTemplParams.CleanupBackupParams.DeleteFromBackupFolder;
                cleanupBackup.BackupDeleteFileTime = defaultJobTemplParams.CleanupBackupParams.BackupDeleteFileTime;
                cleanupBackup.BackupDeleteFileTimeUnit = GetTimeUnitFromString(defaultJobTemplParams.CleanupBackupParams.BackupDeleteFileTimeUnit);

                jobElementImage.ImageFileCleanupBackupParams = cleanupBackup;
            }

            // The default sharpening object is assigned as it is, so images sharing a template
            // reference the same parameters.
            if (defaultAdditionalJobElements.DefaultSharpening != null)
            {
                jobElementImage.SharpeningParameters = defaultAdditionalJobElements.DefaultSharpening;
            }

            // The image takes the frame's ID.
            jobElement.ID = parentJe.ID;

            // One-bit images are mirrored horizontally when the system defaults ask for it.
            if(jobElementImage.SourceImageDescription.BitsPerChannel == 1 && _systemDefaults.ManualOneBitImageMirror)
            {
                jobElementImage.Layout.MirHor();
            }
            // The multi-page flag and page count are set only after the image is in the frame,
            // from the database file settings and the frame.
            if (jobTreeRules.IsAllowed2AddAsChild(parentJe, ((IChilds)iFrame).ReadOnlyChildsList, jobElement))
            {
                string dbXml = _db.GetDbFileSettings();
                ((IComposite)iFrame).AddChild(jobElement);
                int pages;
                jobElementImage.SourceImageDescription.IsMultiPage = FrameUtil.IsMultiPage(dbXml, _interop.HFTools, iFrame, out pages);
                jobElementImage.SourceImageDescription.NumberOfPages = pages;
            }
            else
            {
                return result = QuarorioResultFactory.GetError(QuarorioResultType.TreeRule);
            }

            // Normalizes the whole frame, image included, to the default unit.
            result = PhysicalUnitsConverter.NormalizeToUnit(_defaultUnitID, iFrame, _unitList);

            return result;
        }

        private string GetPageNumber(ImageFileGroup imageFileGroup, out int pageNumber)
        {
            pageNumber = 1; // Preset with the lowest meaningfull pageNumber

            XmlDataDocument imageInfoDom = XmlUtil.GetXmlDataDocumentFromString(imageFileGroup.ImageFilesGroup.files.file.ImageInfo);

            string p = string.Empty;
            // Without an ImageInfo/pageNumber node the text is "0" and pageNumber stays 1.
            XmlNode p_NODE = imageInfoDom.SelectSingleNode(@"ImageInfo/pageNumber");

            if (p_NODE == null)
            {
                p = "0";
            }
            else
            {
                p = p_NODE.InnerText;
                try
                {
                    // A PDF main page node wins. Otherwise pageNumber is the parsed value that
                    // QuarorioImagePageNumberHelper.IncrementPageNumber returns for the text. A
                    // parse error is logged, pageNumber stays 1, and the text is still returned.
                    XmlNode mpNode = imageInfoDom.SelectSingleNode(@"ImageInfo/page/info/PDFoutParams/mainPage");
                    if (mpNode == null)
                    {
                        pageNumber = int.Parse(QuarorioImagePageNumberHelper.IncrementPageNumber(p));
                    }
                    else
                    {
                        pageNumber = int.Parse(mpNode.InnerText);
                    }

                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
            }

            return p;
        }

        IQuarorioResult BuildAndFillStripsForJob(IJob currentJob)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            IJobElement currentJobElement = currentJob;

            if (currentJobElement == null)
                return QuarorioResultFactory.GetError(QuarorioResultType.TreeRule);

            IJobTreeRules jobTreeRules = _jobElementFactory.GetJobTreeRules();

            //get jobstrips from constraints and clone one element for each Jobstrip

            List<IJobElement> jobStripList = new List<IJobElement>();

            if (this._jobStrips == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            // Each prepared strip tree is cloned with fresh IDs for the frame and its direct
            // children, so every job gets distinct instances.
            foreach (IJobElement jsElement in this._jobStrips)
            {
                if (jsElement is ICloneable)
                {

                    IJobElement jobelem = ((ICloneable)jsElement).Clone() as IJobElement;
                    jobelem.ID = Guid.NewGuid();

                    if (jobelem is IComposite)
                    {
                        foreach (IJobElement childElem in (jobelem as IComposite).ChildsList)
                        {
                            childElem.ID = Guid.NewGuid();
                        }
                    }

                    jobStripList.Add(jobelem);
                }
            }

            foreach (IJobElement jeStrip in jobStripList)
            {
                //copy layout
                jeStrip.Layout.UnitID = currentJobElement.Layout.UnitID;

                IChilds childsAbleElement = jeStrip as IChilds;

                if (childsAbleElement == null || childsAbleElement.ReadOnlyChildsList.Count <= 0)
                {
                    return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No child for JobStrip"));
                }

                // The strip sits at index 0 of its wrapping frame, because
                // GetJobStripTreeFromDefault adds it before the label.
                IJobStrip jobStrip = childsAbleElement.ReadOnlyChildsList[0] as IJobStrip;

                if (jobStrip == null)
                {
                    return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No child for JobStrip"));
                }

                //if strip enabled
                if (jobStrip.Enable == true)
                {
                    // Disabled strips are not added to the job. An enabled strip without a colour
                    // process gets one based on its processing type.
                    if (jobStrip.ColorProcess == null)
                    {
                        jobStrip.ColorProcess = new ColorProcessStandard();

                        if (jobStrip.TypeOfStripProcessing == StripProcessingType.CreateMxn)
                        {
                            //color profiles on strip are irrelecant currently - on the other side, the right mxn has to be found for the given standard detail
                            ColorProcessStandard cps = new ColorProcessStandard();
                            // For MxN strips, a standard is loaded from the job's standard detail.
                            // If that fails, or the standard's profile reports a colour space
                            // other than the strip's, the strip is left out and the loop moves on.
                            var _result = cps.SetFromStandardDetail(_iPools.StdPool, _jobProccessingParameters.StandardDetailID, null);

                            if (!_result.Succeeded)
                                continue;

                            if (result.Succeeded)
                            {
                                ProfileCOMInfo CMProfile = new ProfileCOMInfo(null);
                                switch (cps.TypeOfProfile)
                                {
                                    case ProfileType.MxProfile:
                                        {
                                            IMX mx = cps.UsedProfile as IMX;

                                            if (!String.IsNullOrEmpty(mx.ContoneProfile))
                                            {
                                                CMProfile.GetProfileInfo(mx.ContoneProfile);

                                                if (CMProfile.OutParams.IsValid && CMProfile.OutParams.MxInfo.InputCS != jobStrip.StripColorspace)
                                                {
                                                    continue;
                                                }
                                            }
                                        }
                                        break;
                                    case ProfileType.ICCProfile:
                                        {
                                            IICC icc = cps.UsedProfile as IICC;

                                            if (!String.IsNullOrEmpty(icc.InputProfile))
                                            {
                                                CMProfile.GetProfileInfo(icc.InputProfile);
                                                if (CMProfile.OutParams.IsValid && CMProfile.OutParams.IccInfo.CS != jobStrip.StripColorspace)
                                                {
                                                    continue;
                                                }
                                            }
                                        }
                                        break;
                                    case ProfileType.MxnProfile:
                                        {
                                            IMXN mxn2 = cps.UsedProfile as IMXN;

                                            if (!String.IsNullOrEmpty(mxn2.ContoneProfile))
                                            {
                                                CMProfile.GetProfileInfo(mxn2.ContoneProfile);
                                                if (CMProfile.OutParams.IsValid && CMProfile.OutParams.IccInfo.CS != jobStrip.StripColorspace)
                                                    continue;
                                            }
                                        }
                                        break;
                                } //eof switch
                            }
                            // Only after these checks pass is the strip's own colour process bound
                            // to the standard detail; a failure here ends the call.
                            result = jobStrip.ColorProcess.SetFromStandardDetail(_iPools.StdPool, _jobProccessingParameters.StandardDetailID, null);

                            if (!result.Succeeded)
                                return result;
                        }
                        else if (jobStrip.TypeOfStripProcessing == StripProcessingType.Copy)
                        {
                            // Copy strips use an ICC standard definition. Any other processing
                            // type, CreateMxnPdf included, fails when no colour process is set
                            // yet.
                            jobStrip.ColorProcess.TypeOfStandardDefinition = StandardType.IccStandard;
                        }
                        else
                        {
                            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Other types of jobstrip processing not possible"));
                        }
                    }

                    if (jobStrip.MesurementTerms == null)
                    {
                        // Measurement terms come from the job's calibration container. The root
                        // element's inner XML is rewrapped, so <Rules><a/></Rules> becomes
                        // <MeasurementTerms><a/></MeasurementTerms>, and then deserialized.
                        // Without rules, empty terms are used and an error is traced.
                        CaliContainer cCont = _iPools.CaliContainers.Get(currentJob.ColorProcess.CaliContainerID);

                        if (cCont != null && !String.IsNullOrEmpty(cCont.CalibrationRules))
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.LoadXml(cCont.CalibrationRules);

                            XmlNode cNode = doc.DocumentElement;

                            using (XmlTextWriterString xtw = new XmlTextWriterString())
                            {
                                xtw.WriteStartElement("MeasurementTerms");

                                xtw.WriteRaw(cNode.InnerXml);

                                xtw.WriteEndElement();
                                xtw.Close();

                                jobStrip.MesurementTerms = GenericXmlClassSerializer<MeasurementTerms>.LoadXmlFromString(xtw.GetXml());
                            }
                        }
                        else
                        {
                            jobStrip.MesurementTerms = new MeasurementTerms();
                            System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "BuildAndFillStripsForJob", "No cali container found to add calibration rules (measurement terms)"));
                        }
                    }

                    // The whole strip tree is normalized before it joins the job; a tree rule
                    // refusal ends the call with TreeRule.
                    result = PhysicalUnitsConverter.NormalizeToUnit(_defaultUnitID, jeStrip, _unitList);

                    if (!result.Succeeded) return result;

                    if (jobTreeRules.IsAllowed2AddAsChild(currentJobElement, ((IChilds)currentJobElement).ReadOnlyChildsList, jeStrip))
                    {
                        ((IComposite)currentJobElement).AddChild(jeStrip);
                    }
                    else
                    {
                        return QuarorioResultFactory.GetError(QuarorioResultType.TreeRule);
                    }
                }
            } //eof jobstrips

            return result;
        }

        IQuarorioResult BuildAndFillStripsForFrame(IFrame frame, Types.IWorkflow workflow)
        {
            Trace(TraceLevels.Verbose, ".BuildAndFillDefaultStripForFrame()");

            // Primer strip first, then derivate strip. A failure on the primer skips the derivate.
            IQuarorioResult result = PrepareStripAndAddToFrame(_constraintStripPrimer, frame, workflow);

            if (!result.Succeeded)
                return result;


            result = PrepareStripAndAddToFrame(_constraintStripDerivate, frame, workflow);

            return result;
        }

        IQuarorioResult PrepareStripAndAddToFrame(IStrip strip, IFrame frame, IWorkflow workflow)
        {
            if (strip == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            // The strip gets a fresh layout in the frame's unit and the system colour difference
            // metric.
            strip.Layout = new Layout(_defaultScaleType);
            
            strip.Layout.UnitID = frame.Layout.UnitID;

            strip.DifferenceMetric = _systemDefaults.ProofContolColorDifferenceMetric;
            
            // The frame must already hold its image, which is why strips are added after
            // BuildAndFillImageTreeForFrame.
            IImage img = FrameUtil.GetImageFromFrame(frame);

            if (img == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());


            ColorSpace chanColorSpace = ColorspaceFromChannels.GetColorSpace(img.Channels);

            // A multi-channel image inside a workflow gets no strip, and success is returned.
            if (chanColorSpace == ColorSpace.csMulti && workflow != null)
                return QuarorioResultFactory.GetSuccess();


            JobTreeBuilderValidator v = new JobTreeBuilderValidator(this._jobProccessingParameters, this._iPools, this._interop);

            // A colour space mismatch disables the strip unless the image's standard is an MxN
            // standard. A proof type mismatch disables it in every case. A disabled strip is still
            // added to the frame.
            if (v.HasColorSpaceMismatch(strip, img, workflow))
            {
                bool isMxn = false;

                Guid stdDetailGuid;
                string stdUserName;
                int stdType;
                string stdProfileName;

                if(_iPools.StdPool.GetStandardDetailInfo(img.ColorProcess.StandardDetailID, out stdDetailGuid, out stdUserName, out stdType, out stdProfileName).Succeeded)
                {
                    QUARORIO.CP.Standard.Standard standard = _iPools.StdPool.GetStandard(stdDetailGuid);

                    if (standard != null)
                        isMxn = standard.IsMxnStandard;
                }
                
                if (!isMxn)
                {
                    strip.Enable = false;
                    strip.UserEnabledStrip = false;
                }
            }

            if (v.HasProofTypeMismatch(strip, img, workflow))
            {

                strip.Enable = false;
                strip.UserEnabledStrip = false;
            }

            if (this._jobElementFactory.GetJobTreeRules().IsAllowed2AddAsChild(frame, frame.ReadOnlyChildsList, strip))
            {
                frame.AddChild(strip);
            }
            else
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.TreeRule);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        IQuarorioResult BuildAndFillLabelForJob(IJob currentJob)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            IJobElement currentJobElement = currentJob;

            if (this._jobLabel == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            // The job label is added only when its tree holds at least one active label; otherwise
            // success is returned with nothing added.
            bool labelFound = false;
            foreach (IJobElement je in ((IComposite)_jobLabel).ChildsList)
            {
                ILabel l = je as ILabel;
                if (l != null && l.Active)
                {
                    labelFound = true;
                    break;
                }
            }

            if (labelFound)
            {
                IJobElement label = null;

                if (this._jobLabel is ICloneable)
                {
                    // Cloned with fresh IDs for the tree and its direct children, as for job
                    // strips.
                    label = ((ICloneable)this._jobLabel).Clone() as IJobElement;

                    label.ID = Guid.NewGuid();

                    if (label is IComposite)
                    {
                        foreach (IJobElement childElem in (label as IComposite).ChildsList)
                        {
                            childElem.ID = Guid.NewGuid();
                        }
                    }
                }

                if (currentJobElement == null || label == null)
                    return QuarorioResultFactory.GetError(QuarorioResultType.TreeRule);
                
                IJobTreeRules jobTreeRules = _jobElementFactory.GetJobTreeRules();

                // Normalized before the rule check; the unit ID is then copied from the job when
                // the label is added.
                result = PhysicalUnitsConverter.NormalizeToUnit(_defaultUnitID, label, _unitList);

                if (!result.Succeeded)
                    return result;

                if (jobTreeRules.IsAllowed2AddAsChild(currentJobElement, ((IChilds)currentJobElement).ReadOnlyChildsList, label))
                {
                    label.Layout.UnitID = currentJobElement.Layout.UnitID;
                    ((IComposite)currentJobElement).AddChild(label);
                }
                else
                {
                    return QuarorioResultFactory.GetError(QuarorioResultType.TreeRule);
                }

            }
            return QuarorioResultFactory.GetSuccess();
        }

        IQuarorioResult BuildAndFillLabelForFrame(IFrame frame)
        {
            Trace(TraceLevels.Verbose, ".BuildAndFillLabelForFrame()");
            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.NotSet);
            
            IJobElement currentFrameElement = frame;

            // The constraint label itself goes into the frame, which is why it must be refreshed
            // before the next frame. Its layout is reset to an empty one in the frame's unit.
            IJobElement label = _constraintLabel;

            label.Layout = new Layout(_defaultScaleType);
            label.Layout.UnitID = currentFrameElement.Layout.UnitID;
          
            IJobTreeRules jobTreeRules = _jobElementFactory.GetJobTreeRules();

            if (jobTreeRules.IsAllowed2AddAsChild(currentFrameElement, frame.ReadOnlyChildsList, label))
            {
                ((IComposite)frame).AddChild(label);
            }
            else
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.TreeRule);
            }

            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        #region privateMethods

        private static BasicTypes.Types.TimeUnit GetTimeUnitFromString(string timeUnitStr)
        {
            BasicTypes.Types.TimeUnit timeUnit = BasicTypes.Types.TimeUnit.Minutes;

            // Case-insensitive through ToLower, and unknown words map to Minutes: "Days" gives
            // Days and "fortnight" gives Minutes. A null string throws NullReferenceException.
            switch (timeUnitStr.ToLower())
            {
                case "seconds" :
                    timeUnit = BasicTypes.Types.TimeUnit.Seconds;
                    break;
                case "minutes":
                    timeUnit = BasicTypes.Types.TimeUnit.Minutes;
                    break;
                case "hours":
                    timeUnit = BasicTypes.Types.TimeUnit.Hours;
                    break;
                case "days":
                    timeUnit = BasicTypes.Types.TimeUnit.Days;
                    break;
                case "weeks":
                    timeUnit = BasicTypes.Types.TimeUnit.Weeks;
                    break;
                case "months":
                    timeUnit = BasicTypes.Types.TimeUnit.Months;
                    break;
                case "years":
                    timeUnit = BasicTypes.Types.TimeUnit.Years;
                    break;
                default:
                    timeUnit = BasicTypes.Types.TimeUnit.Minutes;
                    break;
            }

            return timeUnit;
        }
        #endregion
    }
}
