/*
 * Runs a batch of entities through a per-item operation and keeps only the items that failed, so a
 * retried task resends just those. AmazonEntityTaskBase walks its list, calls the subclass's
 * ProcessItem for each item, drops the items that succeeded and reports Retry if any failed. The
 * GraphQL subclass implements ProcessItem by sending the message its own subclass builds through
 * the environment's AppSync request.
 */
using System.Collections.Generic;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.Cloud.Publisher.Dispatcher;

namespace QUARORIO.CP.Amazon.Tasks
{
    public abstract class AmazonGraphQLEntityTaskBase<T> : AmazonEntityTaskBase<T> 
    {
        
        protected abstract IGraphQLMessage GetQuery(T item);

        public AmazonGraphQLEntityTaskBase(AmazonAppSyncBase env,  List<T> entities)
            : base(env, entities)
        {
        }

        protected override bool ProcessItem(T item)
        {
            var query = GetQuery(item);
            return _env.Auth.AppSyncRequest(query).Succeeded;
        }
    }
    public abstract class AmazonEntityTaskBase<T> :AmazonTaskBase
    {
        protected List<T> _entities;
        public List<T> Entities
        {
            get { return _entities; }
        }
        protected AmazonAppSyncBase _entityEnv;


        public AmazonEntityTaskBase(AmazonAppSyncBase env, List<T> entities)
            :base(env.AmazonTaskEnvironment)
        {
            _entities = entities;
            _entityEnv = env;
        }

        public override string ToString()
        {
            return GetType().Name + _entities.Count;
        }
        protected override TaskResult ProcessInternal()
        {
            bool hasError = false;
            // Looping over a copy lets successful items be removed from _entities inside the loop;
            // removing from the list being enumerated would throw.
            foreach (var item in new List<T>(_entities))
            {
                var succeeded = ProcessItem(item);
                if (succeeded)
                    _entities.Remove(item);

                hasError = hasError || !succeeded;
            }

            // Only a fully successful batch reaches the base result; one failure out of three
            // items returns Retry with that one item left.
            if (!hasError)
                return base.ProcessInternal();
            return TaskResult.Retry;
        }

        protected abstract bool ProcessItem(T item);

    }
}
