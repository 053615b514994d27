/*
 * Contracts for a validation and UI-update pipeline. A bundler takes parameter changes through
 * ParameterChange and raises start and end events; the end event carries items grouped by
 * UpdateGroup. Validators, chosen by a factory per item and group, return results that hold errors
 * for related items. GUI updaters register controls and apply the grouped updates. Other contracts
 * cover item history, selection, icons per message rank and transactions. Operations report status
 * through IQuarorioResult.
 */
using QUARORIO.CP.Proxy;
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Transactions;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation.Interfaces
{
    /// <summary>
    /// IUIFramework.EndUpdate has the same parameter list, so it can be attached to this delegate
    /// directly.
    /// </summary>
    public delegate void OnEndUpdateHandler<ItemType>(Dictionary<UpdateGroup, List<ItemType>> updateList,
        bool hasMoreUpdates);

    public delegate void OnStartUpdateHandler();

    /// <summary>
    /// The clone comes back through an out parameter, so an implementation must assign it even when
    /// the returned result reports failure.
    /// </summary>
    public delegate IQuarorioResult CloneItemHandler<ItemType>(ItemType origin, out ItemType clone);

    /// <summary>
    /// No is 0, so it is the default of an unset field. Later members count up from 1, and
    /// inserting one shifts every following number, including any that were stored.
    /// </summary>
    public enum Validatorgroup
    {
        No = 0,
        Job,
        Frame,
        Hotfolder,
        Workflow,
        NestingTemplate,
        JMF,
        WorkflowImageAddOns,
        GeneralValidator,
        WorkflowValidator,
        StripValidator,
        All,
        JobPreCheck,
        AfterConvert,
        FrameAndSheet,
        Group1,
        MetaData,
        Path1,
        CacheFile,
        ColorDomainValidation,
        Group2,
        ImageFlags,
        JOBNAVIGATOR,
        Main,
        OnlyOnExecute,
        Path2,
        Plugins,
        Precheck,
        Separation,
        Standard,
        StructureConsistencyCheck,
        TreeSizeDescription,
        Undefined,
        WhiteInkColorContext,
        file,
    }

    public interface IGUIUpdater<ItemType>
    {
        /// <summary>
        /// LogIn and LogOut form a pair per control; DoUpdates also receives the IDs of the
        /// controls that caused the change.
        /// </summary>
        IQuarorioResult LogIn(QUARORIO.Dialog.IControlExtender control);

        IQuarorioResult LogOut(QUARORIO.Dialog.IControlExtender control);

        IQuarorioResult DoUpdates(Dictionary<UpdateGroup, List<ItemType>> updateList, List<Guid> sourceControlIDs);
    }

    public interface IItemHistory<ItemType>
    {
        IQuarorioResult Init(ItemType item);

        IQuarorioResult SaveItemToHistory(ItemType item);

        /// <summary>
        /// Differs from GetItemFromHistory only in that the item is also removed.
        /// </summary>
        IQuarorioResult GetAndRemoveItemFromHistory(out ItemType item);

        IQuarorioResult GetItemFromHistory(out ItemType item);

        SaveItemToHistoryNotificationHandler SaveItemToHistoryNotification { get; set; }
    }


    public interface IBundler
    {
        /// <summary>
        /// Has the (object, ProxyArgs) shape of an event handler, so it can be subscribed to a
        /// parameter-change event.
        /// </summary>
        void ParameterChange(object sender, ProxyArgs e);
    }

    public interface IBundler<ItemType> : IBundler
    {
        event OnStartUpdateHandler OnStartUpdate;
        event OnEndUpdateHandler<ItemType> OnEndUpdate;
    }

    public interface IResources
    {
        System.Drawing.Image GetImageStateIcon(MsgRank imageState);

        IQuarorioResult SetImageStateIcon(MsgRank imageState, System.Drawing.Image iconState);
    }

    public interface IBundlingErrors
    {
        IList<IQuarorioResult> ErrorDuringBundlingCollection { get; }
    }

    public interface ISelectionProvider<ItemType>
    {
        ItemType DataRoot { get; set; }

        ItemType ReadonlyData { get; }

        /// <summary>
        /// The list is passed by ref, so an implementation may fill the given list or replace it
        /// with a new instance.
        /// </summary>
        IQuarorioResult GetSelection(ref IList<ItemType> selectedItems);

        IQuarorioResult SetSelection(IList<ItemType> Items);
    }

    public interface IErrorUpdate<ItemType>
    {
        void UpdateError(IList<IError<ItemType>> errList);
    }

    public interface IValidator<ItemType>
    {
        /// <summary>
        /// Results are added through the ref list, while the returned IQuarorioResult gives the
        /// status of the call itself.
        /// </summary>
        IQuarorioResult Validate(ItemType jobElement, ref IList<IValidatorResult<ItemType>> valResults);
        Validatorgroup Group { get; }
    }

    public interface IValidatorFactory<ItemType>
    {
        /// <summary>
        /// The overloads return one validator, several validators for a group, or one validator
        /// without a group.
        /// </summary>
        IValidator<ItemType> GetValidator(ItemType additionalItem, UpdateGroup group);
        IList<IValidator<ItemType>> GetValidators(ItemType additionalItem, UpdateGroup group);

        IValidator<ItemType> GetValidator(ItemType additionalItem);

        List<IValidator<ItemType>> GetValidatorsForPeriodicValidation(UpdateGroup updateGroup);

        Guid GetUniqueID(ItemType item);
    }

    public interface IValidatorResult<ItemType>
    {
        IList<IError<ItemType>> errors { get; }

        ItemType relatedItem { get; set; }

        UpdateGroup relatedGroup { get; set; }
    }

    public interface IBundlerTransaction
    {
        ITransaction CreateTransaction(string name);
    }

    public interface IUIFramework<ItemType>
    {
        void EndUpdate(Dictionary<UpdateGroup, List<ItemType>> updateList, bool hasMoreUpdates);

        void StartProcessing();

        void CleanUp();
    }

    public delegate void SaveItemToHistoryNotificationHandler();
}
