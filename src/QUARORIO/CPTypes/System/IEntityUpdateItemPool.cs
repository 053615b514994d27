using System;
using System.Collections.Generic;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.FileLoadService;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Defines interface for operations with Entity update items as Calibrations, Color profiles and etc.
    /// </summary>
    public interface IEntityUpdateItemPool
    {
        /// <summary>
        /// Temporary solution to return all items, in would be better to return a list of the related items and deal with them on the UI
        /// </summary>
        List<SelectUpdatesDialogItem> GetAllEntityUpdateItems();

        /// <summary>
        /// Temporary solution to return all items, in would be better to return a list of the related items and deal with them on the UI
        /// </summary>
        List<SelectUpdatesDialogItem> GetPendingEntityUpdateItems(bool withErrorEntities);

        /// <summary>
        /// Gets all items for specified UpdateType | For instance CxF
        /// </summary>
        /// <param name="source">Type of the item</param>
        /// <param name="entityId">Guid id of the entity</param>
        List<SelectUpdatesDialogItem> GetEntityUpdateItems(UpdateDataType source, Guid entityId);

        /// <summary>
        /// Gets only pending and valid updates
        /// </summary>
        List<SelectUpdatesDialogItem> GetPendingValidUpdates(UpdateDataType type);

        /// <summary>
        /// Gets an item by its Guid
        /// </summary>
        /// <param name="id">Guid id of item</param>
        SelectUpdatesDialogItem GetEntityUpdateItem(Guid id);

        /// <summary>
        /// Creates an item by its Guid
        /// </summary>
        /// <param name="entityId">Guid id of the entity</param>
        /// <param name="updateType"> UpdateType of item</param>
        SelectUpdatesDialogItem CreateEntityUpdateItem(Guid entityId, UpdateDataType updateType);

        /// <summary>
        /// Sets item to the pool
        /// </summary>
        /// <param name="item">SelectUpdatesDialogItem</param>
        bool UpdateEntityUpdateItemPool(SelectUpdatesDialogItem item);

        /// <summary>
        /// Remove item from the pool
        /// </summary>
        /// <param name="item">SelectUpdatesDialogItem</param>
        bool RemoveEntityUpdateItem(SelectUpdatesDialogItem item);

        /// <summary>
        /// Answers for a single calibration container, not by id.
        /// </summary>
        bool IsOpenColorItemAvailable(CaliContainer cali);
        /// <summary>
        /// Checked by paper type id. The method name is part of the contract, so renaming it
        /// changes every implementer and caller.
        /// </summary>
        bool IsUninstalledOpenColorItemPaperAvaliable(Guid paperTypeId);
        /// <summary>
        /// Returns printer type ids rather than update items.
        /// </summary>
        Guid[] GetUninstalledOpenColorItemPrinterTypes();
    }
}
