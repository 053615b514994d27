/*
 * Timer task that tries to subscribe to actions on each run, passing 5000 to the timer base. Once
 * a subscription succeeds, the task unregisters itself from the dispatcher so it stops repeating.
 * Any exception is logged and then rethrown.
 */
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.Cloud.Publisher.Dispatcher;
using QUARORIO.Interfaces.QuarorioResult;
using BasicTools.Logging;
using System;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class SubscribeActionTask : AmazonTimerTaskBase
    {
        readonly ICPAmazonAppSyncActions _consumer;

        public SubscribeActionTask(ICPAmazonAppSyncActions consumer, IAmazonTaskEnvironment env)
            : base(env, 5000)
        {
            _consumer = consumer;
        }

        public override string ToString()
        {
            return "SubscribeActionTask";
        }

        protected override TaskResult ProcessInternal()
        {
            try
            {
                if (_consumer.SubscribeActions().Succeeded)
                    _env.Dispatcher.UnregisterTask(this);
            }
            catch (Exception ex)
            {
                this.Log(ex, "SubscribeAction failed");
                // Rethrowing after the log entry lets the exception still leave ProcessInternal.
                throw;
            }
            return base.ProcessInternal();
        }
    }
}
