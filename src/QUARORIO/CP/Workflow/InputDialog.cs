/*
 * Hosts the settings dialog for one hotfolder. Init takes a dialog controller and builds a
 * SettingsControl with an input page, an optional workflow order page and a cleanup page. It then
 * joins the controller's error pool and registers update callbacks with the application menu
 * controller. Each error pool change is marshalled to the UI thread and copied into a
 * DbDialogsErrorObserver. UpdateErrorVisualiser then enables or disables Save and picks the colour
 * that tableLayoutPanel_CellPaint fills behind the error strip. Toolbar buttons and menu items
 * share click handlers, and the edit, activate, hold and continue commands go through the menu
 * controller, which calls the Update methods back.
 */
#region Namespaces

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.JobImageDlg;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.ControlUtilties;
using QUARORIO.UIErrorUpdater;
using BasicTools.Help;
using QUARORIO.Types;
using QUARORIO.Controls;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.CPTypes;

#endregion


namespace QUARORIO.CP.Workflow
{
    public partial class InputDialog : Form, IDialogAccess<IWorkflowElement>, IErrorObserver
    {
        #region Fields

        /// <summary>
        /// Set only by Init with a non-null controller; CleanUp and InitializeProduct check it for
        /// null before use.
        /// </summary>
        private IDialogController<IWorkflowElement> _dialogController;
        private SettingsControl<IWorkflowElement> _settingsControl;
        /// <summary>
        /// Created once by CreatePages and reused when the pages are rebuilt, so
        /// RelatedWorkflowCollection always reaches the same instance; CleanUp disposes it
        /// separately.
        /// </summary>
        private WorkflowOrderControl               _wfOCtrl;

        /// <summary>
        /// Holds the warning descriptions shown by the error visualizer; created in Init and
        /// refilled from scratch on every error pool change.
        /// </summary>
        private DbDialogsErrorObserver             _errorObserver;
        /// <summary>
        /// Decides whether CreatePages adds the workflow order tab; Init sets it to false for
        /// Job_Files hotfolders, and Ctrl+Alt+F12 toggles it only for those.
        /// </summary>
        private bool                               _showWorkflowOrder = true;
        /// <summary>
        /// Colour painted behind table cell (0, 2); it starts as the same orange
        /// UpdateErrorVisualiser uses when errors block saving.
        /// </summary>
        private Color                              _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);

        /// <summary>
        /// Each key serves both as the id for RegisterForUpdateUI and as the command passed to
        /// ExecuteCommand.
        /// </summary>
        private const string EDIT                 = "HotfolderSettings.InputSettings.Edit";
        private const string ACTIVATE_DEACTIVATE   = "HotfolderSettings.WorkflowOrder.ActivateDeactivate";
        private const string HOLD                 = "HotfolderSettings.WorkflowOrder.Hold";
        private const string CONTINUE             = "HotfolderSettings.WorkflowOrder.Continue";

        private delegate void InitializationEndDelegate();

        #endregion

        #region Constructor

        public InputDialog()
        {
            InitializeComponent();

            // Palette colours replace the fixed colours set by the designer code.
            _labelLeft.BackColor = ProductPalette.Current.GetColor(ProductColors.SoftCommonLighten);

            toolStrip.BackColor = ProductPalette.Current.GetColor(ProductColors.SoftCommon);

            settingsToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.BoxFontSelected);
            helpToolStripMenuItem.ForeColor     = ProductPalette.Current.GetColor(ProductColors.BoxFontSelected);

            // Save starts disabled. InitializationEnd enables it unless errors block saving, and
            // after that the error state decides.
            saveToolStripButton.Enabled = saveToolStripMenuItem.Enabled = false;

            QATools.Namer.ApplyTo(this);
        }

        #endregion

        #region Public Properties, Events...

        /// <summary>
        /// Called only from Dispose(true). Logging out of the error pool first stops further
        /// ErrorPoolChanged callbacks before the controls they touch are disposed.
        /// </summary>
        private void CleanUp()
        {
            if (_dialogController != null)
            {
                _dialogController.ErrorPool.LogOut(this);
                _dialogController.CleanUp();
            }

            foreach (Control control in Controls)
            {
                control.Dispose();
            }

            if (_wfOCtrl != null)
                _wfOCtrl.Dispose();
        }

        /// <summary>
        /// _wfOCtrl exists only after Init has run CreatePages, so this property is for use after
        /// Init.
        /// </summary>
        public IList<IWorkflow> RelatedWorkflowCollection
        {
            get { return _wfOCtrl.RelatedWorkflowCollection;}
            set { _wfOCtrl.RelatedWorkflowCollection = value; }
        }

        /// <summary>
        /// Init the object
        /// </summary>
        /// <param name="dialogController"></param>
        public void Init(IDialogController<IWorkflowElement> dialogController)
        {
            // With a null controller the dialog gets no pages, no error observer and no menu
            // callbacks.
            if (dialogController == null) return;

            _dialogController = dialogController;
            // The data root is cast to IHotfolder, so the controller's DataRoot has to implement
            // it.
            _showWorkflowOrder = ((IHotfolder)dialogController.SelectionProvider.DataRoot).HotfolderType != HotfolderType.Job_Files;

            IWorkflowElement hf = this._dialogController.SelectionProvider.DataRoot;

            string name = hf.Name;
            if (string.IsNullOrEmpty(name))
            {
                name = Resources.DlgTitle_HotfolderNew;
            }
            // For example, an unnamed hotfolder shows the title prefix followed by the "new
            // hotfolder" text.
            Text = Resources.DlgTitle_HotfolderProps + name;

            // The observer must exist before LogIn, because pool notifications run
            // SyncErrorPoolChanged, which clears and fills it.
            _errorObserver = new DbDialogsErrorObserver();
            hotfolderSettingsErrorVisualizer.Init(_errorObserver);

            _dialogController.ErrorPool.LogIn(this);
            _settingsControl = new SettingsControl<IWorkflowElement>(); 
            // CreatePages also creates _wfOCtrl on this first call.
            _settingsControl.Init(_dialogController, CreatePages(), String.Empty);
            _settingsControl.Dock = DockStyle.Fill;
            _settingsControl.TabIndex = 2;
            _panelCenter.Controls.Add(_settingsControl);

            InitializeProduct();
            QATools.Namer.ApplyTo(this);

            // The menu controller calls these back to set the enabled, visible and checked state
            // of the matching button and menu item.
            AppForm.Controller.MenuController.RegisterForUpdateUI(EDIT, new UpdateUIDelegate(UpdateEdit));
            AppForm.Controller.MenuController.RegisterForUpdateUI(ACTIVATE_DEACTIVATE, new UpdateUIDelegate(UpdateActivateDeactivate));
            AppForm.Controller.MenuController.RegisterForUpdateUI(HOLD, new UpdateUIDelegate(UpdateHold));
            AppForm.Controller.MenuController.RegisterForUpdateUI(CONTINUE, new UpdateUIDelegate(UpdateContinue));
        }

        /// <summary>
        /// Event handler for synchronized error changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SyncErrorPoolChanged(object sender, EventArgs e)
        {
            // Assigned per error from its rank; each description is built with the type assigned
            // last.
            WarningType worstWarningtype = WarningType.None;
            _errorObserver.CleanUp();

            IList<IError<IWorkflowElement>> theleeErrori;
            IQuarorioResult rs = _dialogController.ErrorPool.GetAllErrors(out theleeErrori);
            // If the query does not succeed, the observer stays empty, so UpdateErrorVisualiser
            // enables Save and shows green.
            bool ok = rs.Succeeded;
            if (ok && theleeErrori != null)
            {
                foreach (IError<IWorkflowElement> error in theleeErrori)
                {
                    switch (error.Rank)
                    {
                        case MsgRank.Error:
                            worstWarningtype = WarningType.Error;
                            break;
                        case MsgRank.Warning:
                            worstWarningtype = WarningType.Warning;
                            break;
                        case MsgRank.Info:
                            worstWarningtype = WarningType.Information;
                            break;
                    }
                    IWarningDescription quarorioWD = new QuarorioWarningDescription(error.Description, worstWarningtype, error.Description);
                    _errorObserver.AddError(quarorioWD);
                }
            }

            // We got the news already so update us.
            UpdateErrorVisualiser();

            // Notify the observers of errormessages about the change.
            _errorObserver.ErrorListChangedFireUp();
        }

        /// <summary>
        /// Error pool notification.
        /// </summary>
        public void ErrorPoolChanged()
        {
            // Pool notifications may arrive on another thread; BeginInvoke queues the update on
            // the UI thread and returns at once.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<EventArgs>(this.SyncErrorPoolChanged), this, new EventArgs());
                return;
            }

            SyncErrorPoolChanged(this, new EventArgs());
        }

        /// <summary>
        /// The dialog offers no action for any error, so this always returns false.
        /// </summary>
        public bool ExecuteErrorAction(IError<IWorkflowElement> anError)
        {
            return false;
        }

        public void DataLoaded()
        {
        }

        public void InitializationEnd()
        {
            // Skips the update while the form is being torn down.
            if (Disposing)
                return;

            // Same marshalling as ErrorPoolChanged: queued when called off the UI thread, run
            // directly otherwise.
            if (true == InvokeCheck.InvokeRequiredShort(this))
                BeginInvoke(new InitializationEndDelegate(this.InitializationEndInvoked));
            else
                InitializationEndInvoked();
        }

        private void InitializationEndInvoked()
        {
            saveToolStripButton.Enabled = saveToolStripMenuItem.Enabled = true;
            // _errorObserver is null when Init got no controller; otherwise the recheck can
            // disable Save again right away if errors are present.
            if (_errorObserver != null)
                UpdateErrorVisualiser();
        }

        public void StartProcessing()
        {
        }

        public void EndProcessing()
        {
        }

        /// <summary>
        /// Does nothing without a controller; otherwise takes the icon from the product info and
        /// the background from the palette.
        /// </summary>
        private void InitializeProduct()
        {
            if (_dialogController == null)
                return;
            
            Icon = _dialogController.CPSystem.ProductInfo.ProductIcon;
            BackColor = ProductPalette.Current.GetColor(ProductColors.SoftCommonLighten);
        }

        /// <summary>
        /// Pages come in this order: input settings, workflow order (only when _showWorkflowOrder
        /// is true), cleanup. None passes licences or an extra tab checker.
        /// </summary>
        private List<SettingsControlPageHelper<IWorkflowElement>> CreatePages()
        {
            var rv = new List<SettingsControlPageHelper<IWorkflowElement>>();
            
            
            // create the tabpages
            AddPage(Resources.Hotfolder_InputSettings_TabTitle, Resources.InputSettings, new InputSettingsHFControl(),
                new Bitmap(Properties.Resources.tab_inputSettings), null, null, ref rv);

            _wfOCtrl = _wfOCtrl ?? new WorkflowOrderControl();
            if (_showWorkflowOrder)
            {
                AddPage(Resources.Hotfolder_WFOrder_TabTitle, Resources.WFOrder, _wfOCtrl,
                    new Bitmap(Properties.Resources.tab_main_workflows), null, null, ref rv);
            }
            AddPage(Resources.Hotfolder_Cleanup_TabTitle, Resources.Hotfolder_Dialog_Cleanup_ButtonText, new CleanupBackupWFControl(),
                new Bitmap(Properties.Resources.tab_main_CleanUp), null, null, ref rv);

            return rv;
        }

        /// <summary>
        /// Fills each page control into its area and formats the group name before wrapping the
        /// control in a page helper appended to pageList.
        /// </summary>
        private void AddPage(string pageName, string groupName, Control ctrl, Bitmap image, List<Licenses> lics,
             IAdditionalTabChecking<IWorkflowElement> checker, ref List<SettingsControlPageHelper<IWorkflowElement>> pageList)
        {
            ctrl.Dock = DockStyle.Fill;
            groupName = QuarorioNavigationButtonControl.FormatResourceString(groupName);

            var page = new SettingsControlPageHelper<IWorkflowElement>(pageName, groupName, TabInitHelper<IWorkflowElement>.Create(ctrl, lics, checker), image);
            pageList.Add(page);
        }

        /// <summary>
        /// Scans the observer's list; the first Error stops the scan and disables Save, while
        /// warnings only set a flag. Example: [Info, Warning] gives Save enabled and LemonChiffon;
        /// [Warning, Error] gives Save disabled and orange; an empty or null list gives green.
        /// </summary>
        private void UpdateErrorVisualiser()
        {
            List<IWarningDescription> errList = _errorObserver.GetAllErrors();
            bool saveEnable = true;
            bool hasWarning = false;

            if (errList != null)
            {
                foreach (IWarningDescription err in errList)
                {
                    if (err.Type == WarningType.Error)
                    {
                        saveEnable = false;
                        break;
                    }
                    else if (err.Type == WarningType.Warning)
                    {
                        hasWarning = true;
                    }
                }
            }

            saveToolStripButton.Enabled = saveEnable;
            saveToolStripMenuItem.Enabled = saveEnable;
            // The visualizer takes keyboard focus only while errors block saving.
            hotfolderSettingsErrorVisualizer.TabStop = !saveEnable;

            if (saveEnable)
            {
                if (hasWarning)
                {
                    _errorVisualizerBackColor = Color.LemonChiffon;
                }
                else
                {
                    _errorVisualizerBackColor = Color.FromArgb(187, 255, 184);
                }
            }
            else
            {
                _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);
            }

            // Repainting the table raises CellPaint, which draws the colour chosen above.
            tableLayoutPanel.Refresh();
        }

        #endregion

        #region Menu functions

        /// <summary>
        /// Button and menu item get the same state; the separators before edit follow its
        /// visibility.
        /// </summary>
        private void UpdateEdit(UpdateUIStruct uiStruct)
        {
            editToolStripButton.Enabled = editToolStripMenuItem.Enabled = uiStruct.Enabled;
            editToolStripButton.Visible = editToolStripMenuItem.Visible = uiStruct.Visible;
            quarorioToolStripButtonSeparator2.Visible = uiStruct.Visible;
            toolStripSeparator1.Visible = uiStruct.Visible;
        }

        private void UpdateActivateDeactivate(UpdateUIStruct uiStruct)
        {
            activateDeactivateToolStripButton.Enabled = activateDeactivateToolStripMenuItem.Enabled = uiStruct.Enabled;
            activateDeactivateToolStripButton.Visible = activateDeactivateToolStripMenuItem.Visible = uiStruct.Visible;
            // Checked also picks the tooltip: checked shows the deactivate text, unchecked the
            // activate text.
            activateDeactivateToolStripButton.Checked = uiStruct.Checked;

            quarorioToolStripButtonSeparator3.Visible = uiStruct.Visible;
            toolStripSeparator2.Visible = uiStruct.Visible;
            activateDeactivateToolStripButton.ToolTipText = uiStruct.Checked ? Resources.DeactivateWorkflow : Resources.ActivateWorkflow;
        }

        private void UpdateHold(UpdateUIStruct uiStruct)
        {
            holdToolStripButton.Enabled = holdToolStripMenuItem.Enabled = uiStruct.Enabled;
            holdToolStripButton.Visible = holdToolStripMenuItem.Visible = uiStruct.Visible;
            holdToolStripButton.Checked = uiStruct.Visible;

            // These separators are shared by the activate, hold and continue callbacks, so the one
            // called last sets their visibility.
            quarorioToolStripButtonSeparator3.Visible = uiStruct.Visible;
            toolStripSeparator2.Visible = uiStruct.Visible;
        }

        private void UpdateContinue(UpdateUIStruct uiStruct)
        {
            continueToolStripButton.Enabled = continueToolStripMenuItem.Enabled = uiStruct.Enabled;
            continueToolStripButton.Visible = continueToolStripMenuItem.Visible = uiStruct.Visible;
            continueToolStripButton.Checked = uiStruct.Visible;

            quarorioToolStripButtonSeparator3.Visible = uiStruct.Visible;
            toolStripSeparator2.Visible = uiStruct.Visible;
        }

        /// <summary>
        /// Shared by the cancel button and menu item; DialogResult is set before Close so the
        /// caller sees Cancel.
        /// </summary>
        private void _cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Shared by the Save button and menu item, which UpdateErrorVisualiser disables while
        /// errors exist.
        /// </summary>
        private void _okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            // Opens the same context help topic as F1 in ProcessCmdKey.
            QuarorioRipHelp.Instance.ShowContextHelp(null, "23");
        }
        #endregion

        #region overloaded Functions
        private void tableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            // Cell (0, 2) is the row holding the error visualizer, so only that cell gets the
            // status colour.
            if (e.Column == 0 && e.Row == 2)
            {
                using (SolidBrush red = new SolidBrush(_errorVisualizerBackColor))
                {
                    e.Graphics.FillRectangle(red, e.CellBounds);
                }
            }
        }

        /// <summary>
        /// These handlers only forward the command; the button state changes when the menu
        /// controller calls the Update methods.
        /// </summary>
        private void editToolStripButton_Click(object sender, EventArgs e)
        {
            AppForm.Controller.MenuController.ExecuteCommand(EDIT, EDIT);
        }

        private void activateDeactivateToolStripButton_Click(object sender, EventArgs e)
        {
            AppForm.Controller.MenuController.ExecuteCommand(ACTIVATE_DEACTIVATE, ACTIVATE_DEACTIVATE);
        }

        private void holdToolStripButton_Click(object sender, EventArgs e)
        {
            AppForm.Controller.MenuController.ExecuteCommand(HOLD, HOLD);
        }

        private void continueToolStripButton_Click(object sender, EventArgs e)
        {
            AppForm.Controller.MenuController.ExecuteCommand(CONTINUE, CONTINUE);
        }

        /// <summary>
        /// F1 and Ctrl+Alt+F12 are consumed and return true; Escape cancels and closes but still
        /// falls through to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.F1:
                    QuarorioRipHelp.Instance.ShowContextHelp(null, "23");
                    return true;
              
                case Keys.Control | Keys.Alt | Keys.F12:
                    // Only Job_Files hotfolders can toggle the workflow order tab; for others the
                    // key is consumed without effect.
                    if (((IHotfolder)_dialogController.SelectionProvider.DataRoot).HotfolderType == HotfolderType.Job_Files)
                    {
                        _showWorkflowOrder = !_showWorkflowOrder; 

                        // Rebuilding the pages reuses the existing _wfOCtrl, so its workflow
                        // collection survives the toggle.
                        _settingsControl.Init(_dialogController, CreatePages(), String.Empty);
                        _settingsControl.Refresh();
                    }
                    return true;

                case Keys.Escape:
                    DialogResult = DialogResult.Cancel;
                    Close();
                    break;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // CleanUp runs only on explicit disposal, before the designer components and the
                // base form are released.
                CleanUp();

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
