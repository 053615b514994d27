/*
 * Finalizes a batch of nesting jobs and writes each outcome to the database. FinalizeJobs fills
 * each job with frames and routes it by print status. Error jobs are marked, jobs without images
 * are deleted, and finished jobs go through ConfigureJob. ConfigureJob runs the shared
 * CompletedJobPostprocessor in a fixed order: Process, validation, PreRIP or screening, then
 * multicolor data. It then adjusts margins, may right-align frames, saves, and either starts async
 * items or runs the remote check. Jobs left waiting on async items get their final state from the
 * postprocessor's completion event. Separate public helpers set printer-specific color processes
 * on a frame's image and on the job proof strip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using BasicTools;
using BasicTools.Logging;

using QUARORIO.CP;
using QUARORIO.CP.Printer;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CP.Standard;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.QuarorioResult;
using CPTypesStaticFct = QUARORIO.CPTypes.StaticFct;

using QUARORIO.Workflow;

using JobCreator.Remote;
using JobCreator.QUARORIO.Boundaries;


using QUARORIO.Nesting;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.BasicTypes.Types;
using JCLocalResources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.JobCreator
{
    /// <summary>
    /// This class is responsible for destructing a Job, searching its preferences, building a new frame with the
    /// ressources, calculate anything and putting it into the Job.
    /// </summary>
    [LogAttribute("Nesting")]
    class JobFinalizer : TraceBase<JobFinalizer>
    {
        /// <summary>
        /// Message returned by ConfigureJob when StartAllAsyncItemsInJob fails; the postprocessor's
        /// own result is replaced by this fixed text, so its details are not passed on.
        /// </summary>
        private const string SCREENING_STARTED = "Internal Error: StartScreenSearchForAllOneBitImagesInAJob() can't be started";

        /// <summary>
        /// System services set by the constructor: databases, pools, workflows, nesting job pool
        /// and templates. Every step in this class reaches them through this field.
        /// </summary>
        private IJCSystem jcSystem = null;
        
        /// <summary>
        /// Built once from jcSystem and used only by CheckRemoteJob, which refreshes it before each
        /// remote-job decision.
        /// </summary>
        private ExportImportSystem exportImportSystem = null;

        /// <summary>
        /// Shared by every job this instance finalizes. ConfigureJob and FinalizeLargeImageJob call
        /// PrepareForProcess with the job ID before Process. Its completion event drives the last
        /// step for jobs that waited on async items.
        /// </summary>
        private CompletedJobPostprocessor completedJobPostprocessor = null;

        #region Contstructor(s)

        /// <summary>
        /// Constructor.
        /// </summary>
        public JobFinalizer(IJCSystem jcSystem)
        {
            this.jcSystem = jcSystem;
            this.exportImportSystem = new ExportImportSystem(jcSystem);
            this.completedJobPostprocessor = CompletedJobPostprocessor.Create(jcSystem);
            // The handler stays attached for the instance's lifetime. Jobs that ConfigureJob
            // leaves in WAITING_FOR_ASYNC_STEPS only get their final state when this event fires.
            this.completedJobPostprocessor.AsyncItemsCompletedSuccessfully += _completedJobPostprocessor_FinishedAsyncItemsOfJobSuccessfully;
        }
        #endregion

        #region The Work

        #region Main Processmethod for finalizing Jobs

        /// <summary>
        /// Load a job and make something with all frames that job has. If everything is done correctly then the
        /// finished stripe should be displayed in the screening tool.
        /// </summary>
        public IQuarorioResult FinalizeJobs(List<JobNestingInformation> jobInfos)
        {
            // Collects the errors of all jobs in NestedResults. The result itself starts as
            // success and is never replaced in this method.
            IQuarorioResult retResult = QuarorioResultFactory.GetSuccess();

            foreach (JobNestingInformation loopJobInfo in jobInfos)
            {
                // The status is read before frames are filled. It may be overridden below to
                // CUSTOM_JOB_WITH_MISSING_ASSIGNMENTS, and it then picks the switch branch.
                PrintStatus loopPrintStatus = loopJobInfo.GetJobState();

                IQuarorioResult result;

                // Fill the Job with frames if not bad.
                result = loopJobInfo.FillJobWithFrames();

                // A job whose frames can't be filled is recorded in the result and the protocol,
                // force-deleted from the database, and skipped. It does not reach
                // PrepareToRemoveJob.
                if (result.IsError)
                {
                    // Add to retResult
                    retResult.NestedResults.Add(result);
                    loopJobInfo.AddProtocolEntry(result);
                    // Delete this Job from database, set to error does not work (Gamut Job where Jpeg's are corrupt!)
                    try
                    {
                        if (loopJobInfo != null && loopJobInfo.Job != null)
                        { 
                            jcSystem.DbGUI.ForceDeleteJob(loopJobInfo.Job.ID);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing delete is only logged, so one bad job does not stop the rest
                        // of the batch.
                        Logging.LogException(ex);
                    }

                    // Start a new job when this one is finished.
                    continue; // Do not mess with the bad job
                }

                //Print state 19 with no images in job do not do any furter processing
                if (!JobUtil.ContainsImageFrameSubtree(loopJobInfo.Job))
                {
                    // This check comes before the ProcessingError check. A job with no image frame
                    // subtree is therefore deleted by the switch even when it also carries a
                    // processing error.
                    loopPrintStatus = PrintStatus.CUSTOM_JOB_WITH_MISSING_ASSIGNMENTS;
                }
                else if (loopJobInfo.ProcessingError.IsError)
                {
                    // FinalizeErrorJob saves the job and sets its error state. Both outcomes
                    // continue, so the job is not prepared for removal from the nesting pool in
                    // this pass. Only a failed finalization is added to the returned errors.
                    result = FinalizeErrorJob(loopJobInfo);

                    if (!result.IsError)
                    {
                        continue;
                    }

                    retResult.NestedResults.Add(result);
                    continue;
                }

                // Each branch that ends with break falls through to PrepareToRemoveJob below,
                // including the default branch for an unknown status. Branches that continue leave
                // the job in the pool.
                switch (loopPrintStatus)
                {
                    case PrintStatus.Nesting:
                        bool isComplete = false;

                        // The check reports through the out flag. An error from the check itself
                        // is recorded and the job is skipped, so it stays in the pool.
                        IQuarorioResult isCompleteResult = loopJobInfo.IsNestingComplete(out isComplete);

                        if (isCompleteResult.IsError)
                        {
                            retResult.NestedResults.Add(isCompleteResult);
                            loopJobInfo.AddProtocolEntry(isCompleteResult);
                            continue;
                        }

                        // An incomplete job is left untouched in the pool without a protocol
                        // entry.
                        if (!isComplete)
                        {
                            continue; // Not complete so doing nothing
                        }

                        // Able to build stripe, start postprocessing
                        loopJobInfo.AddProtocolEntry(QuarorioResultFactory.GetSuccess(JCLocalResources.WorkflowNestingStartPostprocessing));
                        // Nesting jobs honour the hold settings and target Preprocessing.
                        // DoPostprocessingAndWriteToDB then sets RENDERING_COMPLETE and queues
                        // printing unless the job is held or postprocessing changed the state.
                        DoPostprocessingAndWriteToDB(loopJobInfo, true, PrintStatus.Preprocessing);
                        break;

                    case PrintStatus.PRINT_STORE_TO_USER:
                        // Store-to-user jobs skip hold handling and target REQUIRE_PREVIEW.
                        // ConfigureJob then builds preview multicolor data instead of full
                        // multicolor info with async items.
                        DoPostprocessingAndWriteToDB(loopJobInfo, false, PrintStatus.REQUIRE_PREVIEW);
                        break;

                    case PrintStatus.RENDERING_COMPLETE:
                        // Already rendered jobs are postprocessed again, with hold handling off
                        // and Preprocessing as target.
                        DoPostprocessingAndWriteToDB(loopJobInfo, false, PrintStatus.Preprocessing);
                        break;

                    case PrintStatus.CUSTOM_JOB_WITH_MISSING_ASSIGNMENTS:
                        // To be deleted 
                        if (!jcSystem.DbGUI.ForceDeleteJob(loopJobInfo.Job.ID))
                        {
                            // A job that can't be deleted is reported and skipped with continue,
                            // so it stays in the nesting pool.
                            IQuarorioResult deleteResult = QuarorioResultFactory.GetCustomError(JCLocalResources.WorkflowNestingUnableToDeleteCustomJob);
                            
                            retResult.NestedResults.Add(deleteResult);
                            loopJobInfo.AddProtocolEntry(deleteResult);
                            continue;
                        } 
                        break;
                    default:
                        // An unexpected status is reported, yet the job still falls through to
                        // removal from the pool.
                        IQuarorioResult error = QuarorioResultFactory.GetCustomError("Unknown nesting PrintState!");
                        
                        retResult.NestedResults.Add(error);
                        loopJobInfo.AddProtocolEntry(error);
                        break;
                }

                // Post Processing is completed, remove the Job from the JobPool, JobInfo struct and DB.
                jcSystem.NestingJobPool.PrepareToRemoveJob(loopJobInfo);
            }

            // Post Processing is completed, remove the Job from the JobPool, JobInfo struct and DB.
            jcSystem.NestingJobPool.RemoveJobs();

            // Errors of the whole batch are traced and logged once, then cleared. The returned
            // result therefore carries an empty NestedResults list.
            if (retResult.NestedResults.Count > 0)
            {
                Trace(retResult);
                QuarorioResultLogging.Log(retResult, ColorProofProductThread.JobCreator);
                retResult.NestedResults.Clear();
            }

            return retResult;
        }

        /// <summary>
        /// Finalize large image which is in error.
        /// </summary>
        private IQuarorioResult FinalizeLargeImageJob(JobNestingInformation jobInfo, out string errormessage)
        {
            // The out message is fixed to the image-too-large text whatever the postprocessing
            // outcome. FinalizeErrorJob writes it to the job.
            errormessage = JCLocalResources.JobErrMsg_ImageTooLarge;
            
            // PrepareForProcess runs with the job ID before Process, in the same order that
            // ConfigureJob uses.
            completedJobPostprocessor.PrepareForProcess(jobInfo.Job.ID);
           
            IQuarorioResult result = completedJobPostprocessor.Process(jobInfo);
           
            // Once Process succeeds, RIP jobs go to ProcessPreRIP and all other jobs to
            // ProcessScreeningInfo. The call uses hold off and a local state that starts at
            // NESTING_ERROR.
            if (result.Succeeded)
            {
                if (JobUtil.IsRipJob(jobInfo.Job))
                {
                    result = completedJobPostprocessor.ProcessPreRIP(jobInfo);
                }
                else
                {
                    PrintStatus jobState = PrintStatus.NESTING_ERROR;
                    result = completedJobPostprocessor.ProcessScreeningInfo(jobInfo, false, ref jobState);
                }
            }

            return result;
        }

        /// <summary>
        /// Finalize the job in error.
        /// </summary>
        private IQuarorioResult FinalizeErrorJob(JobNestingInformation jobInfo)
        {
            // Starts from the processing error's user message. A frame layout error replaces it
            // with the image-too-large text through FinalizeLargeImageJob, whose own failure is
            // only added to the protocol.
            string errorMessage = jobInfo.ProcessingError.UserMessage;

            if (JCHelper.HasFrameLayoutError(jobInfo.ProcessingError))
            {
                IQuarorioResult largeResult = FinalizeLargeImageJob(jobInfo, out errorMessage);

                if (largeResult.IsError)
                {
                    jobInfo.AddProtocolEntry(largeResult);
                }
            }

            jobInfo.Job.Message = errorMessage;

            // Preview multicolor data is built even for an error job. If that fails, its message
            // becomes the text passed to SetJobError, while Job.Message keeps the earlier text.
            IQuarorioResult multicolorResult = completedJobPostprocessor.ProcessMulticolorInfoForPreview(jobInfo);

            if (multicolorResult.IsError)
            {
                errorMessage = multicolorResult.UserMessage;
            }

            // The variable is reused for the save result. A failed save returns before progress is
            // reset or the error state is set.
            multicolorResult = this.jcSystem.NestingJobPool.SaveBackToDB(jobInfo);

            if (multicolorResult.IsError)
            {
                return multicolorResult;
            }

            // Progress is reset only after a successful save. SetJobError then stores the message,
            // and a false return becomes a custom error.
            jobInfo.ResetJobProgress();

            if (!jobInfo.SetJobError(errorMessage))
            {
                return QuarorioResultFactory.GetCustomError("Unable to set job state");
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// if Epson Inline Measurement device is used, apply the SW-Filter to InternalStrips Root-Page
        /// </summary>
        public void UpdatePreferedSWFilter(JobNestingInformation jobInfo, IFrame frame, QUARORIO.Types.IWorkflow relatedWorkflow)
        {
            // Only jobs flagged with the internal measurement device and frames that contain
            // internal strips are touched. The visitor then walks the frame with the strip and
            // standard pools and the job's printer.
            if ((!jobInfo.HasEpsonInternalMeasurementDevice) || (!FrameInfo.FrameContainsInternalStrips(frame)))
            {
                return;
            }

            VisitorFactory.GetPreferedSoftwareFilterVisitor(this.jcSystem.Pools.StripPool, this.jcSystem.Pools.StdPool, jobInfo.Printer).Start(frame);
        }

        public IQuarorioResult UpdateColorManagementForSelectedPrinter(
            JobNestingInformation jobInfo, 
            IFrame frame, 
            QUARORIO.Types.IWorkflow relatedWorkflow)
        {
            // First maps the standard API data onto the frame. If that mapping fails, its result
            // is returned and no color process is set on the image.
            IQuarorioResult result = VisitorFactory.GetStandardAPIToFrameMappingVisitor(jobInfo.Job, relatedWorkflow, jcSystem, jcSystem.Interop).Start(frame);

            if (!result.Succeeded)
            {
                return result;
            }
            
            IImage image = FrameUtil.GetImageFromFrame(frame);

            // When the source image has no process definition or no color management, the image
            // gets a new color process. It is built from the workflow's settings for the job's
            // printer, and MapColorProcess then adjusts its ICC profile. Otherwise the image keeps
            // what the mapping visitor set.
            if (image.SourceImageDescription.ProcessDefinition == null || 
                image.SourceImageDescription.ProcessDefinition.ColorManagement == null)
            {
                image.ColorProcess = new ColorProcessStandard(relatedWorkflow.WFPrinterSettings[jobInfo.Job.Printer].RelatedColorProcess);
                
                MapColorProcess(image, relatedWorkflow);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public void UpdateJobProofStripColorManagementForSelectedPrinter(
            JobNestingInformation info, 
            IFrame frame, 
            QUARORIO.Types.IWorkflow relatedWorkflow)
        {
            IJob job = info.Job;

            // Get job proof strip
            IImage frameImage = FrameUtil.GetImageFromFrame(frame);

            // Scans the direct children of each top-level frame for a JobTicket strip. A second
            // match in the same frame clears the found strip and ends that frame's scan. Later
            // frames are still scanned and may set a strip again.
            IJobStrip jobProoftrip = null;

            foreach (IJobElement jobElement in job.ReadOnlyChildsList)
            {
                if (jobElement is IFrame)
                {
                    foreach (IJobElement frameElement in (jobElement as IFrame).ReadOnlyChildsList)
                    {
                        if (frameElement is IJobStrip)
                        { 
                            if ((frameElement as IJobStrip).TypeOfStrip == StripType.JobTicket)
                            { 
                                if (jobProoftrip != null)
                                {
                                    Trace(TraceLevels.Error, "more then one job proof strip");
                                    jobProoftrip = null;
                                    break;
                                }
                                jobProoftrip = frameElement as IJobStrip;
                            }
                        }
                    }
                }
            }

            // Without a proof strip, neither the strip nor the image is changed.
            if (jobProoftrip == null)
            {
                // no job proof strip defined
                return;
            }
            
            // If the image brings its own color management, the strip gets a color process built
            // from the image's and the job add-ons are refreshed from the printer. An error there
            // is stored on info.ProcessingError rather than returned.
            if (frameImage.SourceImageDescription.ProcessDefinition != null && 
                frameImage.SourceImageDescription.ProcessDefinition.ColorManagement != null)
            {
                jobProoftrip.ColorProcess = new ColorProcessStandard(frameImage.ColorProcess);

                IQuarorioResult jobStripResult = NestingFrameTiler.UpdateJobAddonsFromPrinter(jcSystem, ref info);
                if (jobStripResult.IsError)
                {
                    info.ProcessingError = jobStripResult;
                    return;
                }
            }
            else
            {
                // Otherwise the strip takes the workflow's color process for the job's printer.
                // MapColorProcess aligns the frame image's ICC profile, and the image's own color
                // process object is kept.
                jobProoftrip.ColorProcess = new ColorProcessStandard(relatedWorkflow.WFPrinterSettings[job.Printer].RelatedColorProcess);
                MapColorProcess(frameImage, relatedWorkflow);
            }
        }

        /// <summary>
        /// Builds a calibration-set binding from the printer's type. It loads the calibration's
        /// paper type, hardware and settings XML, assigns the paper size, and reads whether the
        /// resulting print mode mirrors horizontally. Any exception is logged and counts as not
        /// mirrored.
        /// </summary>
        private bool IsReversePrintMode(Guid printerID, IColorProcessCalibration cali, Guid paperSizeID)
        {
            try
            { 
                Guid printerTypeID = jcSystem.Pools.PrinterPool.GetPrinterTypeID(printerID);
            
                PrinterCalisetBinding calBinding = jcSystem.Pools.PrinterTypePool.CreatePrinterCalisetBindingFromType(printerTypeID);
                
                calBinding.SetXml(cali.PaperTypeID, cali.Hardware, cali.Settings);
                
                calBinding.Media.PaperSize = paperSizeID;
                
                return calBinding.CurrentPrintmodeConfigurationForCaliset.HorizontalMirror;
           }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                return false;
            }
        }

        public static void DebugChannelList(string name4Print, IJob job)
        {
        }

        /// <summary>
        /// Finish post processing of a job including error state. The job will be stored to DB.
        /// </summary>
        private IQuarorioResult ConfigureJob(
            JobNestingInformation jobInfo,
            bool handlePutOnHold,
            out bool putOnHold,
            ref PrintStatus jobState)
        {
            DebugChannelList("JF In1 Channel", jobInfo.Job);
            // Progress is reset first, even when the method returns an error right after.
            jobInfo.ResetJobProgress();

            // The out parameter needs a value on every path. It stays false unless handlePutOnHold
            // is set.
            putOnHold = false;

            if (jobState == PrintStatus.NESTING_ERROR)
            {
                return QuarorioResultFactory.GetCustomError("Job in error state.");
            }

            if (this.completedJobPostprocessor == null)
            {
                return QuarorioResultFactory.GetCustomError("Completed Job Post Processor not found.");
            }

            if (handlePutOnHold)
            {
                // The job is held if its info asks to hold finished jobs, or if the first image's
                // job ticket sets held before print.
                putOnHold = jobInfo.HoldFinishedJob 
                            || IsHeldBeforePrintSetWithProofJobTicket(jobInfo.Job);
            }

            // Each of the steps that follow returns at the first failure, so later steps run only
            // on a job that passed all earlier ones.
            completedJobPostprocessor.PrepareForProcess(jobInfo.Job.ID);

            IQuarorioResult result = completedJobPostprocessor.Process(jobInfo);

            if (!result.Succeeded)
            {
                return result;
            }

            result = ValidateProofJobticketSettings(jobInfo);

            if (!result.Succeeded)
            {
                return result;
            }

            DebugChannelList("JF In2 Channel", jobInfo.Job);

            if (JobUtil.IsRipJob(jobInfo.Job))
            {
                result = completedJobPostprocessor.ProcessPreRIP(jobInfo);
            }
            else
            {                
                // ProcessScreeningInfo may change jobState through the ref parameter, and the
                // preview check below reads the changed value.
                result = completedJobPostprocessor.ProcessScreeningInfo(jobInfo, putOnHold, ref jobState);
            }

            if (!result.Succeeded)
            {
                return result;
            }

            // Preview jobs only get preview multicolor data. Other jobs get full multicolor info,
            // and if that queued any async item the state becomes WAITING_FOR_ASYNC_STEPS.
            if (jobState == PrintStatus.REQUIRE_PREVIEW)
            {
                result = completedJobPostprocessor.ProcessMulticolorInfoForPreview(jobInfo);

                if (!result.Succeeded)
                {
                    return result;
                }
            }
            else
            { 
                bool anyAsyncItemStarted = false;
                result = completedJobPostprocessor.ProcessMulticolorInfo(jobInfo, putOnHold, ref anyAsyncItemStarted);
    
                if (!result.Succeeded)
                {
                    return result;
                }

                if (anyAsyncItemStarted)
                {
                    jobState = PrintStatus.WAITING_FOR_ASYNC_STEPS;
                }
            }

            // Margins are adjusted before the optional right alignment and before the save below.
            UpdateMargins(jobInfo.Job, jobInfo.PaperSize);

            // Applies to one-image-per-job templates on a mirroring print mode, with no job label
            // and no job strip. Each top-level frame with a direct image child is added once and
            // moved right. Example: of two frames, only the one holding an image moves.
            if (NestingTemplate.IsOneImagePerJob(jcSystem.NestingTemplates.Get(jobInfo.NestingTemplateID)) && 
                this.IsReversePrintMode(jobInfo.PrinterID, jobInfo.Job.ColorProcess, jobInfo.Job.PaperSizeID) &&
                !jobInfo.Job.HasJobLabel() &&
                !jobInfo.Job.HasJobStrip())
            {
                List<IJobElement> frames = new List<IJobElement>();

                foreach (IJobElement je in jobInfo.Job.ReadOnlyChildsList)
                {
                    if (je is IFrame)
                    {
                        foreach (IJobElement fje in (je as IFrame).ReadOnlyChildsList)
                        {
                            if (fje is IImage)
                            {
                                frames.Add(je);
                                break;
                            }
                        }
                    }
                }

                QUARORIO.Caching.Interfaces.IVisitor jav = VisitorFactory.GetMoveLeftRightVisitor(jobInfo.Job, AlignmentMode.Right, frames);
                jav.VisitJob(jobInfo.Job as QUARORIO.Caching.JobElements.Job);
            }

            // The job is saved before async items start or the remote check runs. A failed save
            // returns its result.
            result = jcSystem.NestingJobPool.SaveBackToDB(jobInfo);

            if (!result.Succeeded)
            {
                return result;
            }
            else if (jobState == PrintStatus.WAITING_FOR_ASYNC_STEPS)
            {
                // Start queued jobs

                // all must be accomplished successfully to continue and start screen, and then wait for its results                
                result = this.completedJobPostprocessor.StartAllAsyncItemsInJob(jobInfo.Job.ID);

                // report possible errors
                if (!result.Succeeded)
                {
                    // Any failure to start async items is reported with the fixed
                    // SCREENING_STARTED text.
                    return QuarorioResultFactory.GetCustomError(SCREENING_STARTED);
                }
            }
            else
            {
                // Jobs not waiting on async items go through the remote proofing check, which may
                // change jobState.
                result = CheckRemoteJob(jobInfo.Job, ref jobState);
                return result;
            }

            return result;
        }

        /// <summary>
        /// Finish post processing of a job including error state. The job will be stored to DB.
        /// </summary>
        private void DoPostprocessingAndWriteToDB(JobNestingInformation jobInfo, bool handlePutOnHold, PrintStatus jobState)
        {
            // An exception from ConfigureJob is logged and turned into an error result. Each
            // branch below then ends by setting a job state.
            IQuarorioResult result = null;
            bool putOnHold = false;
            
            try
            {
                result = ConfigureJob(jobInfo, handlePutOnHold, out putOnHold, ref jobState);
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
                result = QuarorioResultFactory.GetErrorFromException(ex);
            }

            string jobErrorMessage = string.Empty;
            
            // On failure the job is still saved and the state is forced to NESTING_ERROR, with a
            // message built from the result. The result is then traced and added to the protocol.
            if (!result.Succeeded)
            {
                // Store job to database if nesting fails
                jcSystem.NestingJobPool.SaveBackToDB(jobInfo);
    
                jobState = PrintStatus.NESTING_ERROR;
                jobErrorMessage = string.Format(JCLocalResources.JobErrMsg_NestingError, result.UserMessage);
                Trace(result);
                jobInfo.AddProtocolEntry(result);
            }

            // REQUIRE_PREVIEW gets the canceled-nesting message. Preprocessing without hold
            // becomes RENDERING_COMPLETE and the print is queued. Any other state is written with
            // the hold flag and error text: held Preprocessing, WAITING_FOR_ASYNC_STEPS,
            // NESTING_ERROR, or a state set by the remote check.
            if (jobState == PrintStatus.REQUIRE_PREVIEW)
            { 
                jobInfo.SetJobState(jobState, JCLocalResources.JobMsg_NestingJobCanceled);
            }
            else if (jobState == PrintStatus.Preprocessing && !putOnHold)
            {
                jobInfo.SetJobState(PrintStatus.RENDERING_COMPLETE, String.Empty);

                // Start queued nesting print job
                jcSystem.DbGUI.PrintNestingJob(jobInfo.Job.ID);
            }
            else
            {
                // Finally just set the job state as the last step
                if (jobState == PrintStatus.NESTING_ERROR && String.IsNullOrWhiteSpace(jobErrorMessage))
                {
                    // A NESTING_ERROR set through the ref state by an otherwise successful
                    // ConfigureJob has no message yet, so a generic nesting error text with "." is
                    // used.
                    jobErrorMessage = String.Format(JCLocalResources.JobErrMsg_NestingError, ".");
                }

                jcSystem.DbCommon.SetJobStateWithPutOnHold(
                    jobInfo.Job.ID, 
                    (int)jobState, 
                    putOnHold,
                    jobErrorMessage);
            }
        }
        /// <summary>
        /// Update the left margin for the job according to its printer and paper size. Only relevant for Epson Aculaser.
        /// </summary>
        private void UpdateMargins (IJob jobRoot, Guid paperSize)
        {
            // The job changes only if the printer connects by network IP and the database holds a
            // positive calculated medium width. Every other early return logs its reason, except
            // the non-network case.
            try
            { 
                if (jobRoot == null || paperSize == Guid.Empty)
                {
                    Logging.LogMessage("Update margins in WF: Invalid function arguments");
                    return;
                }
                
                PrinterBase printer = jcSystem.Pools.PrinterPool.GetPrinter(jobRoot.Printer);

                if (printer == null)
                {
                    Logging.LogMessage("Update margins in WF: No printer found to.");
                    return;
                }

                if (printer.CurrentConnection.ConnectType != ConnectionType.NetworkPrinterWithIp)
                {
                    return;
                }
        
                string printerMediumWidth;
                // The width is stored as text under the key CalculatedPrinterMediumWidth, with the
                // printer ID as the second key.
                if (!jcSystem.DbCommon.ReadDbInfo("CalculatedPrinterMediumWidth", printer.PrinterID.ToString(), out printerMediumWidth))
                {
                    Logging.LogMessage("Update margins in WF: No entry in db.");
                    return;
                }

                if (String.IsNullOrWhiteSpace(printerMediumWidth))
                {
                    Logging.LogMessage("Update margins in WF: No valid entry in db.");
                    return;
                }

                double mediumWidth = -1.0;
                try { mediumWidth = Convert.ToDouble(printerMediumWidth); } catch (Exception ex) { Logging.LogException(ex); }
            
                // Range check the width
                if (mediumWidth <= 0.0)
                {
                    Logging.LogMessage("Update margins in WF: Entry is not in the expected range.");
                    return;
                }

                PaperSizeSettings paperSizeSettings = jcSystem.Pools.PaperPool.GetPaperSizeSettings(paperSize);
                 
                if (paperSizeSettings == null)
                {
                    Logging.LogMessage("Update margins in WF: PaperSize not found.");
                    return;
                }

                // The right margin is taken from the roll or sheet margins by paper type. Medium
                // width and margin are in the printer type's unit and are converted to the job
                // layout unit.
                double right = paperSizeSettings.Roll ? printer.PrinterTypeSettings.RollMargins.RollMarginRight : printer.PrinterTypeSettings.SheetMargins.SheetMarginRight;
                LengthUnit destLength = jobRoot.Layout.GetLayoutUnit(jcSystem.Pools.Units.GetPoolDic());
                LengthUnit currentPrinterUnit = CPTypesStaticFct.UnitConverter.GetUnitFromID(printer.PrinterTypeSettings.Unit, jcSystem.Pools.Units.GetPoolDic());
                mediumWidth = CPTypesStaticFct.UnitConverter.Convert(mediumWidth, currentPrinterUnit, destLength);
                right = CPTypesStaticFct.UnitConverter.Convert(right, currentPrinterUnit, destLength);

                // Update the origin, layout and margins
                double paperwidth = paperSizeSettings.Width;
                LengthUnit currentPaperUnit = CPTypesStaticFct.UnitConverter.GetUnitFromID(paperSizeSettings.Unit, jcSystem.Pools.Units.GetPoolDic());
                paperwidth = CPTypesStaticFct.UnitConverter.Convert(paperwidth, currentPaperUnit, destLength);

                // Paper wider than the medium adds the surplus to the right margin. Example: paper
                // 330, medium 320 and margin 5 give a right margin of 15.
                if (paperwidth > mediumWidth)
                { 
                    right += (paperwidth - mediumWidth);
                }

                ((jobRoot.Layout as ILayoutAdmin).OrgWidth) = mediumWidth;
                // The layout width becomes the medium width. The right margin can only grow: an
                // existing 20 against a computed 15 stays 20.
                jobRoot.PaperSettings.RightMargin = Math.Max(jobRoot.PaperSettings.RightMargin, right);
                
                // After changing the pointer to the original page origin, we have to reposition all addons
                IVisitorLauncher<IJob> jalpv = VisitorFactory.GetJobAddOnLayoutPositionVisitor(this.jcSystem.WorkflowPools, jcSystem.SystemDefaults);
                jalpv.Start(jobRoot);
             }
            catch (Exception ex)
            {
				// Any failure is logged, and changes made before the failing step remain.
				Logging.LogException(ex);
			}
        }

        /// <summary>
        /// Validates job ticket settings with job settings after RIP
        /// 
        /// If a mandatory setting of the job ticket is missing or eValue differs from given data a problem message is generated
        /// </summary>
        private IQuarorioResult ValidateProofJobticketSettings(
            JobNestingInformation jobInfo)
        {
            //SS3-100175 Unable to save job ticket settings  
            IValidator<IJobElement> proofJobstipcettingsValidator = JobValidatorFactory.GetJobProofJobticketValuesValidator(
                this.jcSystem.Workflows,
                this.jcSystem.Pools.PrinterPool, 
                this.jcSystem.Pools.StdPool, this.jcSystem.Pools.SpotColorPool, 
                    this.jcSystem.Pools.RemoteSitePool, 
                    this.jcSystem.DbCommon,
                    this.jcSystem.ProductInfo,
                    this.jcSystem.SystemDB.Entities);

            // For the ticket check, only the first validator result's first error is used.
            IList<IValidatorResult<IJobElement>> validatorResults = new List<IValidatorResult<IJobElement>>();

            IQuarorioResult validationResult = proofJobstipcettingsValidator.Validate(jobInfo.Job, ref validatorResults);

            // A validation that succeeds but reports errors becomes a custom error carrying the
            // first description.
            if (validationResult.Succeeded && validatorResults.Count > 0 && validatorResults[0].errors.Count > 0)
            {
                validationResult = QuarorioResultFactory.GetCustomError(validatorResults[0].errors[0].Description);
            }

            // Layout validation runs only when the ticket check passed. The first layout result
            // that lists an error supplies the message.
            if (validationResult.Succeeded)
            {
                // available to used by SS3-62535
                IValidator<IJobElement> layoutValidator = JobValidatorFactory.GetLayoutValidator(
                                              jobInfo.Job, this.jcSystem.Pools.Units, this.jcSystem.Pools.PrinterPool, this.jcSystem.SystemDefaults.MaxImagesInJob);

                IList<IValidatorResult<IJobElement>> layoutValidatorResults = new List<IValidatorResult<IJobElement>>();
                IQuarorioResult layoutValidationResult = layoutValidator.Validate(jobInfo.Job, ref layoutValidatorResults);

                foreach (IValidatorResult<IJobElement> separation in layoutValidatorResults)
                {
                    if (separation.errors.Count > 0)
                    {
                        validationResult = QuarorioResultFactory.GetCustomError(separation.errors[0].Description);
                        break;
                    }
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Validates open color filter values of open color proof jobs
        /// 
        /// If a setting do not have value -1 for open color proof jobs an error message is generated
        /// </summary>
        private IQuarorioResult ValidateOpenColorFilter(IJobElement job)
        {
            // Follows the same rule as the ticket check: a successful validation with errors in
            // its first result becomes an error with the first description. It is called from
            // ConfigurePreprocessedJob, after the async items finished.
            IValidator<IJobElement> openColorFilterValidator = JobValidatorFactory.GetOpenColorFilterValidatorValidator(job);

            IList<IValidatorResult<IJobElement>> validatorResults = new List<IValidatorResult<IJobElement>>();

            IQuarorioResult validationResult = openColorFilterValidator.Validate(job, ref validatorResults);

            if (validationResult.Succeeded && validatorResults.Count > 0 && validatorResults[0].errors.Count > 0)
            {
                validationResult = QuarorioResultFactory.GetCustomError(validatorResults[0].errors[0].Description);
            }

            return validationResult;
        }

        private IQuarorioResult CheckRemoteJob(IJob job, ref PrintStatus jobState)
        {
            // Refreshes the export/import system, then decides from the first image frame's image
            // and workflow. The job needs at least one image frame, because the first entry is
            // read directly.
            exportImportSystem.Refresh();
            List<IJobElement> images = FrameUtil.GetImageFrames(job);
            IImage image = FrameUtil.GetImageFromFrame(images[0]);
            QUARORIO.Types.IWorkflow workflow = jcSystem.Workflows.Get(((IFrame)images[0]).WorkflowID);
            if (!exportImportSystem.RemoteService.IsRemoteJob(job, image, workflow))
            {
                return QuarorioResultFactory.GetSuccess();
            }

            INestingTemplate nestingTemplate = null;

            // The nesting template is looked up only when the workflow names one; otherwise null
            // is passed on.
            if (workflow.NestingTemplate != Guid.Empty)
            {
                nestingTemplate = jcSystem.NestingTemplates.Get(workflow.NestingTemplate);
            }

            // CheckRemoteProofing may change jobState through the ref parameter.
            return exportImportSystem.RemoteService.CheckRemoteProofing(job, image, workflow, nestingTemplate, ref jobState);
        }


        /// <summary>
        /// Runs when the postprocessor reports that all async items of a job are done. It validates
        /// and remote-checks the job, then writes Preprocessing, or NESTING_ERROR with a message,
        /// together with the hold flag.
        /// </summary>
        private void _completedJobPostprocessor_FinishedAsyncItemsOfJobSuccessfully(object sender, IJob job, bool putOnHold)
        {
            PrintStatus jobState = PrintStatus.Preprocessing;
            
            string jobErrorMessage = string.Empty;

            IQuarorioResult result = ConfigurePreprocessedJob(job);

            if (!result.Succeeded)
            {
                jobState = PrintStatus.NESTING_ERROR;
                jobErrorMessage = string.Format(JCLocalResources.JobErrMsg_NestingError, result.UserMessage);
                Trace(result);
            }

            PrintStatus currentState = PrintStatus.NotSet;
            string currentMessage = null;

            // The state is written only if the database still shows WAITING_FOR_ASYNC_STEPS. A job
            // whose state changed in the meantime is left alone.
            jcSystem.Db.DBCommon.GetJobState(job.ID, ref currentState, ref currentMessage);
            if (currentState != PrintStatus.WAITING_FOR_ASYNC_STEPS)
            { 
                return;
            }

            jcSystem.Db.DBCommon.SetJobStateWithPutOnHold(job.ID, (int)jobState, putOnHold, jobErrorMessage);
        }

        /// <summary>
        /// Finish post processing of a job including error state. The job will be stored to DB.
        /// </summary>
        private IQuarorioResult ConfigurePreprocessedJob(IJob job)
        {
            // Open-color filter validation runs first. The remote check runs only if it passes,
            // with a local Preprocessing state.
            IQuarorioResult result = ValidateOpenColorFilter(job);
            if (!result.Succeeded)
            {
                return result;
            }

            PrintStatus jobState = PrintStatus.Preprocessing;
            result = CheckRemoteJob(job, ref jobState);

            return result;
        }

        /// <summary>
        /// Returns true if the jobticket has for Print "Held Before Print".
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        bool IsHeldBeforePrintSetWithProofJobTicket(IJob job)
        {
            bool heldBeforePrint = false;

            // Only the first image in the job tree decides. A job without images, or whose first
            // image has no process definition or printing function, counts as not held.
            IList<IImage> images = JobTreeFilter<IImage>.FilterJobTree(job);

            if (images.Count > 0)
            {
                if (images[0].SourceImageDescription.ProcessDefinition != null &&
                    images[0].SourceImageDescription.ProcessDefinition.PrintingFunction != null &&
                    images[0].SourceImageDescription.ProcessDefinition.PrintingFunction.HeldBeforePrint)
                {
                    heldBeforePrint = true;
                }
            }

            return heldBeforePrint;
        }

        private void MapColorProcess(IImage image, Types.IWorkflow relatedWorkflow)
        {
            // First throws InvalidOperationException when a color process has no ICC profile
            // entry. The as casts give null for an entry that is not an IICC.
            IICC imgIcc = image.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;
            IICC wfIcc = relatedWorkflow.ColorManagementSettings.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;

            // Only images without a standard detail and with an ICC profile in use are adjusted.
            // The rendering intent follows the workflow. With the embedded-profile setting, the
            // source's embedded profile name is used if present; otherwise the setting is switched
            // off and the workflow's input profile is used.
            if (image.ColorProcess.StandardDetailID == Guid.Empty && imgIcc.InUse)
            {
                imgIcc.RenderingIntent = wfIcc.RenderingIntent;
                if (imgIcc.UseEmbeddedICC)
                {
                    if (String.IsNullOrEmpty(image.SourceImageDescription.EmbeddedProfileName))
                    {
                        imgIcc.UseEmbeddedICC = false;
                        imgIcc.InputProfile = wfIcc.InputProfile;
                    }
                    else
                    {
                        imgIcc.InputProfile = image.SourceImageDescription.EmbeddedProfileName;
                    }
                }
            }
        }
        #endregion // Main Processmethod for finalizing Jobs
        #endregion // The Work
    }
}
