using System;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Boundaries
{
    /// <summary>
    /// Ties a settings dialog to the data it edits: Init takes the system, the bundler that
    /// collects the changes and the dialog, and makes the selection provider, the GUI updater,
    /// the error pool and the update cycle (UIFramework) that validates changes and refreshes the
    /// pages. CleanUp detaches the cycle from the bundler when the dialog closes.
    /// </summary>
    public class DialogController<ItemType> : IDialogController<ItemType> where ItemType : class
    {
        private readonly bool _overrideLabelVersion;
        private UIFramework<ItemType> _uiFramework;

        /// <param name="overrideLabelVersion">Whether the dialog's label pages use the newer
        /// label version.</param>
        public DialogController(bool overrideLabelVersion)
        {
            _overrideLabelVersion = overrideLabelVersion;
        }

        public ICPSystem CPSystem { get; private set; }

        public ISelectionProvider<ItemType> SelectionProvider { get; private set; }

        public IGUIUpdater<ItemType> GUIUpdater { get; private set; }

        public IBundler<ItemType> Bundler { get; private set; }

        public IErrorPool<ItemType> ErrorPool { get; private set; }

        public IItemHistory<ItemType> ItemHistory { get; private set; }

        public IUIFramework<ItemType> UIFramework
        {
            get { return _uiFramework; }
        }

        public bool OverrideLabelVersion
        {
            get { return _overrideLabelVersion; }
        }

        public bool IsStartedFromNew { get; set; }

        public IQuarorioResult Init(ICPSystem cpSystem, IValidatorFactory<ItemType> validatorFactory, IItemHistory<ItemType> itemHistory,
            IDialogAccess<ItemType> dialog, IBundler<ItemType> bundler, IResources resources)
        {
            if (cpSystem == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("cpSystem"));
            }
            if (bundler == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("bundler"));
            }

            CPSystem = cpSystem;
            Bundler = bundler;
            ItemHistory = itemHistory;
            SelectionProvider = new SelectionProvider<ItemType>();
            GUIUpdater = new GUIUpdater<ItemType>();
            ErrorPool = new ErrorPool<ItemType>();
            _uiFramework = new UIFramework<ItemType>(this, validatorFactory, dialog);

            Bundler.OnStartUpdate += _uiFramework.StartProcessing;
            Bundler.OnEndUpdate += _uiFramework.EndUpdate;

            return QuarorioResultFactory.GetSuccess();
        }

        public void CleanUp()
        {
            if (Bundler != null && _uiFramework != null)
            {
                Bundler.OnStartUpdate -= _uiFramework.StartProcessing;
                Bundler.OnEndUpdate -= _uiFramework.EndUpdate;
            }

            if (_uiFramework != null)
            {
                _uiFramework.CleanUp();
            }
        }
    }
}
