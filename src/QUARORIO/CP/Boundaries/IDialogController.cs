using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Boundaries
{
    /// <summary>
    /// What a dialog and its pages share: the system, the edited data (SelectionProvider), the
    /// bundler that collects changes, the updater that pushes them to the logged-in controls and
    /// the pool of validation errors. Init wires them once; CleanUp releases them when the dialog
    /// closes.
    /// </summary>
    public interface IDialogController<ItemType>
    {
        ICPSystem CPSystem { get; }

        ISelectionProvider<ItemType> SelectionProvider { get; }

        IGUIUpdater<ItemType> GUIUpdater { get; }

        IBundler<ItemType> Bundler { get; }

        IErrorPool<ItemType> ErrorPool { get; }

        IItemHistory<ItemType> ItemHistory { get; }

        IUIFramework<ItemType> UIFramework { get; }

        bool OverrideLabelVersion { get; }

        bool IsStartedFromNew { get; set; }

        IQuarorioResult Init(ICPSystem cpSystem, IValidatorFactory<ItemType> validatorFactory, IItemHistory<ItemType> itemHistory,
            IDialogAccess<ItemType> dialog, IBundler<ItemType> bundler, IResources resources);

        void CleanUp();
    }
}
