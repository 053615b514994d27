/*
 * Supplies an entity sync with its task environment, local entities looked up as a list or by
 * Guid, and a cache for existing entities.
 */
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.Cloud.Publisher.Dispatcher;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Tasks
{
    public interface IAmazonEntitySyncEnv
    {
        IAmazonTaskEnvironment AmazonTaskEnvironment { get; }
        void StartUpdates();

        List<IAmazonEntity> GetLocalEntities();
        IAmazonEntity GetLocalEntity(Guid id);

        /// <summary>
        /// These three factories turn changed, removed or new entities into lists of dispatcher
        /// Task objects, and removal needs only Guids.
        /// </summary>
        List<Task> CreateUpdateEntityTask(List<IAmazonEntity> entities);
        List<Task> CreateRemoveEntityTask(List<Guid> ids);
        List<Task> CreateNewEntityTask(List<IAmazonEntity> entities);
        void CacheExistingEntities(List<IAmazonEntity> entities);
    }
}
