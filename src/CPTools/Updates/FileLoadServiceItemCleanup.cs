/*
 * Prunes pending update items whose target is gone or no longer applies, both on demand and in
 * response to update collector notifications. The constructor subscribes to three collector events
 * and Dispose unsubscribes from them, so an instance keeps reacting until it is disposed. Each
 * event starts a background task that loads all update items from the pool, waits one second and
 * then runs the same pruning used by on-demand callers. Pruning inspects only items still marked
 * as needed: it resolves unknown-source items against the entity pools and re-evaluates database
 * items. The marked items are then removed from both the given list and the pool.
 */
namespace CPTools.Updates
{
    using CPTools.Pools.Updates;
    using BasicTools.Logging;
    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.FileLoadService;
    using QUARORIO.CPTypes.Interfaces.FileLoadService;
    using QUARORIO.CPTypes.System;
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Threading.Tasks;

    /// <summary>
    /// Clean up all FileLoadService items that are orphaned or false-flagged as IsNeeded.
    /// </summary>
    public class FileLoadServiceItemCleanup : CPTools.Pools.Updates.FileLoadServiceBase<FileLoadServiceItemCleanup>, IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileLoadServiceItemCleanup"/> class.
        /// </summary>
        /// <param name="fileLoadServiceEnv">The fileLoadServiceEnv<see cref="IFileLoadServiceEnv"/></param>
        public FileLoadServiceItemCleanup(IFileLoadServiceEnv fileLoadServiceEnv) : base(fileLoadServiceEnv)
        {
            // Handlers are attached to the collector of the inherited _env; the events keep this
            // instance reachable until Dispose detaches them.
            _env.UpdateCollector.UpdatesCaliContainerEvent += _collector_UpdatesCaliContainerEvent;
            _env.UpdateCollector.UpdatesSpotColorDetailEvent += _collector_UpdatesSpotColorDetailEvent;
            _env.UpdateCollector.UpdatesStandardDetailsEvent += _collector_UpdatesStandardDetailsEvent;
        }

        /// <summary>
        /// The Dispose
        /// </summary>
        public void Dispose()
        {
            // These must detach the same three handlers attached in the constructor, or collector
            // events will keep starting cleanup on this instance.
            _env.UpdateCollector.UpdatesCaliContainerEvent -= _collector_UpdatesCaliContainerEvent;
            _env.UpdateCollector.UpdatesSpotColorDetailEvent -= _collector_UpdatesSpotColorDetailEvent;
            _env.UpdateCollector.UpdatesStandardDetailsEvent -= _collector_UpdatesStandardDetailsEvent;
        }

        /// <summary>
        /// The _collector_UpdatesStandardDetailsEvent
        /// </summary>
        /// <param name="updateIDs">The updateIDs<see cref="QUARORIO.CPTypes.System.UpdateItem[]"/></param>
        /// <param name="fullRefresh">The fullRefresh<see cref="bool"/></param>
        private void _collector_UpdatesStandardDetailsEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // The IDs are used only for their count in a trace, and fullRefresh is ignored. The
            // task is started without awaiting, so the event source does not wait for cleanup to
            // finish.
            Task.Run(() => DeleteOrphanedUpdates(updateIDs));
        }

        /// <summary>
        /// The _collector_UpdatesSpotColorDetailEvent
        /// </summary>
        /// <param name="updateIDs">The updateIDs<see cref="QUARORIO.CPTypes.System.UpdateItem[]"/></param>
        /// <param name="fullRefresh">The fullRefresh<see cref="bool"/></param>
        private void _collector_UpdatesSpotColorDetailEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // This behaves like the standard-details handler: a background pass over all items.
            Task.Run(() => DeleteOrphanedUpdates(updateIDs));
        }

        /// <summary>
        /// The _collector_UpdatesCaliContainerEvent
        /// </summary>
        /// <param name="updateIDs">The updateIDs<see cref="QUARORIO.CPTypes.System.UpdateItem[]"/></param>
        /// <param name="fullRefresh">The fullRefresh<see cref="bool"/></param>
        private void _collector_UpdatesCaliContainerEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // This behaves like the standard-details handler: a background pass over all items.
            Task.Run(() => DeleteOrphanedUpdates(updateIDs));
        }

        /// <summary>
        /// The array argument selects this overload, which rebuilds its work from the whole pool
        /// rather than from the notified IDs.
        /// </summary>
        private async Task DeleteOrphanedUpdates(UpdateItem[] updateIDs)
        {
            Trace(TraceLevels.Verbose, $"DeleteOrphanedUpdates for db updates {updateIDs.Length}");

            // All items are read, not only pending ones, but the synchronous pass below still
            // skips anything that is not in the Needed state.
            List<SelectUpdatesDialogItem> updates = _env.EntityUpdateItemPool.GetAllEntityUpdateItems();

            // The one-second wait comes after the read, so the pass works on the list as it was
            // fetched before the delay.
            await Task.Delay(1000);

            DeleteOrphanedUpdates(updates);
        }

        /// <summary>
        /// The GetEntity
        /// </summary>
        /// <param name="id">The id<see cref="Guid"/></param>
        /// <param name="type">The type<see cref="EntityType"/></param>
        /// <returns>The <see cref="IEntity"/></returns>
        private IEntity GetEntity(Guid id, EntityType type)
        {

            // Each entity type is looked up in its own pool. Any other type returns null, which
            // the caller treats as a missing entity, so an Unknown-source item of that type gets
            // deleted.
            switch (type)
            {
                case EntityType.SpotColor:
                    return _env.SpotPool.GetDetail(id);
                case EntityType.ProofStandard:
                    return _env.StdPool.GetDetail(id);
                case EntityType.Calibration:
                    return _env.CaliPool.Get(id);
                case EntityType.Media:
                    return _env.PaperPool.GetPaperType(id);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The DeleteOrphanedUpdates
        /// </summary>
        public void DeleteOrphanedUpdates(List<SelectUpdatesDialogItem> updates)
        {
            // A null list throws here.
            Trace(TraceLevels.Verbose, $"Check for delete orphan update {updates.Count}");
            var toDelete = new List<SelectUpdatesDialogItem>();
            foreach (var update in updates)
            {
                // Only items in the Needed state are inspected; items in any other state are kept
                // as they are.
                if (update.InstallationState == InstallationState.Needed)
                {
                    // File-source items match no case and are always kept.
                    switch (update.Source)
                    {
                        // An Unknown-source item survives only when its entity exists and is
                        // Activated. An entity that is missing, or found with any other activation
                        // status, marks the item for deletion.
                        case UpdateDataType.Unknown:
                            IEntity entity = GetEntity(update.EntityId, update.EntityType);
                            if (entity == null)
                            {
                                Trace(TraceLevels.Verbose, $"Mark orphan update {update.Id.ToString()} because {update.EntityType.ToString()} is missing");
                                toDelete.Add(update);
                            }
                            else if (entity.ActivationStatus == ActivationStatus.Activated)
                            {
                                // Here continue has the same effect as break, because nothing
                                // follows the switch inside the loop.
                                continue;
                            }
                            else
                            {
                                Trace(TraceLevels.Verbose, $"Mark orphan update {update.Id.ToString()} because {update.EntityType.ToString()} is {entity.ActivationStatus.ToString()}");
                                toDelete.Add(update);
                            }
                            break;
                        case UpdateDataType.Database:
                            // A new OpenColor service is created for each database item. The item
                            // entered this branch as Needed, so the Installed test below can only
                            // hold if UpdateItemType has changed its state.
                            var fileLoadServiceOpenColor = new FileLoadServiceOpenColor(_env);
                            fileLoadServiceOpenColor.UpdateItemType(update);
                            if (update.UpdateType == EntityUpdateType.Delete && update.InstallationState == InstallationState.Installed)
                            {
                                Trace(TraceLevels.Verbose, $"Mark orphan update {update.Id.ToString()} because {update.EntityType.ToString()} is Installed");
                                toDelete.Add(update);
                            }
                            break;
                    }


                }
            }
            // Removal happens in a second loop because removing from updates inside the first
            // foreach would invalidate its enumerator. Each marked item leaves both the caller's
            // list and the pool.
            foreach (var update in toDelete)
            {
                Trace(TraceLevels.Verbose, $"Delete orphan update {update.Id.ToString()}");
                updates.Remove(update);
                _env.EntityUpdateItemPool.RemoveEntityUpdateItem(update);
            }

        }
    }
}
