/*
 * Runs a single action through the action executor as a retryable task. A successful run sets OK,
 * and a failure sets Retry so AmazonTaskBase runs it again until its attempts run out. Once the
 * action either succeeds or reaches its last attempt, it is deleted through the executor along
 * with its outcome and user message, provided its id parses as a Guid. Equality compares action
 * ids, so a task for an action that is already queued is recognised as the same task.
 */
using QUARORIO.CP.Amazon.Interfaces;
using System;
using BasicTools.Logging;
using QUARORIO.Cloud.Publisher.Dispatcher;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class ExecuteActionTask : AmazonTaskBase
    {
        private readonly IAmazonAction _actionEvent;
        private readonly ICPAmazonAppSyncActions _executor;

        public ExecuteActionTask(ICPAmazonAppSyncActions executor, IAmazonAction actionEvent, IAmazonTaskEnvironment env) 
            :base(env)
        {
            _actionEvent = actionEvent;
            _executor = executor;
        }

        public override string ToString()
        {
            return _actionEvent != null 
                ? string.Format("ActionTask {0} {1}", _actionEvent.action, _actionEvent.id) 
                : "ActionTask";
        }

        protected override TaskResult ProcessInternal()
        {
            var result = _executor.ExecuteAction(_actionEvent);

            Result = (result.Succeeded) ? TaskResult.OK : TaskResult.Retry;

            // On the final attempt the action is deleted with succeeded set to false, which
            // reports the failure instead of leaving the action pending.
            if (result.Succeeded || IsMaxRetryReached)
            {
                Guid id;
                if (Guid.TryParse(_actionEvent.id, out id))
                    _executor.DeleteAction(id, result.Succeeded, result.UserMessage);
                else
                    this.Log(TraceLevels.Error, $"Failed retry {RetryCount}: {result.UserMessage}");
            }
            else
            {
                this.Log(TraceLevels.Error, $"Failed retry {RetryCount}: {result.UserMessage}");
            }

            return Result;
        }

        /// <summary>
        /// overriding equals is required to be used in dispatcher.ContainsTask(task).
        /// </summary>
        public override bool Equals(object other)
        {
            var a = other as ExecuteActionTask;
            if (a == null)
                return base.Equals(other);
            return a._actionEvent.id == _actionEvent.id;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
