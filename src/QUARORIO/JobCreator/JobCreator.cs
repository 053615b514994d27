using System;
using System.Collections.Generic;
using BasicTools;
using BasicTools.Logging;
using JobCreator.QUARORIO.Boundaries;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Nesting;
using QUARORIO.Rip;

namespace QUARORIO.JobCreator
{
    /// <summary>
    /// JobCreator component. Init brings up the job creator's system with the tiler, the finalizer
    /// and the rip executor; each Execute runs one nesting round, which places the closed frames of
    /// the running workflows and the frames of the jobs in nesting on their jobs and finalizes the
    /// complete jobs, and then one ripping round; Exit releases them.
    /// </summary>
    [Log("JobCreator")]
    public class JobCreator : TraceBase<JobCreator>, IJobCreator, INestingExecutor
    {
        // Used as delay in case of exception
        private const int _retryTimeAfterException = 10000;

        /// <summary>
        /// The running program's product info, whose licence checks ran at the program's start.
        /// </summary>
        private readonly IProductInfo _productInfo;

        /// <summary>
        /// true - if instance is initialized, false - if thread cycle failed
        /// </summary>
        private Boolean _initialized = false;
        // The time before which Execute does not try a failed start again
        private DateTime _retryAt;
        private IJCSystem _jcSystem;
        private INestingFrameTiler _tiler;
        private JobFinalizer _finalizer;
        private IRipExecutor _ripExecutor;

        public JobCreator(IProductInfo productInfo)
        {
            _productInfo = productInfo;
        }

        public int Init()
        {
            try
            {
                // Init is called from Execute after a failure, so it must tolerate repeated calls.
                Trace(TraceLevels.Verbose, "Init()");

                LanguageUtil.SetThreadLanguage();

                JCSystem.Release(_jcSystem);
                _jcSystem = JCSystem.Create(_productInfo);
                if (!_jcSystem.Init())
                {
                    throw new Exception("Unable to initialize JobCreator: JCSystem");
                }
                _tiler = new NestingFrameTiler(_jcSystem);
                _finalizer = new JobFinalizer(_jcSystem);
                _ripExecutor = new RipExecutor(_jcSystem);
                _initialized = true;
            }
            catch (Exception e)
            {
                Logging.LogException(e, ColorProofProductThread.JobCreator);
                // Cleared so the next Execute tries to initialize again.
                _initialized = false;

                // wait some time before next cycle: the rounds until then leave the start untried
                _retryAt = DateTime.Now.AddMilliseconds(_retryTimeAfterException);
            }

            return 1;
        }

        public int Execute()
        {
            try
            {
                Trace(TraceLevels.Verbose, "Execute()");

                LanguageUtil.SetThreadLanguage();

                // if failed thanks the last cycle
                if (!_initialized)
                {
                    if (DateTime.Now < _retryAt)
                    {
                        return 2;
                    }
                    Init();

                    // and return if failed again
                    if (!_initialized)
                    {
                        return 2;
                    }
                }

                bool someFramesForProcess;
                QuarorioResultLogging.Log(ExecuteNesting(out someFramesForProcess), ColorProofProductThread.Nesting);
                QuarorioResultLogging.Log(_ripExecutor.ExecuteRipping(), ColorProofProductThread.JobCreator);
            }
            catch (Exception e)
            {
                Logging.LogException(e, ColorProofProductThread.JobCreator);

                return -1;
            }

            return 1;
        }

        public int Exit()
        {
            try
            {
                Trace(TraceLevels.Verbose, "Exit()");

                JCSystem.Release(_jcSystem);
                _jcSystem = null;
                _initialized = false;
            }
            catch (Exception e)
            {
                Logging.LogException(e, ColorProofProductThread.JobCreator);

                return -1;
            }

            return 1;
        }

        /// <summary>
        /// One nesting round: every frame for nesting is offered to the jobs in nesting that take it
        /// (a new job when none does), the frames are tiled on them, and the complete jobs are
        /// finalized.
        /// </summary>
        public IQuarorioResult ExecuteNesting(out bool someFramesForProcess)
        {
            someFramesForProcess = false;
            _jcSystem.DbInfoCache.NextRound();
            _jcSystem.FrameCache.NextRound();
            _jcSystem.Workflows.NextRound();
            _jcSystem.NestingTemplates.NextRound();
            _jcSystem.PaperSizeSettings.NextRound();
            _jcSystem.PrinterTypeSettings.NextRound();

            INestingJobPool<JobNestingInformation> pool = _jcSystem.NestingJobPool;
            IQuarorioResult result = pool.RefreshNestingJobInfos();
            if (result.IsError)
            {
                return result;
            }
            pool.GetJobsInNesting();

            IEnumerable<Guid> frameIds;
            if (!_jcSystem.DbGUI.GetFramesForNesting(out frameIds))
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("GetFramesForNesting"));
            }

            List<KeyValuePair<IFrame, List<Guid>>> nestingCandidates = new List<KeyValuePair<IFrame, List<Guid>>>();
            foreach (Guid frameId in frameIds)
            {
                IFrame frame = _jcSystem.FrameCache.Get(frameId);
                if (frame == null)
                {
                    continue;
                }
                List<Guid> jobIds;
                bool newJobAdded;
                IQuarorioResult findResult = pool.FindJobsForFrame(frame, WorkflowNestingInfoFactory.GetWorkflowNestingInfo(frame, _jcSystem), out jobIds, out newJobAdded);
                if (findResult.IsError)
                {
                    result.NestedResults.Add(findResult);
                    continue;
                }
                nestingCandidates.Add(new KeyValuePair<IFrame, List<Guid>>(frame, jobIds));
            }
            someFramesForProcess = nestingCandidates.Count != 0;

            // The tiler adds the jobs it creates to the list it is given, and the pool to its own.
            List<JobNestingInformation> jobInfos = new List<JobNestingInformation>(pool.JobInfos);
            result.NestedResults.Add(_tiler.TileFrames(jobInfos, nestingCandidates));
            result.NestedResults.Add(pool.SaveDirtyJobsToDb());
            result.NestedResults.Add(_finalizer.FinalizeJobs(jobInfos));
            return result;
        }
    }
}
