/*
 * Keeps an in-memory pool of nesting jobs, creates a new nesting job when no pooled job matches an
 * incoming frame, chooses the printer for it through a graded search, attaches job labels and
 * control strips, and writes changed jobs back to the database. RefreshNestingJobInfos loads every
 * nesting job from the database into _allJobInfos, and GetJobsInNesting or GetJobsNotInNesting
 * then splits that list by print state and replaces the sorted working pool _jobInfos.
 * FindJobsForFrame searches _jobInfos for matching jobs and otherwise calls CreateJobForNesting,
 * which uses SelectPrinter4Frame and TryGetPrinter to choose a printer, builds the job and appends
 * it to _jobInfos. Changes are saved in two phases, AddJobToDirtyList followed by
 * SaveDirtyJobsToDb, and removals likewise go through PrepareToRemoveJob followed by RemoveJobs.
 * The split methods depend on RefreshNestingJobInfos having run first, because _allJobInfos is
 * assigned only there.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTools;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.Caching;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.JobCreator;
using QUARORIO.JobCreator.Boundaries;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Workflow;
using QUARORIO.Types;
using JobCreator.QUARORIO.Boundaries;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Interfaces;
using System.Diagnostics;

namespace QUARORIO.Nesting
{
    /// <summary>
    /// Pool of nesting jobs for one IJCSystem. Every list in it is a plain List with no locking, so
    /// a single instance is meant to be driven from one thread at a time.
    /// </summary>
    [LogAttribute("Nesting")]
    internal class NestingJobPool : global::BasicTools.TraceBase<NestingJobPool>, INestingJobPool<JobNestingInformation>
    {
        #region NestingJobPool fields

        /// <summary>
        /// Working pool that is searched by FindJobsForFrame, GetJob and GetJobNestingInformation.
        /// CreateJobForNesting appends to it directly, so jobs added that way stay unsorted until
        /// the next assignment through JobInfos.
        /// </summary>
        private List<JobNestingInformation> _jobInfos = new List<JobNestingInformation>();

        public List<JobNestingInformation> JobInfos
        {
            get { return _jobInfos; }
            // Assigning stores the caller's list as it is and sorts that same list in place, so
            // the caller sees the new order too.
            set
            {
                _jobInfos = value;
                _jobInfos.Sort(new JobNestingInformationComparer());
            }
        }

        /// <summary>
        /// IDs of jobs waiting to be written by SaveDirtyJobsToDb. AddJobToDirtyList keeps each ID
        /// at most once, and the list is cleared only after a pass in which no save failed.
        /// </summary>
        private List<Guid> _dirtyJobs = new List<Guid>();

        private IJCSystem _jcSystem;

        /// <summary>
        /// all jobs which are in the pool or must be placed to frames
        /// </summary>
        private List<JobNestingInformation> _allJobInfos;

        /// <summary>
        /// Used only to ask StripTool whether a proof strip is allowed for a color process
        /// standard.
        /// </summary>
        private ProfileCOMInfo _profileInfo;

        /// <summary>
        /// Printers in order of last use, with the most recently chosen one at the end. PrinterUsed
        /// moves a printer to the end, and the list is handed to NestingPrinterSettingsComparer
        /// when printers are sorted.
        /// </summary>
        private List<Guid> _printerOrderByEqualUsage; 

        #endregion

        #region NestingJobPool constructors

        public NestingJobPool(IJCSystem jcSystem)
        {
            _printerOrderByEqualUsage = new List<Guid>();
            _jcSystem = jcSystem;
            _profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
        } 
        #endregion

        public override string ToString()
        {
            return "JobPool";
        }

        #region Create Job for Nesting

        /// <summary>
        /// Jobs queued by PrepareToRemoveJob and taken out of _jobInfos by RemoveJobs. Queuing lets
        /// a caller that is iterating _jobInfos mark jobs without changing the list under its
        /// enumerator.
        /// </summary>
        private List<JobNestingInformation> _jobsToRemove = new List<JobNestingInformation>();

        /// <summary>
        /// Convenience overload that resolves the frame's workflow, builds its nesting information
        /// through WorkflowNestingInfoFactory and never overrides nesting.
        /// </summary>
        public IQuarorioResult CreateJobForNesting(IFrame frame, out JobNestingInformation outJobInfo)
        {
            IWorkflow workflow = _jcSystem.Workflows.Get(frame.WorkflowID);
            WorkflowNestingInformation wfNestingInfo = WorkflowNestingInfoFactory.GetWorkflowNestingInfo(frame, workflow, _jcSystem);
            return CreateJobForNesting(frame, wfNestingInfo, false, out outJobInfo);
        }

        /// <summary>
        /// Builds a new nesting job for the frame and appends it to _jobInfos. The steps are:
        /// choose a printer, resolve paper size and template, fill an empty job from the printer's
        /// nesting settings, size its layout to the printable area, wrap it in a
        /// JobNestingInformation and attach addons. A missing workflow nesting, no usable printer
        /// or a failed empty-job creation each return a degraded result that is not IsError and
        /// leaves outJobInfo null.
        /// </summary>
        public IQuarorioResult CreateJobForNesting(IFrame frame, WorkflowNestingInformation workflowNesting, bool overrideNesting, out JobNestingInformation outJobInfo)
        {
            outJobInfo = null;
            if (workflowNesting == null)
            {
                Assert(INTERNALMSG_LOGMSG_NESTINGPOOL_INFO);
                return
                    QuarorioResultLogging.DegradeResult(QuarorioResultFactory.GetSuccess(),
                        QuarorioResultFactory.GetErrorFromException(new Exception(INTERNALMSG_LOGMSG_NESTINGPOOL_INFO)));
            }

            bool isRipFrame = FrameUtil.IsRipFrame(frame);
            // Guid.Empty means that none of the eight attempt levels in TryGetPrinter produced a
            // printer. When the workflow has exactly one printer, that printer is returned without
            // any check.
            Guid printerID = SelectPrinter4Frame(workflowNesting, isRipFrame, frame.Layout);
            if (Guid.Empty == printerID)
            {
                Assert(INTERNALMSG_LOGMSG_NOPRINTER);
                return
                    QuarorioResultLogging.DegradeResult(QuarorioResultFactory.GetSuccess(),
                        QuarorioResultFactory.GetErrorFromException(new Exception(INTERNALMSG_LOGMSG_NOPRINTER)));
            }

            NestingPrinterSettings printerNestingInfo = workflowNesting.Printers[printerID];
            bool useLoadedPaperSize = JCHelper.UseLoadedPaperSize(printerNestingInfo.AdvancedPrinterXML);
            Guid paperSizeID = workflowNesting.Printers[printerID].PaperSize;
            // When the printer's advanced XML asks for the loaded paper, the paper size currently
            // recorded for the printer in DbCommon replaces the size configured in the workflow.
            if (useLoadedPaperSize)
            {
                paperSizeID = JCHelper.GetCurrentPrinterPaperSizeID(printerID, _jcSystem.DbCommon);
            }
            Guid paperTypeID = printerNestingInfo.PaperTypeID;
            Guid nestingTemplateID = workflowNesting.NestingTemplateID;
            Guid caliContainerID = printerNestingInfo.CaliContainerID;

            // For a remote-proofing export with nesting overridden, the template is cleared.
            // IsOneImagePerJob then returns true for Guid.Empty, and the copy count below follows
            // from that.
            if (overrideNesting && workflowNesting.IsExportJobForRemoteProofing)
            {
                nestingTemplateID = Guid.Empty;
            }

            IJob job;
            IQuarorioResult emptyJobResult = _jcSystem.JobTreeAccessor.CreateEmptyJob(out job);
            if (!emptyJobResult.Succeeded)
            {
                Assert(INTERNALMSG_LOGMSG_EMPTYJOB);
                return
                    QuarorioResultLogging.DegradeResult(emptyJobResult,
                        QuarorioResultFactory.GetErrorFromException(new Exception(INTERNALMSG_LOGMSG_EMPTYJOB)));
            }

            // The job starts in the Nesting state, so a later SeparateJobsOnJobState puts it into
            // the to-nest list. It does not finish on its own, and its images are placed
            // automatically.
            job.JobType = JobType.Nesting;
            job.Name = String.Empty;
            job.AutoFinish = false;
            job.AutoPlacement = true;
            job.ColorProcess = printerNestingInfo.CalibrationSet;
            job.NestingTemplateID = nestingTemplateID;
            job.PaperSizeID = paperSizeID;
            job.Printer = printerID;
            job.Priority = workflowNesting.Priority;
            job.SpotSetItems = printerNestingInfo.SpotSetItems;
            job.State = PrintStatus.Nesting;
            IWorkflow wf = _jcSystem.Workflows.Get(workflowNesting.WorkflowID);
            if (wf != null)
            {
                job.PaperTintSimulation = wf.PaperTintSimulation;
                job.GaplessPaperTint = wf.GaplessPaperTint;
            }

            // Example: with a single-image template or no template and JobCopiesForNesting false,
            // workflow Copies = 3 gives job.Copies = 3. A multi-image template, or
            // JobCopiesForNesting true, gives job.Copies = 1.
            if (!IsOneImagePerJob(nestingTemplateID) || workflowNesting.JobCopiesForNesting)
            {
                job.Copies = 1;
            }
            else
            {
                job.Copies = workflowNesting.Copies;
            }

            // Paper settings come from the printer's nesting settings. paperSizeInfo is fetched
            // here for the roll check that decides below whether addons are added early.
            job.PaperSettings = printerNestingInfo.PaperSettings;
            PaperSizeSettings paperSizeInfo = _jcSystem.PaperSizeSettings.Get(paperSizeID);
            if (job.PaperSizeID != paperSizeID)
            {
                PaperSizeSettings paperSizeInfoNew = _jcSystem.PaperSizeSettings.Get(job.PaperSizeID);
                if (paperSizeInfoNew.Roll != paperSizeInfo.Roll)
                {
                    paperSizeInfo = paperSizeInfoNew;
                    job.PaperSettings = SetJobPaperSettingsFromPrinter(workflowNesting, job.Printer, paperSizeInfo, UnitConverter.GetUnitFromID(frame.Layout.UnitID, _jcSystem.Pools.Units.GetPoolDic()));

                }
            }
            // Replaces the job layout with the printable area of its paper, expressed in the
            // frame's unit. GetMaxLayout throws when the area cannot be computed, and that
            // exception is not caught here.
            job.Layout = GetMaxLayout(job, frame.Layout.UnitID);

            // Snapshot of everything JobNestingInformation.Init needs, so the pool does not have
            // to look these values up again later.
            JobNestingInformationData data = new JobNestingInformationData();
            data.Job = job;
            data.PrinterID = printerID;
            data.PaperTypeID = paperTypeID;
            data.NestingTemplateID = nestingTemplateID;
            data.CaliContainerID = caliContainerID;
            data.UseLoadedPaper = useLoadedPaperSize;
            data.PaperSize = paperSizeID;
            data.IsContoneAndDotProofImageSupported = printerNestingInfo.IsContoneAndDotProofImageSupported;

            if (wf != null)
            {
                job.WorkflowPagesSubset = wf.Subset;
            }

            data.HoldFinishedJob = workflowNesting.HoldFinisehedJobs;


            JobNestingInformation newJobInfo = new JobNestingInformation(_jcSystem);
            newJobInfo.Init(data);

            newJobInfo.Trace(TraceLevels.Info, String.Concat("CreateJobForNesting for Frame:", frame.SerialNumber, " Printer: ", printerID));

            IColorProcessStandard iCps = frame.TryToGetColorProcessStandard();

            // For roll paper without a fixed length, addons are attached before the job enters the
            // pool. If that fails, the error is returned and the job is neither added nor handed
            // out.
            if (paperSizeInfo.Roll && !job.PaperSettings.FixedLength)
            {
                IQuarorioResult addJobAddonsResult = AddJobAddons(newJobInfo, iCps);
                if (!addJobAddonsResult.Succeeded)
                {
                    QuarorioResultLogging.Log(addJobAddonsResult, ColorProofProductThread.Workflow);
                    return addJobAddonsResult;
                }
            }

            IQuarorioResult returnResult = QuarorioResultFactory.GetSuccess();

            // The user message names the template only when the new job info resolved one.
            if (newJobInfo.Template == null)
            {
                returnResult.UserMessage = String.Format(Resources.WorkflowJobCreated,
                    workflowNesting.WorkflowName);
            }
            else
            {
                returnResult.UserMessage = string.Format(Resources.WorkflowNestingJobCreated, workflowNesting.WorkflowName,
                    newJobInfo.Template.Name);
            }

            newJobInfo.AddProtocolEntry(returnResult);
            // Appended without sorting, so it lands at the end of _jobInfos until JobInfos is next
            // assigned.
            _jobInfos.Add(newJobInfo);
            outJobInfo = newJobInfo;

            // Runs only when neither a label nor a strip is attached yet, which also covers sheet
            // paper and fixed-length rolls. Its result is not checked.
            if (!data.Job.HasJobLabel() && !data.Job.HasJobStrip())
            {
                AddJobAddons(newJobInfo, iCps);
            }

            // Failures from the printer-based addon update are only traced, and the success result
            // built above is still returned.
            IQuarorioResult updateJobAddonsFromPrinterResult = NestingFrameTiler.UpdateJobAddonsFromPrinter(_jcSystem,
                ref newJobInfo);
            TraceIf(!updateJobAddonsFromPrinterResult.Succeeded, updateJobAddonsFromPrinterResult);

            return returnResult;
        }

        #endregion

        #region Method: GetJobsInfos()

        /// <summary>
        /// Splits _allJobInfos by print state and makes the printed, done and canceled jobs the new
        /// sorted working pool. The jobs previously held in _jobInfos are dropped from the pool.
        /// </summary>
        public List<JobNestingInformation> GetJobsNotInNesting()
        {
            List<JobNestingInformation> jobsNotToNest;
            List<JobNestingInformation> jobsToNest;

            SeparateJobsOnJobState(out jobsNotToNest, out jobsToNest);
            JobInfos = jobsNotToNest;

            return JobInfos;
        }

        /// <summary>
        /// Same split as GetJobsNotInNesting, but the jobs in Nesting state become the working
        /// pool.
        /// </summary>
        public List<JobNestingInformation> GetJobsInNesting()
        {
            List<JobNestingInformation> jobsNotToNest;
            List<JobNestingInformation> jobsToNest;

            SeparateJobsOnJobState(out jobsNotToNest, out jobsToNest);
            JobInfos = jobsToNest;

            return JobInfos;
        }

        /// <summary>
        /// Reloads _allJobInfos from DbGUI. A null job list is treated as "no jobs": the field is
        /// set to an empty list and success is returned, so later splits do not hit null.
        /// </summary>
        public IQuarorioResult RefreshNestingJobInfos()
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            var jobs = _jcSystem.DbGUI.GetJobsForNesting();
            if (jobs == null)
            {
                _allJobInfos = new List<JobNestingInformation>();
                return result;
            }

            IQuarorioResult jobResult = GetJobsInfos(jobs, out _allJobInfos);
            if (jobResult.IsError)
            {
                return jobResult;
            }

            // Nested results from building the job infos are merged only when there are any, so a
            // plain success stays plain.
            if (jobResult.NestedResults.Count > 0)
            {
                QuarorioResultLogging.CombineResult(result, jobResult);
            }
            return result;
        }

        /// <summary>
        /// Unlike RefreshNestingJobInfos, a null job list from the database is reported here as an
        /// error. The job infos are built only so they can be counted.
        /// </summary>
        public IQuarorioResult JobsNotInNestingExists(out bool jobNotInNestinExists)
        {
            jobNotInNestinExists = false;
            var jobs = _jcSystem.DbGUI.GetJobsNotInNesting();
            if (jobs == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException());
            }

            List<JobNestingInformation> jobsNotInNesting;
            IQuarorioResult jobResult = GetJobsInfos(jobs, out jobsNotInNesting);
            if (jobResult.IsError)
            {
                return jobResult;
            }
            jobNotInNestinExists = jobsNotInNesting.Count != 0;
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Walks _allJobInfos from the end so that RemoveAt on entries without a job does not shift
        /// entries still to be visited. Example: for [A, B with no job, C], the order is C, then B,
        /// which is removed, then A, giving output lists in reverse order; the JobInfos setter
        /// sorts them afterwards.
        /// </summary>
        private void SeparateJobsOnJobState(out List<JobNestingInformation> jobsNotToNest,
          out List<JobNestingInformation> jobsToNest)
        {
            jobsNotToNest = new List<JobNestingInformation>();
            jobsToNest = new List<JobNestingInformation>();
            for (int i = _allJobInfos.Count; i > 0; i--)
            {
                JobNestingInformation nestingInfo = _allJobInfos[i - 1];
                if (nestingInfo.Job == null)
                {
                    IQuarorioResult jobGetError = QuarorioResultFactory.GetErrorFromException(new InvalidOperationException());
                    QuarorioResultLogging.Log(jobGetError, ColorProofProductThread.Nesting);
                    nestingInfo.AddProtocolEntry(jobGetError);
                    _allJobInfos.RemoveAt(i - 1);
                    continue;
                }
                switch (nestingInfo.Job.State)
                {
                    case PrintStatus.Nesting:
                        jobsToNest.Add(nestingInfo);
                        break;
                    case PrintStatus.Printed:
                        jobsNotToNest.Add(nestingInfo);
                        break;
                    case PrintStatus.Done:
                        jobsNotToNest.Add(nestingInfo);
                        break;
                    case PrintStatus.Canceled:
                        jobsNotToNest.Add(nestingInfo);
                        break;
                   
                    // Jobs in any other state are logged and noted in their protocol, but they are
                    // put in neither list and stay in _allJobInfos.
                    default:
                        IQuarorioResult wrongStateError = QuarorioResultFactory.GetCustomError(Resources.WrongJobPrintState);
                        nestingInfo.AddProtocolEntry(wrongStateError);
                        QuarorioResultLogging.Log(wrongStateError, ColorProofProductThread.Nesting);
                        break;
                }
            }
        }

        /// <summary>
        /// Wraps each database job in a JobNestingInformation. Printer, paper size and template are
        /// taken from the job, and paper type and calibration container from its color process. An
        /// empty input list yields an empty output list and success.
        /// </summary>
        private IQuarorioResult GetJobsInfos(List<IJob> jobs, out List<JobNestingInformation> jobInfos)
        {
            IQuarorioResult jobResult = QuarorioResultFactory.GetSuccess();
            jobInfos = new List<JobNestingInformation>();
            foreach (IJob job in jobs)
            {
                var jobData = new JobNestingInformationData();
                jobData.Job = job;
                jobData.PrinterID = job.Printer;
                jobData.PaperTypeID = job.ColorProcess.PaperTypeID;
                jobData.PaperSize = job.PaperSizeID;
                jobData.NestingTemplateID = job.NestingTemplateID;
                jobData.CaliContainerID = job.ColorProcess.CaliContainerID;

                // Without a calibration container, the job's own calibration file, hardware,
                // settings and printer ICC are carried over as custom printer settings.
                if (jobData.CaliContainerID == Guid.Empty)
                {
                    CustomPrinterSettings customPrinterSetting = new CustomPrinterSettings();
                    customPrinterSetting.CalibrationFile = job.ColorProcess.Calibration;
                    customPrinterSetting.Hardware = job.ColorProcess.Hardware;
                    customPrinterSetting.Settings = job.ColorProcess.Settings;
                    customPrinterSetting.PrinterICC = job.ColorProcess.PrinterICC;
                    jobData.CustomPrinterSettings = customPrinterSetting;
                }

                JobNestingInformation info = new JobNestingInformation(_jcSystem);
                info.Init(jobData);
                jobInfos.Add(info);
            }
            return jobResult;
        }

        #endregion

        #region Method: FindJobsForFrame()

        /// <summary>
        /// Collects the IDs of every pooled job that IsNestingEqual matches against the frame, so
        /// more than one ID can come back. A failed comparison is only traced, and that job counts
        /// only if isEqual was set. newJobAdded is true only when no job matched and a new one was
        /// created.
        /// </summary>
        public IQuarorioResult FindJobsForFrame(IFrame frame, WorkflowNestingInformation info, out List<Guid> jobIds, out bool newJobAdded)
        {
            jobIds = new List<Guid>();
            newJobAdded = false;
            foreach (JobNestingInformation jobInfo in _jobInfos)
            {
                bool isEqual = false;

                IQuarorioResult nestingCompareResult = WorkflowNestingHelper.IsNestingEqual(jobInfo, frame, info, ref isEqual);
                TraceIf(!nestingCompareResult.Succeeded, nestingCompareResult);

                if (isEqual)
                {
                    jobIds.Add(jobInfo.ID);
                }
            }

            // If a suitable job has been found, return
            if (jobIds.Count != 0)
            {
                Trace(TraceLevels.Info, "Found existing Jobs " + jobIds.Count + " of " + _jobInfos.Count + " for frame " + frame.SerialNumber);
                return QuarorioResultFactory.GetSuccess();
            }

            // If no suitable job has been found, create a new one
            JobNestingInformation newJobInfo = null;
            // On a successful result newJobInfo is set, so adding its ID is fine. A degraded result
            // that is not IsError, such as no printer found, leaves newJobInfo null.
            IQuarorioResult executionResult = CreateJobForNesting(frame, info, false, out newJobInfo);
            if (executionResult.IsError || newJobInfo == null)
            {
                return executionResult;
            }
            jobIds.Add(newJobInfo.ID);
            newJobAdded = true;
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        #region Method: AddJobAddons()
        /// <summary>
        /// Reads the label and strip XML configured for the job's printer and attaches both to the
        /// job. A label is added only when its definition is used and the job is not an imposition
        /// proof. A strip is added only when its definition is used and StripTool allows a proof
        /// strip for the standard. When the strip step fails after a label was added, the label
        /// stays on the job.
        /// </summary>
        public IQuarorioResult AddJobAddons(JobNestingInformation jobInfo, IColorProcessStandard std)
        {
            string labelXML = string.Empty;
            string stripXML = string.Empty;
            IQuarorioResult returnResult = QuarorioResultFactory.GetSuccess();

            if (!_jcSystem.DbGUI.GetPrinterJobAddons(jobInfo.Job.Printer, ref labelXML, ref stripXML))
            {
                return
                    QuarorioResultLogging.DegradeResult(returnResult,
                        QuarorioResultFactory.GetErrorFromException(new Exception(INTERNALMSG_LOGMSG_JOBADDONS_GETFROMPRINTER)));
            }

            // Shared holder that SetJobLabelToJob fills with the default label and
            // SetJobStripToJob then passes to the strip builder.
            DefaultAdditionalJobElements defaultAdditionalJobElements = new DefaultAdditionalJobElements();
            defaultAdditionalJobElements.ColorProcessStandard = std;

            if (jobInfo.IsJobLabelDefinitionUsed && !jobInfo.IsImpositionProof)
            {
                returnResult = SetJobLabelToJob(ref jobInfo, labelXML, defaultAdditionalJobElements);
                if (!returnResult.Succeeded)
                {
                    return
                        QuarorioResultLogging.DegradeResult(returnResult,
                            QuarorioResultFactory.GetErrorFromException(new Exception(INTERNALMSG_LOGMSG_JOBADDONS_SAVEJOBLABEL)));
                }
            }

            if (jobInfo.IsJobControlStripDefinitionUsed && StripTool.IsProofStripAllowed(std, _profileInfo))
            {
                returnResult = SetJobStripToJob(ref jobInfo, stripXML, std, defaultAdditionalJobElements);
                if (!returnResult.Succeeded)
                {
                    return
                        QuarorioResultLogging.DegradeResult(returnResult,
                            QuarorioResultFactory.GetErrorFromException(new Exception(INTERNALMSG_LOGMSG_JOBADDONS_SETJOBSTRIP)));
                }
            }
            return returnResult;
        }
        #endregion

        #region Method: RemoveJobAddons()
        /// <summary>
        /// Removes control, measurement and separation strips, in that order, and then the label.
        /// The first failure is returned at once, so the later element types stay on the job.
        /// </summary>
        public IQuarorioResult RemoveJobAddons(JobNestingInformation jobInfo)
        {
            if (jobInfo.Job.HasJobStrip())
            {
                JobStripsBuilder jsBuilder = JobStripsBuilder.Create(new JobElementFactory(), _jcSystem.Pools.StdPool, _jcSystem.SystemDefaults.ScaleType);

                IQuarorioResult result = QuarorioResultFactory.GetSuccess();
                result =jsBuilder.RemoveJobStrips(StripProcessingType.Control, jobInfo.Job);
                if (!result.Succeeded)
                {
                    return result;
                }
                result =jsBuilder.RemoveJobStrips(StripProcessingType.Measurement, jobInfo.Job);
                if (!result.Succeeded)
                {
                    return result;
                }
                result =jsBuilder.RemoveJobStrips(StripProcessingType.Separation, jobInfo.Job);
                if (!result.Succeeded)
                {
                    return result;
                }
            }

            if (jobInfo.Job.HasJobLabel())
            {
                IQuarorioResult jlResult = JobLabelsBuilder.RemoveJobLabel(jobInfo.Job);
                if (!jlResult.Succeeded)
                {
                    return jlResult;
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        #region dirty jobs
        /// <summary>
        /// The job lookup serves only the verbose trace and may return null for an ID that is not
        /// in _jobInfos. Adding an ID that is already listed has no effect.
        /// </summary>
        public void AddJobToDirtyList(Guid jobID)
        {
            if (TraceLevel == System.Diagnostics.TraceLevel.Verbose)
            {
                JobNestingInformation ni = GetJob(jobID);
                Trace(TraceLevels.Info, "AddJobToDirtyList " + ni);
            }
            if (!_dirtyJobs.Contains(jobID))
            {
                _dirtyJobs.Add(jobID);
            }
        }

        /// <summary>
        /// Jobs that cannot be found in _jobInfos, or that have no image, are skipped, and their
        /// IDs are still dropped by the final Clear. On the first failed save the method returns
        /// without clearing, so the next call writes every listed job again, including those
        /// already saved.
        /// </summary>
        public IQuarorioResult SaveDirtyJobsToDb()
        {
            if (_dirtyJobs.Count == 0)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            foreach (Guid jobID in _dirtyJobs)
            {
                JobNestingInformation info = GetJob(jobID);
                if (info == null || info.Job == null)
                {
                    continue;
                }

                if(!info.Job.HasImage())
                {
                    info.Trace(TraceLevels.Info, "SaveDirtyJobsToDb failed. No image");
                    continue;
                }
                info.Trace(TraceLevels.Info, "SaveDirtyJobsToDb");
                IQuarorioResult result = SaveBackToDB(info);
                if (!result.Succeeded)
                {
                    return result;
                }
            }
            _dirtyJobs.Clear();
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Writes the job and its frames, including addon XML, then stores its protocol and asks
        /// other jobs that share its frames to refresh. A failed write adds an error to the
        /// protocol, but the protocol is still saved and the other jobs are still refreshed before
        /// the error is returned.
        /// </summary>
        public IQuarorioResult SaveBackToDB(JobNestingInformation info)
        {
            IJob job = info.Job;
            info.Trace(TraceLevels.Info, "SaveBackToDB " + job.Layout.Width + "x" + job.Layout.Height);
            // Collected before WriteJobAndFrames, so the lookup sees the frame owners as stored
            // before this write.
            List<Guid> forceUpdateJobs = GetForceUpdateJobList(job);
            bool writeAddonXML = true;
            IQuarorioResult returnResult = QuarorioResultFactory.GetSuccess();
            if (!_jcSystem.DbGUI.WriteJobAndFrames(job, writeAddonXML))
            {
                returnResult = QuarorioResultFactory.GetCustomError(Resources.WriteJobAndFramesBackToDbFailed);
                if (info != null)
                {
                    info.AddProtocolEntry(returnResult);
                }
            }

            if (info != null)
            {
                info.Trace(TraceLevels.Info, "Save Protocol");

                // Each protocol entry is stored under its timestamp key. The protocol is then
                // cleared so that a later save does not write the same entries again.
                foreach(DateTime key in info.Protocol.Keys)
                {
                    _jcSystem.DbGUI.SetJobProtocolEntry(job.ID, info.Protocol[key],key);
                }
                info.Protocol.Clear();
            }
            ForceUpdateJobList(forceUpdateJobs);
            return returnResult;
        }
        #endregion


        public void PrepareToRemoveJob(JobNestingInformation jobInfo)
        {
            _jobsToRemove.Add(jobInfo);
        }

        /// <summary>
        /// For each queued job, removes it from the pool and evicts from FrameCache every frame the
        /// database lists for that job. The queue is cleared afterwards.
        /// </summary>
        public void RemoveJobs()
        {
            foreach (JobNestingInformation j in _jobsToRemove)
            {
                _jobInfos.Remove(j);
                Guid[] frames;
                _jcSystem.DbGUI.GetFramesForJob(j.Job.ID, out frames);
                foreach (Guid frameId in frames)
                {
                    _jcSystem.FrameCache.Remove(frameId);
                }
                
            }
            _jobsToRemove.Clear();
        }

        /// <summary>
        /// Matches on the info's own ID, whereas GetJob matches on info.Job.ID. Both search only
        /// _jobInfos and not _allJobInfos.
        /// </summary>
        public JobNestingInformation GetJobNestingInformation(Guid id)
        {
            foreach (JobNestingInformation info in _jobInfos)
            {
                if (info.ID == id)
                {
                    return info;
                }
            }
            return null;
        }

        #region Private methods

        /// <summary>
        /// No template means one image per job. A template ID that cannot be resolved counts as
        /// multi-image. Otherwise the template strategy decides.
        /// </summary>
        private bool IsOneImagePerJob(Guid nestingTemplateID)
        {
            if (nestingTemplateID == Guid.Empty)
            {
                return true;
            }

            INestingTemplate nestingTemplateInfo = _jcSystem.NestingTemplates.Get(nestingTemplateID);
            if (nestingTemplateInfo == null)
            {
                return false;
            }

            return nestingTemplateInfo.Strategy.IsSingleImage;
        }

        /// <summary>
        /// For each frame of the job, asks the database which job owns it and keeps other owners
        /// once each. Example: frames F1, F2, F3 owned by this job, K and K give [K]. Empty owner
        /// IDs and failed lookups are skipped.
        /// </summary>
        private List<Guid> GetForceUpdateJobList(IJob job)
        {
            List<Guid> forceUpdateJobs = new List<Guid>();
            List<Guid> inFrames;
            _jcSystem.JobTreeAccessor.GetFrameIDsFromJob(job, out inFrames);
            foreach (Guid frameID in inFrames)
            {
                Guid jobID;
                if (_jcSystem.DbGUI.GetJobIdFromFrame(frameID, out jobID))
                {
                    if (jobID == Guid.Empty || jobID == job.ID || forceUpdateJobs.Contains(jobID))
                    {
                        continue;
                    }
                    forceUpdateJobs.Add(jobID);
                }
            }
            return forceUpdateJobs;
        }

        private void ForceUpdateJobList(List<Guid> forceUpdateJobIDs)
        {
            _jcSystem.DbGUI.ForceJobUpdate(forceUpdateJobIDs.ToArray());
        }

        /// <summary>
        /// Imposition proofers count as calibrated without any check. For every other printer, a
        /// calibration file must be found for the configured container and the pool must report a
        /// calibration; the file name and XML themselves are not used here.
        /// </summary>
        private bool IsPrinterCalibrated(PrinterBase printer, NestingPrinterSettings nestingPrinterSettings)
        {
            if (printer.PrinterTypeID == QUARORIO.CPTypes.Interfaces.ImpositionProofer.ImpositionProoferConstants.ImpositionProoferTypeId)
            {
                return true;
            }

            if (nestingPrinterSettings == null)
            {
                return false;
            }

            string calFilename;
            string calXML;

            if (!_jcSystem.Pools.PrinterPool.GetPrinterCalibrationFile(printer.PrinterID, nestingPrinterSettings.CaliContainerID, out calFilename, out calXML))
            {
                return false;
            }

            if (!_jcSystem.Pools.PrinterPool.HasCalibration(printer))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True when the paper type loaded on the printer equals the type the workflow configures
        /// for it.
        /// </summary>
        private bool HasPrinterValidPaper(PrinterBase printer, NestingPrinterSettings nestingPrinterSettings)
        {
            if (printer.Media.PaperType != nestingPrinterSettings.PaperTypeID)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds job paper settings from the printer-type margins for the given paper size,
        /// converted from the paper size's unit to the frame layout's unit. It returns null when
        /// the printer, the paper size or the printer XML cannot be obtained.
        /// </summary>
        private IJobPaperSettings SetJobPaperSettingsFromPrinter(WorkflowNestingInformation workflowNesting, Guid printerID, PaperSizeSettings paperSizeSettings, LengthUnit frameLayoutUnit)
        {
            IJobPaperSettings settings = new JobPaperSettings();

            PrinterBase printer = _jcSystem.Pools.PrinterPool.GetPrinter(printerID);
            if (printer == null)
            {
                return null;
            }
            if (paperSizeSettings == null)
            {
                return null;
            }
            // When the loaded media size differs, the requested size is set on the printer
            // returned by ClonePrinter and not on the one from GetPrinter.
            if (printer.Media.PaperSize != paperSizeSettings.ID)
            {
                printer = _jcSystem.Pools.PrinterPool.ClonePrinter(printerID);
                printer.Media.PaperSize = paperSizeSettings.ID;
            }
            LengthUnit paperSizeSettingUnit = UnitConverter.GetUnitFromID(paperSizeSettings.Unit, _jcSystem.Pools.Units.GetPoolDic());

            // The printer XML is fetched only to check that it exists and is not empty. Borderless
            // flags and orientation come from the workflow's printer settings instead.
            string printerinfoXML = string.Empty;
            if (!_jcSystem.DbCommon.GetPrinter(printerID, ref printerinfoXML))
            {
                return null;
            }

            if (string.IsNullOrEmpty(printerinfoXML))
            {
                return null;
            }
            bool horBorderless = workflowNesting.Printers[printerID].PaperSettings.HorizontalBorderless;
            bool verBorderless = workflowNesting.Printers[printerID].PaperSettings.VerticalBorderless;
            PaperOrientation paperOrientation = workflowNesting.Printers[printerID].PaperSettings.PaperOrientation;
            settings.FixedLength = false;
            settings.HorizontalBorderless = horBorderless;
            settings.VerticalBorderless = verBorderless;
            // Each borderless margin is the printer type's borderless margin plus the media's
            // dynamic offset on the same side.
            settings.BorderlessLeftMargin = UnitConverter.Convert(printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginLeft + printer.Media.DynamicalMarginOffset.OffsetLeft, paperSizeSettingUnit, frameLayoutUnit);
            settings.BorderlessRightMargin = UnitConverter.Convert(printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginRight + printer.Media.DynamicalMarginOffset.OffsetRight, paperSizeSettingUnit, frameLayoutUnit);
            settings.BorderlessTopMargin = UnitConverter.Convert(printer.PrinterTypeSettings.VerticalBorderlessMargins.BorderlessMarginTop + printer.Media.DynamicalMarginOffset.OffsetTop, paperSizeSettingUnit, frameLayoutUnit);
            settings.BorderlessBottomMargin = UnitConverter.Convert(printer.PrinterTypeSettings.VerticalBorderlessMargins.BorderlessMarginBottom + printer.Media.DynamicalMarginOffset.OffsetBottom, paperSizeSettingUnit, frameLayoutUnit);

            // Roll paper gets the type's default roll height as fixed length and is forced to
            // portrait. Sheet paper keeps the workflow's orientation and uses the sheet margins.
            if (paperSizeSettings.Roll)
            {
                settings.FixedLengthSize = UnitConverter.Convert(printer.PrinterTypeSettings.RollMargins.RollDefaultHeight, paperSizeSettingUnit, frameLayoutUnit);
                settings.PaperOrientation = PaperOrientation.Portrait;
                settings.LeftMargin = UnitConverter.Convert(printer.PrinterTypeSettings.RollMargins.RollMarginLeft, paperSizeSettingUnit, frameLayoutUnit);
                settings.RightMargin = UnitConverter.Convert(printer.PrinterTypeSettings.RollMargins.RollMarginRight, paperSizeSettingUnit, frameLayoutUnit);
                settings.TopMargin = UnitConverter.Convert(printer.PrinterTypeSettings.RollMargins.RollMarginTop, paperSizeSettingUnit, frameLayoutUnit);
                settings.BottomMargin = UnitConverter.Convert(printer.PrinterTypeSettings.RollMargins.RollMarginBottom, paperSizeSettingUnit, frameLayoutUnit);

                settings.PrinterLeftMargin = UnitConverter.Convert(printer.PrinterTypeSettings.RollMargins.RollMarginLeft, paperSizeSettingUnit, frameLayoutUnit);
                settings.PrinterRightMargin = UnitConverter.Convert(printer.PrinterTypeSettings.RollMargins.RollMarginRight, paperSizeSettingUnit, frameLayoutUnit);
                settings.PrinterTopMargin = UnitConverter.Convert(printer.PrinterTypeSettings.RollMargins.RollMarginTop, paperSizeSettingUnit, frameLayoutUnit);
                settings.PrinterBottomMargin = UnitConverter.Convert(printer.PrinterTypeSettings.RollMargins.RollMarginBottom, paperSizeSettingUnit, frameLayoutUnit);
            }
            else
            {
                settings.PaperOrientation = paperOrientation;
                settings.LeftMargin = UnitConverter.Convert(printer.PrinterTypeSettings.SheetMargins.SheetMarginLeft, paperSizeSettingUnit, frameLayoutUnit);
                settings.RightMargin = UnitConverter.Convert(printer.PrinterTypeSettings.SheetMargins.SheetMarginRight, paperSizeSettingUnit, frameLayoutUnit);
                settings.TopMargin = UnitConverter.Convert(printer.PrinterTypeSettings.SheetMargins.SheetMarginTop, paperSizeSettingUnit, frameLayoutUnit);
                settings.BottomMargin = UnitConverter.Convert(printer.PrinterTypeSettings.SheetMargins.SheetMarginBottom, paperSizeSettingUnit, frameLayoutUnit);
                settings.PrinterLeftMargin = UnitConverter.Convert(printer.PrinterTypeSettings.SheetMargins.SheetMarginLeft, paperSizeSettingUnit, frameLayoutUnit);
                settings.PrinterRightMargin = UnitConverter.Convert(printer.PrinterTypeSettings.SheetMargins.SheetMarginRight, paperSizeSettingUnit, frameLayoutUnit);
                settings.PrinterTopMargin = UnitConverter.Convert(printer.PrinterTypeSettings.SheetMargins.SheetMarginTop, paperSizeSettingUnit, frameLayoutUnit);
                settings.PrinterBottomMargin = UnitConverter.Convert(printer.PrinterTypeSettings.SheetMargins.SheetMarginBottom, paperSizeSettingUnit, frameLayoutUnit);
            }

            // Dynamic media offsets are added on top of both the layout margins and the printer
            // margins. Example for sheet paper: a left margin of 5 and an offset of 2 give
            // LeftMargin = PrinterLeftMargin = 7, converted to the frame unit.
            settings.LeftMargin += UnitConverter.Convert(printer.Media.DynamicalMarginOffset.OffsetLeft, paperSizeSettingUnit, frameLayoutUnit);
            settings.RightMargin += UnitConverter.Convert(printer.Media.DynamicalMarginOffset.OffsetRight, paperSizeSettingUnit, frameLayoutUnit);
            settings.TopMargin += UnitConverter.Convert(printer.Media.DynamicalMarginOffset.OffsetTop, paperSizeSettingUnit, frameLayoutUnit);
            settings.BottomMargin += UnitConverter.Convert(printer.Media.DynamicalMarginOffset.OffsetBottom, paperSizeSettingUnit, frameLayoutUnit);

            settings.PrinterLeftMargin += UnitConverter.Convert(printer.Media.DynamicalMarginOffset.OffsetLeft, paperSizeSettingUnit, frameLayoutUnit);
            settings.PrinterRightMargin += UnitConverter.Convert(printer.Media.DynamicalMarginOffset.OffsetRight, paperSizeSettingUnit, frameLayoutUnit);
            settings.PrinterTopMargin += UnitConverter.Convert(printer.Media.DynamicalMarginOffset.OffsetTop, paperSizeSettingUnit, frameLayoutUnit);
            settings.PrinterBottomMargin += UnitConverter.Convert(printer.Media.DynamicalMarginOffset.OffsetBottom, paperSizeSettingUnit, frameLayoutUnit);

            return settings;
        }

        /// <summary>
        /// Reads the borderless flags and the orientation from the Printer node. Any exception
        /// returns false, for example malformed XML, or a missing orientation that makes Enum.Parse
        /// throw. In that case the out values may hold whatever was read before the failure.
        /// </summary>
        private bool GetPrinterInfo(string printerXML, out bool horBorderless, out bool verBorderless, out PaperOrientation paperOrientation)
        {
            horBorderless = false;
            verBorderless = false;
            paperOrientation = PaperOrientation.Portrait;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(printerXML);
                XmlNode xmlPrinter = XmlTool.GetXmlNode(xmlDoc.DocumentElement, "Printer");
                if (xmlPrinter == null)
                {
                    return false;
                }
                horBorderless = XmlTool.ReadXmlNodeBool(xmlPrinter, "Extra|PrinterSpecifics|HorzBorderless", false);
                verBorderless = XmlTool.ReadXmlNodeBool(xmlPrinter, "Extra|PrinterSpecifics|VerticalBorderless", false);
                string paperOrientationString = XmlTool.ReadXmlNode(xmlPrinter, "Extra|PrinterSpecifics|PaperOrientation");
                paperOrientation = (PaperOrientation)Enum.Parse(typeof(PaperOrientation), paperOrientationString);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This method does the "printer order". The proper printer for a job is choosen. 
        /// </summary>
        private Guid SelectPrinter4Frame(WorkflowNestingInformation workflowNesting, bool isRipFrame, ILayout frameLayout)
        {
            // A single configured printer is returned directly, with no paper, calibration, state,
            // size or load check, and without being recorded by PrinterUsed.
            if (workflowNesting.Printers.Count == 1)
            {
                foreach (Guid k in workflowNesting.Printers.Keys)
                {
                    return k;
                }
            }

            Guid printerID = Guid.Empty;
            int i = 0;

            // Tries attempt levels 0 to 7, each dropping more checks in TryGetPrinter, and stops
            // at the first level that yields a printer. The chosen printer is moved to the end of
            // the usage list.
            while (i <= 7)
            {
                if (TryGetPrinter(i, workflowNesting, isRipFrame, frameLayout, out printerID))
                {
                    PrinterUsed(printerID);
                    Trace(TraceLevels.Info, "Found printer " + printerID + " for level " + i);
                    break;
                }
                i++;
            }
            TraceIf(printerID == Guid.Empty, TraceLevels.Error, "SelectPrinter4Frame: No printer found");
            return printerID;
        }

        /// <summary>
        /// Remove followed by Add moves an already known printer to the end and appends a new one,
        /// so the list never holds duplicates.
        /// </summary>
        private void PrinterUsed(Guid printerId)
        {
            try
            {
                _printerOrderByEqualUsage.Remove(printerId);
                _printerOrderByEqualUsage.Add(printerId);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }


        }

        /// <summary>
        /// Chooses a printer at one attempt level. Levels 0 to 6 pick the lowest load among
        /// printers that pass that level's checks. Level 7 picks the printer at a random position.
        /// It returns false when nothing qualifies.
        /// </summary>
        private bool TryGetPrinter(int atempt, WorkflowNestingInformation workflowNesting, bool checkWithRip, ILayout frameLayout, out Guid printerID)
        {
            int index = -1;
            int indexAkt = -1;
            printerID = Guid.Empty;
            double load = double.MaxValue;

            List<NestingPrinterSettings> printers = new List<NestingPrinterSettings>();
            foreach (KeyValuePair<Guid, NestingPrinterSettings> settings in workflowNesting.Printers)
            {
                printers.Add(settings.Value);
            }
            
            // The load-balancing name and sorting rule are read from the configuration file on
            // every call. An empty name and None are the defaults when a setting is missing.
            string printerLoadBalancingByName = String.Empty;
            printerLoadBalancingByName = ReadLoadBalancingByNameFromConfig(printerLoadBalancingByName);

            string sortingRule = ReadLoadBalancingPrinterSortingRuleFromConfig(LoadBalancingPrinterSortingRule.None.ToString());

            NestingPrinterSettingsComparer comparer = new NestingPrinterSettingsComparer(sortingRule, printerLoadBalancingByName, _printerOrderByEqualUsage, printers);

           
            // With the rule None, printers keep the workflow's dictionary order. Otherwise the
            // comparer orders them using the rule, the name setting and the usage history; this
            // order decides ties in load and the printer picked at level 7.
            if (sortingRule != LoadBalancingPrinterSortingRule.None.ToString())
            {
                printers.Sort(comparer);
            }

            foreach (NestingPrinterSettings settings in printers)
            {
                // The counter is advanced before the missing-printer check, so it stays equal to
                // the list position that level 7 compares against its random index.
                indexAkt++;
                PrinterBase printerTemp = _jcSystem.Pools.PrinterPool.GetPrinter(settings.PrinterId);
                if (printerTemp == null)
                {
                    Assert("Printer not found: " + settings.PrinterId);
                    continue;
                }

                // Checks by level: 0 requires paper, calibration, printable state, direct fit and
                // fit after transformation; 1 drops paper; 2 drops calibration but requires paper
                // again; 3 drops paper; 4 and 5 keep only the fit after transformation; 6 checks
                // load alone.
                if (atempt < 1)
                {
                    if (!HasPrinterValidPaper(printerTemp, settings))
                    {
                        continue;
                    }
                }

                if (atempt < 2)
                {
                    if (!IsPrinterCalibrated(printerTemp, settings))
                    {
                        continue;
                    }
                }

                if (atempt == 2)
                {
                    if (!HasPrinterValidPaper(printerTemp, settings))
                    {
                        continue;
                    }
                }

                if (atempt < 4)
                {
                    if (!HasPrintableState(printerTemp))
                    {
                        continue;
                    }
                }

                if (atempt < 5)
                {
                    if (IsFrameToLarge(settings, frameLayout))
                    {
                        continue;
                    }
                }

                if (atempt < 6)
                {
                    if (IsFrameToLargeWithLargeImageTransformation(settings, frameLayout, workflowNesting))
                    {
                        continue;
                    }
                }

                // check this at last, because the printer can only be booked the change is made. If a already booked printer has cali issues the checks if loadable should run first!
                if (atempt < 7)
                {
                    double akLoad;
                    if (!_jcSystem.GetPrinterLoad(printerTemp.PrinterID, checkWithRip, out akLoad))
                    {
                        Assert("NestingExecutor.SelectPrinter4Frame(): failed to get Printer Load.");
                        continue;
                    }

                    // A strict comparison keeps the earlier printer on equal loads. Example: loads
                    // 2.0, 1.5, 1.5 pick the second printer.
                    if (akLoad < load)
                    {
                        printerID = printerTemp.PrinterID;
                        load = akLoad;
                    }
                }
                else if (atempt == 7)
                {
                    // Use a random printer while all the other printers are not possible
                    if (printerID == Guid.Empty)
                    {
                        // The random index is drawn once per call from 0 up to the number of
                        // workflow printers minus one. Example: with three printers, an index of 1
                        // selects the second printer in the sorted list.
                        if (index == -1)
                        {
                            Random r = new Random();
                            index = r.Next(workflowNesting.Printers.Count);
                        }
                        if (index != indexAkt)
                        {
                            continue;
                        }
                        printerID = printerTemp.PrinterID;
                        break;
                    }
                }
            }
            return printerID != Guid.Empty;
        }

        /// <summary>
        /// Opens the configuration of the calling assembly's DLL in the suite's bin folder. It
        /// returns the passed default when the key is absent or when opening fails, and in the
        /// failure case the exception is logged.
        /// </summary>
        private static string ReadLoadBalancingPrinterSortingRuleFromConfig(string loadBalancingPrinterSortingRule)
        {
            try
            {

                string dllName = Assembly.GetCallingAssembly().GetName().Name + ".dll";
                Configuration config = ConfigurationManager.OpenExeConfiguration(Path.Combine(SoftwareSuiteEnvironment.GetRootBinPathForSuite(), dllName));
                if (config.AppSettings.Settings["LoadBalancingPrinterSortingRule"] != null)
                {
                    loadBalancingPrinterSortingRule = config.AppSettings.Settings["LoadBalancingPrinterSortingRule"].Value;
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
            return loadBalancingPrinterSortingRule;
        }

        /// <summary>
        /// Same lookup as the sorting rule, but for the LoadBalancingByName key, with the passed
        /// value as the default.
        /// </summary>
        private static string ReadLoadBalancingByNameFromConfig(string loadBalancingByName)
        {
            try
            {

                string dllName = Assembly.GetCallingAssembly().GetName().Name + ".dll";
                Configuration config = ConfigurationManager.OpenExeConfiguration(Path.Combine(SoftwareSuiteEnvironment.GetRootBinPathForSuite(), dllName));
                if (config.AppSettings.Settings["LoadBalancingByName"] != null)
                {
                    loadBalancingByName = config.AppSettings.Settings["LoadBalancingByName"].Value;
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
            return loadBalancingByName;
        }

        /// <summary>
        /// Adds the workflow margins, and the borderless margins when borderless is set, to the
        /// frame size and compares the result with the paper currently known for the printer. Roll
        /// paper is checked on width only. Example: a frame 300 wide with margins 5 and 5 is 310,
        /// which is too large for paper 305 wide.
        /// </summary>
        private bool IsFrameToLarge(NestingPrinterSettings settings, ILayout frameLayout)
        {
            IJobPaperSettings paperSettings = settings.PaperSettings;

            PaperSizeSettings paperSizeSettings = null;
            PrinterTypeSettings printerTypeSettings = null;
            bool paperSizeChanged = false;
            bool hermalPrinterMediaSensorUpdated = false;
            _jcSystem.Pools.PrinterPool.GetPaperSizes(settings.PrinterId, ref paperSizeSettings, ref printerTypeSettings, ref paperSizeChanged, ref hermalPrinterMediaSensorUpdated);

            double frameWidth = frameLayout.Width + paperSettings.LeftMargin + paperSettings.RightMargin;
            double frameHigh = frameLayout.Height + paperSettings.TopMargin + paperSettings.BottomMargin;
            if (paperSettings.HorizontalBorderless)
            {
                frameWidth += paperSettings.BorderlessLeftMargin;
                frameWidth += paperSettings.BorderlessRightMargin;
            }
            if (paperSettings.VerticalBorderless)
            {
                frameHigh += paperSettings.BorderlessTopMargin;
                frameHigh += paperSettings.BorderlessBottomMargin;
            }
            if (frameWidth > paperSizeSettings.Width)
            {
                return true;
            }
            if (((paperSizeSettings.Roll == false) && (frameHigh > paperSizeSettings.Height)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A frame that fits directly is never too large here. The placement strategies accept an
        /// oversized frame, tiling rejects it, and scaling retries the fit with a copy of the
        /// layout turned by RotateLeft. Any other strategy value is asserted and rejected.
        /// </summary>
        private bool IsFrameToLargeWithLargeImageTransformation(NestingPrinterSettings settings, ILayout frameLayout, WorkflowNestingInformation workflowNesting)
        {
            if (!IsFrameToLarge(settings, frameLayout))
            {
                return false;
            }
            switch (workflowNesting.LargeImageStrategy)
            {
                case LargeImage.Tumble90:
                case LargeImage.MiddleBottom:
                case LargeImage.MiddleTop:
                case LargeImage.AbsoluteCenter:
                    return false;
                case LargeImage.TilingSizeBased:
                    Assert("NestingJobPool: Tiling of large images is not implemented.");
                    return true;
                case LargeImage.lImgScale:
                default:
                    if (workflowNesting.LargeImageStrategy == LargeImage.lImgScale)
                    {
                        Layout frameLayoutRotate = new Layout(frameLayout);
                        frameLayoutRotate.RotateLeft();
                        return IsFrameToLarge(settings, frameLayoutRotate);
                    }
                    Assert("NestingJobPool: large image strategy is not implemented: " + workflowNesting.LargeImageStrategy);
                    return true;
            }
        }

        /// <summary>
        /// The status stored in the database takes precedence over the printer object's status when
        /// it is available. Only Idle and Printing count as printable.
        /// </summary>
        private bool HasPrintableState(PrinterBase printer)
        {
            bool result = true;
            QueueStatus status = printer.PrinterStatus;
            PrinterProperties properties = _jcSystem.SystemDB.DBGUI.GetPrinterStatus(printer.PrinterID);
            if (properties != null)
            {
                status = properties.status;
            }
            switch (status)
            {
                case QueueStatus.Idle:
                case QueueStatus.Printing:
                    result = true;
                    break;
                case QueueStatus.Stopping:
                case QueueStatus.Error:
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Creates a layout when the job has none and then computes the printable area for the
        /// job's paper size and printer type. The area is returned as a new layout in the given
        /// unit. An error from GetPrintableArea is raised as a plain Exception carrying its user
        /// message.
        /// </summary>
        private ILayout GetMaxLayout(IJob job, Guid unitID)
        {
            if (job.Layout == null)
            {
                job.Layout = new Layout();
                job.Layout.UnitID = unitID;
            }
            PaperSizeSettings paperSize = _jcSystem.PaperSizeSettings.Get(job.PaperSizeID);
            PrinterTypeSettings printerType = JCHelper.GetPrinterTypeSettingsforPrinter(job.Printer, _jcSystem);

            RectangleF frame;
            IQuarorioResult jobTreeResult = _jcSystem.JobTreeAccessor.GetPrintableArea(job, paperSize, printerType, _jcSystem.Pools.Units.GetPoolDic(), out frame);
            if (jobTreeResult.IsError)
            {
                throw new Exception(jobTreeResult.UserMessage);
            }

            ILayout layout = new Layout(frame.Width, frame.Height, _jcSystem.SystemDefaults.ScaleType);
            layout.UnitID = unitID;

            return layout;
        }
        #endregion

        #region SetJobData methods

        /// <summary>
        /// Empty XML or a missing Label node returns success without adding a label. A label is
        /// added only when at least one of its elements is enabled. Malformed XML makes LoadXml
        /// throw, and that exception is not caught here.
        /// </summary>
        private IQuarorioResult SetJobLabelToJob(ref JobNestingInformation info, string labelXml, DefaultAdditionalJobElements defaultAdditionalJobElements)
        {
            if (string.IsNullOrEmpty(labelXml))
            {
                return QuarorioResultFactory.GetSuccess();
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(labelXml);
            XmlNode node = XmlTool.GetXmlNode(xmlDoc.DocumentElement, "Label");
            if (node == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            Label jobLabel = GenericXmlClassSerializer<Label>.LoadXmlFromString(node.OuterXml);
            if (jobLabel == null)
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.QuarorioBigExceptionProxyFailed);
            }

            bool createJobLabel = true;
            foreach (LabelElement element in jobLabel.LabelElement)
            {
                if (element.Enabled)
                {
                    createJobLabel = false;
                    break;
                }
            }

            if (createJobLabel)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            // The label gets a fresh layout in the job's unit, a new ID and the current thread's
            // culture name before it is validated.
            jobLabel.Layout = new Layout();
            jobLabel.Layout.UnitID = info.Job.Layout.UnitID;
            jobLabel.ID = Guid.NewGuid();
            jobLabel.Localization = Thread.CurrentThread.CurrentCulture.Name;

            info.Trace(TraceLevels.Info, "Add Job Label: " + jobLabel.ID + " " + jobLabel.Layout.Width + "x" + jobLabel.Layout.Height);
            IList<IValidatorResult<IJobElement>> validatorResults = new List<IValidatorResult<IJobElement>>();
            JobLabelValidator validatorLabel = new JobLabelValidator();
            IQuarorioResult validationResult = validatorLabel.Validate(jobLabel, ref validatorResults);
            if (!validationResult.Succeeded)
            {
                return validationResult;
            }
            // Only the first error of the first validator result is reported back.
            if (validatorResults.Count > 0 && validatorResults[0].errors.Count > 0)
            {
                return QuarorioResultFactory.GetCustomError(validatorResults[0].errors[0].Description);
            }

            // A copy of the label is stored as the default before AddJobLabel, so the strip step
            // in AddJobAddons can pass it to the strip builder.
            defaultAdditionalJobElements.DefaultJobLabel = new Label(jobLabel);
            validationResult = JobLabelsBuilder.AddJobLabel(info.Job, jobLabel, _jcSystem.SystemDefaults.ScaleType);

            if (!validationResult.Succeeded)
            {
                return validationResult;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Starts at the first JobStrip under DefaultJobStripList and walks all following sibling
        /// nodes. Copies of enabled strips that are not custom defaults are collected first, and
        /// then each is added to the job. The first failed add is returned, and strips added before
        /// it stay on the job.
        /// </summary>
        private IQuarorioResult SetJobStripToJob(ref JobNestingInformation info, string stripXml, IColorProcessStandard std, DefaultAdditionalJobElements defaultAdditionalJobElements)
        {
            JobStripsBuilder jsBuilder = JobStripsBuilder.Create(new JobElementFactory(), _jcSystem.Pools.StdPool, _jcSystem.SystemDefaults.ScaleType);
            if (string.IsNullOrEmpty(stripXml))
            {
                return QuarorioResultFactory.GetSuccess();
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(stripXml);
            XmlNode node = XmlTool.GetXmlNode(xmlDoc.DocumentElement, "DefaultJobStripList|JobStrip");
            while (node != null)
            {
                string xml = node.OuterXml;
                if (!string.IsNullOrEmpty(xml))
                {
                    JobStrip jobStrip = GenericXmlClassSerializer<JobStrip>.LoadXmlFromString(xml);
                    if (jobStrip == null)
                    {
                        return QuarorioResultFactory.GetError(QuarorioResultType.QuarorioBigExceptionProxyFailed);
                    }
                    jobStrip.Layout = new Layout();
                    jobStrip.Layout.UnitID = info.Job.Layout.UnitID;

                    if (jobStrip.Enable && !IsCustomDefaultStrip(std.StandardDetailID, jobStrip.StripTypeID))
                    {
                        info.Trace(TraceLevels.Info, "Add Job Strip: " + jobStrip.ID + " " + jobStrip.Layout.Width + "x" + jobStrip.Layout.Height);
                        defaultAdditionalJobElements.DefaultJobStripList.Add(new JobStrip(jobStrip));
                    }
                }
                node = node.NextSibling;
            }

            foreach (IJobStrip js in defaultAdditionalJobElements.DefaultJobStripList)
            {
                StripProcessingType type = js.TypeOfStripProcessing;
                // The default label receives a new ID before every strip add, so each AddJobStrips
                // call sees a different label ID.
                if (defaultAdditionalJobElements.DefaultJobLabel != null)
                {
                    defaultAdditionalJobElements.DefaultJobLabel.ID = Guid.NewGuid();
                }

                var addResult = jsBuilder.AddJobStrips(type, js.MeasurementDevice, js.MeasureInternal, js.TypeOfStrip, js.Name, js.StripTypeID, js.Position, js.MesurementTerms, info.Job, defaultAdditionalJobElements, _jcSystem.Pools.StripPool, false);
                if (!addResult.Succeeded)
                {
                    Assert("NestingFrameTiler: Unable to add job strip!");
                    return addResult;
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// A strip counts as a custom default only when both the standard detail ID and the strip
        /// type ID are empty.
        /// </summary>
        private bool IsCustomDefaultStrip(Guid stdDetailID, Guid stripTypeID)
        {
            if (stdDetailID == Guid.Empty && stripTypeID == Guid.Empty)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Linear search of _jobInfos by the wrapped job's ID, returning null when no job matches.
        /// </summary>
        private JobNestingInformation GetJob(Guid jobId)
        {
            foreach (JobNestingInformation info in _jobInfos)
            {
                if (jobId == info.Job.ID)
                {
                    return info;
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Fixed log texts; the ones used in this class go to Assert or become the exception inside
        /// a degraded result.
        /// </summary>
        private const string INTERNALMSG_LOGMSG_NESTINGPOOL_INFO = "NestingJobPool: unable to get workflow nesting!";
        private const string INTERNALMSG_LOGMSG_NESTING_WF = "NestingJobPool: unable to create workflow from xml!";
        private const string INTERNALMSG_LOGMSG_NOPRINTER = "no printer found for some reason";
        private const string INTERNALMSG_LOGMSG_EMPTYJOB = "No empty job";
        private const string INTERNALMSG_LOGMSG_NESTINGTEMPL = "NestingJobPool Nesting Template not available";
        private const string INTERNALMSG_LOGMSG_JOBADDONS = "Failed to add jobaddons";
        private const string INTERNALMSG_LOGMSG_JOBADDONS_SETJOBSTRIP = "Set JobStrip";
        private const string INTERNALMSG_LOGMSG_JOBADDONS_GETFROMPRINTER = "Get AddOns from printer";
        private const string INTERNALMSG_LOGMSG_JOBADDONS_SAVEJOBLABEL = "Save JobLabel";
    }
}
