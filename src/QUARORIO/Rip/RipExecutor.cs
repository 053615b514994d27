/*
 * Runs one ripping pass over the frames waiting for analysis. For jobs whose images use a standard
 * with MXN properties but lack a usable profile, it queues multicolour profile creators; frames of
 * every other job move to a waiting state. _jobsForOpenColor persists across passes and holds a
 * job's frames back while its key is present. A non-null value means creators still have to be
 * built, and null means they were queued and the job is waiting for mcpCreator_ProcessingFinished.
 * The async host is cleared at the start of a pass, filled per job, then run and cleared again at
 * the end.
 */
using System;
using System.Collections.Generic;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Interfaces.QuarorioResult;
using IQuarorioResult = QUARORIO.CPTypes.QuarorioResult.IQuarorioResult;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.Asynchronous;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Nesting;
using QUARORIO.CPTypes;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.JobCreator;
using QUARORIO.Types;

namespace QUARORIO.Rip
{
    class RipExecutor: IRipExecutor
    {
        private IJCSystem _jcSystem;

        /// <summary>
        /// Collects the profile creators for the current pass, grouped per job.
        /// </summary>
        private JobPostprocessorAsyncItemHost _requiredAsyncItemsPerJob;

        /// <summary>
        /// Keyed by owning job id. A present key holds that job's frames back, and a null value
        /// marks creators already queued.
        /// </summary>
        private IDictionary<Guid, IJob> _jobsForOpenColor = new Dictionary<Guid, IJob>();

        public RipExecutor(IJCSystem jcSystem)
        {
            _jcSystem = jcSystem;
            // Every host dependency is read from jcSystem here, so a null system throws in the
            // constructor.
            _requiredAsyncItemsPerJob = new JobPostprocessorAsyncItemHost(jcSystem.JobTreeAccessor, jcSystem.SystemDefaults, jcSystem.Interop, jcSystem.DbGUI, jcSystem.DbCommon, jcSystem.WorkflowPools);
        }
        public IQuarorioResult ExecuteRipping()
        {
            if (_jcSystem == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }
            if (_jcSystem.DbGUI == null || _jcSystem.DbCommon == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
            }
            // Drops items left over from an earlier pass before new creators are added.
            _requiredAsyncItemsPerJob.Clear();
            
            List<IFrame> frames = new List<IFrame>();
            List<Guid> OwnerJobs = new List<Guid>();

            // The two lists are parallel: OwnerJobs[i] is the owning job of frames[i].
            var getFramesResult = _jcSystem.DbGUI.GetFramesForAnalysis(out frames, out OwnerJobs);
            if (getFramesResult.IsError)
            {
                return getFramesResult;
            }
            
            for (int i = 0; i < frames.Count; i++)
            {
                IJob job;
                // Jobs already tracked are skipped, including those waiting for creators. When
                // several frames share a job, only the first qualifying frame causes the full job
                // read.
                if (_jobsForOpenColor.ContainsKey(OwnerJobs[i]) == false && IsOpenColorProcessingCandidate(frames[i], OwnerJobs[i], out job))
                {
                    _jobsForOpenColor[OwnerJobs[i]] = job;
                }
            }

            // Iterates over a copy because the loop body sets values and
            // BuildRequiredMcpProfileCreatorsForImagesInJob removes keys, and changing a
            // Dictionary while enumerating it throws.
            foreach (IJob job in (new List<IJob>(_jobsForOpenColor.Values)))
            {
                // A null value means creators were already queued for this job in an earlier pass.
                if (job != null)
                {
                    var operationResult = BuildRequiredMcpProfileCreatorsForImagesInJob(job);
                    if (operationResult.Succeeded == false)
                    {
                        if (string.IsNullOrEmpty(operationResult.UserMessage))
                        {
                            operationResult = QuarorioResultFactory.GetError(QuarorioResultType.Failure);
                        }
                        // On failure the job keeps its non-null entry, so its frames stay held
                        // back and the next pass tries to build the creators again.
                        _jcSystem.DbCommon.SetJobState(job.ID, 4, operationResult.UserMessage);
                    }
                    else
                    {
                        // If creators were queued, the value is set to null but the key is kept. This
                        // holds the frames back and stops the job from being queued again until the
                        // callback removes the key.
                        if (_jobsForOpenColor.ContainsKey(job.ID))
                        {
                            _jobsForOpenColor[job.ID] = null;
                        }
                    }
                }
            }

            for (int i = 0; i < frames.Count; i++)
            {
                // Includes jobs whose key was removed earlier in this pass because no creator was
                // needed, so their frames proceed right away.
                if (_jobsForOpenColor.ContainsKey(OwnerJobs[i]) == false)
                {
                    if (FrameUtil.IsRipFrame(frames[i]))
                    {
                        _jcSystem.DbCommon.SetFrameState(frames[i].ID, 5, Resources.FrmMsg_RipWaiting);
                    }
                    else
                    {
                        _jcSystem.DbCommon.SetFrameState(frames[i].ID, 7, Resources.FrmMsg_PrintWaiting);
                    }
                }
            }

            // Runs every queued creator, then clears the host so the next pass starts empty.
            _requiredAsyncItemsPerJob.Run();
            _requiredAsyncItemsPerJob.Clear();
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Returns true, with the complete job loaded, when the frame's standard detail has MXN
        /// properties and at least one direct image child has no usable profile. The job is read
        /// from the database only in that case.
        /// </summary>
        private bool IsOpenColorProcessingCandidate(IFrame frame, Guid jobId, out IJob job)
        {
            job = null;
            IColorProcessStandard process = frame.TryToGetColorProcessStandard();
            if (process == null)
            {
                return false;
            }
            if (GetStandardMxnProperties(process.StandardDetailID) == null)
            {
                return false;
            }

            foreach (IJobElement jobElement in frame.ReadOnlyChildsList)
            {
                IImage image = jobElement as IImage;
                bool hasChannelMapping = false;
                // Channel mapping does not matter here; only the missing profile selects the job.
                if (image != null && HasProfile(image, out hasChannelMapping) == false)
                {
                    var result = QUARORIO.CacheStructure.Utilities.JobUtil.ReadCompleteJob(jobId, _jcSystem.SystemDB , _jcSystem.JobTreeAccessor, out job);
                     if (result.Succeeded == false || job == null)
                    {
                        return false;
                    }

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An empty job counts as success. A missing output gamut file fails the whole job. Each
        /// frame's state is set before its images are checked, so an early error return can leave
        /// earlier frames in that state.
        /// </summary>
        private IQuarorioResult BuildRequiredMcpProfileCreatorsForImagesInJob(IJob job)
        {
            if (job == null || job.ReadOnlyChildsList == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }
            string filePath = QUARORIO.Caching.Managers.JobOpenColorManager.GetOutputGamutFile(job, _jcSystem.Pools.CaliContainers);
            if (string.IsNullOrEmpty(filePath))
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.JobMCProfileNotCalculated);
            }
            MulticolorProfileCreator.ImageMcpProfileTaskList previewTasks = new MulticolorProfileCreator.ImageMcpProfileTaskList(job, false);
            MulticolorProfileCreator.ImageMcpProfileTaskList selectedProofTypeTasks = new MulticolorProfileCreator.ImageMcpProfileTaskList(job, false);

            foreach (var jobElement in job.ReadOnlyChildsList)
            {
                IFrame frame = jobElement as IFrame;
                if (frame != null)
                {
                    _jcSystem.DbCommon.SetFrameState(frame.ID, 10, string.Empty);

                    foreach (var jobFrameElement in frame.ReadOnlyChildsList)
                    {
                        IImage image = jobFrameElement as IImage;
                        if (image != null)
                        {
                            MxnStandardProperties stdProperties = GetStandardMxnProperties(image.ColorProcess.StandardDetailID);

                            if (stdProperties != null)
                            {
                                bool hasChannelMapping = false;
                                if (HasProfile(image, out hasChannelMapping) == false)
                                {
                                    string userMessage;
                                    // A connection is opened for each image that needs a profile,
                                    // and a non-empty user message is taken as a failed
                                    // connection.
                                    IOpenColorConnection connection = _jcSystem.OpenColorService.Connect(stdProperties.DatabaseConnection, out userMessage);

                                    //check if connection has been established
                                    if (!string.IsNullOrEmpty(userMessage))
                                    {
                                        return QuarorioResultFactory.GetCustomError(userMessage);
                                    }

                                    var partialPreviewTask = connection.Tasks.CreatePreviewTask(image, stdProperties.OpenColorProjectId, 
                                        job.ColorProcess.PrinterICC, job.PaperTintSimulation, hasChannelMapping, out userMessage);
                                    
                                    if (!string.IsNullOrEmpty(userMessage))
                                    {
                                        return QuarorioResultFactory.GetCustomError(userMessage);
                                    }
                                    
                                    // The non-preview task is derived from the preview task and
                                    // targets the output gamut file. Both go into parallel lists
                                    // with the same image and frame.
                                    var partialNonPreviewTask = partialPreviewTask.CreateNonPreviewTask(filePath, stdProperties.UseNextGenProfiles);

                                    selectedProofTypeTasks.AddTask((global::QUARORIO.McpProxy.McpProfileTask)partialNonPreviewTask, image, frame, hasChannelMapping,_jcSystem.SystemDefaults.OpenColorProfilesReservedFolderPath);
                                    previewTasks.AddTask((global::QUARORIO.McpProxy.McpProfileTask)partialPreviewTask, image, frame, hasChannelMapping, _jcSystem.SystemDefaults.OpenColorProfilesReservedFolderPath);
                                }
                            }
                        }
                    }
                }
            }

            // Only the selected-proof-type list carries the completion callback, so that list's
            // finish is what releases the job.
            if (selectedProofTypeTasks.Count > 0)
            {
                _requiredAsyncItemsPerJob.Clear(job.ID);
                _requiredAsyncItemsPerJob.AddMulticolorProfileCreator(previewTasks);
                _requiredAsyncItemsPerJob.AddMulticolorProfileCreator(selectedProofTypeTasks, mcpCreator_ProcessingFinished);
            }
            else
            {
                // No creator was queued, so no callback will release the job.
                _jobsForOpenColor.Remove(job.ID);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Removing the key lets a later pass stop holding this job's frames back.
        /// </summary>
        void mcpCreator_ProcessingFinished(object sender, MulticolorProfileCreator.ImageMcpProfileTaskList tasks)
        {
            _jobsForOpenColor.Remove(tasks.JobID);
        }

        /// <summary>
        /// Resolves a detail id to its standard id through the normal lookup, then the context
        /// lookup. It fetches the standard the same way, then the detail. It returns MXNProperties
        /// only when the detail's MXN string is non-empty, and null when any step finds nothing.
        /// </summary>
        private MxnStandardProperties GetStandardMxnProperties(Guid standardDetailId)
        {
            if (_jcSystem == null)  { return null; }
            if (_jcSystem.Pools == null) { return null; }
            if (_jcSystem.Pools.StdPool == null) { return null; }
            if (standardDetailId == Guid.Empty) { return null; }
   
            Guid standardId;
            if (_jcSystem.Pools.StdPool.GetStandardIDForStdDetail(standardDetailId, out standardId).Succeeded == false
                 && _jcSystem.Pools.StdPool.GetContextStandardIDForStdDetail(standardDetailId, out standardId).Succeeded == false)
            {
                standardId = Guid.Empty;
            }

            if (standardId == Guid.Empty)
            {
                return null;
            }

            Standard standard = _jcSystem.Pools.StdPool.GetStandard(standardId);
            if (standard == null)
            {
                standard = _jcSystem.Pools.StdPool.GetContextStandard(standardId);
            }
            if (standard == null) { return null; }
            StandardDetail standardDetail = standard.GetDetail(standardDetailId);
            if (standardDetail == null) { return null; }

            if (string.IsNullOrEmpty(standardDetail.MXN))
            {
                return null;
            }

            return standardDetail.MXNProperties;
        }

        /// <summary>
        /// Returns true only for an MXN profile whose selected file exists and is not a preview
        /// mapping. Descreening proof type uses the dot-proof profile and any other type uses the
        /// contone one. hasChannelMapping is set only when the file is a preview mapping.
        /// </summary>
        private bool HasProfile(IImage image, out bool hasChannelMapping)
        {
            hasChannelMapping = false;
            if (image == null) { return false; }
            if (image.ColorProcess == null) { return false; }
            if (image.ColorProcess.TypeOfProfile == ProfileType.MxnProfile)
            {
                IMXN mxn = image.ColorProcess.UsedProfile as IMXN;
                string profileFromMxn = image.ColorProcess.ProofType == (int)QUARORIO.CPTypes.Types.OneBitProofType.Descreening ? mxn.DotProofProfile : mxn.ContoneProfile;
                if (!string.IsNullOrEmpty(profileFromMxn) && System.IO.File.Exists(profileFromMxn))
                {
                    int iPosOpenColor = profileFromMxn.IndexOf("mcppreview");
                    int iPosPreviewMxn = profileFromMxn.LastIndexOf("preview.mxn");

                    // Example: "mcppreview.mxn" has "mcppreview" at 0 and "preview.mxn" at 3, and
                    // 0 < 3, so the image counts as channel mapped and as having no usable
                    // profile.
                    if(iPosOpenColor >= 0 && iPosPreviewMxn >= 0 && iPosOpenColor < iPosPreviewMxn)
                    {
                        hasChannelMapping = true;
                        return false;
                    }

                    return true;
                }
            }
            return false;
        }
    }
}
