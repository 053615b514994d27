/*
 * Base for Amazon timer tasks: it refuses to run without authorization and turns any non-OK result
 * into TaskError.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.Cloud.Publisher.Dispatcher;

namespace QUARORIO.CP.Amazon.Tasks
{
    [Log("Amazon")]
    public class AmazonTimerTaskBase : TimerTask
    {
        protected IAmazonTaskEnvironment _env;

        public AmazonTimerTaskBase(IAmazonTaskEnvironment env, double interval) : base(interval)
        {
            _env = env;
        }

        public override void Process()
        {
            // Fails before base.Process, so ProcessInternal never runs while unauthorized.
            if (!_env.Auth.IsAuthorized)
            {
                Trace(TraceLevels.Warning, "Authorization Failed.");
                Result = TaskResult.TaskError;
                return;
            }
            base.Process();
            // Any outcome other than OK, such as Retry, is reported as TaskError.
            if (Result != TaskResult.OK)
                Result = TaskResult.TaskError;
        }

        protected override TaskResult ProcessInternal()
        {
            return base.ProcessInternal();
        }
    }
}
