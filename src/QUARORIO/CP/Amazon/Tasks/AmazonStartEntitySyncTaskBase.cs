/*
 * Runs a full sync of one entity kind. It fetches the remote list page by page and compares it by
 * Id with the local list from the sync environment. From that comparison it queues create tasks
 * for local-only entities, remove tasks for remote-only Ids and update tasks for entities whose
 * content differs, and it hands the equal ones to the environment's cache. Subclasses supply only
 * the single-page query.
 */
using QUARORIO.CP.Amazon.Interfaces;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Tasks
{
    public abstract class AmazonStartEntitySyncTaskBase : AmazonTaskBase
    {
        /// <summary>
        /// The sync environment supplies the local entities, builds the follow-up tasks and
        /// receives the equal entities; the base class receives only its task environment.
        /// </summary>
        IAmazonEntitySyncEnv _enitityEnv;

        public AmazonStartEntitySyncTaskBase(IAmazonEntitySyncEnv env) : base(env.AmazonTaskEnvironment)
        {
            _enitityEnv = env;
        }

        /// <summary>
        /// Returns one page of remote entities; null means the request failed.
        /// </summary>
        protected abstract IAmazonEntityList GetAwsEntities(int? limit, string nextToken = null);

        public override string ToString()
        {
            return GetType().Name;
        }

        protected override Cloud.Publisher.Dispatcher.TaskResult ProcessInternal()
        {
            try
            {
                // A failed first page yields null; the sync is retried and no entity is queued.
                var awsEntities = GetAwsEntities();
                if (awsEntities == null)
                    return Cloud.Publisher.Dispatcher.TaskResult.Retry;

                var localEntities = _enitityEnv.GetLocalEntities();
                // An entity counts as new when no remote entity has its Id.
                var newEntities = localEntities.FindAll(cj => !awsEntities.Exists(aj => aj.Id == cj.Id));
                if (newEntities.Count > 0)
                    _env.Dispatcher.AddTasks(_enitityEnv.CreateNewEntityTask(newEntities));

                // Example: local {1,2} and remote {2,3} give new {1} and removed {3}. Entity 2
                // lands in changed if its two versions are not Equal, otherwise in equal.
                var removedEntities = awsEntities.FindAll(aj => !localEntities.Exists(cj => cj.Id == aj.Id)).ConvertAll(aj => aj.Id);
                if (removedEntities.Count > 0)
                    _env.Dispatcher.AddTasks(_enitityEnv.CreateRemoveEntityTask(removedEntities));

                var changedEntities = localEntities.FindAll(cj => awsEntities.Exists(aj => cj.Id == aj.Id && !cj.Equals(aj)));
                if (changedEntities.Count > 0)
                    _env.Dispatcher.AddTasks(_enitityEnv.CreateUpdateEntityTask(changedEntities));

                var equalEntities = localEntities.FindAll(cj => awsEntities.Exists(aj => aj.Equals(cj)));
                // Equal entities go to the environment's cache, so later update tasks can skip
                // them.
                _enitityEnv.CacheExistingEntities(equalEntities);

                Trace(global::BasicTools.Logging.TraceLevels.Verbose, $"Sync new {newEntities.Count}, Removed {removedEntities.Count}, Changed {changedEntities.Count}, Equal {equalEntities.Count} of {awsEntities.Count} Entities");
                return base.ProcessInternal();
            }
            finally
            {
                // StartUpdates sits in the finally block, so it runs after every pass, including a
                // Retry return and an exception.
                _enitityEnv.StartUpdates();
            }
        }

        /// <summary>
        /// Collects all pages, 30 items per request, following nextToken until it is empty. A
        /// failed first page returns null; a failed later page returns what was gathered so far.
        /// </summary>
        public List<IAmazonEntity> GetAwsEntities()
        {
            var entityList = GetAwsEntities(30);
            if (entityList == null)
                return null;

            var entities = new List<IAmazonEntity>(entityList.KnownItems);
            while (!string.IsNullOrEmpty(entityList.nextToken))
            {
                entityList = GetAwsEntities(30, entityList.nextToken);
                if (entityList == null)
                    return entities;

                entities.AddRange(entityList.KnownItems);
            }
            return entities;
        }
    }
}
