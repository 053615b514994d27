/*
 * Queues post-processing work for each job on top of the shared async host. Screen-info
 * calculators and multicolor profile creators are built from the injected accessors, given their
 * completion callbacks, and added under the job's ID. The base host is built here over a new
 * AsyncManager and owns the per-job item collection that Run executes. Run first resets every
 * profile creator queued for the job, then hands over to the base run while still holding the lock
 * on that collection.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Preview;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.CP.Standard;

namespace QUARORIO.CP.Asynchronous
{
    public class JobPostprocessorAsyncItemHost : AsyncItemHost
    {
        private readonly IJobTreeAccessor _jobTreeAccessor;
        private readonly ICPSystemDefaults _systemDefaults;
        private readonly IInterop _interop;
        private readonly IDbGUI _dbGui;
        
        private readonly IWorkflowPools _pools;

        /// <summary>
        /// The interop object feeds both the new AsyncManager and the calculators. dbcommon is
        /// handed to the base class and is not stored here.
        /// </summary>
        public JobPostprocessorAsyncItemHost(IJobTreeAccessor jobTreeAccessor, ICPSystemDefaults systemDefaults, IInterop interop, IDbGUI dbGui, IDbCommon dbcommon, IWorkflowPools pools)
            : base(new AsyncManager(interop), dbcommon)
        {
            _jobTreeAccessor = jobTreeAccessor;
            _systemDefaults = systemDefaults;
            _interop = interop;
            _dbGui = dbGui;

            _pools = pools;
        }

        public IQuarorioResult AddScreenInfoCalculator(IJob job, IFrame frame, IImage image, List<int> relatedOneBitItems, bool putOnHold, SearchMode searchMode, SearchMode scSeachMode, AsyncItemsCompletedSuccessfullyDelegate curScreeninfo_ProcessingFinished)
        {
            string platePlace;
            // Only the success flag and the platePlace output of this call are used. On failure
            // nothing is queued and the accessor's result is returned unchanged.
            IQuarorioResult quarorioRes = _jobTreeAccessor.GetImageTreeXml(image, out platePlace);
            if (!quarorioRes.Succeeded) return quarorioRes;

            var curScreenInfo = ScreenInfoCalculator.Create(_dbCommon, _dbGui, _asyncManager, _jobTreeAccessor, _systemDefaults, _interop, image.ID, image, job, platePlace);

            // The completion handler is attached before Add hands the calculator to the host.
            // Every calculator queued here has SaveToDB switched on and ForcePrint switched off.
            curScreenInfo.ProcessingFinishedSuccessfully += curScreeninfo_ProcessingFinished;
            curScreenInfo.SaveToDB = true;
            curScreenInfo.Frame = frame;
            curScreenInfo.RelatedItems = relatedOneBitItems;
            curScreenInfo.PutOnHold = putOnHold;
            curScreenInfo.ProcessColourSearchMethod = searchMode;
            curScreenInfo.SpotColourSearchMethod = scSeachMode;
            curScreenInfo.ForcePrint = false;

            Add(job.ID, curScreenInfo);

            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult AddMulticolorProfileCreator(MulticolorProfileCreator.ImageMcpProfileTaskList tasks, MulticolorProfileCreator.ImageMcpProfileTaskList previewTasks, MulticolorProfilesCompletedSuccessfullyDelegate mcpCreator_ProcessingFinished, MulticolorProfilesCompletedSuccessfullyDelegate mcpCreator_PreviewFinished)
        {
            // Each non-empty list gets its own creator and callback, so main and preview profiles
            // finish separately. Missing system defaults fail the call before anything is queued,
            // but only when main tasks exist. With both lists empty the call succeeds and queues
            // nothing.
            if (tasks.Count > 0)
            {
                if (_systemDefaults == null) return QuarorioResultFactory.GetError(QuarorioResultType.ErrorArgumentIsNull);
                AddMulticolorProfileCreator(tasks, mcpCreator_ProcessingFinished);
            }
            if (previewTasks.Count > 0)
            {
                AddMulticolorProfileCreator(previewTasks, mcpCreator_PreviewFinished);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public void AddMulticolorProfileCreator(MulticolorProfileCreator.ImageMcpProfileTaskList tasks, MulticolorProfilesCompletedSuccessfullyDelegate mcpCreator_ProcessingFinished)
        {
            MulticolorProfileCreator curMCPCreator = new MulticolorProfileCreator(_dbCommon, _dbGui, _jobTreeAccessor, tasks, _pools);
            curMCPCreator.ProcessingFinishedSuccessfully += mcpCreator_ProcessingFinished;
            Add(tasks.JobID, curMCPCreator);
        }

        /// <summary>
        /// Same as the overload above, but no completion handler is attached.
        /// </summary>
        public void AddMulticolorProfileCreator(MulticolorProfileCreator.ImageMcpProfileTaskList tasks)
        {
            MulticolorProfileCreator curMCPCreator = new MulticolorProfileCreator(_dbCommon, _dbGui, _jobTreeAccessor, tasks, _pools);
            Add(tasks.JobID, curMCPCreator);
        }

        public override IQuarorioResult Run(Guid id)
        {
            // lockTaken guards the Exit in finally, so a failed Enter never releases a lock it did
            // not get.
            bool lockTaken = false;
            try
            {
                Monitor.Enter(_requiredAsyncItemsPerJob, ref lockTaken);

                //reset the profiles
                foreach (var curItem in _requiredAsyncItemsPerJob[id])
                {
                    // Only MulticolorProfileCreator items are reset; other queued items go to the
                    // base run unchanged.
                    if (curItem is MulticolorProfileCreator)
                    {
                        (curItem as MulticolorProfileCreator).ResetProfile();
                    }
                }

                // base.Run executes while the lock is still held, so the reset and the run form
                // one step for any code that locks the same collection. Monitor is reentrant, so
                // the base may lock it again without blocking.
                return base.Run(id);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_requiredAsyncItemsPerJob);
                }
            }
        }
    }
}
