/*
 * Turns file lists or job creator parameters into job trees and then edits them: it clones jobs
 * and frames, adds or removes images, files, job strips and labels, and runs visitors for
 * channels, spot colours, placement, layout and validation. Creating jobs and adding images share
 * one path: template default elements, then processing parameters from printer, standard and
 * calibration IDs, then file grouping, then a job tree builder. Most edits of a job end with an
 * automatic width placement. Methods stop at the first failed step and return its result. The
 * Operation methods unpack untyped arguments by position and wrap the same calls in the pre- and
 * post-operation handling.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BasicTools.Logging;
using PelreVan.JobTemplateParams;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CacheStructure.Image.Channel;
using QUARORIO.CacheStructure.JobManagers;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.Printer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.PaperFeedAdjustment;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.SpotColorIteration;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.XML;
using QUARORIO.CP.CaliContainers;

namespace QUARORIO.Caching.Managers
{
    /// <summary>
    /// The job manager of a system: creates jobs from image files or job creator parameters,
    /// adds and removes images, files, job strips and labels, and runs the visitors that complete,
    /// place and validate a job. Operations that run inside a job element operation take their
    /// arguments as object array and report their progress through the SetInfoDelegate.
    /// </summary>
    [Log("Job")]
    public class JobManagerObject : JobManagerObjectBase, IJobManager
    {
        /// <summary>
        /// Every pool, database, interop tool and visitor in this class is reached through this
        /// system. It is set once in the constructor and never replaced.
        /// </summary>
        protected readonly ICPSystem _cpSystem;

        /// <summary>
        /// The base class receives the system's visitor system, so a null system throws before the
        /// field is set.
        /// </summary>
        public JobManagerObject(ICPSystem cpSystem)
            : base(cpSystem.VisitorSystem)
        {
            _cpSystem = cpSystem;
        }

        #region job creation

        public ICaliWizardJobCreator CreateCaliWizardJobCreator()
        {
            // Each call builds a new creator bound to this manager and the system.
            return new CaliWizardJobCreator(this, _cpSystem);
        }

        /// <summary>
        /// Creates the jobs for the given files with the printer given as object; the pattern,
        /// standard and calibration binding are given by ID. A proof profile, if given, is used as
        /// custom profile of the standard.
        /// </summary>
        public IQuarorioResult NewJobs(Dictionary<string, IPageSelectionInfo> fileNames, Guid patternID, Guid standardDetailID,
            Guid caliContainerBindingID, out List<IJobRoot> jobs, Guid jobTemplateID, string jobTemplateParamsXml,
            bool allowMultipleJobs, IRipProperties ripProperties, PrinterBase printer, string proofProfile, bool overrideLabelVersion)
        {
            // Here the printer object is used as given, with no lookup by ID, so a null printer
            // ends in the argument error of NewJobsInternal.
            JMSystemDefaults systemPrefs = CreateSystemDefaults();
            return NewJobsInternal(fileNames, patternID, systemPrefs, printer, jobTemplateParamsXml, allowMultipleJobs, jobTemplateID,
                caliContainerBindingID, standardDetailID, proofProfile, overrideLabelVersion, out jobs, ripProperties);
        }

        public IQuarorioResult NewJobs(Dictionary<string, IPageSelectionInfo> fileNames, Guid patternID, Guid standardDetailID,
            Guid printerID, Guid caliContainerID, out List<IJobRoot> jobs, Guid jobTemplateID, string jobTemplateParamsXml,
            bool allowMultipleJobs, IRipProperties ripProperties, PrinterBase printer)
        {
            // The printer ID is consulted only when no printer object is passed; a given printer
            // wins even if its ID differs.
            if (printer == null)
            {
                printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerID);
            }
            JMSystemDefaults systemPrefs = CreateSystemDefaults();
            // This overload passes no custom profile and never overrides the label version. The
            // calibration container ID goes where the other overload passes the binding ID.
            return NewJobsInternal(fileNames, patternID, systemPrefs, printer, jobTemplateParamsXml, allowMultipleJobs, jobTemplateID,
                caliContainerID, standardDetailID, string.Empty, false, out jobs, ripProperties);
        }

        /// <summary>
        /// Completes an imported job with the job template: the template parameters are applied
        /// to the job and its layout is calculated again.
        /// </summary>
        public IQuarorioResult NewJobs(IJob importedJob, Guid jobTemplateID, string jobTemplateParamsXml)
        {
            if (importedJob == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("importedJob"));
            }

            // Explicit template XML takes precedence over the stored parameters of the template
            // ID. When both are empty, the template step is skipped and only the layout is
            // recalculated.
            string templateXml = !string.IsNullOrEmpty(jobTemplateParamsXml)
                ? jobTemplateParamsXml
                : _cpSystem.SystemPools.JobTemplatePool.GetJobTemplateParams(jobTemplateID);

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            if (!string.IsNullOrEmpty(templateXml))
            {
                // A failed template visit is returned at once, so the layout visit runs only on a
                // job the template was applied to.
                result = ((IVisitorLauncher<IJobElement>)new JobTemplateVisitor(templateXml, _cpSystem)).Start(importedJob);
                if (!result.Succeeded)
                {
                    return result;
                }
            }
            return VisitImportedJobLayout(importedJob);
        }

        /// <summary>
        /// Creates the jobs for the given parameters with the job creator that belongs to them.
        /// </summary>
        public IQuarorioResult NewJobs(IJobCreatorParams param, out List<IJob> jobs)
        {
            jobs = null;
            if (param == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("param"));
            }

            // The type checks run in this order and the first match wins. Parameters that
            // implement more than one of these types get the spot colour iteration creator first,
            // and anything unmatched goes to the base creator.
            JobCreatorBase creator;
            if (param is ISpotColorIterationJobCreatorParams)
            {
                creator = new SpotColorIterationJobCreator(this, _cpSystem);
            }
            else if (param is IPaperFeedAdjustmentJobCreatorParams)
            {
                creator = new PaperFeedAdjustmentJobCreator(this, _cpSystem);
            }
            else if (param is CaliCheckJobCreatorParam)
            {
                creator = new CaliCheckerJobCreator(this, _cpSystem);
            }
            else
            {
                creator = new JobCreatorBase(this, _cpSystem);
            }
            return creator.CreateJobs(param, out jobs);
        }

        /// <summary>
        /// Groups the files to images and builds the job trees for them: job, frames, images and
        /// the default job strips and label of the job template.
        /// </summary>
        internal IQuarorioResult NewJobsInternal(Dictionary<string, IPageSelectionInfo> fileList, Guid patternID, JMSystemDefaults systemPrefs,
            PrinterBase printer, string jobTemplateParamsXml, bool allowMultipleJobs, Guid jobTemplateID, Guid caliContainerBindingID,
            Guid standardDetailID, string customProfile, bool overrideLabelVersion, out List<IJobRoot> roots)
        {
            // This overload takes the rip properties from the system defaults instead of from the
            // caller.
            return NewJobsInternal(fileList, patternID, systemPrefs, printer, jobTemplateParamsXml, allowMultipleJobs, jobTemplateID,
                caliContainerBindingID, standardDetailID, customProfile, overrideLabelVersion, out roots, systemPrefs.RipProperties);
        }

        private IQuarorioResult NewJobsInternal(Dictionary<string, IPageSelectionInfo> fileList, Guid patternID, JMSystemDefaults systemPrefs,
            PrinterBase printer, string jobTemplateParamsXml, bool allowMultipleJobs, Guid jobTemplateID, Guid caliContainerBindingID,
            Guid standardDetailID, string customProfile, bool overrideLabelVersion, out List<IJobRoot> roots, IRipProperties ripProperties)
        {
            // roots is always a list, never null, even on early errors. On cancellation or an
            // exception it is cleared, so callers never receive partly built jobs.
            roots = new List<IJobRoot>();
            try
            {
                if (fileList == null || fileList.Count == 0)
                {
                    return QuarorioResultFactory.GetCustomError("No files given");
                }
                if (printer == null)
                {
                    return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("printer"));
                }

                JobElementFactory factory = new JobElementFactory();
                DefaultAdditionalJobElements defaults;
                // The template's default elements are read before anything else, so a failure here
                // stops creation before any file is grouped.
                IQuarorioResult result = GetDefaultAdditionalJobElements(factory, jobTemplateID, systemPrefs.DefaultUnit, systemPrefs.ScaleType, out defaults);
                if (!result.Succeeded)
                {
                    return result;
                }

                ProccessingParamsIDs procParams;
                result = GetProcessingParams(printer.PrinterID, standardDetailID, caliContainerBindingID, out procParams);
                if (!result.Succeeded)
                {
                    return result;
                }

                List<ImageFileGroup> groups;
                // Grouping receives the advanced rip properties only when rip properties are
                // given. Its nested results are kept in grouped so they can be attached later.
                IQuarorioResult grouped = JobManager.GroupImagesForJobs(fileList, patternID, _cpSystem.SystemDB.DBCommon.GetDbFileSettings(), _cpSystem.Interop.HFTools, out groups,
                    false, ripProperties != null ? ripProperties.AdvancedRipProperties : null);
                if (!grouped.Succeeded)
                {
                    return grouped;
                }

                IJobTreeBuilder builder = JobTreeBuilderFactory.GetJobTreeBuilder(factory, systemPrefs, _cpSystem);
                builder.JobProccessingParameters = procParams;
                builder.OperationInfo = _operationInfo;

                // The template parameters come from GetJobTemplateParams and are null when neither
                // the XML nor the template ID yields any.
                result = builder.CreateJobTrees(groups, defaults, GetJobTemplateParams(jobTemplateID, jobTemplateParamsXml), procParams,
                    allowMultipleJobs, ripProperties, printer, patternID, ref roots);
                // When the builder fails, its result is returned alone and the grouping warnings
                // are dropped with it.
                if (!result.Succeeded)
                {
                    return result;
                }
                // files that were not taken are told as warnings beside the new jobs
                foreach (IQuarorioResult warning in grouped.NestedResults)
                {
                    result.NestedResults.Add(warning);
                }

                // The label version override reaches only jobs that are direct children of a root
                // and that have a label. Each of those gets the design version of a freshly
                // created label with the override flag set.
                foreach (IJobRoot root in roots)
                {
                    foreach (IJobElement element in root.ReadOnlyChildsList)
                    {
                        IJob job = element as IJob;
                        if (job != null && overrideLabelVersion)
                        {
                            ILabel label;
                            if (GetJobLabel(job, out label).Succeeded && label != null)
                            {
                                label.DesignVersion = CreateLabel(true).DesignVersion;
                            }
                        }
                    }
                }
                return result;
            }
            catch (OperationCanceledException)
            {
                // Cancellation returns a warning instead of an error, together with an empty list,
                // so callers can tell it apart from a failure.
                roots.Clear();
                return QuarorioResultFactory.GetCustomWarning("Job creation cancelled");
            }
            catch (Exception ex)
            {
                Trace(ex, "NewJobsInternal");
                roots.Clear();
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        #endregion

        #region clone

        public IQuarorioResult CloneCachedJob(IJobElement origin, out IJobElement clone)
        {
            clone = null;
            // Only jobs can be cloned here. Any other element, or null, yields an argument error
            // and a null clone.
            IJob job = origin as IJob;
            if (job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException("origin"));
            }

            // The job's own deep copy carries its frames (the XML copy of CloneJobs leaves them out).
            IJob copy = (IJob)job.Clone();
            // The copy receives new IDs. If that step fails, the copy is discarded and clone stays
            // null.
            IQuarorioResult result = _cpSystem.JobAccessor.ChangeJobIDs(copy);
            if (result.Succeeded)
            {
                clone = copy;
            }
            return result;
        }

        /// <summary>
        /// Clones the job with only the given frames of it (and all children that are no frames).
        /// </summary>
        public IQuarorioResult CloneCachedJobWithFrames(IJob origin, List<IFrame> originFrames, out IJob clone)
        {
            clone = null;
            IJobElement clonedElement;
            IQuarorioResult result = CloneCachedJob(origin, out clonedElement);
            if (!result.Succeeded)
            {
                return result;
            }

            IJob clonedJob = (IJob)clonedElement;
            List<Guid> keptIDs = new List<Guid>();
            IList<IJobElement> originChilds = origin.ReadOnlyChildsList;
            IList<IJobElement> clonedChilds = clonedJob.ReadOnlyChildsList;
            List<IJobElement> toRemove = new List<IJobElement>();
            // Children are paired by index, which relies on the clone keeping the origin's child
            // order. Example: origin children [strip, frame A, frame B] with originFrames [frame
            // B] mark clone child 1 for removal. A null originFrames removes every frame but keeps
            // the strip.
            for (int i = 0; i < originChilds.Count && i < clonedChilds.Count; i++)
            {
                if (originChilds[i] is IFrame && (originFrames == null || !originFrames.Contains((IFrame)originChilds[i])))
                {
                    toRemove.Add(clonedChilds[i]);
                }
            }
            // Removal happens after the loop, so the indices of clonedChilds stay valid while the
            // children are paired.
            if (toRemove.Count > 0)
            {
                ((IComposite)clonedJob).RemoveChilds(toRemove);
            }
            clone = clonedJob;
            return result;
        }

        /// <summary>
        /// Clones each frame as often as the dictionary says, each clone with new IDs.
        /// </summary>
        public IQuarorioResult CloneCachedFrames(IJob parentJob, IDictionary<IFrame, int> frames, out IList<IFrame> clones)
        {
            clones = new List<IFrame>();
            if (parentJob == null || frames == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException(parentJob == null ? "parentJob" : "frames"));
            }

            // Each frame is copied as many times as its count, and a count of zero or below adds
            // nothing. Example: {A: 2, B: 0} gives two clones of A and none of B.
            foreach (KeyValuePair<IFrame, int> pair in frames)
            {
                for (int i = 0; i < pair.Value; i++)
                {
                    string frameXml;
                    // Each copy is made from the frame's XML in the context of the parent job and
                    // then rebuilt through CreateFrame, so every clone is a separate object.
                    IQuarorioResult result = _cpSystem.JobAccessor.GetFrameXml(pair.Key, parentJob.ID, out frameXml);
                    if (!result.Succeeded)
                    {
                        // On failure the method returns at once, and the clones made so far remain
                        // in the list.
                        return result;
                    }
                    IFrame frame;
                    result = _cpSystem.JobAccessor.CreateFrame(frameXml, out frame);
                    if (!result.Succeeded)
                    {
                        return result;
                    }
                    // The fresh ID keeps copies of the same frame distinct from each other and
                    // from the original.
                    frame.ID = Guid.NewGuid();
                    clones.Add(frame);
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Operation: args are the job and the dictionary of frames with their copy counts. The
        /// clones are added to the job and the job is placed again.
        /// </summary>
        public void CopyAndAddFramesOperation(SetInfoDelegate method, params object[] args)
        {
            IJobElement rootNode = null;
            // args[0] is the job and args[1] the dictionary of copy counts. A wrong type fails its
            // cast inside the try and goes to the general exception handler.
            IJobElement startNode = args.Length > 0 ? args[0] as IJobElement : null;
            bool cancelled = false;
            try
            {
                CommonPreOperation(method, ref rootNode, startNode, ref cancelled, "CopyAndAddFrames");
                IJob job = (IJob)startNode;
                IList<IFrame> clones;
                IQuarorioResult result = CloneCachedFrames(job, (IDictionary<IFrame, int>)args[1], out clones);
                if (result.Succeeded)
                {
                    // Frames are added only after every clone was built, so a single failed clone
                    // means none are added.
                    result = _cpSystem.JobAccessor.AddFramesToJob(job, clones);
                }
                if (result.Succeeded)
                {
                    // Placement runs only when adding succeeded. The final result, success or not,
                    // goes to CommonPostOperation.
                    result = AutoPlacement(job, CuttingOptimization.None, AutoPlacementMode.Width, null);
                }
                CommonPostOperation(result);
            }
            catch (OperationCanceledException ex)
            {
                JobOperationCancelExceptionHandler(rootNode, ref startNode, ref cancelled, ex);
            }
            catch (Exception ex)
            {
                JobOperationExceptionHandler(rootNode, ref startNode, ref cancelled, ex);
            }
        }

        #endregion

        #region images and files

        /// <summary>
        /// Adds the files as images to the job, with the job's printer and the given standard.
        /// </summary>
        public IQuarorioResult AddImagesToJob(Dictionary<string, IPageSelectionInfo> fileNames, Guid patternID, Guid standardDetailID, ref IJob job, string customProfile, bool overrideLabelVersion)
        {
            if (job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("job"));
            }
            try
            {
                JMSystemDefaults systemPrefs = CreateSystemDefaults();
                // The printer comes from the job's own printer ID, not from a parameter.
                PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(job.Printer);
                JobElementFactory factory = new JobElementFactory();

                DefaultAdditionalJobElements defaults;
                // Adding images always uses the default job template, both for the default
                // elements and for the template parameters, whatever template the job was created
                // with.
                IQuarorioResult result = GetDefaultAdditionalJobElements(factory, JobTemplateIDs.DefaultJobTID, systemPrefs.DefaultUnit, systemPrefs.ScaleType, out defaults);
                if (!result.Succeeded)
                {
                    return result;
                }

                ProccessingParamsIDs procParams;
                // No calibration container is bound here, so only the printer and the standard are
                // resolved.
                result = GetProcessingParams(job.Printer, standardDetailID, Guid.Empty, out procParams);
                if (!result.Succeeded)
                {
                    return result;
                }

                List<ImageFileGroup> groups;
                result = JobManager.GroupImagesForJobs(fileNames, patternID, _cpSystem.SystemDB.DBCommon.GetDbFileSettings(), _cpSystem.Interop.HFTools, out groups,
                    false, systemPrefs.RipProperties != null ? systemPrefs.RipProperties.AdvancedRipProperties : null);
                if (!result.Succeeded)
                {
                    return result;
                }

                IJobTreeBuilder builder = JobTreeBuilderFactory.GetJobTreeBuilder(factory, systemPrefs, _cpSystem);
                builder.JobProccessingParameters = procParams;
                builder.OperationInfo = _operationInfo;

                IList<Guid> addedFrames = new List<Guid>();
                result = builder.AddImagesToJobTree(groups, defaults, GetJobTemplateParams(JobTemplateIDs.DefaultJobTID, string.Empty), procParams,
                    systemPrefs.RipProperties, printer, patternID, ref job, ref addedFrames);
                if (!result.Succeeded)
                {
                    return result;
                }
                // After the tree is extended, the whole job is placed again in width mode without
                // cutting optimization.
                return AutoPlacement(job, CuttingOptimization.None, AutoPlacementMode.Width, null);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported as a warning, and this method removes nothing that the
                // builder already added.
                return QuarorioResultFactory.GetCustomWarning("Adding images cancelled");
            }
            catch (Exception ex)
            {
                Trace(ex, "AddImagesToJob");
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        /// <summary>
        /// Operation: args are file names, pattern ID, standard detail ID, job, custom profile and
        /// the label version flag, as for AddImagesToJob.
        /// </summary>
        public void AddImagesToJobOperation(SetInfoDelegate method, params object[] args)
        {
            IJobElement rootNode = null;
            // The job sits at args[3], the same position the job parameter has in AddImagesToJob.
            IJobElement startNode = args.Length > 3 ? args[3] as IJobElement : null;
            bool cancelled = false;
            try
            {
                CommonPreOperation(method, ref rootNode, startNode, ref cancelled, "AddImagesToJob");
                IJob job = (IJob)startNode;
                // A fifth argument that is not a string becomes null through the as cast, and a
                // missing sixth argument means no label override. The first three arguments must
                // have exactly these types, or their casts throw into the exception handler.
                IQuarorioResult result = AddImagesToJob((Dictionary<string, IPageSelectionInfo>)args[0], (Guid)args[1], (Guid)args[2], ref job,
                    args.Length > 4 ? args[4] as string : string.Empty, args.Length > 5 && (bool)args[5]);
                CommonPostOperation(result);
            }
            catch (OperationCanceledException ex)
            {
                JobOperationCancelExceptionHandler(rootNode, ref startNode, ref cancelled, ex);
            }
            catch (Exception ex)
            {
                JobOperationExceptionHandler(rootNode, ref startNode, ref cancelled, ex);
            }
        }

        /// <summary>
        /// Removes the frame that holds the image with the given ID from the job.
        /// </summary>
        public IQuarorioResult RemoveImageFromJob(Guid imageID, ref IJob job)
        {
            if (job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("job"));
            }
            // Only the direct frame children of the job are searched, while the images are looked
            // for anywhere inside each frame.
            foreach (IJobElement element in job.ReadOnlyChildsList)
            {
                IFrame frame = element as IFrame;
                if (frame == null)
                {
                    continue;
                }
                foreach (IImage image in JobTreeFilter<IImage>.FilterJobTree(frame))
                {
                    if (image.ID == imageID)
                    {
                        // The whole frame that holds the image is removed, together with any other
                        // images in it, and the search stops at the first match.
                        return _cpSystem.JobAccessor.RemoveFramesToJob(job, new List<IFrame> { frame });
                    }
                }
            }
            return QuarorioResultFactory.GetCustomError("Image not found in job");
        }

        public IQuarorioResult AddFileToImage(string fileName, ref IImage rootImage, List<ISpotSetItem> spotSetItems)
        {
            if (string.IsNullOrEmpty(fileName) || rootImage == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException(rootImage == null ? "rootImage" : "fileName"));
            }

            // The new child image gets a fresh ID and takes over the colour process of the root
            // image.
            IImage child = new JobElementFactory().GetImage();
            child.ID = Guid.NewGuid();
            child.FilePathName = fileName;
            child.ColorProcess = rootImage.ColorProcess;
            // If the composite refuses the child, nothing else is done and an error is returned.
            if (!((IComposite)rootImage).AddChild(child))
            {
                return QuarorioResultFactory.GetCustomError("File could not be added to the image");
            }

            // Without an enclosing frame, the file is added but neither channels nor spot colours
            // are rescanned, and the result is success.
            IFrame frame = FindFrame(rootImage);
            if (frame == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }
            // Channels are rescanned first. The spot colour update runs only when that succeeds,
            // using a new default channel mapping and the given spot set items.
            IQuarorioResult result = VisitorFactory.GetImageChannelVisitor(_cpSystem).Start(frame);
            if (!result.Succeeded)
            {
                return result;
            }
            return VisitorFactory.GetUpdateSpotColorInfoVisitor(_cpSystem, ChannelMappingProvider.Create(), spotSetItems).Start(frame);
        }

        public IQuarorioResult AddFileToImage(string fileName, ref IImage rootImage, IJob job)
        {
            // The job's spot set items are copied into a new list; a null job or null items pass
            // null on instead.
            List<ISpotSetItem> spotSetItems = job != null && job.SpotSetItems != null ? new List<ISpotSetItem>(job.SpotSetItems) : null;
            return AddFileToImage(fileName, ref rootImage, spotSetItems);
        }

        public IQuarorioResult RemoveFileFromImage(IImage imageChildToRemove, ref IImage rootImage)
        {
            if (imageChildToRemove == null || rootImage == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException(rootImage == null ? "rootImage" : "imageChildToRemove"));
            }
            // Unlike adding a file, removing one rescans only the channels and does not update the
            // spot colours.
            if (!((IComposite)rootImage).RemoveChild(imageChildToRemove))
            {
                return QuarorioResultFactory.GetCustomError("File could not be removed from the image");
            }

            IFrame frame = FindFrame(rootImage);
            return frame != null ? VisitorFactory.GetImageChannelVisitor(_cpSystem).Start(frame) : QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Checks the cleanup and backup parameters of every image frame of the job.
        /// </summary>
        public IQuarorioResult CheckJobImageFileCleanupBackup(IJob job)
        {
            if (job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("job"));
            }
            // One visitor instance serves all frames. Only direct children of the job that are
            // image frames are checked, and the first failure ends the loop.
            IVisitorLauncher<IFrame> visitor = VisitorFactory.GetCleanUpBackupParamsVisitor();
            foreach (IJobElement element in job.ReadOnlyChildsList)
            {
                IFrame frame = element as IFrame;
                if (frame != null && FrameUtil.IsImageFrame(frame))
                {
                    IQuarorioResult result = visitor.Start(frame);
                    if (!result.Succeeded)
                    {
                        return result;
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitImageFrame(IFrame frame)
        {
            if (frame == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("frame"));
            }
            // The channel scan, the rip visitor and the image strips run in this order, each only
            // after the previous step succeeded.
            IQuarorioResult result = VisitorFactory.GetImageChannelVisitor(_cpSystem).Start(frame);
            if (!result.Succeeded)
            {
                return result;
            }
            result = VisitorFactory.GetRipVisitor(_cpSystem).Start(frame);
            if (!result.Succeeded)
            {
                return result;
            }
            return VisitJobImageStrips(frame);
        }

        #endregion

        #region job strips

        public IQuarorioResult AddJobStripsToJob(StripProcessingType theStripProcessingType, Guid measurementDevice, bool meausreInternal, StripType theStripType,
           string stripName, Guid stripTypeID, LabelStripPosition stripPosition, IMeasurementTerms measurementTerms, Guid jobTemplateID, string jobTemplateParamsXml, bool overrideLabelVersion, ref IJobElement rootNode)
        {
            if (rootNode == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("rootNode"));
            }
            JMSystemDefaults systemPrefs = CreateSystemDefaults();
            JobElementFactory factory = new JobElementFactory();
            DefaultAdditionalJobElements defaults;
            IQuarorioResult result = GetDefaultAdditionalJobElements(factory, jobTemplateID, systemPrefs.DefaultUnit, systemPrefs.ScaleType, out defaults);
            if (!result.Succeeded)
            {
                return result;
            }

            // The strip builder gets the template defaults read above, the standards and strip
            // pools and the system's scale type.
            result = JobStripsBuilder.Create(factory, _cpSystem.SystemPools.StdPool, systemPrefs.ScaleType).AddJobStrips(theStripProcessingType, measurementDevice, meausreInternal,
                theStripType, stripName, stripTypeID, stripPosition, measurementTerms, rootNode, defaults, _cpSystem.SystemPools.StripPool, overrideLabelVersion);
            if (!result.Succeeded)
            {
                return result;
            }

            IJob job = rootNode as IJob;
            // Placement follows only when the root node is a job; for any other element the
            // builder's result is returned without placement.
            return job != null ? AutoPlacement(job, CuttingOptimization.None, AutoPlacementMode.Width, null) : result;
        }

        /// <summary>
        /// Operation: args are the arguments of AddJobStripsToJob in their order, the root node
        /// last.
        /// </summary>
        public void AddJobStripsToJobOperation(SetInfoDelegate method, params object[] args)
        {
            IJobElement rootNode = null;
            // The root node is the twelfth argument, args[11]. args[0] to args[10] must match the
            // parameter types exactly, or their casts throw into the exception handler.
            IJobElement startNode = args.Length > 11 ? args[11] as IJobElement : null;
            bool cancelled = false;
            try
            {
                CommonPreOperation(method, ref rootNode, startNode, ref cancelled, "AddJobStripsToJob");
                IQuarorioResult result = AddJobStripsToJob((StripProcessingType)args[0], (Guid)args[1], (bool)args[2], (StripType)args[3], (string)args[4], (Guid)args[5],
                    (LabelStripPosition)args[6], (IMeasurementTerms)args[7], (Guid)args[8], (string)args[9], (bool)args[10], ref startNode);
                CommonPostOperation(result);
            }
            catch (OperationCanceledException ex)
            {
                JobOperationCancelExceptionHandler(rootNode, ref startNode, ref cancelled, ex);
            }
            catch (Exception ex)
            {
                JobOperationExceptionHandler(rootNode, ref startNode, ref cancelled, ex);
            }
        }

        /// <summary>
        /// Removes the job strip with the given ID, or all job strips of the processing type when
        /// the ID is empty.
        /// </summary>
        public IQuarorioResult RemoveJobStripFromJob(StripProcessingType theStripProcessingType, Guid stripID, ref IJobElement startingNode)
        {
            JMSystemDefaults systemPrefs = CreateSystemDefaults();
            IQuarorioResult result = JobManager.RemoveJobStripFromJob(theStripProcessingType, stripID, _cpSystem.SystemPools.StdPool, ref startingNode, systemPrefs.ScaleType);
            if (!result.Succeeded)
            {
                return result;
            }
            // When the starting node is a job, it is placed again in width mode; for any other
            // element the removal result is returned as is.
            IJob job = startingNode as IJob;
            return job != null ? AutoPlacement(job, CuttingOptimization.None, AutoPlacementMode.Width, null) : result;
        }

        public IQuarorioResult FillStrip(IJobElement strip)
        {
            if (strip == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("strip"));
            }
            // Each call builds a new strip visitor from the strip pool and the unit pool.
            return new StripVisitor(_cpSystem.SystemPools.StripPool, _cpSystem.SystemPools.Units).Start(strip);
        }

        #endregion

        #region defaults

        /// <summary>
        /// Stores the label, the job strips and the layer jobs of a manual job as the defaults for
        /// new jobs.
        /// </summary>
        public IQuarorioResult SaveDefaultsFromManualJob(IJobElement startNodeJobElement)
        {
            IJob job = startNodeJobElement as IJob;
            if (job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException("startNodeJobElement"));
            }

            IJobTemplatePool pool = _cpSystem.SystemPools.JobTemplatePool;
            ILabel label;
            // Label defaults are saved only when the job has a label; a job without one skips this
            // step without error.
            if (GetJobLabel(job, out label).Succeeded && label != null && !pool.SetJobLabelDefaults(_cpSystem, label))
            {
                return QuarorioResultFactory.GetCustomError("Job label defaults could not be saved");
            }

            // Strips are collected from the whole job tree, not only from the direct children.
            List<IJobStrip> strips = new List<IJobStrip>(JobTreeFilter<IJobStrip>.FilterJobTree(job));
            if (!pool.SetJobStripDefaults(_cpSystem, strips))
            {
                return QuarorioResultFactory.GetCustomError("Job strip defaults could not be saved");
            }
            // The steps run in order, and defaults saved by earlier steps stay saved when a later
            // step fails.
            if (!pool.SetJobPriorityAndCopies(job.Priority, job.Copies))
            {
                return QuarorioResultFactory.GetCustomError("Job defaults could not be saved");
            }

            IVisitorLauncher<IJobElement> layerVisitor = VisitorFactory.GetSaveDefaultPrintLayerJobsVisitor(_cpSystem.SystemPools.PrinterPool, _cpSystem.ProductInfo);
            // When the factory yields no layer visitor, the layer jobs step is skipped and the
            // method succeeds.
            return layerVisitor != null ? layerVisitor.Start(job) : QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Completes a manual job from the defaults: the default layer jobs and the job strips.
        /// </summary>
        public IQuarorioResult CompleteManualJobFromDefaults(IJobElement startNodeJobElement)
        {
            if (startNodeJobElement == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("startNodeJobElement"));
            }

            // Every job the filter finds under the start node is completed in turn. A failure
            // stops the loop, and jobs completed before it stay completed.
            foreach (IJob job in JobTreeFilter<IJob>.FilterJobTree(startNodeJobElement))
            {
                // A new layer visitor is created for each job; when none is available, only the
                // job strips are visited.
                IVisitorLauncher<IJobElement> layerVisitor = VisitorFactory.GetDefaultPrintLayerJobsCreationVisitor(_cpSystem.SystemPools.PrinterPool, _cpSystem.ProductInfo);
                if (layerVisitor != null)
                {
                    IQuarorioResult layerResult = layerVisitor.Start(job);
                    if (!layerResult.Succeeded)
                    {
                        return layerResult;
                    }
                }

                IQuarorioResult result = VisitJobStrips(job);
                if (!result.Succeeded)
                {
                    return result;
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region placement operations

        /// <summary>
        /// Operation: args are the job, the cutting optimization and the placement mode, an image
        /// placement may follow.
        /// </summary>
        public void AutoPlacementOperation(SetInfoDelegate method, params object[] args)
        {
            IJobElement rootNode = null;
            IJobElement startNode = args.Length > 0 ? args[0] as IJobElement : null;
            bool cancelled = false;
            try
            {
                CommonPreOperation(method, ref rootNode, startNode, ref cancelled, "AutoPlacement");
                // args[0] is the job, args[1] the cutting optimization and args[2] the placement
                // mode. A fourth argument that is not an ImagePlacement becomes null.
                IQuarorioResult result = AutoPlacement((IJob)startNode, (CuttingOptimization)args[1], (AutoPlacementMode)args[2],
                    args.Length > 3 ? args[3] as QUARORIO.CPTypes.ImagePlacement.ImagePlacement : null);
                CommonPostOperation(result);
            }
            catch (OperationCanceledException ex)
            {
                JobOperationCancelExceptionHandler(rootNode, ref startNode, ref cancelled, ex);
            }
            catch (Exception ex)
            {
                JobOperationExceptionHandler(rootNode, ref startNode, ref cancelled, ex);
            }
        }

        /// <summary>
        /// Operation: args are the job, the alignment mode and the selected frames.
        /// </summary>
        public void MoveLefRightOperation(SetInfoDelegate method, params object[] args)
        {
            IJobElement rootNode = null;
            IJobElement startNode = args.Length > 0 ? args[0] as IJobElement : null;
            bool cancelled = false;
            try
            {
                CommonPreOperation(method, ref rootNode, startNode, ref cancelled, "MoveLeftRight");
                IJob job = (IJob)startNode;
                // The visitor is built from this job, the alignment mode in args[1] and the
                // selected elements in args[2], and is then started on the job.
                IQuarorioResult result = ((IVisitorLauncher<IJob>)VisitorFactory.GetMoveLeftRightVisitor(job, (QUARORIO.CPTypes.Enums.AlignmentMode)args[1], (IList<IJobElement>)args[2])).Start(job);
                CommonPostOperation(result);
            }
            catch (OperationCanceledException ex)
            {
                JobOperationCancelExceptionHandler(rootNode, ref startNode, ref cancelled, ex);
            }
            catch (Exception ex)
            {
                JobOperationExceptionHandler(rootNode, ref startNode, ref cancelled, ex);
            }
        }

        #endregion

        #region labels and layout

        public ILayout CreateLayout()
        {
            // Each layout gets the system's scale type at the moment of the call.
            return new Layout(_cpSystem.SystemDefaults.ScaleType);
        }

        public bool HasJobLabel(IJobElement job)
        {
            return JobLabelsBuilder.HasJobLabels(job);
        }

        public IQuarorioResult RemoveJobLabel(IJobElement job)
        {
            return JobLabelsBuilder.RemoveJobLabel(job);
        }

        public IQuarorioResult AddJobLabel(IJobElement job, ILabel jobLabel)
        {
            return JobLabelsBuilder.AddJobLabel(job, jobLabel, _cpSystem.SystemDefaults.ScaleType);
        }

        public ILabel CreateLabel(bool overrideLabelVersion)
        {
            // Every call builds a new label; NewJobsInternal creates one only to read its design
            // version.
            return new JobElementFactory().GetLabel(overrideLabelVersion);
        }

        #endregion

        #region validation

        public IValidatorFactory<IJobElement> CreateValidatorFactory()
        {
            return new JobValidatorFactory(_cpSystem);
        }

        public IBundler<IJobElement> GetTreeBundler()
        {
            return JobTreeBundler.GetTreeBundler(_cpSystem);
        }

        /// <summary>
        /// Runs the complete validation of the job. hasError tells whether any validator reported
        /// an error; mappedValidationResults holds one nested result per error. With
        /// writeProtocol the errors are written to the job protocol.
        /// </summary>
        public IQuarorioResult CompleteValidation(IJobElement job, bool writeProtocol, ref bool hasError, ref IList<IValidatorResult<IJobElement>> results, ref IQuarorioResult mappedValidationResults)
        {
            if (job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("job"));
            }
            if (results == null)
            {
                // A null list is replaced, so the validator always has a list to fill; a list
                // passed in is used as it is.
                results = new List<IValidatorResult<IJobElement>>();
            }

            // The validator's result is returned unchanged, so callers have to check hasError and
            // the nested results as well as Succeeded.
            IQuarorioResult result = new CompleteValidator(job, _cpSystem.ValidationSystem).Validate(job, ref results);

            // hasError and mappedValidationResults are reset after validation, so any values
            // passed in are overwritten. Example: two validator results with one and two errors
            // give hasError true and three nested error results. Results without an error list are
            // skipped.
            hasError = false;
            mappedValidationResults = QuarorioResultFactory.GetSuccess();
            foreach (IValidatorResult<IJobElement> validatorResult in results)
            {
                if (validatorResult == null || validatorResult.errors == null)
                {
                    continue;
                }
                foreach (var error in validatorResult.errors)
                {
                    hasError = true;
                    IQuarorioResult errorResult = QuarorioResultFactory.GetCustomError(error.Description);
                    mappedValidationResults.NestedResults.Add(errorResult);
                    if (writeProtocol)
                    {
                        Log(errorResult);
                    }
                }
            }
            return result;
        }

        #endregion

        #region colors and channels

        public IQuarorioResult SetSpotColorInfoForJob(IJob job)
        {
            if (job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("job"));
            }
            // This overload of the spot colour visitor takes only the system, while
            // ScanImageChannels passes a mapping and the job's spot set items.
            return VisitorFactory.GetUpdateSpotColorInfoVisitor(_cpSystem).Start(job);
        }

        public IQuarorioResult ChangeColor(IList<IChannel> channels, IJobElement startNodeJobElement, List<UpdateGroup> additionalOperationGroups)
        {
            // A channels manager is created for each call from the start node and the channels,
            // and it then performs the colour change with the additional update groups.
            return ChannelsManager.Create(_cpSystem, startNodeJobElement, channels).ChangeColor(channels, startNodeJobElement, additionalOperationGroups);
        }

        /// <summary>
        /// Operation: args are the job, the frames and the channel mapping provider.
        /// </summary>
        public void ScanImageChannelsOperation(SetInfoDelegate method, params object[] args)
        {
            IJobElement rootNode = null;
            IJobElement startNode = args.Length > 0 ? args[0] as IJobElement : null;
            bool cancelled = false;
            try
            {
                CommonPreOperation(method, ref rootNode, startNode, ref cancelled, "ScanImageChannels");
                // args[1] must be a frame list or null. A third argument that is not an extended
                // mapping provider becomes null, which makes ScanImageChannels fall back to a
                // default mapping.
                IQuarorioResult result = ScanImageChannels((IJob)startNode, (List<IFrame>)args[1], args.Length > 2 ? args[2] as IChannelMappingProviderEx : null);
                CommonPostOperation(result);
            }
            catch (OperationCanceledException ex)
            {
                JobOperationCancelExceptionHandler(rootNode, ref startNode, ref cancelled, ex);
            }
            catch (Exception ex)
            {
                JobOperationExceptionHandler(rootNode, ref startNode, ref cancelled, ex);
            }
        }

        /// <summary>
        /// Reads the channels of the images of the frames again and maps them with the given
        /// channel mapping; without frames all frames of the job are scanned.
        /// </summary>
        public IQuarorioResult ScanImageChannels(IJob job, List<IFrame> frames, IChannelMappingProviderEx channelMapping)
        {
            if (job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("job"));
            }
            // Only a null list stands for all frames of the job tree; an empty list scans nothing.
            IList<IFrame> scanFrames = frames ?? JobTreeFilter<IFrame>.FilterJobTree(job);
            IVisitorLauncher<IFrame> channelVisitor = VisitorFactory.GetImageChannelVisitor(_cpSystem);
            // Both visitors are created once and reused for every frame. The spot visitor uses the
            // given mapping, or else a new default one, together with the job's spot set items.
            IChannelMappingProvider mapping = channelMapping != null ? channelMapping : ChannelMappingProvider.Create();
            IVisitorLauncher<IJobElement> spotVisitor = VisitorFactory.GetUpdateSpotColorInfoVisitor(_cpSystem, mapping, job.SpotSetItems);
            foreach (IFrame frame in scanFrames)
            {
                // Frames that are not image frames are skipped. The first failure ends the scan,
                // and frames scanned before it stay updated.
                if (!FrameUtil.IsImageFrame(frame))
                {
                    continue;
                }
                IQuarorioResult result = channelVisitor.Start(frame);
                if (!result.Succeeded)
                {
                    return result;
                }
                result = spotVisitor.Start(frame);
                if (!result.Succeeded)
                {
                    return result;
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Finishes a job before it is stored: the channels of all images are read, the spot
        /// colours updated, the layout calculated and the job strips completed.
        /// </summary>
        public IQuarorioResult FinalizeJob(IJob job)
        {
            // Passing null scans every frame with the default mapping; a null job yields the
            // argument error of ScanImageChannels.
            IQuarorioResult result = ScanImageChannels(job, null, null);
            if (!result.Succeeded)
            {
                return result;
            }
            // The layout size, add-on and job strip visitors follow only after all channels were
            // scanned, and each failure stops the chain.
            result = CallLayoutSizeVisitor(job);
            if (!result.Succeeded)
            {
                return result;
            }
            result = CallJobAddOnVisitor(job);
            if (!result.Succeeded)
            {
                return result;
            }
            return VisitJobStrips(job);
        }

        /// <summary>
        /// Evaluates whether the colour data of the job elements (profiles, gamut files,
        /// measurement data, spot colours) belong to the same colour domain. evalXml holds the
        /// evaluation tree.
        /// </summary>
        public IQuarorioResult EvaluateColorConsistency(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults, out string evalXml)
        {
            ColorDomainValidationVisitor visitor = new ColorDomainValidationVisitor(_cpSystem.ProductInfo, _cpSystem.Interop.HFTools.ProfileAccess, _cpSystem.SystemPools.PrinterPool);
            IQuarorioResult result = visitor.Validate(jobElement, ref valResults);
            // evalXml is read from the visitor after Validate, so it holds the evaluation tree
            // built during this call, also when validation failed.
            evalXml = visitor.EvaluationTreeXml;
            return result;
        }

        #endregion

        #region helpers

        /// <summary>
        /// Reads the default job elements (job strips, label, image strips, marks) of the job
        /// template.
        /// </summary>
        protected IQuarorioResult GetDefaultAdditionalJobElements(JobElementFactory factory, Guid jobTemplateID, LengthUnit unit, ScaleOption scaleType, out DefaultAdditionalJobElements defaults)
        {
            defaults = new DefaultAdditionalJobElements();
            string defaultsXml = _cpSystem.SystemPools.JobTemplatePool.GetJobElementDefaults(jobTemplateID);
            // The unit must be a key of the unit pool dictionary, or the indexer throws
            // KeyNotFoundException. Its ID is passed on together with the whole dictionary.
            Dictionary<LengthUnit, Guid> unitList = _cpSystem.SystemPools.Units.GetPoolDic();
            return JobManager.ReadDefaultAdditionalJobElements(factory, defaults, unitList[unit], defaultsXml, unitList, _cpSystem.SystemPools.StripPool, scaleType);
        }

        /// <summary>
        /// The system defaults (units, scale, rip properties) for new job elements.
        /// </summary>
        internal virtual JMSystemDefaults CreateSystemDefaults()
        {
            // A new instance is made on every call, so each operation reads the system's current
            // defaults. Because the method is virtual, a subclass can supply other defaults.
            return new JMSystemDefaults(_cpSystem);
        }

        private IQuarorioResult GetProcessingParams(Guid printerID, Guid standardDetailID, Guid caliContainerBindingID, out ProccessingParamsIDs procParams)
        {
            procParams = new ProccessingParamsIDs();
            procParams.PrinterID = printerID;
            procParams.StandardDetailID = standardDetailID;
            procParams.CaliContainerID = caliContainerBindingID;

            // Without a standard detail ID, the parameters hold only the IDs and no standard, and
            // the result is success.
            if (standardDetailID == Guid.Empty)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            ColorProcessStandard standard = new ColorProcessStandard();
            // The standard is stored in the parameters only when it could be loaded. On failure
            // the IDs stay set and the failure is returned.
            IQuarorioResult result = standard.SetFromStandardDetail(_cpSystem.SystemPools.StdPool, standardDetailID);
            if (result.Succeeded)
            {
                procParams.Standard = standard;
            }
            return result;
        }

        private JobTemplateParams GetJobTemplateParams(Guid jobTemplateID, string jobTemplateParamsXml)
        {
            // Explicit XML wins over the stored parameters of the template ID, and null is
            // returned when both are empty.
            string xml = !string.IsNullOrEmpty(jobTemplateParamsXml)
                ? jobTemplateParamsXml
                : _cpSystem.SystemPools.JobTemplatePool.GetJobTemplateParams(jobTemplateID);
            return string.IsNullOrEmpty(xml) ? null : GenericXmlClassSerializer<JobTemplateParams>.LoadXmlFromString(xml);
        }

        /// <summary>
        /// The frame an image belongs to, found through the synchronised parents.
        /// </summary>
        private static IFrame FindFrame(IJobElement element)
        {
            object parent = element;
            // The walk starts with the element itself, so a frame passed in is returned as is. It
            // ends with null when the parent chain runs out without reaching a frame.
            while (parent != null && !(parent is IFrame))
            {
                parent = SyncReflector.ExtractParent(parent);
            }
            return parent as IFrame;
        }

        #endregion
    }
}
