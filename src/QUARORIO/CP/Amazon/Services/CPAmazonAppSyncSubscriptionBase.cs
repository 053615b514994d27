using System;
using AWSSignatureV4_S3_Sample.Util;
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Tasks;
using QUARORIO.CP.Amazon.Tools;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.Amazon.Services
{
    /// <summary>
    /// Base of the workers that receive portal actions over an AppSync subscription: start cleans up
    /// pending actions and subscribes through the dispatcher, each received action runs as a
    /// dispatcher task, a closed connection subscribes again.
    /// </summary>
    public abstract class CPAmazonAppSyncSubscriptionBase : AmazonAppSyncBase, ICPAmazonAppSyncActions
    {
        protected readonly SubscriptionType _subscriptionType;
        protected readonly AppSyncActionWorker _actionWorker;

        protected CPAmazonAppSyncSubscriptionBase(IAmazonAppService cpAppSyncService, SubscriptionType subscriptionType)
            : base(cpAppSyncService)
        {
            _subscriptionType = subscriptionType;
            _actionWorker = new AppSyncActionWorker(cpAppSyncService);
        }

        public abstract void DeleteAction(Guid id, bool succeeded = true, string message = "Ok");

        protected abstract bool IsSubscriptionEnabled();

        protected abstract GraphQLSubscription GetSubscriptionQuery();

        protected abstract void ExecuteActionIntern(IAmazonAction actionEvent);

        public abstract void Sub_OnReceiveAddAction(HttpResponse obj);

        protected virtual IWebSocketSettings GetWebSocketSettings()
        {
            return new WebSocketSettings(_cpAppSyncService.Auth.Settings);
        }

        protected override void StartInternal()
        {
            if (!IsSubscriptionEnabled())
                return;
            // Actions left over from an earlier session are handled before new ones arrive.
            _cpAppSyncService.Dispatcher.AddTask(new CleanupActionsTask(this, _cpAppSyncService));
            _cpAppSyncService.Dispatcher.AddTask(new SubscribeActionTask(this, _cpAppSyncService));
        }

        protected override void StopInternal()
        {
            var sub = _cpAppSyncService.AppSync.GetSubscription(_subscriptionType);
            if (sub != null)
            {
                sub.OnReceive -= Sub_OnReceiveAddAction;
                sub.OnConnectionClosed -= Sub_OnConnectionClosed;
                _cpAppSyncService.AppSync.Dispose(_subscriptionType);
            }
        }

        public IQuarorioResult SubscribeActions()
        {
            // An old subscription is unhooked and disposed first, so no action is received twice.
            StopInternal();

            var result = _cpAppSyncService.AppSync.Subscribe(GetSubscriptionQuery(), GetWebSocketSettings());
            if (!result.IsError)
            {
                var sub = _cpAppSyncService.AppSync.GetSubscription(_subscriptionType);
                if (sub != null)
                {
                    sub.OnReceive += Sub_OnReceiveAddAction;
                    sub.OnConnectionClosed += Sub_OnConnectionClosed;
                }
            }
            return result;
        }

        private void Sub_OnConnectionClosed(EventArgs obj)
        {
            try
            {
                Trace(TraceLevels.Verbose, "Connection Closed");
                if (_cpAppSyncService.IsEnabled)
                    _cpAppSyncService.Dispatcher.AddTask(new SubscribeActionTask(this, _cpAppSyncService));
            }
            catch (Exception ex)
            {
                Trace(ex, nameof(Sub_OnConnectionClosed));
            }
        }

        public void QueueExecuteAction(IAmazonAction action)
        {
            if (action == null)
                return;
            _cpAppSyncService.Dispatcher.AddTask(new ExecuteActionTask(this, action, _cpAppSyncService));
        }

        /// <summary>
        /// Runs the action; an exception becomes the error result, so the task can report it.
        /// </summary>
        public IQuarorioResult ExecuteAction(IAmazonAction actionEvent)
        {
            try
            {
                ExecuteActionIntern(actionEvent);
                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                Trace(ex, "ExecuteAction " + actionEvent.action);
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        /// <summary>
        /// The Guid in the action parameter of the given name (case does not matter).
        /// </summary>
        protected Guid GetActionEntityId(IAmazonAction actionEvent, string name)
        {
            return Guid.Parse(actionEvent.actionParams.Find(a => a.name.ToLower() == name.ToLower()).value);
        }
    }
}
