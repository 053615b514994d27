using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Dialogs;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The update items (found updates of calibrations, standards, spot colours, media …) as stored
    /// in the database; every call reads the current state.
    /// </summary>
    public class EntityUpdateItemPool : IEntityUpdateItemPool
    {
        private readonly IDbEntityUpdateItem _db;

        public EntityUpdateItemPool(IDbEntityUpdateItem db)
        {
            _db = db;
        }

        public List<SelectUpdatesDialogItem> GetAllEntityUpdateItems()
        {
            return _db.Get() ?? new List<SelectUpdatesDialogItem>();
        }

        /// <summary>
        /// Items not installed yet; items marked as error only when asked for.
        /// </summary>
        public List<SelectUpdatesDialogItem> GetPendingEntityUpdateItems(bool withErrorEntities)
        {
            return GetAllEntityUpdateItems().FindAll(i => i.InstallationState != InstallationState.Installed
                                                          && (withErrorEntities || i.UpdateType != EntityUpdateType.Error));
        }

        public List<SelectUpdatesDialogItem> GetEntityUpdateItems(UpdateDataType source, Guid entityId)
        {
            return GetAllEntityUpdateItems().FindAll(i => i.Source == source && i.EntityId == entityId);
        }

        /// <summary>
        /// Pending items of the source that are neither marked as error nor carry an error message.
        /// </summary>
        public List<SelectUpdatesDialogItem> GetPendingValidUpdates(UpdateDataType type)
        {
            return GetPendingEntityUpdateItems(false).FindAll(i => i.Source == type && string.IsNullOrEmpty(i.ErrorMessage));
        }

        public SelectUpdatesDialogItem GetEntityUpdateItem(Guid id)
        {
            return _db.Get(id);
        }

        /// <summary>
        /// A new item for the entity, stored at once.
        /// </summary>
        public SelectUpdatesDialogItem CreateEntityUpdateItem(Guid entityId, UpdateDataType updateType)
        {
            var item = new SelectUpdatesDialogItem
            {
                Id = Guid.NewGuid(),
                EntityId = entityId,
                Source = updateType,
                Date = DateTime.Now
            };
            _db.Set(item);
            return item;
        }

        public bool UpdateEntityUpdateItemPool(SelectUpdatesDialogItem item)
        {
            return _db.Set(item);
        }

        public bool RemoveEntityUpdateItem(SelectUpdatesDialogItem item)
        {
            return _db.Remove(item.Id);
        }

        public bool IsOpenColorItemAvailable(CaliContainer cali)
        {
            return OpenColorProjects(false).Any(p => p.CaliSetFilter != null && p.CaliSetFilter.Any(f => f.Matches(cali)));
        }

        public bool IsUninstalledOpenColorItemPaperAvaliable(Guid paperTypeId)
        {
            return OpenColorFilters(true).Any(f => f.PaperTypeIds.Contains(paperTypeId));
        }

        public Guid[] GetUninstalledOpenColorItemPrinterTypes()
        {
            return OpenColorFilters(true).SelectMany(f => f.PrinterTypeIds).Distinct().ToArray();
        }

        /// <summary>
        /// The projects of the OpenColor items, all or only those not installed yet.
        /// </summary>
        private IEnumerable<OpenColorProject> OpenColorProjects(bool uninstalledOnly)
        {
            return GetAllEntityUpdateItems()
                .Where(i => i.Source == UpdateDataType.OpenColor && (!uninstalledOnly || i.InstallationState != InstallationState.Installed))
                .Select(i => (i.Context as SelectUpdatesDialogItemOpenColorContext)?.OpenColorProject)
                .Where(p => p != null);
        }

        private IEnumerable<OpenColorCaliSetFilter> OpenColorFilters(bool uninstalledOnly)
        {
            return OpenColorProjects(uninstalledOnly).Where(p => p.CaliSetFilter != null).SelectMany(p => p.CaliSetFilter);
        }
    }
}
