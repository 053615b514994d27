/*
 * Edits a workflow element's settings in a modal form. ShowDialog stores the controller, logs into
 * its error pool, builds the settings pages and registers five toolbar commands with the menu
 * controller, then runs the modal loop. Error pool notifications, which may come from any thread,
 * reach SyncErrorPoolChanged on the UI thread, where saving is enabled or blocked and the status
 * row is recolored. StartProcessing and EndProcessing set and clear a processing flag kept in the
 * save button's Tag. SaveWF reads that flag and either defers the save until the pool next reports
 * no errors, or closes at once and queues proof standard activation on the thread pool. Dispose
 * runs CleanUp, which undoes the registrations before child controls are disposed.
 */
#region Imports
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;

using QUARORIO.CPTypes;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.JobImageDlg;
using QUARORIO.CP.Workflow.ColorManagement;
using QUARORIO.CP.Labels.View;
using QUARORIO.CP.Workflow;
using QUARORIO.CP.Properties;
using QUARORIO.CP.Printer;
using CPTools.ProductInfo.Boundaries;
using CPTools.Controller;

using QUARORIO.Controls;
using QUARORIO.Tools.Attributes;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Tools.ControlUtilties;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Types;
using QUARORIO.Nesting;
#endregion

namespace QUARORIO.CP.Workflow
{
    [QUARORIOContextHelp("27")]
    public class WorkflowDialog : Form, IDialogAccess<IWorkflowElement>, IErrorObserver
    {
        #region Delegates

        /// <summary>
        /// Parameterless so that StartProcessing and EndProcessing can wrap themselves and re-post
        /// through BeginInvoke.
        /// </summary>
        private delegate void ChangeProcessingDelegate();
        /// <summary>
        /// Wraps InitializationEndInvoked for BeginInvoke when InitializationEnd is called off the
        /// UI thread.
        /// </summary>
        private delegate void InitializationEndDelegate();

        #endregion

        /// <summary>
        /// Each command ID is used in three places: registered with a UI update callback in
        /// ShowDialog, re-registered with null in CleanUp, and passed as both command and argument
        /// by its toolbar click handler. A new command needs all three.
        /// </summary>
        const string ACTIVATE_ALL = "WorkflowDialog.PrinterSettings.ActivateAll";
        const string DEACTIVATE_ALL = "WorkflowDialog.PrinterSettings.DeactivateAll";
        const string DISTRIBUTE_SPOT_COLOR_LIST = "WorkflowDialog.PrinterSettings.DistributeSpotColorList";
        const string COPY_SPOT_COLOR_LIST = "WorkflowDialog.PrinterSettings.CopySpotColorList";
        const string PASTE_SPOT_COLOR_LIST = "WorkflowDialog.PrinterSettings.PasteSpotColorList";
        /// <summary>
        /// Stays null until ShowDialog receives a non-null controller. CleanUp uses null to mean
        /// there is nothing to tear down.
        /// </summary>
        private IDialogController<IWorkflowElement> _dialogController;
        /// <summary>
        /// Created in ShowDialog. EndProcessing, CleanUp and the Ctrl+Alt+F12 handler all use it
        /// without a null check.
        /// </summary>
        private SettingsControl<IWorkflowElement> _settingsControl;
        /// <summary>
        /// Passed to the load balancing and nesting page each time CreatePages builds the page
        /// list.
        /// </summary>
        private NestingTemplateChangedCallback _nestingTmplCallback;
        /// <summary>
        /// Marks a save that arrived while processing was running. SyncErrorPoolChanged closes the
        /// form with OK when it is set and saving is allowed, and clears it when saving is blocked.
        /// </summary>
        private bool _okClicked = false;
        /// <summary>
        /// Set in ShowDialog, toggled by Ctrl+Alt+F12, and read by CreatePages to leave out the
        /// color, printer, label and screen input pages.
        /// </summary>
        private bool _dataHiddenForImpositionProofer;
        /// <summary>
        /// The initial value is the same color SyncErrorPoolChanged uses when saving is blocked, so
        /// the status row starts in the blocked color.
        /// </summary>
        private Color _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);

        public WorkflowDialog()
        {
            // Must run first, because every following line touches controls that the designer code
            // creates.
            InitializeComponent();

            // The palette colors replace the toolbar background and menu text colors that
            // InitializeComponent set.
            toolStrip.BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BackColor_ToolBar);
           
            workflowToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.menuStrip_TextColor);
            helpToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.menuStrip_TextColor);
            
            // Saving stays disabled until the first error pool update shows there are no errors.
            saveToolStripButton.Enabled = false;
            // Matches the blocked initial state, in which the status row can take focus so the
            // error list is reachable.
            manualJobManagerErrorVisualizer.TabStop = true;
            pjtToolStripButton.Visible = false;
            this.saveToolStripMenuItem.Enabled = false;

            // Starts as OK. The cancel paths set it to Cancel explicitly before closing.
            this.DialogResult = DialogResult.OK;
            // Applied again at the end of ShowDialog, after the settings control has been added to
            // the form.
            QATools.Namer.ApplyTo(this);
       }

        /// <summary>
        /// The logout from the error pool and from the menu UI updates comes first, so that no pool
        /// notification or menu update reaches controls that are being disposed.
        /// </summary>
        private void CleanUp()
        {
            // With a null controller ShowDialog returned early, so _settingsControl was never
            // created and none of the steps below could run.
            if (_dialogController == null) return;

            _dialogController.ErrorPool.LogOut(this);
            // This loop and the registrations at the end of ShowDialog form a pair, one for each
            // of the five command IDs.
            foreach (string itemID in new[] { ACTIVATE_ALL, DEACTIVATE_ALL, DISTRIBUTE_SPOT_COLOR_LIST, COPY_SPOT_COLOR_LIST, PASTE_SPOT_COLOR_LIST })
                AppForm.Controller.MenuController.RegisterForUpdateUI(itemID, null);
            // Runs after the pool logout, so this form is no longer an observer when the
            // controller cleans up.
            _dialogController.CleanUp();

            // Only the form's direct children are visited. The designer adds just the table layout
            // panel here, and the other controls sit inside it.
            foreach (Control ctr in this.Controls)
            {
                ctr.Dispose();
            }

            // The settings control sits in _panelCenter inside the table layout panel and is
            // disposed by name as the last step.
            _settingsControl.Dispose();
        }

        /// <summary>
        /// Returns Cancel without showing anything when no controller is given. The imposition flag
        /// must be set before CreatePages, which uses it to drop the color, printer and label
        /// pages. The error pool login and the menu UI registrations take effect before the modal
        /// loop starts.
        /// </summary>
        public DialogResult ShowDialog(IDialogController<IWorkflowElement> dialogController, NestingTemplateChangedCallback callback, string selectedGroup)
        {
            if (dialogController == null) return DialogResult.Cancel;

            _dialogController = dialogController;
            _nestingTmplCallback = callback;
            _dataHiddenForImpositionProofer = IsImpositionHotfolder();
            // The visualizer reads the same pool through this observer, so the status row and
            // SyncErrorPoolChanged see the same errors.
            var errorList = new ErrorObserver<IWorkflowElement>
            {
                ErrorPool = _dialogController.ErrorPool,
            };
            manualJobManagerErrorVisualizer.Init(errorList);
            // From this point ErrorPoolChanged may be called, so the visualizer has to be
            // initialized before this line.
            _dialogController.ErrorPool.LogIn(this);

            _settingsControl = new SettingsControl<IWorkflowElement>();
            // selectedGroup picks the navigation group shown first, and CreatePages reads the
            // imposition flag set just above.
            _settingsControl.Init(_dialogController, CreatePages(), selectedGroup);
            _settingsControl.Dock = DockStyle.Fill;
            _settingsControl.TabIndex = 0;
            _panelCenter.Controls.Add(_settingsControl);
            // Reads the product icon through the controller, so it can only run after
            // _dialogController is assigned.
            InitializeProduct();

            QATools.Namer.ApplyTo(this);
            AppForm.Controller.MenuController.RegisterForUpdateUI(ACTIVATE_ALL, UpdateActivateAll);
            AppForm.Controller.MenuController.RegisterForUpdateUI(DEACTIVATE_ALL, UpdateDeactivateAll);
            AppForm.Controller.MenuController.RegisterForUpdateUI(DISTRIBUTE_SPOT_COLOR_LIST, UpdateDistributeSpotColorList);
            AppForm.Controller.MenuController.RegisterForUpdateUI(COPY_SPOT_COLOR_LIST, UpdateCopySpotColorList);
            AppForm.Controller.MenuController.RegisterForUpdateUI(PASTE_SPOT_COLOR_LIST, UpdatePasteSpotColorList);
            // Blocks until the form closes. The result is OK from the constructor unless a cancel
            // path sets Cancel.
            return ShowDialog();
        }

        /// <summary>
        /// Recomputes save permission from the error pool. Saving is allowed only if GetAllErrors
        /// succeeded and no entry has rank Error. Warnings still allow saving but turn the status
        /// row yellow. A null list with a successful result counts as allowed and green. When
        /// saving becomes allowed after a deferred save, the dialog closes with OK. When it is not
        /// allowed, the pending save is dropped.
        /// </summary>
        public void SyncErrorPoolChanged(object sender, EventArgs e)
        {
            IList<IError<IWorkflowElement>> l;
            // The list is read only when the call succeeded. A failed call blocks saving no matter
            // what the list holds.
            var result = _dialogController.ErrorPool.GetAllErrors(out l);
            var allowedToSave = result.Succeeded;
            var warningOccurred = false;
            // For example, with ranks Warning, Error, Warning in that order, the first entry sets
            // warningOccurred, the second blocks saving and ends the loop, and the row gets the
            // blocked color.
            if (allowedToSave && l != null)
            {
                foreach (var error in l)
                {
                    if (error.Rank == MsgRank.Error)
                    {
                        allowedToSave = false;
                        // The first Error decides the outcome, so any later warnings are not
                        // counted.
                        break;
                    }
                    if (error.Rank == MsgRank.Warning)
                    {
                        warningOccurred = true;
                    }
                }
            }
            // The toolbar button and the menu item always change together.
            saveToolStripButton.Enabled = allowedToSave;
            saveToolStripMenuItem.Enabled = allowedToSave;
            // The status row takes keyboard focus only while saving is blocked, so the user can
            // reach the error list.
            manualJobManagerErrorVisualizer.TabStop = !allowedToSave;

            if (allowedToSave)
            {
                // _okClicked is set only when SaveWF deferred a save, so a plain error update
                // never closes the dialog.
                if (_okClicked)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            else
            {
                // A blocked state cancels the deferred save, so a later error-free update will not
                // close the dialog unless the user saves again.
                _okClicked = false;
            }

            // Three outcomes follow: allowed with warnings, allowed with none, and blocked. The
            // blocked color equals the field's initial value.
            if (allowedToSave)
            {
                if (warningOccurred)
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
            // Repainting the table layout panel lets tableLayoutPanel_CellPaint pick up the new
            // background color.
            tableLayoutPanel.Refresh();
        }

        /// <summary>
        /// The error pool can report from any thread. The update is marshalled to the UI thread
        /// because it touches controls and may close the form.
        /// </summary>
        public void ErrorPoolChanged()
        {
            if (InvokeRequired)
            {
                // BeginInvoke returns without waiting, so the pool's thread is not held up.
                // Updates are applied on the UI thread in the order they were posted.
                BeginInvoke(new EventHandler<EventArgs>(SyncErrorPoolChanged), this, new EventArgs());
            }
            else
            {
                SyncErrorPoolChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// No error action is carried out here. The method returns false for every error.
        /// </summary>
        public bool ExecuteErrorAction(IError<IWorkflowElement> anError)
        {
            return false;
        }

        public void DataLoaded()
        {
        }

        /// <summary>
        /// Runs after the pages have loaded and resets the save button to disabled. It returns
        /// early while the form is being disposed, because a BeginInvoke at that point could target
        /// a destroyed handle.
        /// </summary>
        public void InitializationEnd()
        {
            if (Disposing) return;

            if (true == InvokeCheck.InvokeRequiredShort(this))
            {
                // The return keeps the reset from also running on the calling thread.
                BeginInvoke(new InitializationEndDelegate(InitializationEndInvoked));
                return;
            }
            InitializationEndInvoked();
        }

        private void InitializationEndInvoked()
        {
            // Saving then stays disabled until the next error pool update computes it again.
            saveToolStripButton.Enabled = false;
            manualJobManagerErrorVisualizer.TabStop = true;
        }

        /// <summary>
        /// The save button's Tag is a "processing" flag that SaveWF reads. A non-null Tag means
        /// processing is in progress. Off the UI thread, the call re-posts itself through
        /// BeginInvoke, and the Tag is changed only on the UI thread.
        /// </summary>
        public void StartProcessing()
        {
            // The check is made once, so exactly one of the two branches below runs on each call.
            var invokeRequired = InvokeCheck.InvokeRequiredShort(this);

            if (true == invokeRequired)
            {
                BeginInvoke(new ChangeProcessingDelegate(StartProcessing));
            }

            if (false == invokeRequired)
            {
                // Only null versus non-null matters. Any new object marks processing as running.
                saveToolStripButton.Tag = new object();
            }
        }

        /// <summary>
        /// Clears the processing flag that StartProcessing set, then lets the settings control
        /// refresh filters and patterns. Like StartProcessing, it re-posts itself to the UI thread
        /// when called from another thread.
        /// </summary>
        public void EndProcessing()
        {
            var invokeRequired = InvokeCheck.InvokeRequiredShort(this);

            if (true == invokeRequired)
            {
                BeginInvoke(new ChangeProcessingDelegate(EndProcessing));
            }


            if (false == invokeRequired)
            {
                saveToolStripButton.Tag = null;
                // Runs after the flag is cleared, so a save made during the refresh is not
                // deferred.
                _settingsControl.RefreshFilterAndPatternIfNeeded();
            }
        }

        private void InitializeProduct()
        {
            // Needs _dialogController, so it is called only from ShowDialog after the controller
            // is stored.
            Icon = _dialogController.CPSystem.ProductInfo.ProductIcon;
            this.BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MidleColor_Header);
        }

        /// <summary>
        /// Page order here is the navigation order. Pages that share a group name are grouped under
        /// one navigation button. For an imposition hotfolder only the input, RIP, image processing
        /// and cleanup pages remain. The screen input page also needs either the Job or the Palette
        /// license.
        /// </summary>
        private List<SettingsControlPageHelper<IWorkflowElement>> CreatePages()
        {
            var pageList = new List<SettingsControlPageHelper<IWorkflowElement>>();
            // The three input pages are added in every case and share the input settings group.
            // For example, a workflow on an ordinary hotfolder with the Job license and two
            // printers gets 17 pages, while an imposition hotfolder gets 6.
            AddPage(Localized.Resources.Properties.Resources.Workflow_General_TabTitle, Localized.Resources.Properties.Resources.Workflow_InputSettings_ButtonText, new GeneralInputSettingsWFCtrl(), new Bitmap(global::QUARORIO.CP.Properties.Resources.tab_inputSettings), null, null, ref pageList);
            AddPage(Localized.Resources.Properties.Resources.Filters, Localized.Resources.Properties.Resources.Workflow_InputSettings_ButtonText, new FiltersInputSettingsWFCtrl(), new Bitmap(global::QUARORIO.CP.Properties.Resources.tab_inputSettings), null, null, ref pageList);
            AddPage(Localized.Resources.Properties.Resources.SeparationPattern, Localized.Resources.Properties.Resources.Workflow_InputSettings_ButtonText, new SeparationPatterns(), new Bitmap(global::QUARORIO.CP.Properties.Resources.tab_inputSettings), null, null, ref pageList);
            if (!_dataHiddenForImpositionProofer)
            {
                // Either license is enough. Without both, the screen input page is left out even
                // when other pages are hidden.
                if ((_dialogController.CPSystem.ProductInfo.IsLicenseAvailable(CPTypes.ProductInfo.Licenses.Job)) ||
                    _dialogController.CPSystem.ProductInfo.IsLicenseAvailable(CPTypes.ProductInfo.Licenses.Palette))
                {
                    AddPage(Localized.Resources.Properties.Resources.ScreenInput, Localized.Resources.Properties.Resources.Workflow_InputSettings_ButtonText, new ScreenInputInputSettingsWFCtrl(), new Bitmap(global::QUARORIO.CP.Properties.Resources.tab_inputSettings), null, null, ref pageList);
                }
            }

            if (!_dataHiddenForImpositionProofer)
            {
                AddPage(Localized.Resources.Properties.Resources.Dialogs_Workflow_ColorManagement_ProofOutput, Localized.Resources.Properties.Resources.ColorManagement, new ColorManagement.ProofOutput(), new Bitmap(global::QUARORIO.CP.Properties.Resources.tab_Image_ColorManagement), null, null, ref pageList);
                // The CT and LW conversion pages come from the same factory and differ only in the
                // boolean passed to Create.
                AddPage(Localized.Resources.Properties.Resources.Dialogs_Workflow_ColorManagement_ConversionCT, Localized.Resources.Properties.Resources.ColorManagement,
                    ConversionCTLW.Create(false), new Bitmap(global::QUARORIO.CP.Properties.Resources.tab_Image_ColorManagement), null, null, ref pageList);
                AddPage(Localized.Resources.Properties.Resources.Dialogs_Workflow_ColorManagement_ConversionLW, Localized.Resources.Properties.Resources.ColorManagement,
                    ConversionCTLW.Create(true), new Bitmap(global::QUARORIO.CP.Properties.Resources.tab_Image_ColorManagement), null, null, ref pageList);
                AddPage(Localized.Resources.Properties.Resources.Dialogs_Workflow_ColorManagement_ChannelMapping, Localized.Resources.Properties.Resources.ColorManagement, new ChannelMappingRules(), new Bitmap(global::QUARORIO.CP.Properties.Resources.tab_Image_ColorManagement), null, null, ref pageList);
                AddPage(Localized.Resources.Properties.Resources.Workflow_LoadBalancingAndNesting_TabTitle, Localized.Resources.Properties.Resources.LoadBalancingAndNesting, new LoadBalancingNestingWFControl(_nestingTmplCallback), new Bitmap(global::QUARORIO.CP.Properties.Resources.nav_44x44px_Printer), null, null, ref pageList);
                // Pages follow the order that GetAllPrinters returns. With an empty pool, no
                // printer page is added.
                foreach (var printer in _dialogController.CPSystem.SystemPools.PrinterPool.GetAllPrinters())
                {
                    // One page per printer in the pool. Each page carries a PrinterChecker bound
                    // to that printer's ID as its extra tab check.
                    AddPage(printer.PrinterName, Localized.Resources.Properties.Resources.WFDialog_NavigationButtonText_PrintSettings, new PrinterSettingsWFCtrl(printer.PrinterID), new Bitmap(global::QUARORIO.CP.Properties.Resources.tab_dia_print_generalsettings), null, new PrinterChecker(printer.PrinterID), ref pageList);
                }
            }

            // Shares the print settings group with the printer pages and is added after them, so
            // it comes last in that group.
            AddPage(Localized.Resources.Properties.Resources.Dialogs_Workflow_Rip_Caption, Localized.Resources.Properties.Resources.WFDialog_NavigationButtonText_PrintSettings, new RipPrinterSettingsWFCtrl(), new Bitmap(global::QUARORIO.CP.Properties.Resources.tab_dia_print_generalsettings), null, null, ref pageList);
            AddPage(Localized.Resources.Properties.Resources.Workflow_ImageProcessing_TabTitle, Localized.Resources.Properties.Resources.ImageProcessing, new ImageProcessingWFControl(_dialogController.CPSystem), new Bitmap(global::QUARORIO.CP.Properties.Resources.tab_imageprocess), null, null, ref pageList);
            if (!_dataHiddenForImpositionProofer)
            {
                // Each call to CreatePages, including the rebuild on Ctrl+Alt+F12, creates a new
                // label page with its own event subscription.
                QuarorioWfImageLabelsView labelPage =
                    new QuarorioWfImageLabelsView(LabelControllerFactory.GetWfImageLabelController());
                labelPage.ShowLabelTemplatesEdit += labelPage_ShowLabelTemplatesEdit;
                AddPage(Localized.Resources.Properties.Resources.Labels, Localized.Resources.Properties.Resources.LabelStrips, labelPage, new Bitmap(global::QUARORIO.CP.Properties.Resources.tab_lablestrip), null, null, ref pageList);
                AddPage(Localized.Resources.Properties.Resources.Strips, Localized.Resources.Properties.Resources.LabelStrips, new WFImageStripPage(), new Bitmap(global::QUARORIO.CP.Properties.Resources.tab_lablestrip), null, null, ref pageList);
                AddPage(Localized.Resources.Properties.Resources.Markers, Localized.Resources.Properties.Resources.LabelStrips, new WFImageMarkerPage(), new Bitmap(global::QUARORIO.CP.Properties.Resources.tab_lablestrip), null, null, ref pageList);
            }

            // Cleanup and backup is always the last page.
            AddPage(Localized.Resources.Properties.Resources.Workflow_CleanupBackup_TabTitle, Localized.Resources.Properties.Resources.CleanupBackup, new CleanupBackupWFControl(), new Bitmap(global::QUARORIO.CP.Properties.Resources.tab_main_CleanUp), null, null, ref pageList);
            return pageList;
        }

        /// <summary>
        /// Returns false when DataRoot is null or is not an IWorkflow. Only a workflow has a
        /// hotfolder to check.
        /// </summary>
        private bool IsImpositionHotfolder()
        {
            // The data root is cast only after the type check, so wf is never null below.
            if (_dialogController.SelectionProvider.DataRoot != null && _dialogController.SelectionProvider.DataRoot is IWorkflow)
            {
                IWorkflow wf = _dialogController.SelectionProvider.DataRoot as IWorkflow;
                // The hotfolder pool decides this from the workflow's hotfolder value.
                return _dialogController.CPSystem.SystemPools.HotfolderPool.IsImpositionHotfolder(wf.Hotfolder);
            }

            return false;
        }

        /// <summary>
        /// In this file lics is always null, and checker is non-null only for the per-printer
        /// pages. The list is passed by ref, but only Add is called on it.
        /// </summary>
        private void AddPage(string pageName, string groupName, Control ctrl, Bitmap image,
            List<QUARORIO.CPTypes.ProductInfo.Licenses> lics, IAdditionalTabChecking<IWorkflowElement> checker, ref
            List<SettingsControlPageHelper<IWorkflowElement>> pageList)
        {
            // Fills its page area, whatever size the control had before.
            ctrl.Dock = DockStyle.Fill;
            // The group name is passed through the navigation button's formatter before it is
            // used, so pages in the same group receive the same formatted string.
            groupName = QuarorioNavigationButtonControl.FormatResourceString(groupName);
            // TabInitHelper bundles the control with its licenses and extra check, and the page
            // helper adds the name, group and icon.
            SettingsControlPageHelper<IWorkflowElement> settingCtrl = new SettingsControlPageHelper<IWorkflowElement>(pageName, groupName, TabInitHelper<IWorkflowElement>.Create(ctrl, lics, checker), image);
            pageList.Add(settingCtrl);
        }

        /// <summary>
        /// While processing is running (the save button's Tag is non-null), a save is only recorded
        /// as pending. DialogResult is set to None so the dialog stays open. When the error pool
        /// next reports no errors, SyncErrorPoolChanged closes it with OK. Otherwise the form
        /// closes right away and proof standard activation runs on a thread pool thread.
        /// </summary>
        public void SaveWF()
        {
            if (saveToolStripButton.Tag != null)
            {
                _okClicked = true;
                // On a modal form, any DialogResult other than None closes it. None undoes the OK
                // that the save handlers set just before.
                DialogResult = DialogResult.None;
                return;
            }

            // The work item may still run after Close below has returned. It reads DataRoot from
            // the controller at the time it runs.
            ThreadPool.QueueUserWorkItem((data) =>
            {
                try
                {
                    // Nothing is activated unless the data root is a workflow.
                    if (_dialogController.SelectionProvider.DataRoot is IWorkflow)
                    {
                        _dialogController.CPSystem.EntityUpdate.Activation.SendActivationStartedNotification();
                        // Each printer setting's proof standard detail is activated in turn. A
                        // failure on one entry is logged and stops the remaining entries.
                        foreach (KeyValuePair<Guid, IWFPrinterProperties> printerSettingPair in (_dialogController.SelectionProvider.DataRoot as IWorkflow).ReadOnlyPrinterSettings)
                        {
                            // Each value's ProofStandardDetailID is looked up in the standards
                            // pool, and the resulting detail is activated.
                            _dialogController.CPSystem.EntityUpdate.Activation.Activate(_dialogController.CPSystem.SystemPools.StdPool.GetDetail(printerSettingPair.Value.ProofStandardDetailID));
                        }
                    }
                }
                catch (Exception ex)
                {
                    global::BasicTools.Logging.Logging.LogException(ex);
                }
                finally
                {
                    // In finally, so the ended notification always follows the started one, even
                    // if GetDetail or Activate throws. It is also sent when DataRoot is not an
                    // IWorkflow and no started notification was sent.
                    _dialogController.CPSystem.EntityUpdate.Activation.SendActivationEndedNotification();
                }
            });
            // Closes with the DialogResult the caller left, which is OK from both save handlers.
            Close();
        }

        private void cancelToolStripButton_Click(object sender, EventArgs e)
        {
            // Set before Close, so ShowDialog returns Cancel and not the OK from the constructor.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            // If SaveWF defers the save, it replaces this OK with None.
            DialogResult = DialogResult.OK;
            SaveWF();
        }

        /// <summary>
        /// Any exception from opening the tree view dialog is swallowed. The button is hidden in
        /// the constructor.
        /// </summary>
        private void pjtToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                QUARORIO.CP.GUIElements.TreeParseDlg dlg = new QUARORIO.CP.GUIElements.TreeParseDlg();

                // The dialog is shown without an owner and is not modal. The tree view is filled
                // only when the data root is a workflow, from ReadonlyData.
                dlg.Show();
                if (_dialogController.SelectionProvider.DataRoot is IWorkflow)
                {
                    dlg.SetTreeView(_dialogController.SelectionProvider.ReadonlyData as IWorkflow);
                }
            }
            catch
            {
            }
        }

        private void labelPage_ShowLabelTemplatesEdit(object sender, EventArgs e)
        {
            // Opens modally over this dialog and blocks the label page's event until the templates
            // dialog closes.
            LabelTemplatesDlg labelTemplatesDlg = new LabelTemplatesDlg(_dialogController.CPSystem);
            labelTemplatesDlg.ShowDialog();
        }

        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            // The toolbar button, the menu item and F1 all call the same context help.
            global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
        }

        private void showHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.SaveWF();
        }

        private void cancelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Only cell column 0, row 2 is painted, the cell that holds the error visualizer, which is
        /// transparent, so this color shows through behind it.
        /// </summary>
        private void tableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            // Row 2, column 0 is where InitializeComponent places the visualizer, so changing the
            // table layout means changing this check as well.
            if (e.Column == 0 && e.Row == 2)
            {
                // A new brush is created and disposed on each paint.
                using (SolidBrush backgroundBrush = new SolidBrush(_errorVisualizerBackColor))
                {
                    e.Graphics.FillRectangle(backgroundBrush, e.CellBounds);
                }
            }
        }

        /// <summary>
        /// Called by the menu controller to mirror each command's enabled state. Each button also
        /// gets a matching enabled or disabled image, except the deactivate button, whose image
        /// never changes.
        /// </summary>
        private void UpdateActivateAll(UpdateUIStruct uiStruct)
        {
            activateToolStripButton.Enabled = uiStruct.Enabled;
            activateToolStripButton.Image = uiStruct.Enabled ? Resources.activate_all : Resources.activate_all_disabled;
        }

        private void UpdateDeactivateAll(UpdateUIStruct uiStruct)
        {
            // Only the enabled state is mirrored, because no disabled image is swapped in for this
            // button.
            deactivateToolStripButton.Enabled = uiStruct.Enabled;
        }

        private void UpdateDistributeSpotColorList(UpdateUIStruct uiStruct)
        {
            distributeSpotColorListToolStripButton.Enabled = uiStruct.Enabled;
            distributeSpotColorListToolStripButton.Image = uiStruct.Enabled ? Resources.distribute : Resources.distribute_disabled;
        }

        private void UpdateCopySpotColorList(UpdateUIStruct uiStruct)
        {
            copyToolStripButton.Enabled = uiStruct.Enabled;
            copyToolStripButton.Image = uiStruct.Enabled ? Resources.copy : Resources.copy_disabled;
        }

        private void UpdatePasteSpotColorList(UpdateUIStruct uiStruct)
        {
            pasteToolStripButton.Enabled = uiStruct.Enabled;
            pasteToolStripButton.Image = uiStruct.Enabled ? Resources.paste : Resources.paste_disabled;
        }

        /// <summary>
        /// The command ID is passed both as the command and as its argument.
        /// </summary>
        private void copyToolStripButton_Click(object sender, EventArgs e)
        {
            AppForm.Controller.MenuController.ExecuteCommand(COPY_SPOT_COLOR_LIST, COPY_SPOT_COLOR_LIST);
        }

        private void pasteToolStripButton_Click(object sender, EventArgs e)
        {
            AppForm.Controller.MenuController.ExecuteCommand(PASTE_SPOT_COLOR_LIST, PASTE_SPOT_COLOR_LIST);
        }

        private void activateToolStripButton_Click(object sender, EventArgs e)
        {
            // Like the copy command, passes the command ID as both command and argument.
            AppForm.Controller.MenuController.ExecuteCommand(ACTIVATE_ALL, ACTIVATE_ALL);
        }

        private void deactivateToolStripButton_Click(object sender, EventArgs e)
        {
            AppForm.Controller.MenuController.ExecuteCommand(DEACTIVATE_ALL, DEACTIVATE_ALL);
        }

        private void distributeSpotColorListToolStripButton_Click(object sender, EventArgs e)
        {
            AppForm.Controller.MenuController.ExecuteCommand(DISTRIBUTE_SPOT_COLOR_LIST, DISTRIBUTE_SPOT_COLOR_LIST);
        }

        /// <summary>
        /// F1 opens context help. Ctrl+Alt+F12 on an imposition hotfolder toggles the hidden pages
        /// and rebuilds all pages, with no group selected. Escape cancels and closes, but the key
        /// still goes on to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                // Returning true marks the key as handled, so the base class does not process F1.
                return true;
            }

            if (keyData == (Keys.Control | Keys.Alt | Keys.F12))
            {
                if (IsImpositionHotfolder())
                {
                    _dataHiddenForImpositionProofer = !_dataHiddenForImpositionProofer;
                    // string.Empty selects no group, so the first page group is not chosen by
                    // name.
                    _settingsControl.Init(_dialogController, CreatePages(), string.Empty);
                    _settingsControl.Refresh();
                }
                // The key combination is consumed even when the hotfolder is not an imposition
                // hotfolder and nothing changes.
                return true;
            }

            if (keyData == (Keys.Escape))
            {
                // Unlike F1 and Ctrl+Alt+F12, Escape still goes to the base handler after the form
                // closes.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // CleanUp runs before components and the base class are disposed, so the pool
                // logout and the menu unregistration happen while the controls still exist.
                CleanUp();

                if (components != null) components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Layout rows in the table panel: menu in row 0, toolbar in row 1, error visualizer in row
        /// 2, and the center panel that holds the settings control in row 3. The toolbar color set
        /// here is replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkflowDialog));
            this._panelCenter = new System.Windows.Forms.Panel();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.cancelToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.quarorioToolStripButtonSeparator1 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.copyToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.pasteToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.activateToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.deactivateToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.distributeSpotColorListToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.toolStripSeparator1 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(this.components);
            this.helpToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.pjtToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(this.components);
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.workflowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manualJobManagerErrorVisualizer = new QUARORIO.CP.Dialogs.ManualJobManagerErrorVisualizer();
            this.tableLayoutPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelCenter
            // 
            this._panelCenter.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._panelCenter, "_panelCenter");
            this._panelCenter.Name = "_panelCenter";
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.toolStrip, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.mainMenu, 0, 0);
            this.tableLayoutPanel.Controls.Add(this._panelCenter, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.manualJobManagerErrorVisualizer, 0, 2);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tableLayoutPanel_CellPaint);
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripButton,
            this.cancelToolStripButton,
            this.quarorioToolStripButtonSeparator1,
            this.distributeSpotColorListToolStripButton,
            this.copyToolStripButton,
            this.pasteToolStripButton,
            this.activateToolStripButton,
            this.deactivateToolStripButton,
            this.toolStripSeparator1,
            this.helpToolStripButton,
            this.pjtToolStripButton});
            this.toolStrip.Name = "toolStrip";
            // 
            // saveToolStripButton
            // 
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.AutoToolTip = false;
            this.saveToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_save;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // cancelToolStripButton
            // 
            resources.ApplyResources(this.cancelToolStripButton, "cancelToolStripButton");
            this.cancelToolStripButton.AutoToolTip = false;
            this.cancelToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_cancel_job;
            this.cancelToolStripButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.cancelToolStripButton.Name = "cancelToolStripButton";
            this.cancelToolStripButton.Click += new System.EventHandler(this.cancelToolStripButton_Click);
            // 
            // quarorioToolStripButtonSeparator1
            // 
            resources.ApplyResources(this.quarorioToolStripButtonSeparator1, "quarorioToolStripButtonSeparator1");
            this.quarorioToolStripButtonSeparator1.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.quarorioToolStripButtonSeparator1.Name = "quarorioToolStripButtonSeparator1";
            // 
            // copyToolStripButton
            // 
            resources.ApplyResources(this.copyToolStripButton, "copyToolStripButton");
            this.copyToolStripButton.AutoToolTip = false;
            this.copyToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.copy;
            this.copyToolStripButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.copyToolStripButton.Name = "copyToolStripButton";
            this.copyToolStripButton.Click += new System.EventHandler(this.copyToolStripButton_Click);
            // 
            // pasteToolStripButton
            // 
            resources.ApplyResources(this.pasteToolStripButton, "pasteToolStripButton");
            this.pasteToolStripButton.AutoToolTip = false;
            this.pasteToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.paste;
            this.pasteToolStripButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.pasteToolStripButton.Name = "pasteToolStripButton";
            this.pasteToolStripButton.Click += new System.EventHandler(this.pasteToolStripButton_Click);
            // 
            // activateToolStripButton
            // 
            resources.ApplyResources(this.activateToolStripButton, "activateToolStripButton");
            this.activateToolStripButton.AutoToolTip = false;
            this.activateToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.activate_all;
            this.activateToolStripButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.activateToolStripButton.Name = "activateToolStripButton";
            this.activateToolStripButton.Click += new System.EventHandler(this.activateToolStripButton_Click);
            // 
            // deactivateToolStripButton
            // 
            resources.ApplyResources(this.deactivateToolStripButton, "deactivateToolStripButton");
            this.deactivateToolStripButton.AutoToolTip = false;
            this.deactivateToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.deactivate_all;
            this.deactivateToolStripButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.deactivateToolStripButton.Name = "deactivateToolStripButton";
            this.deactivateToolStripButton.Click += new System.EventHandler(this.deactivateToolStripButton_Click);
            // 
            // distributeSpotColorListToolStripButton
            // 
            resources.ApplyResources(this.distributeSpotColorListToolStripButton, "distributeSpotColorListToolStripButton");
            this.distributeSpotColorListToolStripButton.AutoToolTip = false;
            this.distributeSpotColorListToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.distribute;
            this.distributeSpotColorListToolStripButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.distributeSpotColorListToolStripButton.Name = "distributeSpotColorListToolStripButton";
            this.distributeSpotColorListToolStripButton.Click += new System.EventHandler(this.distributeSpotColorListToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // helpToolStripButton
            // 
            resources.ApplyResources(this.helpToolStripButton, "helpToolStripButton");
            this.helpToolStripButton.AutoToolTip = false;
            this.helpToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_show_help;
            this.helpToolStripButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // pjtToolStripButton
            // 
            resources.ApplyResources(this.pjtToolStripButton, "pjtToolStripButton");
            this.pjtToolStripButton.AutoToolTip = false;
            this.pjtToolStripButton.Image = global::QUARORIO.CP.Properties.Resources.mjm_pjt;
            this.pjtToolStripButton.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.pjtToolStripButton.Name = "pjtToolStripButton";
            this.pjtToolStripButton.Click += new System.EventHandler(this.pjtToolStripButton_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.workflowToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenu.Name = "mainMenu";
            // 
            // workflowToolStripMenuItem
            // 
            this.workflowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.cancelToolStripMenuItem});
            this.workflowToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.workflowToolStripMenuItem.Name = "workflowToolStripMenuItem";
            this.workflowToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.workflowToolStripMenuItem, "workflowToolStripMenuItem");
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // cancelToolStripMenuItem
            // 
            this.cancelToolStripMenuItem.Name = "cancelToolStripMenuItem";
            resources.ApplyResources(this.cancelToolStripMenuItem, "cancelToolStripMenuItem");
            this.cancelToolStripMenuItem.Click += new System.EventHandler(this.cancelToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showHelpToolStripMenuItem});
            this.helpToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // showHelpToolStripMenuItem
            // 
            this.showHelpToolStripMenuItem.Name = "showHelpToolStripMenuItem";
            resources.ApplyResources(this.showHelpToolStripMenuItem, "showHelpToolStripMenuItem");
            this.showHelpToolStripMenuItem.Click += new System.EventHandler(this.showHelpToolStripMenuItem_Click);
            // 
            // manualJobManagerErrorVisualizer
            // 
            resources.ApplyResources(this.manualJobManagerErrorVisualizer, "manualJobManagerErrorVisualizer");
            this.manualJobManagerErrorVisualizer.BackColor = System.Drawing.Color.Transparent;
            this.manualJobManagerErrorVisualizer.DefaultReadyMessage = "Ready.";
            this.manualJobManagerErrorVisualizer.Name = "manualJobManagerErrorVisualizer";
            // 
            // WorkflowDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel);
            this.MinimizeBox = false;
            this.Name = "WorkflowDialog";
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Holds the toolbar buttons and separators created with it. Dispose releases it after
        /// CleanUp.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel _panelCenter;
        /// <summary>
        /// Transparent, so the color that tableLayoutPanel_CellPaint fills behind it shows through
        /// as the status color.
        /// </summary>
        private QUARORIO.CP.Dialogs.ManualJobManagerErrorVisualizer manualJobManagerErrorVisualizer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.ToolStrip toolStrip;
        /// <summary>
        /// Its Tag carries the processing flag that StartProcessing and EndProcessing set and
        /// SaveWF reads.
        /// </summary>
        private QUARORIO.Controls.QuarorioToolStripButton saveToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton cancelToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator toolStripSeparator1;
        private QUARORIO.Controls.QuarorioToolStripButton helpToolStripButton;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem workflowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        /// <summary>
        /// Hidden in the constructor, so its click handler can only be reached if code makes it
        /// visible.
        /// </summary>
        private QUARORIO.Controls.QuarorioToolStripButton pjtToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator1;
        private QUARORIO.Controls.QuarorioToolStripButton deactivateToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cancelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showHelpToolStripMenuItem;
        private QUARORIO.Controls.QuarorioToolStripButton activateToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton distributeSpotColorListToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton copyToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton pasteToolStripButton;

        #endregion
    }
}
