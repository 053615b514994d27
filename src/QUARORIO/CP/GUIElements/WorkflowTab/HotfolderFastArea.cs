/*
 * Shows details for the hotfolder currently selected in the program, in a single Overview tab that
 * hosts a HotfolderFastAreaGeneral page. The control listens to two sources: hotfolder selection
 * events from the selection pool and hotfolder update events from the system's updates collector.
 * Both handlers first move themselves onto the UI thread, then look the hotfolder up in the
 * hotfolder pool and pass it to UpdateUI. UpdateUI fills in the name, status, connection and
 * workflow names. The id of the shown hotfolder is kept in _currentHotFolderId, which filters
 * later updates and drives the workflow lookup. Subscriptions are made in the ICPSystem
 * constructor and removed again in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes.System;
using QUARORIO.Selection;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Types;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Localized.Resources.Properties;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;


namespace QUARORIO.CP.GUIElements.WorkflowTab
{
    public partial class HotfolderFastArea : UserControl, IDetailView
    {
        /// <summary>
        /// Matches SelectedHotFolderChanged so that a call from another thread can be queued again
        /// with the same arguments through BeginInvoke.
        /// </summary>
        private delegate void SelectionDelegate(object sender, SelectionEventArgs<SelectionItem> e);
        private delegate void UpdateDelegate(UpdateItem[] updateIDs, bool fullRefresh);

        private ICPSystem _cpSystem = null;

        /// <summary>
        /// Stays Guid.Empty until UpdateUI first runs, so update events that arrive before any
        /// hotfolder is shown match nothing.
        /// </summary>
        private Guid _currentHotFolderId = Guid.Empty;

        private Controls.QuarorioTabPage _hotfolderTabPage;
        private HotfolderFastAreaGeneral _hotfolderGeneralPage;

        public bool HasSelection => true;

        public HotfolderFastArea()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Chains to this() so that the designer setup and palette colours are in place before the
        /// tab page is built and the events are attached.
        /// </summary>
        public HotfolderFastArea(ICPSystem cpSystem) : this()
        {
            this._cpSystem = cpSystem;
            SetupTabControl();
            LogInForHFSelection();
            this._cpSystem.UpdatesCollector.UpdatesHotfolderEvent += HotFoldersUpdated;
        }

        /// <summary>
        /// Runs after InitializeComponent, so these palette colours replace the fixed colours set
        /// in the designer.
        /// </summary>
        private void Init()
        {
            tcHotfolderFastArea.BorderColor = ProductPalette.Current.GetColor(ProductColors.TabControlBorder);
            tcHotfolderFastArea.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.SearchField);
        }

        private void CleanUp()
        {
            LogOutForHFSelection();
            this._cpSystem.UpdatesCollector.UpdatesHotfolderEvent -= HotFoldersUpdated;
        }

        /// <summary>
        /// Only takes focus when the page's form already holds focus, so hovering does not pull
        /// focus from another window.
        /// </summary>
        private void FastAreaMouseEnter(object sender, EventArgs e)
        {
            if (_hotfolderGeneralPage.ParentForm.ContainsFocus)
            {
                _hotfolderGeneralPage.Focus();
            }
        }

        private void SelectedHotFolderChanged(object sender, SelectionEventArgs<SelectionItem> e)
        {
            // A null result ends the call with nothing done. A true result queues the call on the
            // UI thread and returns. Only false goes on to touch the controls.
            bool? sameThread = InvokeCheck.InvokeRequiredShort(this);
            if (sameThread == null)
            {
                return;
            }
            if (sameThread != null && (bool)sameThread)
            {
                BeginInvoke(new SelectionDelegate(SelectedHotFolderChanged), new object[] { sender, e });
                return;
            }

            // The selection handler is detached while the display is rebuilt and attached again at
            // the end.
            LogOutForHFSelection();
            // Only the first selected item is shown. A null or empty list, or an id the pool
            // cannot resolve, leaves the display as it was.
            if (e.ItemList != null && e.ItemList.Count > 0)
            {
                var selItem = e.ItemList[0];
                var hotFolder = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(selItem.Guid);
                if (hotFolder != null)
                {
                    UpdateUI(hotFolder);
                }
            }

            LogInForHFSelection();
        }

        private void HotFoldersUpdated(UpdateItem[] updateIDs, bool fullRefresh)
        {
            bool? sameThread = InvokeCheck.InvokeRequiredShort(this);
            if (sameThread == null)
            {
                return;
            }
            if (sameThread != null && (bool)sameThread)
            {
                BeginInvoke(new UpdateDelegate(HotFoldersUpdated), new object[] { updateIDs, fullRefresh });
                return;
            }
            // Refreshes only when an update names the hotfolder on screen; fullRefresh is not
            // consulted. If the array holds the current id twice, the UI is rebuilt twice.
            foreach (var item in updateIDs)
            {
                if (item.ID == _currentHotFolderId)
                {
                    var hotFolder = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(item.ID);
                    if (hotFolder != null)
                    {
                        UpdateUI(hotFolder);
                    }
                }
            }
        }

        private void SetupTabControl()
        {
            _hotfolderGeneralPage = new HotfolderFastAreaGeneral();
            _hotfolderTabPage = new Controls.QuarorioTabPage(Resources.Overview, _hotfolderGeneralPage);
            tcHotfolderFastArea.AddNewTab(_hotfolderTabPage);

            // Hooks MouseEnter on the page itself and on its direct child controls only; controls
            // nested deeper are not wired.
            for (int i = 0; i < _hotfolderGeneralPage.Controls.Count; i++)
            {
                _hotfolderGeneralPage.Controls[i].MouseEnter += new EventHandler(FastAreaMouseEnter);
            }
            _hotfolderGeneralPage.MouseEnter += new EventHandler(FastAreaMouseEnter);
        }

        private void LogInForHFSelection()
        {
            // The hotfolder selection pool is obtained through Subscribe. LogOutForHFSelection
            // obtains it the same way to detach the handler.
            var selPool = _cpSystem.SystemPools.SelectionPool.Subscribe(SelectableType.Hotfolder);
            selPool.SelectionEvent += SelectedHotFolderChanged;
        }

        private void LogOutForHFSelection()
        {
            var selPool = _cpSystem.SystemPools.SelectionPool.Subscribe(SelectableType.Hotfolder);
            selPool.SelectionEvent -= SelectedHotFolderChanged;
        }

        private void UpdateUI(IHotfolder iHotFolder)
        {
            if (iHotFolder != null)
            {
                // Must be set before UpdateWorkflowUI, which reads this field to fetch the
                // workflows.
                _currentHotFolderId = iHotFolder.ID;

                _hotfolderGeneralPage.HotfolderName = iHotFolder.Name;

                SetStatusUI(iHotFolder);

                UpdateConnnectionUI(iHotFolder);

                UpdateWorkflowUI();
            }
        }

        private void UpdateConnnectionUI(IHotfolder iHotFolder)
        {
            string localSpoolerPath = iHotFolder.Path;

            _hotfolderGeneralPage.SetConnection(iHotFolder.UseNTPrinter,
                                                iHotFolder.NTSpooler,
                                                localSpoolerPath);
        }

        private void SetStatusUI(IHotfolder iHotFolder)
        {
            // Any state not listed here keeps the previous picture and status text. Error and
            // Waiting insert the hotfolder's Message into a localized template.
            switch (iHotFolder.CurrentState)
            {
                case HotFolderState.Error:
                {
                    _hotfolderGeneralPage.HotFolderStatusPicture = Properties.Resources.Infostatus_error;
                    _hotfolderGeneralPage.Status = string.Format(QUARORIO.Localized.Resources.Properties.Resources.Error2, iHotFolder.Message);
                    break;
                }
                case HotFolderState.Inactive:
                {
                    _hotfolderGeneralPage.HotFolderStatusPicture = Properties.Resources.Infostatus_hold;
                    _hotfolderGeneralPage.Status = QUARORIO.Localized.Resources.Properties.Resources.OnHold;
                    break;
                }
                case HotFolderState.InProgress:
                {
                    _hotfolderGeneralPage.HotFolderStatusPicture = Properties.Resources.Infostatus_printing;
                    _hotfolderGeneralPage.Status = QUARORIO.Localized.Resources.Properties.Resources.Processing;
                    break;
                }
                case HotFolderState.Waiting: // waiting for user
                {
                    _hotfolderGeneralPage.HotFolderStatusPicture = Properties.Resources.Infostatus_waiting_for_user;
                    _hotfolderGeneralPage.Status = string.Format(QUARORIO.Localized.Resources.Properties.Resources.Warning2, iHotFolder.Message);
                    break;
                }
            }
        }

        private void UpdateWorkflowUI()
        {
            IList<string> list = new List<string>();
            // Failures from the workflow pool are traced, not thrown. Names collected before the
            // failure are still shown, and a null result gives an empty list. For example, sorted
            // workflows A and B display as [A, B].
            try
            {
                IList<IWorkflow> workflows = _cpSystem.SystemPools.WorkflowPool.GetAllWorkflowsForHotfolderSorted(_currentHotFolderId);
                if (workflows != null)
                {
                    for (int i = 0; i < workflows.Count; i++)
                    {
                        list.Add(workflows[i].Name);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "UpdateWorkflowUI", e.Message));
            }

            _hotfolderGeneralPage.WorkflowNames = list;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the selection and update handlers before the designer components are
                // released.
                CleanUp();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
