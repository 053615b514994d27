/*
 * Post-processes a nested print job. Process runs a job size visitor, then completes the workflow
 * job, passing a spot color validation flag read from stored image XML. ProcessPreRIP completes
 * the pre-RIP stage. The screening and multicolor methods register asynchronous items in a per-job
 * host: screen info calculators for one-bit images and multicolor profile task lists. The expected
 * order is PrepareForProcess to clear the host for a job, then the Process... methods to add
 * items, then StartAllAsyncItemsInJob to run them. Each finish handler detaches itself and removes
 * its item from the host, and AsyncItemsCompletedSuccessfully is raised when that removal returns
 * true.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.Caching;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Managers;
using QUARORIO.CP.Asynchronous;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Asynchronous;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Interfaces.QuarorioResult;
using IQuarorioResult = QUARORIO.CPTypes.QuarorioResult.IQuarorioResult;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.JobCreator;
using QUARORIO.Types;
using QUARORIO.BasicTypes.Types;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.Nesting;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Workflow
{
    [ComVisible(false)]
    [Log("Nesting")]
    sealed class CompletedJobPostprocessor : TraceBase<CompletedJobPostprocessor>
    {
        /// <summary>
        /// System services that every method reads: job tree access, caches, databases, pools,
        /// defaults and the OpenColor service.
        /// </summary>
        private IJCSystem _jcSystem;

        /// <summary>
        /// Holds the asynchronous items for each job id. The Build methods add to it, the finish
        /// handlers remove from it, and StartAllAsyncItemsInJob runs it, so all three share this
        /// one instance.
        /// </summary>
        private JobPostprocessorAsyncItemHost _requiredAsyncItemsPerJob;

        private CompletedJobPostprocessor(IJCSystem jcSystem)
        {
            _jcSystem = jcSystem;
            // The host is built once from the same system services, so every job handled by this
            // postprocessor shares it.
            _requiredAsyncItemsPerJob =
                new JobPostprocessorAsyncItemHost(jcSystem.JobTreeAccessor,
                                                  jcSystem.SystemDefaults,
                                                  jcSystem.Interop,
                                                  jcSystem.DbGUI, jcSystem.DbCommon, jcSystem.WorkflowPools);
        }

        public static CompletedJobPostprocessor Create(IJCSystem jcSystem)
        {
            // Returns null instead of throwing when no system is given, so callers must check the
            // result before use.
            return jcSystem == null ? null : new CompletedJobPostprocessor(jcSystem);
        }

        public override string ToString()
        {
            return "Postprocessor";
        }

        public event AsyncItemsCompletedDelegate AsyncItemsCompletedSuccessfully;

        private void OnAsyncItemsCompletedSuccessfully(object sender, IJob job, bool putOnHold)
        {
            Trace(TraceLevels.Info, "OnAsyncItemsCompletedSuccessfully");
            // The sender must implement IAsyncItemStarter or this cast throws. The event is only
            // raised when the host reports that it removed the item for this job, and putOnHold is
            // passed through unchanged.
            if (_requiredAsyncItemsPerJob.Remove(job.ID, (IAsyncItemStarter)sender))
            {
                if (AsyncItemsCompletedSuccessfully != null) AsyncItemsCompletedSuccessfully(this, job, putOnHold);
            }
        }

        public void PrepareForProcess(Guid jobId)
        {
            Trace(TraceLevels.Info, "PrepareForProcess");
            // Clears the host's entries for this job id. Call it before the Process... methods add
            // new items for the same job.
            _requiredAsyncItemsPerJob.Clear(jobId);
        }

        public IQuarorioResult Process(JobNestingInformation jobInfo)
        {
            try
            {
                IJob curJob = jobInfo.Job;
                jobInfo.Trace(TraceLevels.Info, "Process ");

                var workflowCache = _jcSystem.Workflows as IWorkflowCache;
                var spotColorCache = _jcSystem.SpotColors as QUARORIO.Caching.ISpotColorCache;
                bool IsAnySpotcolorsPricesValid = GetInfoAboutSpotSetValidation(curJob);
                ScreenSizeUnit screenUnit = _jcSystem.SystemDefaults.DefaultScreenUnit;

                // A zero height, or a zero width together with zero original height and width, is
                // only logged and processing continues. For example, Height 100, Width 0,
                // OrgHeight 0 and OrgWidth 0 is logged, while Width 0 with OrgWidth 50 is not.
                if (
                    curJob.Layout.Height == 0 ||
                    (curJob.Layout.Width == 0 && curJob.Layout.OrgHeight == 0 && curJob.Layout.OrgWidth == 0))
                {
                    // An empty or null job name is logged as "-".
                    string jobName = string.IsNullOrEmpty(curJob.Name) ? "-" : curJob.Name;
                    Logging.LogMessage("job size invalid: " + jobName);
                }

                IQuarorioResult result = NestingFrameTiler.CallJobSizeVisitor(_jcSystem, jobInfo);
                // A failing size visitor is only logged; its result is then overwritten by the
                // completion result below.
                if (!result.Succeeded) Logging.LogResult(result);

                // curJob is passed by ref, so a replacement job only updates this local variable
                // and is not written back to jobInfo.Job.
                result = _jcSystem.JobTreeAccessor.CompleteWorkflowJob(_jcSystem.DbInfoCache, spotColorCache, workflowCache, _jcSystem.Interop,
                    _jcSystem.InstallPath, screenUnit, _jcSystem.Pools.PrinterCalibrationPool, ref curJob,
                    IsAnySpotcolorsPricesValid, _jcSystem, _jcSystem.SystemDefaults);
                return result;
            }
            catch (Exception e)
            {
                // Every exception becomes an error result, so callers of Process never see a
                // throw.
                Log(e, "Process");
                return QuarorioResultFactory.GetErrorFromException(e);
            }
        }

        public IQuarorioResult ProcessPreRIP(JobNestingInformation jobInfo)
        {
            try
            {
                IJob curJob = jobInfo.Job;
                jobInfo.Trace(TraceLevels.Info, "ProcessPreRIP");

                // As in Process, a job replaced through ref stays local to this method.
                IQuarorioResult result = _jcSystem.JobTreeAccessor.CompletePreRIPWorkflowJob(_jcSystem.Workflows as IWorkflowCache, ref curJob);

                return result;
            }
            catch (Exception e)
            {
                Log(e, "ProcessPreRIP");
                return QuarorioResultFactory.GetErrorFromException(e);
            }
        }

        public IQuarorioResult ProcessScreeningInfo(JobNestingInformation jobInfo, bool putOnHold,
                                                      ref PrintStatus jobStateAfterPostProcessing)
        {
            IJob curJob = jobInfo.Job;
            jobInfo.Trace(TraceLevels.Info, "ProcessScreeningInfo");
            try
            {
                bool jobStateMustBeSetAfterPostprocessing;
                // bildet eine Liste ueber indizes der bekanntermaßen screenings benötigenden imagedesc. bei multiframes sind idx natuerlich negativ!!!
                IQuarorioResult result = BuildRequiredScreenCalculatorsForOneBitImagesInJob(curJob, putOnHold, out jobStateMustBeSetAfterPostprocessing);
                if (!result.Succeeded) return result;

                if (jobStateMustBeSetAfterPostprocessing)
                {
                    // Sets the job object's state and the caller's ref value to ScreenProcessing
                    // together; if no image required screening, the caller's value is left as
                    // passed in.
                    jobStateAfterPostProcessing = (curJob.State = PrintStatus.ScreenProcessing);
                }
                return result;
            }
            catch (Exception e)
            {
                // On an exception the caller is told the job is IncompleteOrInvalid, and the job
                // object's state is left untouched.
                jobStateAfterPostProcessing = PrintStatus.IncompleteOrInvalid;
                Log(e, "ProcessScreeningInfo");
                return QuarorioResultFactory.GetErrorFromException(e);
            }
        }

        public IQuarorioResult ProcessMulticolorInfo(JobNestingInformation info, bool putOnHold, ref bool needsMulticolorProfiles)
        {
            info.Trace(TraceLevels.Info, "ProcessMulticolorInfo");
            try
            {
                // Passing false for preview-only also builds content-making tasks and sets
                // needsMulticolorProfiles from their count.
                return BuildRequiredMcpProfileCreatorsForImagesInJob(info.Job, putOnHold, false, ref needsMulticolorProfiles);
            }
            catch (Exception e)
            {
                Log(e, "ProcessMulticolorInfo");
                return QuarorioResultFactory.GetErrorFromException(e);
            }
        }

        public IQuarorioResult ProcessMulticolorInfoForPreview(JobNestingInformation jobInfo)
        {
            jobInfo.Trace(TraceLevels.Info, "ProcessMulticolorInfoForPreview");
            try
            {
                // Preview-only runs never create content tasks, so the flag is not needed and is
                // discarded.
                bool foo = false;
                return BuildRequiredMcpProfileCreatorsForImagesInJob(jobInfo.Job, false, true, ref foo);
            }
            catch (Exception e)
            {
                Log(e, "ProcessMulticolorInfoForPreview");
                return QuarorioResultFactory.GetErrorFromException(e);
            }
        }

        public IQuarorioResult StartAllAsyncItemsInJob(Guid jobId)
        {
            Trace(TraceLevels.Info, "StartAllAsyncItemsInJob " + jobId);
            return _requiredAsyncItemsPerJob.Run(jobId);
        }

        // stellt alle screenings zusammen, welche für das vorliegende job benötigt werden und erzeugt die notwendigen tasks zum arbeiten auf den gewünschten cores
        private IQuarorioResult BuildRequiredScreenCalculatorsForOneBitImagesInJob(IJob job, bool putOnHold, out bool jobStateChanged)
        {
            jobStateChanged = false;
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            // Only direct image children of top-level frames are examined. An image qualifies when
            // it has 1 bit per channel and its frame's workflow enables auto search, either in
            // general or for spot colors with the image holding a spot color.
            if (job.ReadOnlyChildsList == null) return result;
            int cnt = 1;
            List<int> idxList = new List<int>();

            foreach (IJobElement element in job.ReadOnlyChildsList)
            {
                IFrame frame = element as IFrame;

                if (frame != null)
                {
                    foreach (IJobElement icur in frame.ReadOnlyChildsList)
                    {
                        if (icur is IImage cur && cur.SourceImageDescription.BitsPerChannel == 1)
                        {
                            IWorkflow workflow = GetWorkflowForFrame(frame);
                            if (workflow != null)
                            {
                                bool useAutoSearchMode = workflow.OneBitSearchModes.UseAutoSearchMode;
                                bool useAutoSearchModeSpotColor =
                                    workflow.OneBitSearchModes.UseAutoSearchModeSpotcolor &&
                                    ImageTool.HasSpotColor(cur);
                                if (useAutoSearchMode || useAutoSearchModeSpotColor)
                                {
                                    if (job.State != PrintStatus.SoftProofing)
                                    {
                                        // The job state is written to the database as
                                        // ScreenProcessing, unless the job is in SoftProofing,
                                        // which keeps its state and leaves the flag false.
                                        _jcSystem.DbCommon.SetJobState(job.ID, (int)PrintStatus.ScreenProcessing, string.Empty);
                                        jobStateChanged = true;
                                    }
                                    // Qualifying images get negative indices in order: the first
                                    // adds -1, the second -2. The same list instance is handed to
                                    // every calculator, so after two images it holds [-1, -2].
                                    idxList.Add(-1 * cnt);
                                    ++cnt;

                                    // A mode that is not enabled is passed as Undefined, so an
                                    // image with only spot color search gets Undefined for the
                                    // normal mode.
                                    SearchMode normalSearchMode = useAutoSearchMode ? GetSearchModeForHFSearchMode(workflow.OneBitSearchModes.AutoSearchMode) : SearchMode.Undefined;
                                    SearchMode spotcolorSearchMode = useAutoSearchModeSpotColor ? GetSearchModeForHFSearchMode(workflow.OneBitSearchModes.AutoSearchModeSpotcolor) : SearchMode.Undefined;

                                    result = _requiredAsyncItemsPerJob.AddScreenInfoCalculator(job, frame, cur, idxList, putOnHold, normalSearchMode,spotcolorSearchMode
                                        , curScreeninfo_ProcessingFinished);
                                    // Stops at the first failure; calculators added for earlier
                                    // images stay in the host.
                                    if (!result.Succeeded) return result;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        // stellt alle multicolorinfos zusammen, welche für das vorliegende job benötigt werden und erzeugt die notwendigen tasks zum arbeiten auf den gewünschten cores
        private IQuarorioResult BuildRequiredMcpProfileCreatorsForImagesInJob(IJob job, bool putOnHold, bool isOnlyPreviewRequired, ref bool needsMulticolorProfiles)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            if (job == null) return result;
            if (job.ReadOnlyChildsList == null) return result;
            // Computed once per job and used only by the content-making tasks.
            string outputGamutFile = JobOpenColorManager.GetOutputGamutFile(job, _jcSystem.Pools.CaliContainers);

            // Two lists are filled in step: one with preview (thumbnail) tasks and one with the
            // full content-making tasks derived from them.
            var mcpCreatorForThumbnail = new MulticolorProfileCreator.ImageMcpProfileTaskList(job, putOnHold);
            var mcpCreatorContentMaker = new MulticolorProfileCreator.ImageMcpProfileTaskList(job, putOnHold);

            foreach (IJobElement element in job.ReadOnlyChildsList)
            {
                IFrame frame = element as IFrame;
                if (frame == null) continue;

                // A frame without a workflow still gets tasks; the print order update is skipped
                // and the channel mapping provider is created with a null workflow.
                IWorkflow workflow = GetWorkflowForFrame(frame);
                foreach (IJobElement icur in frame.ReadOnlyChildsList)
                {
                    if (icur is IImage cur)
                    {
                        MxnStandardProperties paramsDetail = JobOpenColorManager.GetImageMxnProperties(cur.ColorProcess.StandardDetailID, _jcSystem.Pools.StdPool);
                        // Images without MXN standard properties, or with a usable profile already
                        // (see HasProfile), need no task.
                        if (paramsDetail == null || HasProfile(cur)) continue;

                        // Failing to update the print order aborts the whole job with an error
                        // naming the image.
                        if (workflow != null && !ImageTreeBuilder.UpdateWorkflowPrintOrder(cur, workflow, isOnlyPreviewRequired))
                            return QuarorioResultFactory.GetCustomError(string.Format(Resources.ErrMsg_BuildRequiredMcp_ImageWithoutXmpInfo, cur.Name));

                        IChannelMappingProvider channelMappingProvider = VisitorFactory.CreateChannelMappingProvider(_jcSystem.SystemDB.DBCommon, workflow, cur.SourceImageDescription.ProcessDefinition);
                        string error;
                        // A new connection is opened for each image, and any non-empty error
                        // message aborts the build.
                        IOpenColorConnection clientConnection = _jcSystem.OpenColorService.Connect(paramsDetail.DatabaseConnection, out error);
                        if (!string.IsNullOrEmpty(error))
                        {
                            Trace(TraceLevels.Verbose, error);
                            return QuarorioResultFactory.GetCustomError(error);
                        }

                        ICPMcpProfileTask curTask = clientConnection.Tasks.CreatePreviewTask(cur, paramsDetail.OpenColorProjectId, channelMappingProvider, job.ColorProcess.PrinterICC, job.PaperTintSimulation, isOnlyPreviewRequired, out error);
                        if (!string.IsNullOrEmpty(error) && !string.IsNullOrEmpty(error))
                        {
                            Trace(TraceLevels.Verbose, error);
                            return QuarorioResultFactory.GetCustomError(error);
                        }
                        mcpCreatorForThumbnail.AddTask((global::QUARORIO.McpProxy.McpProfileTask)curTask, cur, frame, channelMappingProvider, _jcSystem.SystemDefaults.OpenColorProfilesReservedFolderPath);

                        if (!result.Succeeded)
                        {
                            _requiredAsyncItemsPerJob.AddMulticolorProfileCreator(mcpCreatorForThumbnail, mcpCreator_PreviewFinished);
                            StartAllAsyncItemsInJob(job.ID);
                            return result;
                        }
                        if (!isOnlyPreviewRequired)
                        {
                            // The content task is derived from the preview task, using the job's
                            // output gamut file and the next-gen profile setting.
                            ICPMcpProfileTask curTaskContentMaker = curTask.CreateNonPreviewTask(outputGamutFile, paramsDetail.UseNextGenProfiles);
                            mcpCreatorContentMaker.AddTask((global::QUARORIO.McpProxy.McpProfileTask)curTaskContentMaker, cur, frame, channelMappingProvider, _jcSystem.SystemDefaults.OpenColorProfilesReservedFolderPath);
                        }
                    }
                }
            }

            // Both lists are registered together with their handlers, even when one or both are
            // empty.
            result = _requiredAsyncItemsPerJob.AddMulticolorProfileCreator(mcpCreatorContentMaker, mcpCreatorForThumbnail
                                                                                                   , mcpCreator_ProcessingFinished, mcpCreator_PreviewFinished);
            if (!result.Succeeded)
            {
                return result;
            }

            // True only when content tasks were created, so a preview-only run always sets it to
            // false.
            needsMulticolorProfiles = mcpCreatorContentMaker.Count > 0;

            // Preview-only runs start their tasks at once; otherwise the caller must call
            // StartAllAsyncItemsInJob.
            if (mcpCreatorForThumbnail.Count > 0 & isOnlyPreviewRequired)
            {
                StartAllAsyncItemsInJob(job.ID);
            }
            return result;
        }

        private void curScreeninfo_ProcessingFinished(object sender, IJob job, IDbCommon db, bool putOnHold)
        {
            Trace(TraceLevels.Info, "curScreeninfo_ProcessingFinished " + job.ID);
            ((ScreenInfoCalculator)sender).ProcessingFinishedSuccessfully -= curScreeninfo_ProcessingFinished;
            OnAsyncItemsCompletedSuccessfully(sender, job, putOnHold);
        }

        private void mcpCreator_ProcessingFinished(object sender, MulticolorProfileCreator.ImageMcpProfileTaskList tasks)
        {
            Trace(TraceLevels.Info, "mcpCreator_ProcessingFinished " + tasks.JobID);
            ((MulticolorProfileCreator)sender).ProcessingFinishedSuccessfully -= mcpCreator_ProcessingFinished;
            OnAsyncItemsCompletedSuccessfully(sender, tasks.Job, tasks.PutOnHold);
        }

        private void mcpCreator_PreviewFinished(object sender, MulticolorProfileCreator.ImageMcpProfileTaskList tasks)
        {
            Trace(TraceLevels.Info, "mcpCreator_PreviewFinished " + tasks.JobID);
            ((MulticolorProfileCreator)sender).ProcessingFinishedSuccessfully -= mcpCreator_PreviewFinished;
            OnAsyncItemsCompletedSuccessfully(sender, tasks.Job, tasks.PutOnHold);
        }

        private bool HasProfile(IImage cur)
        {
            // True when the profile is not MXN, or when the profile file for the proof type exists
            // on disk: the dot proof profile for DotProof, otherwise the contone profile. For
            // example, an MXN image with DotProof and an empty DotProofProfile gives false, so a
            // task is created.
            return cur.ColorProcess.TypeOfProfile != ProfileType.MxnProfile ||
                   (cur.ColorProcess.ProofType != (int)QUARORIO.CPTypes.Types.OneBitProofType.DotProof && !string.IsNullOrEmpty((cur.ColorProcess.UsedProfile as IMXN).ContoneProfile) && File.Exists((cur.ColorProcess.UsedProfile as IMXN).ContoneProfile)) ||
                   (cur.ColorProcess.ProofType == (int)QUARORIO.CPTypes.Types.OneBitProofType.DotProof && !string.IsNullOrEmpty((cur.ColorProcess.UsedProfile as IMXN).DotProofProfile) && File.Exists((cur.ColorProcess.UsedProfile as IMXN).DotProofProfile));
        }

        private IWorkflow GetWorkflowForFrame(IFrame frame)
        {
            // An empty workflow id means the frame has no workflow, and null is returned without a
            // cache lookup.
            return frame == null || frame.WorkflowID == Guid.Empty ? null : _jcSystem.Workflows.Get(frame.WorkflowID);
        }

        private static SearchMode GetSearchModeForHFSearchMode(HFSearchMode hfSearchMode)
        {
            switch (hfSearchMode)
            {
                case HFSearchMode.HighSpeed:
                    return SearchMode.HighSpeed;
                case HFSearchMode.HighQuality:
                    return SearchMode.HighQuality;
                case HFSearchMode.hfsmStandard:
                    return SearchMode.Standard;
            }
            // Any other HF search mode maps to Undefined.
            return SearchMode.Undefined;
        }

        private bool GetInfoAboutSpotSetValidation(IJob job)
        {
            bool isValidatedSpotSets = false;
            try
            {
                string spotcolorXml = string.Empty;
                // Uses the XML of the first child container that holds an ImageDef, and stops at
                // the first container whose XML is not empty.
                foreach (IJobElement jobElement in job.ReadOnlyChildsList)
                {
                    if (jobElement is IChilds)
                    {
                        foreach (IJobElement childElement in (jobElement as IChilds).ReadOnlyChildsList)
                        {
                            if (childElement is ImageDef)
                            {
                                // The lookup uses the container's id, not the image's id.
                                _jcSystem.DbGUI.GetImageConnectJobInfo(jobElement.ID, ref spotcolorXml);
                                break;
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(spotcolorXml)) break;
                }

                if (!String.IsNullOrEmpty(spotcolorXml))
                {
                    XmlDocument xDoc = new XmlDocument();
                    // With no resolver, external resources referenced by the stored XML are not
                    // loaded.
                    xDoc.XmlResolver = null;
                    xDoc.LoadXml(spotcolorXml);

                    // The node is searched anywhere in the document; Boolean.Parse accepts "true"
                    // or "false" in any letter case.
                    XmlNode xNode = xDoc.SelectSingleNode("//IsSpotSetsValidated");
                    if (xNode != null)
                        isValidatedSpotSets = Boolean.Parse(xNode.InnerText);
                }
            }
            catch
            {

            }

            // Missing XML, a missing node, unparsable text or any exception all give false.
            return isValidatedSpotSets;
        }
    }

}
