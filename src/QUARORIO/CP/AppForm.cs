/*---------------------------------------------------------
 *
 * file:	AppForm.cs
 *		
 * purpose:	main application GUI interface.
 *
 *---------------------------------------------------------
 */

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.CP.Controller;
using QUARORIO.CP.NamedPipe;
using QUARORIO.CP.ProofControlAddOnUtilities;
using QUARORIO.CP.RemoteCaliWizard;
using QUARORIO.CP.Tools;

namespace QUARORIO.CP
{
    public partial class AppForm
    {
        #region constants

        /// <summary>
        /// Every ExecuteCommand call on this form passes this name as the menu, followed by a
        /// command ID.
        /// </summary>
        private const string MAIN_MENU_STR = "MainMenu";
        private const string VERSION_HEADER_INFO_STR = "VersionHeaderInfo";
        private const string INIT_CPSYSTEM_FAILED_STR = "init of the cp system failed";
        private const string INIT_FAILED_STR = "init of the main window failed";
        private const string MENU_ACTION_HANDLER_INIT_FAILED_STR = "init of the menu action handler failed";
        private const string INTEROP_INFO_IS_NULL_STR = "interop is null";
        private const string SYS_PRODUCT_INFO_IS_NULL_STR = "system product info is null";
        private const string INTEROP_HFTOOLS_INFO_IS_NULL_STR = "interop hotfolder tools are null";
        private const string INTEROP_FACTORY_INFO_IS_NULL_STR = "wrapper factory is null";
        private const string JOB_STATE_OBSERVER_IS_NULL_STR = "job state observer is null";
        private const string JOB_STATE_OBSERVER_4JOBACCOUNTING_IS_NULL_STR = "job state observer for job accounting is null";
        private const string JOB_STATE_OBSERVER_4JOBFILEWATCHER_IS_NULL_STR = "job state observer for the job file watcher is null";
        private const string PCOA_OBSERVER_IS_NULL_STR = "proof control evaluation observer is null";
        /// <summary>
        /// Command ID run by EnsureAdminMode when the program is not yet in admin mode.
        /// </summary>
        private const string SYSTEM_ADMIN_MODE_STR = "System.AdminMode";
        private const string HELP_SHOW_HELP_STR = "Help.ShowHelp";
        private const string PRINTER_ADD_STR = "Printer.Add";

        #endregion

        #region fields

        /// <summary>
        /// These four are static, so one set is shared by every AppForm instance.
        /// </summary>
        private static ControllerFactory _controller;
        private static GUIElements.GUIControling _controling;
        /// <summary>
        /// Menu_Click and UpdateItemsUI return early while this is null, so until it is set, menu
        /// clicks do nothing and items keep their state.
        /// </summary>
        private static MenuActionHandler _menuActionHandler;
        /// <summary>
        /// Stopped first on closing, before the product update, the remote wizard service and the
        /// observers.
        /// </summary>
        private static NamedPipeServer s_jobImportNamedPipeServer;

        private CPSystem _system;
        private ProductUpdate.ProductUpdate _productUpdate;
        private WorkflowActionHandler mWorkflowActionHandler;
        private OutputActionHandler mOutputActionHandler;
        private JobActionHandler mJobActionHandler;

        /// <summary>
        /// The observers and the hotfolder service are started or registered in Init and stopped or
        /// unregistered in AppForm_Closing. There each one is null-checked, so closing goes on when
        /// one was never set.
        /// </summary>
        private IJobStateObserver _jobStateObserver;
        private IJobAccountingObserver _jobStateObserver4JobAccounting;
        private IJobStateObserver4JobFileWatcher _jobStateObserver4JobFileWatcher;
        private QUARORIO.Db.HotfolderService _hotfolderService;
        private IProofControlEvaluationObserver _proofControlEvaluationObserver;

        private int? _mainSplitterDistanceToRestore;
        private int? _fastAreaSplitterDistanceToRestore;
        /// <summary>
        /// Set only by CloseWithoutConfirmations. It makes AppForm_Closing skip the question about
        /// printing jobs.
        /// </summary>
        private bool _closeWithoutConfirmations;

        #endregion

        #region properties

        /// <summary>
        /// Set once the form is loaded: the splitter positions read from the settings are applied
        /// on the next layout pass only from then on.
        /// </summary>
        private bool IsTimeToRestoreLayout { get; set; }

        /// <summary>
        /// All ExecuteCommand and UpdateUI calls on this form go through MenuControl. Init
        /// registers its commands on _controller.MenuController instead.
        /// </summary>
        private IMenuController _menuController
        {
            get { return MenuControl; }
        }

        /// <summary>
        /// The status strip that shows the progress of long operations.
        /// </summary>
        public StatusStrip MainFormStatusStrip
        {
            get { return this.statusStrip; }
        }

        /// <summary>
        /// The label of the status strip that shows the progress text.
        /// </summary>
        public ToolStripStatusLabel MainFormStatusStripLabel
        {
            get { return this.statusLblInstallingData; }
        }

        #endregion

        #region init

        /// <summary>
        /// Builds the GUI on the controllers: the tabs, the action handlers of the workflow and
        /// output menus, and the job observers.
        /// </summary>
        private bool Init()
        {
            // The form's tab control, details view, queue panel and both split containers are
            // handed to _controling before _controling.Init runs.
            _controling.Tab = this.mButtonTabControl;
            _controling.Details = this._details;
            _controling.PanelDynamic = this._queuePanel;
            _controling.SplitRight = this.mFastAreaSplitContainer;
            _controling.SplitBottom = this.mMainSplitContainer;
            // The output handler is created before _controling.Init. The workflow and job handlers
            // are created after it.
            mOutputActionHandler = new OutputActionHandler(_controller);
            _controling.Init(_controller);

            mWorkflowActionHandler = new WorkflowActionHandler(_controller);
            mJobActionHandler = new JobActionHandler(_controller);
            // Registering these IDs lets ExecuteCommand("Hotfolder.EditRuleSets") and
            // ExecuteCommand("Help.Check4Update") reach the same handlers as the menu items, with
            // no menu item as sender.
            _controller.MenuController.RegisterForExecuteCommand("Hotfolder.EditRuleSets", mEditSmartHotfolderRuleSets_Click);
            _controller.MenuController.RegisterForExecuteCommand("Help.Check4Update", mInstallPatchUpdates_Click);

            // The job state observer is started, while the other observers are registered.
            // AppForm_Closing undoes these with Stop and Unregister in turn.
            _jobStateObserver.Start();
            _jobStateObserver4JobAccounting.Register();
            _jobStateObserver4JobFileWatcher.Register();
            _proofControlEvaluationObserver.Register();
            // The service gets a new connect string and the system's product info. It is stopped
            // again on closing.
            _hotfolderService = new QUARORIO.Db.HotfolderService(new QUARORIO.CPTypes.DB.QUARORIOConnectString(), _system.ProductInfo);
            _hotfolderService.Start();
            // Returns true whenever it gets this far. An exception from any step above leaves the
            // method without a result.
            return true;
        }

        /// <summary>
        /// Starts in user mode when an admin password is set, else in admin mode.
        /// </summary>
        private void InitializeApplicationUserMode()
        {
            string password = _controller.GetAdminPasswordController().GetCurrentPassword();
            // A null, empty or whitespace-only password counts as no password, so the program
            // starts in admin mode. With a password such as "x", AdminMode becomes false.
            _system.AdminMode = string.IsNullOrWhiteSpace(password);
            // Shows the new mode in the menu and refreshes the action handlers.
            ChangeUserMode();
        }

        /// <summary>
        /// Offers the media exchange when the system has one pending.
        /// </summary>
        private void PerformMediaExchange()
        {
            // Array.Exists finds any activated paper type whose NewPaperName is not blank. An
            // empty array gives false, so no exchange is offered.
            if (Array.Exists(_system.SystemPools.PaperPool.GetActivatedPaperTypesArray(), paper => !string.IsNullOrWhiteSpace(paper.NewPaperName)))
                _menuController.ExecuteCommand(MAIN_MENU_STR, "System.ExchangeMedia");
        }

        #endregion

        #region menu handling

        /// <summary>
        /// Every menu item carries its command ID in its tag; the menu controller runs the handler
        /// registered for it.
        /// </summary>
        private void Menu_Click(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            // The sender may be any object. A sender that is not a ToolStripItem, or a Tag that is
            // not a string, gives a null ID.
            string itemID = item != null ? item.Tag as string : null;
            // Items without an ID are ignored.
            if (string.IsNullOrEmpty(itemID) || _menuActionHandler == null)
                return;

            _menuController.ExecuteCommand(MAIN_MENU_STR, itemID);
        }

        /// <summary>
        /// Asks the command owners for the state of a drop-down's items before it opens.
        /// </summary>
        private void Menu_UpdateUI(object sender, EventArgs e)
        {
            // Drop-down menus and context menus both end in UpdateItemsUI, each with its own item
            // collection.
            ToolStripDropDownItem menu = sender as ToolStripDropDownItem;
            if (menu != null)
                UpdateItemsUI(menu.DropDownItems);
        }

        /// <summary>
        /// Asks the command owners for the state of a context menu's items before it opens.
        /// </summary>
        private void ContextMenu_UpdateUI(object sender, CancelEventArgs e)
        {
            ContextMenuStrip menu = sender as ContextMenuStrip;
            if (menu != null)
                UpdateItemsUI(menu.Items);
        }

        private void UpdateItemsUI(ToolStripItemCollection items)
        {
            // Without a menu action handler, every item keeps its current Enabled and Checked
            // state.
            if (_menuActionHandler == null)
                return;

            foreach (ToolStripItem item in items)
            {
                string itemID = item.Tag as string;
                // Only items whose Tag holds a non-empty string are asked about.
                if (string.IsNullOrEmpty(itemID))
                    continue;

                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                // The ui value starts from the item's current Available, Enabled and Checked state
                // plus its ID. Checked is false for items that are not menu items.
                UpdateUIStruct ui = new UpdateUIStruct(item.Available, item.Enabled, menuItem != null && menuItem.Checked, itemID);
                // After the call, Enabled and Checked are read back from ui and set on the item.
                // Available is passed in but not written back.
                _menuController.UpdateUI(itemID, ui);
                item.Enabled = ui.Enabled;
                if (menuItem != null)
                    menuItem.Checked = ui.Checked;
            }
        }

        private void addPrinterWizardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs the Printer.Add command, the same way a tagged menu item would.
            _menuController.ExecuteCommand(MAIN_MENU_STR, PRINTER_ADD_STR);
        }

        private void mEditChannelMappingRuleSets_Click(object sender, EventArgs e)
        {
            using (Dialogs.ChannelMappingRulesDlg dlg = new Dialogs.ChannelMappingRulesDlg(_system) { Text = mEditChannelMappingRuleSets.Text.TrimEnd('\u2026') })
            {
                dlg.ShowDialog(this);
            }
        }

        private void mEditSmartHotfolderRuleSets_Click(object sender, EventArgs e)
        {
            using (Dialogs.SmartHotfolderRulesDlg dlg = new Dialogs.SmartHotfolderRulesDlg(_system.ProductInfo.ProductIcon))
            {
                // The controller is built with the dialog and the system and handed to Init before
                // the dialog is shown.
                dlg.Init(new Dialogs.SmartHotfolderRuleSet.Controllers.SmartHotfolderRulesController(dlg, _system));
                dlg.ShowDialog(this);
            }
        }

        private void mEditLabelTemplates_Click(object sender, EventArgs e)
        {
            using (Dialogs.LabelTemplatesDlg dlg = new Dialogs.LabelTemplatesDlg(_system))
            {
                dlg.ShowDialog(this);
            }
        }

        private void mInstallPatchUpdates_Click(object sender, EventArgs e)
        {
            // Also reached through the Help.Check4Update command registered in Init.
            _productUpdate.ManualTrigger(this);
        }

        private void mProfileSync_Click(object sender, EventArgs e)
        {
            _controling.SelectSystemPage();
        }

        private void mProfileEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The path comes from the registry and is checked before use.
            string path = QUARORIO.Tools.Registry.RegTool.ReadRegistryProfileEditorPath();
            try
            {
                // File.Exists is false for a missing file and also for a null path. Both cases
                // throw here, so they are handled by the same catch as a failing Process.Start.
                if (!File.Exists(path))
                    throw new FileNotFoundException(path);

                ProcessStartInfo startInfo = new ProcessStartInfo(path);
                // The working directory is the program's own folder rather than this process's
                // current directory.
                startInfo.WorkingDirectory = Path.GetDirectoryName(path);
                Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported with the path. The form stays open.
                global::BasicTools.Logging.Logging.LogException(ex);
                MessageBox.Show(this, Localized.Resources.Properties.Resources.ProfileEditor_StartErrorFormat(path),
                    _system.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void mSpotColorEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both arguments are passed as null.
            SpotColorEditor.SpotColorEditorStarter.StartSpotColorEditor(null, null);
        }

        private void mSystemColorConversionPoliciesMenuItem_Click(object sender, EventArgs e)
        {
            _controling.SelectColorConversionPoliciesTabPage();
        }

        private void mSystemProofControlInlineToolStripMenuItemMenuItem_Click(object sender, EventArgs e)
        {
            _controling.SelectProofControlInlineTabPage();
        }

        private void workflowHTMLReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A new generator is created for each click.
            new Reports.WorkflowReportGenerator(_system).Generate();
        }

        #endregion

        #region user mode

        /// <summary>
        /// Shows the admin mode state in the system menu and lets the pages follow it.
        /// </summary>
        private void ChangeUserMode()
        {
            // The menu check mirrors the admin mode.
            this.mSystemAdminModeToolStripMenuItem.Checked = _system.AdminMode;
            // The action handlers then refresh for the new mode.
            UpdateActionHandlersUI();
        }

        /// <summary>
        /// Switches to admin mode (asking for the admin password where one is set) unless the
        /// program is in it already.
        /// </summary>
        public void EnsureAdminMode()
        {
            if (!_system.AdminMode)
                _menuController.ExecuteCommand(MAIN_MENU_STR, SYSTEM_ADMIN_MODE_STR);
        }

        private void _menuActionHandler_OnAdminPasswordChange()
        {
            // A changed admin password enables the "no password" item, so the password can be
            // removed again.
            this.mNoPasswordMenuItem.Enabled = true;
            ChangeUserMode();
        }

        private void _menuActionHandler_OnRemoveAdminPass()
        {
            // Removing the password disables the "no password" item and switches straight to admin
            // mode, without going through the System.AdminMode command.
            this.mNoPasswordMenuItem.Enabled = false;
            _system.AdminMode = true;
            ChangeUserMode();
        }

        private void UpdateActionHandlersUI()
        {
            // The handlers are created in Init. Before that, this refresh does nothing, which
            // covers calls from Activated or the timer.
            if (mWorkflowActionHandler != null)
                mWorkflowActionHandler.UpdateUI();
            if (mOutputActionHandler != null)
                mOutputActionHandler.UpdateUI();
        }

        #endregion

        #region form events

        private void AppForm_Load(object sender, EventArgs e)
        {
            // The flag is set before the layout call so that the call already sees it.
            IsTimeToRestoreLayout = true;
            // PerformLayout forces the layout pass at once instead of waiting for the next one.
            this.mMainSplitContainer.PerformLayout();
        }

        private void AppForm_Activated(object sender, EventArgs e)
        {
            // Refreshes the action handlers each time the form gets focus. timer1_Tick does the
            // same periodically.
            UpdateActionHandlersUI();
        }

        private void AppForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Only F1 with no modifier keys opens help. Handled stops other controls from
            // processing the key.
            if (e.KeyCode == Keys.F1 && e.Modifiers == Keys.None)
            {
                _menuController.ExecuteCommand(MAIN_MENU_STR, HELP_SHOW_HELP_STR);
                e.Handled = true;
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            UpdateActionHandlersUI();
        }

        /// <summary>
        /// Asks before closing while jobs are printing, then stops the observers, services and the
        /// system.
        /// </summary>
        private void AppForm_Closing(object sender, FormClosingEventArgs e)
        {
            // The question comes up only when it is not bypassed, the observer exists and jobs are
            // printing.
            if (!_closeWithoutConfirmations && _jobStateObserver != null && _jobStateObserver.AreJobsPrinting())
            {
                if (MessageBox.Show(this, Localized.Resources.Properties.Resources.Warning_JobPrintingBeforeClose,
                        _system.ProductInfo.ProductCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    // Any answer but Yes cancels the close and returns before any shutdown step,
                    // so everything keeps running.
                    e.Cancel = true;
                    return;
                }
            }

            // Shutdown order: the import pipe server, product update and remote wizard service are
            // stopped first, then the observers and hotfolder service. The controls and the system
            // come last.
            if (s_jobImportNamedPipeServer != null)
                s_jobImportNamedPipeServer.StopServer();
            if (_productUpdate != null)
                _productUpdate.Stop();
            RemoteCaliWizardHost.Instance.StopService();

            if (_jobStateObserver != null)
                _jobStateObserver.Stop();
            if (_jobStateObserver4JobAccounting != null)
                _jobStateObserver4JobAccounting.Unregister();
            if (_jobStateObserver4JobFileWatcher != null)
                _jobStateObserver4JobFileWatcher.Unregister();
            if (_hotfolderService != null)
                _hotfolderService.Stop();
            if (_proofControlEvaluationObserver != null)
                _proofControlEvaluationObserver.Unregister();

            // Unlike the steps above, _controling and _system are used without a null check.
            _controling.Exit();
            _system.DeactivateColorProofSystem();
        }

        /// <summary>
        /// Closes the program without asking (e.g. to install an update).
        /// </summary>
        public void CloseWithoutConfirmations()
        {
            // The flag must be set before Close, because Close runs AppForm_Closing, which reads
            // it.
            _closeWithoutConfirmations = true;
            Close();
        }

        #endregion

        #region system events

        /// <summary>
        /// Called from the job accounting threads when a job's accounting data is complete.
        /// </summary>
        private void JobAccountingDataAvailable()
        {
            // The write runs on the caller's thread. Nothing here marshals to the UI thread.
            _jobStateObserver4JobAccounting.WriteJobAccounting2DB();
        }

        private void DefaultViewSettings_EnableCalibrationRestoreChanged(bool isEnabled)
        {
            // Mirrors the calibration restore setting in the menu, then refreshes the handlers.
            this.mSystemEnableCalibrationRestore.Checked = isEnabled;
            UpdateActionHandlersUI();
        }

        private void _menuActionHandler_OnShutDown()
        {
            // Close goes through AppForm_Closing, so the printing question still applies.
            Close();
        }

        private void CPRemoteStub_RCWStateChanged(object sender, RCWStateEventArgs e)
        {
            // Calls from other threads are queued to the UI thread with BeginInvoke. The method
            // then returns and runs again there to touch the label.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<RCWStateEventArgs>(CPRemoteStub_RCWStateChanged), sender, e);
                return;
            }

            // Connected and Disabled each have their own message. Any other state shows the
            // disconnected message.
            switch (e.State)
            {
                case RCWState.Connected:
                    statusLblRCWState.Text = QUARORIO.CP.Properties.Resources.RCW_State_Connected_StatusMsg;
                    break;
                case RCWState.Disabled:
                    statusLblRCWState.Text = QUARORIO.CP.Properties.Resources.RCW_State_Disabled_StatusMsg;
                    break;
                default:
                    statusLblRCWState.Text = QUARORIO.CP.Properties.Resources.RCW_State_Disconnected_StatusMsg;
                    break;
            }
        }

        /// <summary>
        /// Fills the "sent to printer" entry of the queue's job context menu with the printers there
        /// are (at the start and whenever the menu opens); a printer moves the selected jobs to it, and
        /// the jobs it refuses are named with the reason.
        /// </summary>
        private void AddPrinterListToJobContextMenuItemSendTo()
        {
            // Removing before adding keeps exactly one subscription, even though this runs each
            // time the menu opens. Removing a handler that is not subscribed does nothing.
            _system.JobReassignPrinterManager.ReassignJobsToPrinterCompleted -= JobReassignPrinterManager_ReassignJobsToPrinterCompleted;
            _system.JobReassignPrinterManager.ReassignJobsToPrinterCompleted += JobReassignPrinterManager_ReassignJobsToPrinterCompleted;
            // Old entries are cleared, so printers no longer in the pool drop out of the list.
            mQueueSentToPrinterJobContextMenuItem.DropDownItems.Clear();
            foreach (QUARORIO.CP.Printer.PrinterBase printer in _system.SystemPools.PrinterPool.GetAllPrinters())
            {
                // The ID is copied to a local so each item's lambda captures the ID of its own
                // printer.
                Guid printerId = printer.PrinterID;
                ToolStripMenuItem printerItem = new ToolStripMenuItem(printer.PrinterName);
                // The item name is the printer's GUID as a string.
                printerItem.Name = printerId.ToString();
                // The selected jobs are read when the item is clicked, not when the menu is built,
                // so the current selection is what gets moved.
                printerItem.Click += (s, e) => _system.JobReassignPrinterManager.ReassignJobsToPrinterAsync(
                    _system.SystemPools.SelectionPool.Query(QUARORIO.Selection.SelectableType.Job).SelectedItems.Select(i => i.Guid).ToList(), printerId, true);
                mQueueSentToPrinterJobContextMenuItem.DropDownItems.Add(printerItem);
            }
        }

        private void JobReassignPrinterManager_ReassignJobsToPrinterCompleted(object sender, QUARORIO.CPTypes.Interfaces.ReassignJobsToPrinterResult e)
        {
            // The completion can arrive off the UI thread, so it is re-queued there with
            // BeginInvoke before a message box is shown.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<QUARORIO.CPTypes.Interfaces.ReassignJobsToPrinterResult>(JobReassignPrinterManager_ReassignJobsToPrinterCompleted), sender, e);
                return;
            }

            // A message appears only for manual reassignments with failures. It has one line per
            // refused job in the form "JobName: Message", so two refused jobs give two lines.
            if (e.ManualJobReassign && e.UnsuccessfulyReassigned.Count > 0)
            {
                MessageBox.Show(this, string.Join(Environment.NewLine, e.UnsuccessfulyReassigned.Select(j => j.JobName + ": " + j.Message)),
                    _system.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion
    }
}
