/*
 * Holds the app service passed at construction and exposes it as the task environment. Start and
 * Stop trace and then call virtual hooks that do nothing here, so derived classes supply the
 * actual work.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Tasks;
using QUARORIO.Cloud.Publisher.Dispatcher;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Amazon
{
    public class AmazonAppSyncBase : AmazonBase
    {
        /// <summary>
        /// Returns the same object as the protected field, seen through its task-environment
        /// interface.
        /// </summary>
        public IAmazonTaskEnvironment AmazonTaskEnvironment => _cpAppSyncService;
        protected IAmazonAppService _cpAppSyncService;

        public AmazonAppSyncBase(IAmazonAppService amazonAppService)
        {
            _cpAppSyncService = amazonAppService;
        }

        public void Start()
        {
            Trace(TraceLevels.Verbose, "Start");
            StartInternal();
        }

        protected virtual void StartInternal()
        {
        }

        public void Stop()
        {
            Trace(TraceLevels.Verbose, "Stop");
            StopInternal();
        }

        protected virtual void StopInternal()
        {
        }
    }
}
