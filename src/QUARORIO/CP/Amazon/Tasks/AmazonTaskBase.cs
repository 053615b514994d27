/*
 * Wraps each task run with an authorization check and a budget of three attempts. Process returns
 * Retry without spending an attempt when the environment is not authorized. Otherwise it spends
 * one attempt, runs the base Task processing, treats NotRun as Retry, and turns a Retry into
 * ProcessingError once the budget is used up.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Cloud.Publisher.Dispatcher;

namespace QUARORIO.CP.Amazon.Tasks
{
    [Log("Amazon")]
    public class AmazonTaskBase : Task
    {
        protected IAmazonTaskEnvironment _env;
        private int _retry = 3;

        public AmazonTaskBase(IAmazonTaskEnvironment env)
        {
            _env = env;
        }

        public override void Process()
        {
            this.Trace(TraceLevels.Verbose, "Start");
            if (!_env.Auth.IsAuthorized)
            {
                this.Trace(TraceLevels.Info, "Authorization Failed.");
                Result = TaskResult.Retry;
                return;
            }

            // The count drops before the run, so a subclass reading IsMaxRetryReached inside
            // ProcessInternal sees true on the third attempt: 3 to 2, 2 to 1, 1 to 0.
            --_retry;
            base.Process();
            if(Result == TaskResult.NotRun) Result = TaskResult.Retry;
            if (Result == TaskResult.Retry)
            {
                if (IsMaxRetryReached)
                {
                    Result = TaskResult.ProcessingError;
                    this.Trace(TraceLevels.Info, "Stop task. Max retries reached.");
                }
                this.Trace(TraceLevels.Verbose, "Failed. Retries: " + _retry);
                return;
                 
            }

            this.Trace(TraceLevels.Verbose, "Succeeded");
        }

        protected int RetryCount
        {
            get { return _retry; }
        }

        public bool IsMaxRetryReached
        {
            get {  return _retry == 0; }
        }
    }
}
