/*
 * Turns a batch of update items into dispatcher tasks. Distinct IDs of insert items become
 * new-entity tasks, delete IDs become remove tasks, and every other ID becomes an update task.
 * Derived classes build the task lists.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.Cloud.Publisher.Dispatcher;
using QUARORIO.CPTypes.System;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CP.Amazon
{
    public abstract class AmazonAppSyncEntityBase : AmazonAppSyncBase
    {
        public AmazonAppSyncEntityBase(IAmazonAppService amazonAppService) : base(amazonAppService)
        {
        }

        protected abstract List<Task> CreateNewEntityTask(List<Guid> ids);
        public abstract List<Task> CreateRemoveEntityTask(List<Guid> ids);
        protected abstract List<Task> CreateUpdateEntityTask(List<Guid> ids);

        /// <summary>
        /// Example: items A(insert), A(change), B(delete), C(change) give added [A] and removed
        /// [B], and then updated [C], because A and B are excluded by ID. An ID flagged both insert
        /// and delete gets both tasks and no update.
        /// </summary>
        protected void UpdateEntities(UpdateItem[] updateIDs)
        {
            List<Guid> addedIds = GetDistinctUpdateIds(updateIDs, (ui => ui.IsActionInsert));

            if (addedIds.Count > 0)
            {
                // Only new-entity tasks are checked against the dispatcher one by one; remove and
                // update tasks are added in bulk without that check.
                CreateNewEntityTask(addedIds).ForEach(tj =>
                {
                    //prevents duplicate tasks
                    if (!_cpAppSyncService.Dispatcher.Contains(tj))
                    {
                        _cpAppSyncService.Dispatcher.AddTask(tj);
                    }
                });
            }

            List<Guid> removedIds = GetDistinctUpdateIds(updateIDs, (ui => ui.IsActionDelete));

            if (removedIds.Count > 0)
            {
                List<Task> tasks = CreateRemoveEntityTask(removedIds);
                _cpAppSyncService.Dispatcher.AddTasks(tasks);
            }

            List<Guid> updatedIds = GetDistinctUpdateIds(updateIDs, (ui => !removedIds.Contains(ui.ID) && !addedIds.Contains(ui.ID)));
            if (updatedIds.Count > 0)
            {
                List<Task> tasks = CreateUpdateEntityTask(updatedIds);
                _cpAppSyncService.Dispatcher.AddTasks(tasks);
            }

            var notProcessedUpdatesIds = new List<UpdateItem>(updateIDs);
            notProcessedUpdatesIds.RemoveAll(u => addedIds.Contains(u.ID) 
                                               || removedIds.Contains(u.ID) 
                                               || updatedIds.Contains(u.ID));
            TraceIf(notProcessedUpdatesIds.Count > 0, TraceLevels.Error, "Not all updates processed!");
        }

        /// <summary>
        /// Filters with the predicate, keeps only the IDs and collapses duplicates; an empty array
        /// gives an empty list.
        /// </summary>
        protected List<Guid> GetDistinctUpdateIds(UpdateItem[] updateIDs, Predicate<UpdateItem> match)
        {
            return new List<UpdateItem>(updateIDs)
                .FindAll(match)
                .ConvertAll<Guid>(ui => ui.ID)
                .Distinct()
                .ToList();
        }
    }
}
