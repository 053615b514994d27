/*
 * Runs ordered sequences of tree visitors over a job tree after a change, where the change is
 * named by an UpdateGroup value and the root is a job, a frame or another element. The private
 * Launch maps each group to a fixed list of helper calls. Most helpers first resolve the owning
 * IJob, usually from a frame's direct parent, then get a visitor from VisitorFactory, start it,
 * and add any failed result to _errorList. Some helpers throw on failure instead, which ends the
 * remaining sequence. Visitors that implement ISyncVisitor hand their sync items to _syncList,
 * which the top-level Launch clears first and synchronizes after the dispatch. The
 * JobElementOperation groups run the job's pending operation and re-enter Launch for the resulting
 * "Job_" groups without clearing the sync list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.PaperSettings;

namespace QUARORIO.CacheStructure.JobTreeBundler
{
    /// <summary>
    /// Instance state lives across calls: errors keep accumulating in _errorList from one launch to
    /// the next, while _syncList and the additional update groups are reset at defined points.
    /// </summary>
    [Log("Job")]
    internal class VisitorStarter : TraceBase<VisitorStarter>, IVisitorStarter<IJobElement>
    {
        /// <summary>
        /// Static, so one flag is shared by every instance; each constructor sets it back to true,
        /// and the first ImageChannelGroup run after that clears it.
        /// </summary>
        private static bool _firstTimeCallPerInstanceImageChannelGroup = true;
        /// <summary>
        /// Gates the verbose TraceIf messages in Launch and CutJobModificationVisitorStarter; as an
        /// unassigned bool field it starts out false.
        /// </summary>
        private bool QUARORIO_UI_PROXY_ACCESS_TRACE;
        /// <summary>
        /// Holds failed visitor results and results built from caught exceptions; VisitErrorList
        /// hands out this same list object, not a copy.
        /// </summary>
        private readonly IList<IQuarorioResult> _errorList = new List<IQuarorioResult>();
        /// <summary>
        /// Filled with every update group returned by the last job operation in
        /// JobElementOperationGroup; emptied by
        /// GetAndFlushAdditionalUpdateGroupsForJobElementOperation.
        /// </summary>
        private readonly IList<UpdateGroup> _additionalUpdateGroupsForJobElementOperation = new List<UpdateGroup>();
        private readonly ICPSystem _iSystem;
        private readonly IInterop _interop;
        /// <summary>
        /// Gathers sync items from ISyncVisitor visitors during one dispatch; it is built around
        /// the same bundler that is stored in _bundler.
        /// </summary>
        private readonly SyncList<IJobElement> _syncList;
        /// <summary>
        /// This instance factory is used only for the strip creation and strip completion visitors;
        /// every other visitor comes from static VisitorFactory methods.
        /// </summary>
        private readonly VisitorFactory _visitorFactory;
        private readonly IBundler<IJobElement> _bundler;

        /// <summary>
        /// Takes the interop object from the system, so iSystem must not be null; the bundler is
        /// shared with the new sync list.
        /// </summary>
        public VisitorStarter(ICPSystem iSystem, IBundler<IJobElement> bundler)
        {
            _interop = iSystem.Interop;
            _iSystem = iSystem;
            _syncList = new SyncList<IJobElement>(bundler);
            _bundler = bundler;
            // Resets the static flag, so the next ImageChannelGroup call on any instance runs the
            // spot color set step again.
            _firstTimeCallPerInstanceImageChannelGroup = true;
            _visitorFactory = new VisitorFactory();
        }

        #region private members
        /// <summary>
        /// Public entry point; it always clears the sync list first, so sync items left over from
        /// an earlier launch are discarded.
        /// </summary>
        public void Launch(UpdateGroup updateGroup, IJobElement valRoot)
        {
            this.Launch(updateGroup, valRoot, true);
        }

        /// <summary>
        /// Returns the live list, so callers see errors added by later launches as well.
        /// </summary>
        public IList<IQuarorioResult> VisitErrorList
        {
            get { return _errorList; }
        }

        /// <summary>
        /// Copies the list before clearing it, so the caller keeps its result; for example, an
        /// operation that produced [A, B] returns both on the first call and an empty list on the
        /// next.
        /// </summary>
        public IList<UpdateGroup> GetAndFlushAdditionalUpdateGroupsForJobElementOperation()
        {
            var result = new List<UpdateGroup>(_additionalUpdateGroupsForJobElementOperation);
            _additionalUpdateGroupsForJobElementOperation.Clear();
            return result;
        }

        /// <summary>
        /// clearList is false only for the nested calls from JobElementOperationGroup, so sync
        /// items gathered by the outer dispatch stay in the list until the outer sync runs.
        /// </summary>
        private void Launch(UpdateGroup updateGroup, IJobElement valRoot, bool clearList)
        {
            this.TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, TraceLevels.Verbose, "++++++++++++++++++ visit entity in timer " + updateGroup + " ++++++++++++++++++");
            if (clearList)
            {
                _syncList.ClearList();
            }
            try
            {
                // Within a case the helpers run in the listed order, and a helper that throws
                // skips the rest of that case and jumps to the catch blocks.
                switch (updateGroup)
                {
                    
                    // PrinterVisitor and PaperVisitor act only when valRoot is an IJob; for a
                    // frame root they trace and return, while the later helpers still reach the
                    // job through the frame's parent.
                    case UpdateGroup.Printer:
                        this.PrinterVisitor(valRoot);
                        this.PaperVisitor(valRoot);
                        this.InternalDeviceStripVisitor(valRoot);
                        this.JobSizeVisitor(valRoot);
                        this.JobAddOnGroup(valRoot);
                        this.UpdateSpotColorInfoVisitor(valRoot);
                        this.PreferedSoftwareFilterVisitor(valRoot);
                        break;

                    case UpdateGroup.Paper:
                        this.PaperVisitor(valRoot);
                        this.JobSizeVisitor(valRoot);
                        this.JobAddOnGroup(valRoot);
                        break;

                    case UpdateGroup.Placement:
                        this.JobAddOnGroup(valRoot);
                        break;

                    // CalibrationVisitor needs an IJob root, while JobSpotColorSetVisitor and
                    // UpdateSpotColorInfoVisitor also accept a frame whose parent is a job.
                    case UpdateGroup.Spotcolor:
                        this.CalibrationVisitor(valRoot);
                        this.JobSpotColorSetVisitor(valRoot);
                        this.UpdateSpotColorInfoVisitor(valRoot);
                        // The IJob type argument makes JobStripWithFrameLayout run the frame size
                        // visitor on the whole job rather than on selected frames.
                        this.JobStripWithFrameLayout<IJob>(valRoot);
                        break;

                    case UpdateGroup.Simulation:
                        this.JobStripWithFrameLayout<IJob>(valRoot);
                        this.PreferedSoftwareFilterVisitor(valRoot);
                        break;

                    case UpdateGroup.Striping:
                        this.JobStripsGroup(valRoot);
                        this.JobAddOnGroup(valRoot);
                        break;

                    case UpdateGroup.AddOn:
                        this.JobAddOnGroup(valRoot);
                        break;

                    // The single-channel change uses UpdateSpotColorInfoVisitor, which also
                    // accepts frames; the group change below uses SpotColorInfoVisitor, which
                    // returns early for anything but an IJob.
                    case UpdateGroup.InstanceImageChannel:
                        this.UpdateSpotColorInfoVisitor(valRoot);
                        break;

                    case UpdateGroup.InstanceImageChannelGroup:
                        this.SpotColorInfoVisitor(valRoot);
                        break;

                    case UpdateGroup.JobElementOperation:
                        // Expects valRoot to be an IJob because of the direct cast inside; any
                        // other element throws, the general catch records it, and the operation
                        // group then does not run.
                        this.SkipOpenColorCallsVisitor(valRoot);
                    	this.JobElementOperationGroup(valRoot);
                    	break;

                    case UpdateGroup.FrameLayout:
                        this.FrameLayoutGroup(valRoot);
                        break;
                        
                    case UpdateGroup.OnlyAddOn:
                        this.JobAddOnGroup(valRoot);
                        break;
                    
                    // Here the pending job operation runs before the strip and layout visitors.
                    case UpdateGroup.StripingWithAllVisitor:
                        this.JobElementOperationGroup(valRoot);
                    	this.ImageStripVisitor(valRoot);
                        this.FrameLayoutGroup(valRoot);
                        this.PreferedSoftwareFilterVisitor(valRoot);
                        break;

                    case UpdateGroup.FrameSize:
                        this.FrameLayoutGroup(valRoot);
                        break;

                    case UpdateGroup.AddOnLayout:
                        this.FrameLayoutGroup(valRoot);
                        break;    
                        
                    // Spot color info is computed twice: once after the RIP channels and again
                    // after the image channels are re-evaluated for a standard change. The image
                    // channel, RIP channel and RIP steps throw on failure and end the sequence.
                    case UpdateGroup.StripWithFrameLayoutAdvanced:
                        this.ImageColorProcessVisitor(valRoot);
                        this.RIPChannelsVisitor(valRoot); //before UpdateSpotColorInfoVisitor
                        this.UpdateSpotColorInfoVisitor(valRoot);
                        this.ImageChannelVisitor(valRoot, UseCase.ChangeStandard);
                        this.UpdateSpotColorInfoVisitor(valRoot);
                        this.ImageStripVisitor(valRoot);
                        // The IImage type argument limits frame sizing to the frames that have an
                        // image as a direct child.
                        this.JobStripWithFrameLayout<IImage>(valRoot);
                        this.JobAddOnFrameLayoutVisitor(valRoot);
                        this.JobAddOnGroup(valRoot);
                        this.RIPVisitor(valRoot);
                        this.PreferedSoftwareFilterVisitor(valRoot);
                        break;
                    
                    case UpdateGroup.ImageStripVisitorGroup:
                        this.JobStripsCompletionVisitor(valRoot);
                        this.PreferedSoftwareFilterVisitor(valRoot);
                        break;

                    case UpdateGroup.JobAddOnGroup:
                        // With IJobStrip, frame sizing is applied only to frames that have a job
                        // strip as a direct child.
                        this.JobStripWithFrameLayout<IJobStrip>(valRoot);
                        this.PreferedSoftwareFilterVisitor(valRoot);
                        break;

                    // Adding and replacing a file take the same path; the backup cleanup starts at
                    // the nearest frame at or above valRoot.
                    case UpdateGroup.AddFileGroup:
                    case UpdateGroup.ReplaceGroup:
                        this.ImageChannelVisitor(valRoot, UseCase.AddFile);
                        this.CleanUpBackupVisitor(valRoot);
                        break;

                    // The spot color set step inside ImageChannelGroup runs only while the shared
                    // static flag is still set.
                    case UpdateGroup.AddFileAtJobPreSetup:
                        this.ImageChannelGroup(valRoot);
                        this.UpdateSpotColorInfoVisitor(valRoot);
                        break;


                    // RIP channels run before the spot color info update, and the RIP visitor runs
                    // after it; the first and third steps throw on failure.
                    case UpdateGroup.AddFileAtJobPostSetup:
                        this.RIPChannelsVisitor(valRoot);
                        this.UpdateSpotColorInfoVisitor(valRoot);
                        this.RIPVisitor(valRoot);
                        this.CutJobVisitor(valRoot);
                        break;

                    case UpdateGroup.OutputLabelWithAllVisitor:
                    case UpdateGroup.UpdateOutputLabelGroup:
                        this.LabelGroup(valRoot);
                        break;

                    case UpdateGroup.ImageStripVisitorAtRipGroup:
                        this.JobStripsCompletionVisitor(valRoot);
                        break;

                    // Print, insert and move of a layer copy all just reorder the job's layers.
                    case UpdateGroup.Print:
                    case UpdateGroup.InsertCopyInLayer:
                        this.LayerJobCompletionVisitor(valRoot);
                        break;

                    case UpdateGroup.MoveCopyInLayer:
                        this.LayerJobCompletionVisitor(valRoot);
                        break;
                    
                    case UpdateGroup.SetCMYKPreview:
                    case UpdateGroup.OpenColorParamsChange:
                        this.OpenColorProfileCreationVisitor(valRoot);
                        break;

                    case UpdateGroup.OpenColorPrintOrderChange:
                        this.OpenColorPrintOrderVisitor(valRoot);
                        break;

                    // These groups do no visiting, but the sync step and SyncReflector check after
                    // the switch still run for them.
                    case UpdateGroup.None: //None => nothing to do!!!! Don't mixing with IVOperation => Do operation first then visits
                    case UpdateGroup.SetColor:
                    case UpdateGroup.ExportProgressSimulationHDChannel:
                    case UpdateGroup.ExportProgressSimulationHDVScreen:
                    case UpdateGroup.ExportProgressSimulationHD2V:
                    case UpdateGroup.ProgressiveSimulationHDChannel:
                    case UpdateGroup.ExportProgressSimulationPDFVTHD2V:
                    case UpdateGroup.ExportProgressSimulationPDFVTHDChannel:
                    case UpdateGroup.ExportProgressSimulationPDFVTHDVScreen:
                    case UpdateGroup.ExportEmbeddedVerificationHDChannel:
                    case UpdateGroup.ExportEmbeddedVerificationHDVScreen:
                    case UpdateGroup.ExportEmbeddedVerificationHD2V:
                    case UpdateGroup.ExportHalftoneDots:
                    case UpdateGroup.ProofOverlayChange:
                    case UpdateGroup.ExportHalftoneDotsDCS2:
                    case UpdateGroup.FrameModified:
                    case UpdateGroup.ExportOutputIntent:
                    case UpdateGroup.JobModified:
                    case UpdateGroup.ChangeStandard:
                    case UpdateGroup.RIPChange:
                    case UpdateGroup.ChangeHalftone:
                    case UpdateGroup.FractionCuttingUpdate:
                    case UpdateGroup.SeparationColorsMatrix:
                    case UpdateGroup.StandardRotation:
                    case UpdateGroup.TIFFHeader:
                    case UpdateGroup.EmbeddedProfileChange:
                    case UpdateGroup.ImageSetCutType:
                    case UpdateGroup.ImageRenameOrigFile:
                        break;

                    // Unknown values are only traced, and that trace only appears when the trace
                    // flag is set.
                    default: 
                        this.TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, TraceLevels.Info, "Unknown update group: " + updateGroup.ToString());
                        break;
                }
            }
            catch (OperationCanceledException oce)
            {
                // Pending sync items are dropped so nothing from the cancelled run is
                // synchronized; the tree is not unlocked here and nothing is added to the error
                // list.
                _syncList.ClearList();
                this.TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, global::BasicTools.Logging.TraceLevels.Verbose, "canceled operation");

                throw oce;
            }
            catch (InvalidOperationException ioe)
            {
                // Unlocks every element from valRoot down before the exception is logged, recorded
                // and rethrown to the caller.
                this.UnlockTree(valRoot);
                _syncList.ClearList();
                this.TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, global::BasicTools.Logging.TraceLevels.Verbose, "operation failed");
                global::BasicTools.Logging.Logging.LogException(ioe);
                _errorList.Add(QuarorioResultFactory.GetErrorFromException(ioe));

                throw ioe;
            }
            catch (Exception e)
            {
                // Any other exception is unlocked, logged and recorded but not rethrown, so
                // execution carries on to the sync step below with an emptied list.
                this.UnlockTree(valRoot);
                _syncList.ClearList();
                this.Trace(e, "launch");
                global::BasicTools.Logging.Logging.LogException(e);
                _errorList.Add(QuarorioResultFactory.GetErrorFromException(e));
            }

            // Runs whether or not a visitor reported a failure; a failed sync is only traced and
            // is not added to the error list.
            if (!_syncList.SyncronizeList())
            {
                this.Trace(global::BasicTools.Logging.TraceLevels.Info, "could not sync");
            }

            //has no relation to job parameters, so it can be merged
            SyncReflector.DoCheck(valRoot);

            // The closing trace marks the end of one dispatch, including the nested dispatches
            // started by JobElementOperationGroup.
            this.TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, global::BasicTools.Logging.TraceLevels.Verbose, "++++++++++++++++++ end visit entity in timer ++++++++++++++++++");
        }

        /// <summary>
        /// Finds the job as the element itself or its direct parent, then runs a preferred software
        /// filter over each direct child frame of that job. Failures are only traced and are not
        /// added to the error list.
        /// </summary>
        private void PreferedSoftwareFilterVisitor (IJobElement jobElement)
        {
            IJob job = null;
            if (jobElement is IJob)
            {
                job = jobElement as IJob;
            }
            else
            {
                job  = ProxyUtil.ExtractParent(jobElement) as IJob;
                if (job == null) 
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "PreferedSoftwareFilterVisitor: parent is not IJob.");
                    return;
                }
            }

            // The printer is looked up once from the job's printer reference and shared by every
            // filter visitor created below.
            PrinterBase printer = _iSystem.SystemPools.PrinterPool.GetPrinter(job.Printer);
            foreach (IJobElement child in job.ReadOnlyChildsList)
            {
                // A new filter visitor is created for every child, but only children that are
                // frames are visited; other child types are skipped.
                var iFilter = VisitorFactory.GetPreferedSoftwareFilterVisitor(_iSystem.SystemPools.StripPool, _iSystem.SystemPools.StdPool, printer);
                var iFrame = child as IFrame;
                if (iFrame != null)
                {
                    var res = iFilter.Start(iFrame);
                    this.TraceIf(!res.Succeeded, global::BasicTools.Logging.TraceLevels.Info , res.UserMessage);
                }
            }
        }

        /// <summary>
        /// Sizes the given element, then reruns the job add-on, job size and cut job visitors on
        /// its job.
        /// </summary>
        private void FrameLayoutGroup(IJobElement iJobElement)
        {
            this.FrameSizeVisitor(iJobElement);
            this.JobAddOnGroup(iJobElement);
        }

        /// <summary>
        /// Accepts a job or a frame whose direct parent is a job; anything else is traced and
        /// skipped. The three visitors all run on the resolved job.
        /// </summary>
        private void JobAddOnGroup (IJobElement iJobElement)
        {
            IJob job = iJobElement as IJob;
            if (job == null) 
            {
                if (!(iJobElement is IFrame))
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobAddOnGroup: iJobElement is not IFrame.");
                    return;
                }

                job  = ProxyUtil.ExtractParent(iJobElement) as IJob;
                if (job == null) 
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobAddOnGroup: parent is not IJob.");
                    return;
                }
            }
    
            this.JobAddOnVisitor(job);
            this.JobSizeVisitor(job);
            this.CutJobVisitor(job);        
        }

        /// <summary>
        /// T selects the scope of the frame sizing step. Strips are created and completed first,
        /// and the add-on, size and cut visitors run last, on the job.
        /// </summary>
        private void JobStripWithFrameLayout<T>(IJobElement iJobElement) where T : IJobElement
        {
            IJob job = iJobElement as IJob;
            if (job == null) 
            {
                if (!(iJobElement is IFrame))
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobStripWithFrameLayout: iJobElement is not IFrame.");
                    return;
                }

                job  = ProxyUtil.ExtractParent(iJobElement) as IJob;
                if (job == null) 
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobStripWithFrameLayout: parent is not IJob.");
                    return;
                }
            }
                
            this.JobStripsCreationVisitor(job);
            this.JobStripsCompletionVisitor(job);
            // check if the job has T
            // if the job has any then apply
            // the frame size vistor
            if (typeof(T) != typeof(IJob)) 
            {  
                // Keeps the frames whose direct children include a T. Example: with T = IImage,
                // frame F1 holding an image and a strip is kept, and frame F2 holding only a strip
                // is not.
                IList<IFrame> frames = JobTreeFilter<IFrame>.FilterJobTree(job, (IFrame frame) =>
                                                                           new List<IJobElement>(frame.ReadOnlyChildsList).Exists(
                                                                               x => x is T));

                foreach (var frame in frames)
                {
                    // apply to all frames that have T type childs
                    this.FrameSizeVisitor(frame);
                }
            }
            else 
            {
                // apply to job
                this.FrameSizeVisitor(job);
            }
            // These visitors run after every frame size has been updated.
            this.JobAddOnVisitor(job);
            this.JobSizeVisitor(job);
            this.CutJobVisitor(job);        
        }
        /// <summary>
        /// Passes the element through unchanged; each of the two visitors resolves the job on its
        /// own.
        /// </summary>
        private void JobStripsGroup(IJobElement iJobElement)
        {
            this.JobStripsCreationVisitor(iJobElement);
            this.JobStripsCompletionVisitor(iJobElement);
        }

        /// <summary>
        /// Has the same steps as FrameLayoutGroup and is kept as a separate name for the label
        /// groups.
        /// </summary>
        private void LabelGroup(IJobElement iJobElement)
        {
            this.FrameSizeVisitor(iJobElement);
            this.JobAddOnGroup(iJobElement);
        }

        /// <summary>
        /// Starts at the nearest frame at or above the element; if none is found, the visitor
        /// receives null. A failure is recorded but not thrown, and the visitor's sync items are
        /// collected.
        /// </summary>
        private void CleanUpBackupVisitor(IJobElement iJobElement)
        {
            IJobElement startPoint = this.FindRootFrame(iJobElement);

            var visitor = VisitorFactory.GetCleanUpBackupParamsVisitor();
            IQuarorioResult res = visitor.Start(startPoint as IFrame);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }

            this.GetBundlingPairs(visitor);
        }

        /// <summary>
        /// Used only by ImageChannelGroup; a non-frame element reaches the visitor as null. Failure
        /// is recorded and also thrown, which ends the current update group.
        /// </summary>
        private void ImageChannelVisitor(IJobElement iJobElement)
        {
            var res = VisitorFactory.GetImageChannelVisitor(_iSystem).Start(iJobElement as IFrame);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
                throw new Exception(res.UserMessage);
            }
        }
        
        /// <summary>
        /// Resolves the job from a frame's direct parent. Unlike CutJobVisitor it throws on failure
        /// and does not collect sync items.
        /// </summary>
        private void CutJobModificationVisitorStarter(IJobElement jobTreeNode)
        {
            if (!(jobTreeNode is IJob)) 
            {
            
// ReSharper disable once RedundantIfElseBlock
                if (jobTreeNode is IFrame) 
                {
                    var parent = ProxyUtil.ExtractParent(jobTreeNode);
                    if (!(parent is IJob)) 
                    {
                        this.TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, TraceLevels.Verbose, "Wrong element from proxy: " + jobTreeNode);
                        return;
                    }
                    jobTreeNode = parent as IJob;
                    // We need to get the job from frame
                }
                else
                {
                    this.TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, TraceLevels.Verbose, "Wrong element from proxy");
                    return;
                }
            } 

            var res = VisitorFactory.GetCutJobModificationVisitor(_iSystem.SystemPools.PrinterTypePool, _iSystem.SystemPools.PrinterPool).Start(jobTreeNode);
            
            if (!res.Succeeded)
            {
                _errorList.Add(res);
                throw new Exception(res.UserMessage);
            }
       }
        
        /// <summary>
        /// Acts only on frames; a job root is skipped with no trace.
        /// </summary>
        private void RIPVisitor(IJobElement iJobElement)
        {
            if (iJobElement is IFrame)
            {
                var res = VisitorFactory.GetRipVisitor(_iSystem).Start(iJobElement as IFrame);
                if (!res.Succeeded)
                {
                    _errorList.Add(res);
                    throw new Exception(res.UserMessage);
                }
            }
        }
        
        /// <summary>
        /// Accepts any element type; a failure is recorded and thrown.
        /// </summary>
        private void RIPChannelsVisitor(IJobElement iJobElement) 
        {
            var res = VisitorFactory.GetRIPChannelsVisitor().Start(iJobElement);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
                throw new Exception(res.UserMessage);
            }
        }

        /// <summary>
        /// Same as the overload above, except the use case is passed through to the factory.
        /// </summary>
        private void ImageChannelVisitor(IJobElement iJobElement, UseCase useCase)
        {
            var res = VisitorFactory.GetImageChannelVisitor(_iSystem, useCase).Start(iJobElement as IFrame);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
                throw new Exception(res.UserMessage);
            }
        }

        /// <summary>
        /// Acts only on frames. The same visitor instance is started a second time only when the
        /// first pass succeeds; a first-pass failure is recorded and the second pass is skipped.
        /// </summary>
        private void ImageStripVisitor(IJobElement iJobElement)
        {
            var frame = iJobElement as IFrame;
            if (frame == null)
            {
                this.Trace(global::BasicTools.Logging.TraceLevels.Info, "ImageStripVisitor: iJobElement is not IFrame.");
                return;
            }
            var visitor = VisitorFactory.GetImageAddOnsVisitor(_iSystem.SystemPools.StdPool, _iSystem.SystemPools.StripPool,
                _iSystem.SystemPools.Units);
            IQuarorioResult res = visitor.Start(frame);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
                return;
            }
            res = visitor.Start(frame);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }
        }

        /// <summary>
        /// The layout visitor is started on the given element itself, with the job set to either
        /// that element or its direct parent, which may be null. The cast assumes the factory
        /// returns a LayoutSizeVisitor.
        /// </summary>
        private void FrameSizeVisitor(IJobElement iJobElement)
        {
            var visitor = VisitorFactory.GetLayoutSizeVisitor(_iSystem.SystemDefaults.DefaultUnit, _iSystem.SystemPools.Units.GetPoolDic(), _interop, _iSystem.PathTranslator);
            IJob job = iJobElement as IJob;
            if (job == null) 
            {
                job = ProxyUtil.ExtractParent(iJobElement) as IJob;
            }
            (visitor as LayoutSizeVisitor).CPSystemPools = _iSystem.WorkflowSystem.WorkflowPools;
            (visitor as LayoutSizeVisitor).PrinterCalibrationPool = _iSystem.SystemPools.PrinterCalibrationPool;
            (visitor as LayoutSizeVisitor).Job = job;
            IQuarorioResult res = visitor.Start(iJobElement);
            
            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }
        }

        /// <summary>
        /// Resolves the job from a job or frame, then runs the image state visitor on that job,
        /// recording any failure.
        /// </summary>
        [Obsolete]
        private void GeometricalImageStateVisitor(IJobElement iJobElement)
        {
            IJob job = iJobElement as IJob;
            if (job == null) 
            {
                if (!(iJobElement is IFrame))
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "GeometricalImageStateVisitor: iJobElement is not IFrame.");
                    return;
                }

                job  = ProxyUtil.ExtractParent(iJobElement) as IJob;
                if (job == null) 
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "GeometricalImageStateVisitor: parent is not IJob.");
                    return;
                }
            }

            var res  = VisitorFactory.GetImageStateVisitor(_iSystem).Start(job);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }
        }

        /// <summary>
        /// Same job resolution as GeometricalImageStateVisitor, but the factory is called with two
        /// extra true arguments.
        /// </summary>
        [Obsolete]
        private void ColorimetricalImageStateVisitor(IJobElement iJobElement)
        {
            IJob job = iJobElement as IJob;
            if (job == null)
            {
                if (!(iJobElement is IFrame))
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info,
                        "ColorimetricalImageStateVisitor: iJobElement is not IFrame.");
                    return;
                }

                job = ProxyUtil.ExtractParent(iJobElement) as IJob;
                if (job == null)
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "ColorimetricalImageStateVisitor: parent is not IJob.");
                    return;
                }
            }

            var res = VisitorFactory.GetImageStateVisitor(_iSystem, true, true).Start(job);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }
        }

        /// <summary>
        /// Uses the same layout size visitor as FrameSizeVisitor, but always starts it on the
        /// resolved job rather than on the element.
        /// </summary>
        private void JobAddOnFrameLayoutVisitor (IJobElement iJobElement)
        {
            IJob job = iJobElement as IJob;
            if (job == null) 
            {
                if (!(iJobElement is IFrame))
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobAddOnFrameLayoutVisitor: iJobElement is not IFrame.");
                    return;
                }

                job  = ProxyUtil.ExtractParent(iJobElement) as IJob;
                if (job == null) 
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobAddOnFrameLayoutVisitor: parent is not IJob.");
                    return;
                }
            }
            var visitor = VisitorFactory.GetLayoutSizeVisitor(_iSystem.SystemDefaults.DefaultUnit, _iSystem.SystemPools.Units.GetPoolDic(), _interop, _iSystem.PathTranslator);
            (visitor as LayoutSizeVisitor).Job = job;
            (visitor as LayoutSizeVisitor).CPSystemPools = _iSystem.WorkflowSystem.WorkflowPools;
            (visitor as LayoutSizeVisitor).PrinterCalibrationPool = _iSystem.SystemPools.PrinterCalibrationPool;
            IQuarorioResult res = visitor.Start(job);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }
        }

        /// <summary>
        /// Only the out flag from the strip visitor is looked at; its return value is not. When the
        /// flag is true, the job is auto-placed with no cutting optimization and a reduced size
        /// check.
        /// </summary>
        private void InternalDeviceStripVisitor(IJobElement iJobElement)
        {
            IJob job = iJobElement as IJob;
            if (job == null)
            {
                if (!(iJobElement is IFrame))
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobSizeVisitor: iJobElement is not IFrame.");
                    return;
                }

                job = ProxyUtil.ExtractParent(iJobElement) as IJob;
                if (job == null)
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobSizeVisitor: parent is not IJob.");
                    return;
                }
            }
            bool result;
            VisitorFactory.GetPrinterMeasurementDeviceChangeStripVisitor(job, _iSystem.SystemPools, 
                _iSystem.SystemDefaults.DefaultUnit, _iSystem.Interop, _iSystem.PathTranslator, false).Start(
                    job, out result);

            //If Job not placed, call auto place
            if (result)
                _iSystem.JobManager.AutoPlacement(job, CuttingOptimization.None, AutoPlacementMode.ReducedSizeCheck, _iSystem.VisitorSystem.ImagePlacement);
        }

        /// <summary>
        /// Needs the printable area first; if that lookup fails, the result is only traced and the
        /// size visitor is skipped without recording an error.
        /// </summary>
        private void JobSizeVisitor(IJobElement iJobElement)
        {
            IJob job = iJobElement as IJob;
            if (job == null) 
            {
                if (!(iJobElement is IFrame))
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobSizeVisitor: iJobElement is not IFrame.");
                    return;
                }

                job  = ProxyUtil.ExtractParent(iJobElement) as IJob;
                if (job == null) 
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobSizeVisitor: parent is not IJob.");
                    return;
                }
            }

            RectangleF rect;
            IQuarorioResult res = _iSystem.JobManager.GetPrintableArea(job, out rect);
            if (!res.Succeeded)
            {
                this.Trace(res);
                return;
            }
            
            // Paper settings come from the job's paper size ID and are passed to the size visitor
            // together with the printable rectangle.
            PaperSizeSettings paperSetting = _iSystem.SystemPools.PaperPool.GetPaperSizeSettings(job.PaperSizeID);
            res = VisitorFactory.GetJobSizeVisitor(rect, paperSetting).Start(job);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }
        }

        
        /// <summary>
        /// Unlike most helpers, this one walks up any number of parents to find the job, and it
        /// passes null to the visitor when there is no job ancestor.
        /// </summary>
        private void CutJobVisitor(IJobElement iJobElement)
        {
            IJob job = (iJobElement as IJob);
            if(null == job)
            {
                job = ExtractParentJob(iJobElement, job);
            }

            var visitor = VisitorFactory.GetCutJobModificationVisitor(_iSystem.SystemPools.PrinterTypePool, _iSystem.SystemPools.PrinterPool);
            IQuarorioResult res = visitor.Start(job);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }

            this.GetBundlingPairs(visitor);
        }

        /// <summary>
        /// Recursive walk up the tree; the job parameter only carries results. Example: for image →
        /// frame → job, the image's parent is a frame, so the walk continues to the frame and
        /// returns its parent job. It returns null when a parent is missing.
        /// </summary>
        private static IJob ExtractParentJob(IJobElement iJobElement, IJob job)
        {
            var parent = ProxyUtil.ExtractParent(iJobElement);
            if (null == parent) 
            {
                job = null;
            }
            else 
            {
                // found the parent
                job = parent as IJob;
                if (null == job) 
                {
                    job = ExtractParentJob(parent as IJobElement, job);
                }
            }
            return job;
        }

        /// <summary>
        /// Positions the job add-ons via a visitor built from the workflow pools and the system
        /// defaults.
        /// </summary>
        private void JobAddOnVisitor(IJobElement iJobElement)
        {
            IJob job = iJobElement as IJob;
            if (job == null) 
            {
                if (!(iJobElement is IFrame))
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobAddOnVisitor: iJobElement is not IFrame.");
                    return;
                }

                job  = ProxyUtil.ExtractParent(iJobElement) as IJob;
                if (job == null) 
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobAddOnVisitor: parent is not IJob.");
                    return;
                }
            }
            
            var res = VisitorFactory.GetJobAddOnLayoutPositionVisitor(_iSystem.WorkflowSystem.WorkflowPools, _iSystem.SystemDefaults).Start(job);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }
        }

        /// <summary>
        /// Accepts only a job, not a frame; failures are recorded without throwing.
        /// </summary>
        private void PrinterVisitor(IJobElement iJobElement)
        {
            IJob job = iJobElement as IJob;
            if (job == null)
            {
                this.Trace(global::BasicTools.Logging.TraceLevels.Info, "PrinterVisitor: iJobElement is not IJob.");
                return;
            }

            var res = VisitorFactory.GetPrinterVisitor(_iSystem).Start(job);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }
        }
        
        /// <summary>
        /// Returns silently for anything that is not a job or a frame with a job parent, and
        /// records no errors.
        /// </summary>
        private void LayerJobCompletionVisitor(IJobElement iJobElement)
        {
            IJob job = iJobElement as IJob;
            if (job == null)
            {
                if (!(iJobElement is IFrame))
                {
                    return;
                }

                job = ProxyUtil.ExtractParent(iJobElement) as IJob;
                if (job == null)
                {
                    return;
                }
            }

            LayerJobTools.UpdateLayerOrder(job);
        }
        
        /// <summary>
        /// Uses the instance factory, which is given the job and the system pools.
        /// </summary>
        private void JobStripsCompletionVisitor(IJobElement iJobElement)
        {
            IJob job = iJobElement as IJob;
            if (job == null) 
            {
                if (!(iJobElement is IFrame))
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobStripsCompletionVisitor: iJobElement is not IFrame.");
                    return;
                }

                job  = ProxyUtil.ExtractParent(iJobElement) as IJob;
                if (job == null) 
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobStripsCompletionVisitor: parent is not IJob.");
                    return;
                }
            }

            var res = _visitorFactory.GetJobStripsCompletionVisitor(job, _iSystem.SystemPools).Start(job);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }
            
        }

        /// <summary>
        /// Fetches the default job template's element defaults on every call and passes them, with
        /// the default scale type, to the creation visitor.
        /// </summary>
        private void JobStripsCreationVisitor(IJobElement iJobElement)
        {
            IJob job = iJobElement as IJob;
            if (job == null) 
            {
                if (!(iJobElement is IFrame))
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobStripsCreationVisitor: iJobElement is not IFrame.");
                    return;
                }

                job  = ProxyUtil.ExtractParent(iJobElement) as IJob;
                if (job == null) 
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobStripsCreationVisitor: parent is not IJob.");
                    return;
                }
            }

        	var jobTemplateParamsTID = _iSystem.SystemPools.JobTemplatePool.GetJobElementDefaults (JobTemplateIDs.DefaultJobTID);
            var visitor = _visitorFactory.GetJobStripsCreationVisitor(job, _iSystem.SystemPools, jobTemplateParamsTID, _iSystem.SystemDefaults.ScaleType);
            IQuarorioResult res = visitor.Start(job);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }

            this.GetBundlingPairs(visitor);
        }

        /// <summary>
        /// Accepts only a job; the paper visitor uses the printer, paper, printer type and unit
        /// pools.
        /// </summary>
        private void PaperVisitor (IJobElement iJobElement)
        {
            IJob job = iJobElement as IJob;
            if (job == null) 
            {
                this.Trace(global::BasicTools.Logging.TraceLevels.Info, "PaperVisitor: iJobElement is not IJob.");
                return;
            }

            var res = VisitorFactory.GetPaperSizeVisitor(_iSystem.SystemPools.PrinterPool, _iSystem.SystemPools.PaperPool, 
                                    _iSystem.SystemPools.PrinterTypePool, _iSystem.SystemPools.Units).Start(job);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }
        }

        /// <summary>
        /// Accepts only a job; failures are recorded without throwing.
        /// </summary>
        private void CalibrationVisitor(IJobElement iJobElement)
        {
            IJob job = iJobElement as IJob;
            if (job == null) 
            {
                this.Trace(global::BasicTools.Logging.TraceLevels.Info, "CalibrationVisitor: iJobElement is not IJob.");
                return;
            }

            var res = VisitorFactory.GetJobColorProcessVisitor(_iSystem).Start(job);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }
        }

        /// <summary>
        /// Accepts only a frame; its sync items are collected even when the visitor fails.
        /// </summary>
        private void ImageColorProcessVisitor(IJobElement iJobElement)
        {
            IFrame frame = iJobElement as IFrame;
            if (frame == null) 
            {
                this.Trace(global::BasicTools.Logging.TraceLevels.Info, "ImageColorProcessVisitor: iJobElement is not IFrame.");
                return;
            }
            
            var visitor = VisitorFactory.GetImageColorProcessVisitor(_iSystem);
            var res = visitor.Start(frame);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }

            this.GetBundlingPairs(visitor);
        }

        /// <summary>
        /// Accepts only a job and always uses the factory overload that takes no job.
        /// </summary>
        private void SpotColorInfoVisitor(IJobElement iJobElement)
        {
            if (!(iJobElement is IJob))
            {
                this.Trace(global::BasicTools.Logging.TraceLevels.Info, "SpotColorInfoVisitor: iJobElement is not IJob.");
                return;
            }
            
            var visitor = VisitorFactory.GetUpdateSpotColorInfoVisitor(_iSystem);
            var res = visitor.Start(iJobElement);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }

            this.GetBundlingPairs(visitor);
        }

        private void
            ImageChannelGroup(IJobElement valRoot)
        {
            // The static flag makes the colorant set calculation run once per constructor reset,
            // across all instances.
            if (_firstTimeCallPerInstanceImageChannelGroup)
            {
                this.JobSpotColorSetVisitor(valRoot); //calculation of colorant set
                _firstTimeCallPerInstanceImageChannelGroup = false;
            }

            // This throws on failure, so the cut job step below is skipped.
            this.ImageChannelVisitor(valRoot); // call spotcolor info to calculate the separation percent per separation color
            this.CutJobModificationVisitorStarter(valRoot);
                //to calculate influence of separation percent per separation color to cut job elements
        }
        
        /// <summary>
        /// Runs the job's pending operation and then dispatches each resulting update group whose
        /// name starts with "Job_". Only an IJob root is accepted; anything else is traced with a
        /// stack trace and skipped.
        /// </summary>
        private void JobElementOperationGroup(IJobElement valRoot)
        {
        	IJob job = valRoot as IJob;
        	if (job == null)
        	{
                // The stack trace is captured only to be included in the trace text below.
                var stackTrace = new System.Diagnostics.StackTrace(true); // add stack trace for debug purposes
                if (valRoot != null)
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info,
                        string.Format("JobElementOperationGroup: valRoot (Type: {0} Name: {1}) is not IJob.\n\n {2}\n",
                            valRoot.GetType().ToString(), valRoot.GetType().Name, stackTrace.ToString()));
                }
                else
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info,
                        string.Format("JobElementOperationGroup: valRoot (null) is not IJob.\n\n{0}\n",
                            stackTrace.ToString()));
                }
                return;
        	}

			try
			{
			    var updateGroups = new List<UpdateGroup>();
			    // The operation fills updateGroups through the ref parameter.
			    job.DoOperation(null, ref updateGroups);           
                // Cleared only after DoOperation returns, so an operation that throws leaves the
                // previous list in place.
                _additionalUpdateGroupsForJobElementOperation.Clear();          
                foreach (var item in updateGroups)
                {
                    _additionalUpdateGroupsForJobElementOperation.Add(item);
                    // The test is on the enum member's name; every group is stored, but only the
                    // "Job_" ones are dispatched straight away.
                    if (item.ToString().StartsWith("Job_"))  //replaces bundler compute
			    		{
                        // Passing false keeps the outer sync list, so the nested sync items are
                        // synchronized together with the outer ones. A nested general exception is
                        // caught and recorded inside that call.
                        this.Launch(item, valRoot, false);
			    		}
			    	}
	            //has no relation to job parameters, so it can be merged
	            SyncReflector.DoCheck(valRoot);
			}
			catch(OperationCanceledException oce)
			{
				// On cancellation the tree is unlocked here, and the outer Launch then clears the
				// sync list and rethrows.
				this.UnlockTree(valRoot);
				this.TraceIf(QUARORIO_UI_PROXY_ACCESS_TRACE, global::BasicTools.Logging.TraceLevels.Verbose, "canceled operation");

				throw oce;
			}
			catch(InvalidOperationException ioe)
			{
				// Other exception types are not caught here and propagate to Launch's handlers.
				this.Trace(ioe, "operation failed");
				_errorList.Add(QuarorioResultFactory.GetErrorFromException(ioe));

				throw ioe;
			}
        }

        /// <summary>
        /// Depth-first over ChildsList: every ISyncItem node gets Unlock called with true and then
        /// with false; nodes that are not IComposite end the recursion.
        /// </summary>
        private void UnlockTree(IJobElement curNode)
        {
            ISyncItem iUnlockable = curNode as ISyncItem;
            if (iUnlockable != null)
            {
                iUnlockable.Unlock(true);
                iUnlockable.Unlock(false);
            }
            IComposite iComposite = curNode as IComposite;
            if (iComposite != null)
            {
                foreach (var child in iComposite.ChildsList)
                {
                    this.UnlockTree(child);
                }
            }
        }

        /// <summary>
        /// Accepts a job or a frame whose parent is a job, but the visitor is started on the
        /// original element, not on the resolved job.
        /// </summary>
        private void JobSpotColorSetVisitor(IJobElement iJobElement)
        {
            if (!(iJobElement is IJob))
            {
                if (!(iJobElement is IFrame))
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobSpotColorSetVisitor: iJobElement is not IFrame.");
                    return;
                }

                // The cast followed by the type test amounts to a null check on the parent job.
                if (!((ProxyUtil.ExtractParent(iJobElement) as IJob) is IJob))
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "JobSpotColorSetVisitor: parent is not IJob.");
				    return;
                }
            }

            var visitor = VisitorFactory.GetJobSpotColorSetVisitor(_iSystem.SpotSetTool, _iSystem.SystemPools.SpotColorPool);
			IQuarorioResult res = visitor.Start(iJobElement);
            
            if(!res.Succeeded)
            {
                _errorList.Add(res);
            }

            this.GetBundlingPairs(visitor); 
        }


        /// <summary>
        /// For a frame, the job-aware factory overload is used and the visitor starts on the frame;
        /// for a job, the plain overload is used and it starts on the job. Sync items are collected
        /// either way.
        /// </summary>
        private void UpdateSpotColorInfoVisitor(IJobElement iJobElement)
        {
            var res = QuarorioResultFactory.GetSuccess();
            var job = iJobElement as IJob;
            IVisitorLauncher<IJobElement> visitor = null;
            if (job == null)
            {
                if (!(iJobElement is IFrame))
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "UpdateSpotColorInfoVisitor: iJobElement is not IFrame.");
                    return;
                }

                job = ProxyUtil.ExtractParent(iJobElement) as IJob;
                if (job == null)
                {
                    this.Trace(global::BasicTools.Logging.TraceLevels.Info, "UpdateSpotColorInfoVisitor: parent is not IJob.");
                    return;
                }

                visitor = VisitorFactory.GetUpdateSpotColorInfoVisitor(_iSystem, job);
                res = visitor.Start(iJobElement);
            }
            else
            {
                visitor = VisitorFactory.GetUpdateSpotColorInfoVisitor(_iSystem);
                res = visitor.Start(job);
            }

            if (!res.Succeeded)
            {
                _errorList.Add(res);
            }

            if (visitor != null) this.GetBundlingPairs(visitor);
        }


        /// <summary>
        /// Accepts any element type; a failure is recorded and thrown.
        /// </summary>
        private void OpenColorProfileCreationVisitor(IJobElement valRoot)
        {
            var res = VisitorFactory.GetOpenColorProfileCreationVisitor(_iSystem).Start(valRoot);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
                throw new Exception(res.UserMessage);
            }
        }

        /// <summary>
        /// Accepts any element type; a failure is recorded and thrown.
        /// </summary>
        private void OpenColorPrintOrderVisitor(IJobElement valRoot)
        {
            var res = VisitorFactory.GetOpenColorPrintOrderVisitor(_iSystem).Start(valRoot);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
                throw new Exception(res.UserMessage);
            }
        }

        /// <summary>
        /// The direct cast requires an IJob; a failure is recorded and thrown.
        /// </summary>
        private void SkipOpenColorCallsVisitor(IJobElement valRoot)
        {
            var res = VisitorFactory.GetSkipOpenColorCallsVisitor(_iSystem).Start((IJob)valRoot);
            if (!res.Succeeded)
            {
                _errorList.Add(res);
                throw new Exception(res.UserMessage);
            }
        }

        /// <summary>
        /// Visitors that are not ISyncVisitor add nothing; the return value is true when the list
        /// count changed.
        /// </summary>
        private bool GetBundlingPairs(object visitor)
        {
            // adds only native SyncVisitors if they created (!!! MUST create from function)[else clear funciton and syncvisitor list after sync not working]
            var isSyncVisitor = visitor as ISyncVisitor;
            var listItemsBefore = _syncList.Count;

            if (isSyncVisitor != null)
            {
                _syncList.AddSyncItemsToList(isSyncVisitor);
            }

            return (listItemsBefore - _syncList.Count) != 0;
        }

        /// <summary>
        /// Returns the element itself if it is a frame, otherwise the nearest frame above it.
        /// Example: an image under a frame under a job returns that frame; a walk that reaches a
        /// null parent or a parent that is not an IJobElement returns null.
        /// </summary>
        private IJobElement FindRootFrame(IJobElement child)
        {
            if ( child == null || child is IFrame )
            {
                return child;
            }
            var parent = ProxyUtil.ExtractParent(child);
            return this.FindRootFrame(parent as IJobElement);
        }

        #endregion
    }
}
