/*
 * Fetches all pending actions from the backend page by page and sorts them. PrintOrder actions go
 * to the consumer's execution queue, and every other action type is deleted remotely. Each run
 * ends with the base result, whether or not any action was fetched.
 */
using QUARORIO.CP.Amazon.Interfaces;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class CleanupActionsTask : AmazonTaskBase
    {
        ICPAmazonAppSyncActions _consumer;

        public CleanupActionsTask(ICPAmazonAppSyncActions consumer, IAmazonTaskEnvironment env) : base(env)
        {
            _consumer = consumer;
        }

        protected override Cloud.Publisher.Dispatcher.TaskResult ProcessInternal()
        {
            var actions = GetActions();
            if (actions == null)
                return base.ProcessInternal();

            var actionsToExecute = actions.FindAll(a => a.action == ActionType.PrintOrder);
            ProcessActionsToExecute(actionsToExecute);

            var actionsToDelete = actions.FindAll(a => a.action != ActionType.PrintOrder);
            ProcessActionsToDelete(actionsToDelete);
            return base.ProcessInternal();
        }

        /// <summary>
        /// Requests 30 items per page and follows nextToken until it is empty. A failed first page
        /// yields an empty list, and a failed later page returns what was gathered so far.
        /// </summary>
        public List<IAmazonAction> GetActions()
        {
            var actionList = GetActions(30);
            if (actionList == null || actionList.Items == null)
                return new List<IAmazonAction>();

            var actions = new List<IAmazonAction>(actionList.Items);
            while (!string.IsNullOrEmpty(actionList.nextToken))
            {
                actionList = GetActions(30, actionList.nextToken);
                if (actionList == null || actionList.Items == null)
                    return actions;

                actions.AddRange(actionList.Items);
            }
            return actions;
        }

        /// <summary>
        /// Always returns an object. When the response or any level inside it is missing, Items and
        /// nextToken are null, and the caller treats that as a failed page.
        /// </summary>
        AmazonActionList GetActions(int? limit, string nextToken = null)
        {
            IGraphQLMessage m = new GraphQLActionListRequest(limit, nextToken);
            var res = _consumer.AmazonTaskEnvironment.Auth.AppSyncQuery<AmazonRootObject>(m);
            return new AmazonActionList()
            {
                Items = res?.Data?.Actions?.Items,
                nextToken = res?.Data?.Actions?.nextToken
            };
        }

        void ProcessActionsToExecute(List<IAmazonAction> actionsToExecute)
        {
            foreach (var a in actionsToExecute)
            {
                _consumer.QueueExecuteAction(a);
            }
        }

        void ProcessActionsToDelete(List<IAmazonAction> actionsToDelete)
        {
            foreach (var a in actionsToDelete)
            {
                // An action whose id is not a parseable Guid is skipped and stays on the backend.
                if (Guid.TryParse(a.id, out Guid id))
                    _consumer.DeleteAction(id, false, "unprocessced action");
            }
        }

        /// <summary>
        /// Holds one page: its items and the token for the next page.
        /// </summary>
        class AmazonActionList
        {
            public List<AmazonAction> Items;
            public string nextToken;
        }
    }
}
