/*
 * Hosts the workflow grid and keeps its selection in step with the shared selection pool, which
 * has three channels: hotfolders (InputGroup), workflows (InputRow) and printers (Output). Init
 * must run before anything else. It builds the controller and toolbar, attaches context menus, and
 * subscribes to and publishes on the three channels. Clicks in the grid reach the pool through
 * mOverviewController_OverviewSelectionChanged, and pool events come back through the
 * On...Selection handlers. Each path unhooks its own handler while it forwards the change, so one
 * side's update does not echo back into the other. Double-clicks, link clicks and Enter presses
 * become named menu commands.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using BasicTools;
using QUARORIO.CP.DragDrop;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using BasicTools.DragDrop;
using QUARORIO.Selection;
using QUARORIO.Tools.Attributes;
using QUARORIO.Types;
using QUARORIO.Controls.WorkflowView.EventArguments;
using QUARORIO.CPTypes;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Localized.Resources.Properties;
using MessageBox = System.Windows.Forms.MessageBox;
using QUARORIO.Controls.WorkflowView.Enums;
using QUARORIO.Controls.WorkflowView.Control;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.FilterEngine;
using BasicTools.Help;


namespace QUARORIO.CP.GUIElements
{
    [QUARORIOContextHelp("19")]
    public class WorkflowOverview : UserControl, IOutputTabPage
    {
        #region Variables
        /// <summary>
        /// Set in Init; every later method reads the pools and product info from it.
        /// </summary>
        private ICPSystem _cpSystem;
        private UserControl mToolBar;
        private WorkflowOverViewController mOverviewController;
        /// <summary>
        /// Rebuilt from scratch on each grid selection change; holds only hotfolder GUIDs that the
        /// hotfolder pool resolved.
        /// </summary>
        private List<SelectionItem> _selectedHotfolders = new List<SelectionItem>();
        /// <summary>
        /// Same rule as _selectedHotfolders, for workflows that the workflow pool resolved.
        /// </summary>
        private List<SelectionItem> _selectedWorkflows = new List<SelectionItem>();
        /// <summary>
        /// Pool subscriptions feed changes made elsewhere into the grid; the publishers below push
        /// grid clicks out to the pool.
        /// </summary>
        private ISelectionSubscribe<SelectionItem> _subscribeHotFolder;
        private ISelectionSubscribe<SelectionItem> _subscribeWorkflow;
        private ISelectionSubscribe<SelectionItem> _subscribePrinter;
        private ISelectionPublish<SelectionItem> _hotFolderSelectionPublisher;
        private ISelectionPublish<SelectionItem> _workflowSelectionPublisher;
        private ISelectionPublish<SelectionItem> _printerSelectionPublisher;
        /// <summary>
        /// Set only when the last grid selection was a printer header cell; every new grid
        /// selection resets it.
        /// </summary>
        private bool _isPrinterHeaderSelected = false;
        private DragDropGUIController _ddControler;
        /// <summary>
        /// Lets the pool handlers re-post themselves onto the UI thread with BeginInvoke.
        /// </summary>
        private delegate void SelectionDelegate(object sender, SelectionEventArgs<SelectionItem> e);
        #endregion

        #region Properties
        /// <summary>
        /// A plain flag; nothing in this class reads it.
        /// </summary>
        public bool Active
        {
            get { return mActive; }
            set { mActive = value; }
        }
        private bool mActive = true;

        /// <summary>
        /// Null until Init has created the WorkflowToolBar.
        /// </summary>
        public UserControl ToolBar
        {
            get { return mToolBar; }
        }
        /// <summary>
        /// Exposes the controller through its selection interface; null before Init.
        /// </summary>
        public IWorkflowOverViewSelection CellSelectionMgr
        {
            get { return mOverviewController; }
        }
        /// <summary>
        /// Returns the live list, so a later grid selection change clears or refills what a caller
        /// already holds.
        /// </summary>
        public List<SelectionItem> SelectedHotfolders
        {
            get { return _selectedHotfolders; }
        }

        public List<SelectionItem> SelectedWorkflows
        {
            get { return _selectedWorkflows; }
        }
        public bool IsPrinterHeaderSelected
        {
            get { return _isPrinterHeaderSelected; }
        }
        #endregion

        #region .ctor

        /// <summary>
        /// When enable is false the grid is hidden and a fixed-position label with the
        /// light-version message is shown in its place. The whole control is also disabled, so it
        /// takes no input.
        /// </summary>
        public WorkflowOverview(bool enable)
        {
            InitializeComponent();

            // Replaces the designer colour set in InitializeComponent with the palette colour.
            mOverviewTableCtrl.BackColor = ProductPalette.Current.GetColor(ProductColors.WorkflowOverviewBackgroundColor);
            mOverviewTableCtrl.Visible = enable;

            if (!enable)
            {
                Label lbl = new Label();
                lbl.Location = new Point(200, 250);
                lbl.Text = Resources.ColorProofLightVersionMessage;
                lbl.AutoSize = true;
                lbl.Font = new System.Drawing.Font("Verdana", 12F);
                Controls.Add(lbl);

            }
            this.Enabled = enable;
        }
        #endregion

        #region Methods

        #region Clean Up Methods
        /// <summary>
        /// Called from Dispose to unhook pool and grid events so the pool no longer calls back into
        /// a disposed control.
        /// </summary>
        private void CleanUp()
        {
            _subscribeHotFolder.SelectionEvent -= OnHotFolderSelection;
            _subscribeWorkflow.SelectionEvent -= OnWorkflowSelection;
            _subscribePrinter.SelectionEvent -= OnPrinterSelection;
            mOverviewTableCtrl.HandleCreated -= OverviewTableCtrlHandleCreated;
            mOverviewTableCtrl.WorkflowDoubleClicked -= OverviewTableCtrlInputRowDoubleClicked;
            mOverviewTableCtrl.HotfolderDoubleClicked -= OverviewTableCtrlInputGroupRowDoubleClicked;
            mOverviewTableCtrl.CellWithLinkClicked -= OnOverviewTableCtrlCellWithLinkClick;
        }
        #endregion

        /// <summary>
        /// The controller is created before the toolbar and before any events are hooked, because
        /// the selection handlers and HandleCreated call into it.
        /// </summary>
        public void Init(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;

            mOverviewController = new WorkflowOverViewController(mOverviewTableCtrl, _cpSystem);

            WorkflowToolBar wfToolBar = new WorkflowToolBar();

            // With a remote-proof-only licence the toolbar is still built and initialised but
            // starts disabled.
            if (_cpSystem.ProductInfo.IsRemoteProofOnlyLicenseAvailable())
            {
                wfToolBar.Enabled =  false;
            }

            wfToolBar.Initialise(_cpSystem);
            wfToolBar.TabStop = false;
            mToolBar = wfToolBar;

            // The controller is initialised before its OverviewSelectionChanged is hooked, so
            // selection changes made during Init are not published to the pool.
            mOverviewController.Init();
            mOverviewController.OverviewSelectionChanged += mOverviewController_OverviewSelectionChanged;

            // The context menus come from the main form, so grid menus share their commands with
            // the rest of the application.
            mOverviewTableCtrl.ContextMenuStrip = AppForm.Controling.Main.WorkflowOverviewContextMenu;
            mOverviewTableCtrl.PrinterHeaderContexMenu = AppForm.Controling.Main.WorkflowPrinterContextMenu;
            mOverviewTableCtrl.HotfolderContexMenu = AppForm.Controling.Main.HotFolderContextMenu;
            mOverviewTableCtrl.WorkflowContexMenu = AppForm.Controling.Main.WorkflowContextMenu;
            mOverviewTableCtrl.ValueFieldContexMenu = AppForm.Controling.Main.WorkflowOverviewContextMenu;

            // One subscription per type. Each handler mirrors pool changes of that type into the
            // grid.
            _subscribeHotFolder = _cpSystem.SystemPools.SelectionPool.Subscribe(SelectableType.InputGroup);
            _subscribeWorkflow = _cpSystem.SystemPools.SelectionPool.Subscribe(SelectableType.InputRow);
            _subscribePrinter = _cpSystem.SystemPools.SelectionPool.Subscribe(SelectableType.Output);

            _subscribeHotFolder.SelectionEvent += OnHotFolderSelection;
            _subscribeWorkflow.SelectionEvent += OnWorkflowSelection;
            _subscribePrinter.SelectionEvent += OnPrinterSelection;

            // Publishers for the same three types; the grid's own selection changes are pushed
            // through these.
            _hotFolderSelectionPublisher = _cpSystem.SystemPools.SelectionPool.Publish(SelectableType.InputGroup);
            _workflowSelectionPublisher = _cpSystem.SystemPools.SelectionPool.Publish(SelectableType.InputRow);
            _printerSelectionPublisher = _cpSystem.SystemPools.SelectionPool.Publish(SelectableType.Output);

            // The first full refresh is deferred until the grid has a window handle; see
            // OverviewTableCtrlHandleCreated.
            mOverviewTableCtrl.HandleCreated += OverviewTableCtrlHandleCreated;
            mOverviewTableCtrl.WorkflowDoubleClicked += OverviewTableCtrlInputRowDoubleClicked;
            mOverviewTableCtrl.HotfolderDoubleClicked += OverviewTableCtrlInputGroupRowDoubleClicked;
            mOverviewTableCtrl.PrinterDoubleClicked += OnOverviewTableCtrlOutputColumnCellDoubleClicked;
            mOverviewTableCtrl.CellWithLinkClicked += OnOverviewTableCtrlCellWithLinkClick;
            mOverviewTableCtrl.PrinterToolTip = Resources.ChangePaper;

            _ddControler = new DragDropGUIController(_cpSystem);
            // Registers the grid as a drop target that accepts only FileInfoCopy data; drops go to
            // the drag-drop controller's workflow-overview handler.
            DragDropHandler.Instance.MakeReceiver(mOverviewTableCtrl, _ddControler.HandleWfOverviewDragDrop, new IDragDropData[] { DragDropHandler.Instance.FileInfoCopy });
            mOverviewTableCtrl.OnWfHfEnterPress += mOverviewTableCtrl_OnWfHfEnterPress;
        }

        /// <summary>
        /// Undoes Init's subscriptions and then lets the controller shut down; call it before
        /// discarding the control.
        /// </summary>
        public void Exit()
        {
            mOverviewController.OverviewSelectionChanged -= mOverviewController_OverviewSelectionChanged;

            _subscribeHotFolder.SelectionEvent -= OnHotFolderSelection;
            _subscribeWorkflow.SelectionEvent -= OnWorkflowSelection;
            _subscribePrinter.SelectionEvent -= OnPrinterSelection;
            mOverviewTableCtrl.HandleCreated -= OverviewTableCtrlHandleCreated;
            mOverviewTableCtrl.WorkflowDoubleClicked -= OverviewTableCtrlInputRowDoubleClicked;
            mOverviewTableCtrl.CellWithLinkClicked -= OnOverviewTableCtrlCellWithLinkClick;
            mOverviewTableCtrl.HotfolderDoubleClicked -= OverviewTableCtrlInputGroupRowDoubleClicked;
            mOverviewTableCtrl.PrinterDoubleClicked -= OnOverviewTableCtrlOutputColumnCellDoubleClicked;
            mOverviewController.Exit();
        }

        /// <summary>
        /// Passes the filter to the controller, which rebuilds the grid with only the matching
        /// entries.
        /// </summary>
        public void RefreshWorkflowOverview(string filterText, FilterType filterType)
        {
            mOverviewController.FullFilteredRefresh(filterText, filterType);
        }

        public void CollapseExpandWorkflowList(bool isCollapsed)
        {
            mOverviewTableCtrl.CollapseExpandAllItemsInWorkflowList(isCollapsed);
        }


        #region Event Handlers
        /// <summary>
        /// Runs once. The selection handler is detached during FullRefresh so the rebuild does not
        /// publish selections to the pool. Afterwards this handler removes itself, so a later
        /// recreated handle does not trigger another full refresh.
        /// </summary>
        private void OverviewTableCtrlHandleCreated(object sender, EventArgs e)
        {
            //This is the first time we want a full refresh
            mOverviewController.OverviewSelectionChanged -= mOverviewController_OverviewSelectionChanged;

            mOverviewController.FullRefresh();

            mOverviewController.OverviewSelectionChanged += mOverviewController_OverviewSelectionChanged;

            mOverviewTableCtrl.HandleCreated -= OverviewTableCtrlHandleCreated;
        }

        //This method will set the pool selection 
        private void mOverviewController_OverviewSelectionChanged(object sender, WFOverviewSelectionChangedEventArgs e)
        {
            // Each grid change replaces the pool selection. All three publishers and both lists
            // are cleared first, then only the clicked cell's type is republished. For example,
            // selecting hotfolders A and B after a printer header leaves the printer deselected,
            // clears the flag, and publishes A and B.
            if (e == null) return;

            // Control the pool selection
            mOverviewController.OverviewSelectionChanged -= mOverviewController_OverviewSelectionChanged;

            _printerSelectionPublisher.DeselectAll();
            _hotFolderSelectionPublisher.DeselectAll();
            _workflowSelectionPublisher.DeselectAll();
            _selectedHotfolders.Clear();
            _selectedWorkflows.Clear();
            _isPrinterHeaderSelected = false;

            CellType cellType = e.TheCellType;

            switch (cellType)
            {
                case CellType.Printer:
                    _printerSelectionPublisher.SetSelection(new SelectionItem(e.PrinterID, SelectableType.Output), true, false);
                    _isPrinterHeaderSelected = true;
                    break;

                case CellType.HotFolder:
                    // Empty GUIDs and GUIDs the hotfolder pool cannot resolve are dropped.
                    // Contains prevents adding the same item twice.
                    foreach (Guid guid in e.SelectedHotfolders)
                    {
                        if (guid != Guid.Empty)
                        {
                            IHotfolder hotfolder = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(guid);

                            if (hotfolder != null)
                            {
                                SelectionItem selectedItem = new SelectionItem(guid, SelectableType.InputGroup);
                                if (!_selectedHotfolders.Contains(selectedItem))
                                    _selectedHotfolders.Add(selectedItem);
                            }
                        }
                    }
                    // The whole filtered list is published in one call, even when empty.
                    _hotFolderSelectionPublisher.SetSelection(_selectedHotfolders, true, false);

                    break;

                case CellType.WorkFlow:
                    // Same filtering as the hotfolder case, checked against the workflow pool.
                    foreach (Guid guid in e.SelectedWorkflows)
                    {
                        if (guid != Guid.Empty)
                        {
                            IWorkflow workflow = _cpSystem.SystemPools.WorkflowPool.GetWorkflow(guid);
                            if (workflow != null)
                            {
                                SelectionItem selectedItem = new SelectionItem(guid, SelectableType.InputRow);

                                if (!_selectedWorkflows.Contains(selectedItem))
                                    _selectedWorkflows.Add(selectedItem);
                            }
                        }
                    }
                    _workflowSelectionPublisher.SetSelection(_selectedWorkflows, true, false);
                    break;
            }

            // Allow events to receive selection again
            mOverviewController.OverviewSelectionChanged += mOverviewController_OverviewSelectionChanged;
        }

        /// <summary>
        /// Pool events can arrive on another thread, so the call is re-posted to the UI thread with
        /// BeginInvoke and returns at once. The subscription is dropped while the grid is updated
        /// so the change does not come back through this handler.
        /// </summary>
        private void OnHotFolderSelection(object sender, SelectionEventArgs<SelectionItem> e)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new SelectionDelegate(OnHotFolderSelection), new object[] { sender, e });
                return;
            }

            _subscribeHotFolder.SelectionEvent -= OnHotFolderSelection;

            try
            {
                if (e == null)
                    return;

                if (e.IsSelected)
                {
                    // Only a selection of exactly one item is mirrored; empty or multi-item events
                    // leave the grid unchanged.
                    if (e.ItemList != null && e.ItemList.Count > 0 && e.ItemList.Count == 1)
                    {
                        mOverviewController.SelectHotFolder(e.ItemList[0].Guid);
                    }
                }
                else
                {
                    if (e.ItemList != null && e.ItemList.Count > 0 && e.ItemList.Count == 1)
                    {
                        mOverviewController.DeselectHotfolder(e.ItemList[0].Guid);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged with the class and handler name, then rethrown.
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "OnHotFolderSelection", ex.Message));
                throw;
            }

            _subscribeHotFolder.SelectionEvent += OnHotFolderSelection;
        }

        /// <summary>
        /// Like OnHotFolderSelection, but only selections are mirrored; deselect events leave the
        /// grid as it is.
        /// </summary>
        private void OnWorkflowSelection(object sender, SelectionEventArgs<SelectionItem> e)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new SelectionDelegate(OnWorkflowSelection), new object[] { sender, e });
                return;
            }

            _subscribeWorkflow.SelectionEvent -= OnWorkflowSelection;

            try
            {
                if (e != null && e.IsSelected)
                {
                    if (e.ItemList != null && e.ItemList.Count > 0 && e.ItemList.Count == 1)
                    {
                        mOverviewController.SelectWorkflow(e.ItemList[0].Guid);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "OnWorkflowSelection", ex.Message));
                throw;
            }
            _subscribeWorkflow.SelectionEvent += OnWorkflowSelection;
        }

        /// <summary>
        /// The thread check returns a nullable bool. True re-posts to the UI thread. False handles
        /// the event here. Null matches neither branch, so the event is dropped.
        /// </summary>
        private void OnPrinterSelection(object sender, SelectionEventArgs<SelectionItem> e)
        {
            bool? invokeRequired = InvokeCheck.InvokeRequiredLong(this);
            if (invokeRequired == true)
            {
                this.BeginInvoke(new SelectionDelegate(OnPrinterSelection), new object[] { sender, e });
                return;
            }

            if (invokeRequired == false)
            {
                if (e == null) return;

                try
                {
                    _subscribePrinter.SelectionEvent -= OnPrinterSelection;
                    if (e.IsSelected)
                    {
                        // Unlike the hotfolder and workflow handlers, any non-empty list is
                        // accepted and only its first item is used.
                        if (e.ItemList != null && e.ItemList.Count > 0)
                        {
                            mOverviewController.SelectPrinter(e.ItemList[0].Guid);
                        }
                    }
                    else
                    {
                        if (e.ItemList != null && e.ItemList.Count > 0)
                        {
                            mOverviewController.DeselectPrinter(e.ItemList[0].Guid);
                        }
                    }
                    _subscribePrinter.SelectionEvent += OnPrinterSelection;
                }
                catch (Exception ex)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "OnPrinterSelection", ex.Message));
                    throw;
                }
            }
        }

        /// <summary>
        /// Every double-click or link handler sends a fixed command name with this control's Name
        /// as the source. Nothing happens when no menu control exists.
        /// </summary>
        private void OverviewTableCtrlInputGroupRowDoubleClicked(object sender, DoubleClickedEventArgs e)
        {
            if (AppForm.MenuControl != null)
            {
                AppForm.MenuControl.ExecuteCommand(Name, "Hotfolder.Edit");
            }
        }

        private void OverviewTableCtrlInputRowDoubleClicked(object sender, DoubleClickedEventArgs e)
        {
            if (AppForm.MenuControl != null)
            {
                AppForm.MenuControl.ExecuteCommand(Name, "Workflow.Edit");
            }
        }

        private void OnOverviewTableCtrlOutputColumnCellDoubleClicked(object sender, DoubleClickedEventArgs e)
        {
            if (AppForm.MenuControl != null)
            {
                AppForm.MenuControl.ExecuteCommand(Name, "Printer.ChangePaper");
            }
        }
        private void OnOverviewTableCtrlCellWithLinkClick(object sender, DataGridViewCellEventArgs e)
        {
            if (AppForm.MenuControl != null)
            {
                AppForm.MenuControl.ExecuteCommand(Name, "Hotfolder.EditRuleSets");
            }
        }

        /// <summary>
        /// Enter on a hotfolder or workflow cell sends the same edit command as a double-click;
        /// other cell types are ignored.
        /// </summary>
        private void mOverviewTableCtrl_OnWfHfEnterPress(object sender, EnterPressEventArgs e)
        {
            switch (e.CellType)
            {
                case CellType.HotFolder:
                    if (AppForm.MenuControl != null)
                    {
                        AppForm.MenuControl.ExecuteCommand(Name, "Hotfolder.Edit");
                    }
                    break;
                case CellType.WorkFlow:
                    if (AppForm.MenuControl != null)
                    {
                        AppForm.MenuControl.ExecuteCommand(Name, "Workflow.Edit");
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// F1 opens context help for this control and marks the key as handled. All other keys go
        /// to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        /// <summary>
        /// CleanUp runs only on explicit disposal, not during finalisation, before the designer
        /// components are released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();

                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. The back colour set here is overwritten by the palette colour
        /// in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkflowOverview));
            this.mOverviewTableCtrl = new QuarorioWorkflowViewCtrl();
            this.SuspendLayout();
            // 
            // mOverviewTableCtrl
            // 
            this.mOverviewTableCtrl.AllowDrop = true;
            resources.ApplyResources(this.mOverviewTableCtrl, "mOverviewTableCtrl");
            this.mOverviewTableCtrl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.mOverviewTableCtrl.DroppedOnHotfolderId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.mOverviewTableCtrl.HotfolderContexMenu = null;
            this.mOverviewTableCtrl.Name = "mOverviewTableCtrl";
            this.mOverviewTableCtrl.PrinterHeaderContexMenu = null;
            this.mOverviewTableCtrl.Tag = "354a5ad4-7585-453d-a2ea-1c4fc76880e9";
            this.mOverviewTableCtrl.ValueFieldContexMenu = null;
            this.mOverviewTableCtrl.WorkflowContexMenu = null;
            // 
            // WorkflowOverview
            // 
            this.AllowDrop = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mOverviewTableCtrl);
            resources.ApplyResources(this, "$this");
            this.Name = "WorkflowOverview";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The grid that both the controller and the event wiring work on; created in
        /// InitializeComponent.
        /// </summary>
        private QuarorioWorkflowViewCtrl mOverviewTableCtrl;
        private System.ComponentModel.IContainer components;
    }
}
