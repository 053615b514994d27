/*
 * Lets the user pick a printer, media and calibration set and check entries in a details list
 * (standards or spot colors), passing each change to a controller. The controller calls Init
 * first, then pushes state in through UpdateViewFromModel, which refills the controls with the
 * combo handlers detached, then sets the error banner, the blinking edit button and the title.
 * Each user action builds a fresh SystemActivationModel whose Action tells the controller what
 * happened. The user's checked IDs and the "changed by user" flags live in fields, so they survive
 * every refresh the controller triggers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.Dialogs;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.UIErrorUpdater;
using IComboItem = QUARORIO.CPTypes.Interfaces.IComboItem;
using IComboTreeItem = QUARORIO.CPTypes.Interfaces.IComboTreeItem;
using ControlsResources = QUARORIO.CPTools.Controls.Properties.Resources;
using ProductInfo = QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.Dialogs
{
    public partial class SystemActivationDialog : QuarorioPersistentForm, ISystemActivationDialogView
    {
        #region Fields
        /// <summary>
        /// Set only by Init. Every combo change, Edit and Save goes through its
        /// UpdateModelFromView, so Init must run before any of those handlers.
        /// </summary>
        private ISystemActivationDialogController _controller;
        /// <summary>
        /// Fixed at construction. It picks the details label text and which family of titles
        /// MakeTitleForDialog uses.
        /// </summary>
        private bool _isStandardDialog;

        /// <summary>
        /// IDs (Guid tags) of the checked details. It is rebuilt from the whole list on each user
        /// check change, sent with combo changes, and used by InitDetailsLv to restore the checks
        /// after a refresh.
        /// </summary>
        private List<Guid> _standardsSelectedByUser = new List<Guid>();

        /// <summary>
        /// These flags are set on the user's first change of the matching control, and no code in
        /// this class clears them. They go to the controller with every combo change.
        /// </summary>
        private bool _isMediaChangedByUser;
        private bool _isCaliChangedByUser;
        private bool _isStandardListChangedByUser;
        /// <summary>
        /// True only while InitDetailsLv fills the list, so the ItemChecked events raised by that
        /// filling are not taken as user changes.
        /// </summary>
        private bool _isInit = false;

        /// <summary>
        /// A Windows Forms timer, so its ticks run on the UI thread and may set the button image
        /// directly. Its 500 ms interval is set in the constructor, giving one orange/normal cycle
        /// per second.
        /// </summary>
        Timer _blinkTimer = new Timer();
        /// <summary>
        /// Current blink phase; true while the orange edit image is shown.
        /// </summary>
        private bool blink = false;

        /// <summary>
        /// Collects the model's warnings and errors. The error visualizer is bound to it in the
        /// constructor.
        /// </summary>
        private DbDialogsErrorObserver _errorObserver;
        /// <summary>
        /// Fill colour for the table cell behind the error visualizer. It starts at the same peach
        /// colour UpdateErrorVisualiser uses for errors.
        /// </summary>
        private Color _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);
        #endregion

        #region Constructors
        public SystemActivationDialog(bool isStandardsDialog)
        {
            // Must come first, because the palette colours set next overwrite the designer's fixed
            // colours.
            InitializeComponent();

            quarorioTabControl.HeaderColor = ProductPalette.Current.GetColor(ProductInfo.ProductColors.PlanningDivider);
            quarorioTabControl.BorderColor = ProductPalette.Current.GetColor(ProductInfo.ProductColors.PlanningTabcontrolBorder);
            quarorioTabControl.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductInfo.ProductColors.PlanningTabcontrolBorderDisabled);

            toolStrip.BackColor = ProductPalette.Current.GetColor(ProductInfo.ProductColors.PlanningLegacyToolstrip);
            systemActivationToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductInfo.ProductColors.BlackText);

            _errorObserver = new DbDialogsErrorObserver();
            systemActivationErrorVisualizer.Init(_errorObserver);

            // Each tick flips the image, so 500 ms means half a second orange and half a second
            // normal.
            _blinkTimer.Interval = 500;
            _blinkTimer.Tick += _blinkTimer_Tick;
            _isStandardDialog = isStandardsDialog;
            if (isStandardsDialog)
            {
                lblDetails.Text = Resources.DatabaseTab_ColumnHeader_Standard;
            }
            else
            {
                lblDetails.Text = Resources.DatabaseTab_ColumnHeader_SpotColor;
            }

            // The list is still empty here, so the label shows a count of 0.
            UpdateNumberOfSelectedItemsLabel();
            cbMedia.DefaultItemState = QuarorioComboBoxTree.ItemStateOnOpening.AllItemsCollapsed;
        }
        #endregion

        /// <summary>
        /// Throws ArgumentNullException on a null controller. Otherwise it stores the controller,
        /// takes its icon, resets the blink phase and attaches the combo handlers.
        /// </summary>
        public void Init(ISystemActivationDialogController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }
            _controller = controller;
            Icon = controller.ProductIcon;
            blink = false;
            RegisterEvents();
        }

        /// <summary>
        /// When called from another thread it queues itself on the UI thread with BeginInvoke and
        /// returns before the view has changed. The order matters: UpdateControls sets the Enabled
        /// states that UpdateWarningControl and UpdateErrorVisualiser then read.
        /// </summary>
        public void UpdateViewFromModel(ISystemActivationModel model)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => UpdateViewFromModel(model)));
                return;
            }
            UpdateControls(model);
            UpdateWarningControl(model);
            MakeTitleForDialog(model);
        }
        /// <summary>
        /// When the printer is read-only, the list holds only the selected printer, shown by its
        /// Description, or stays empty if none is selected. Otherwise an entry with Guid.Empty as
        /// ID becomes a separator at the current item count. For example, [A, Empty, B] gives A, a
        /// separator at position 1, then B.
        /// </summary>
        private void InitPrinterCb(ISystemActivationModel model)
        {
            cbPrinter.Items.Clear();
            cbPrinter.ValueMember = "ID";
            cbPrinter.DisplayMember = "Name";
            if (model.SelectedPrinterReadOnly)
            {
                if (model.SelectedPrinter != null)
                {
                    cbPrinter.Items.Add(new ComboItem(model.SelectedPrinter.ID, model.SelectedPrinter.Description, model.SelectedPrinter.Description));
                    cbPrinter.SelectedIndex = 0;
                }
            }
            else
            {
                foreach (IComboItem comboItem in model.Printers)
                {
                    if (comboItem.ID == Guid.Empty)
                    {
                        cbPrinter.AddSeparator(cbPrinter.Items.Count);
                    }
                    else
                    {
                        cbPrinter.Items.Add(comboItem);
                    }
                }
                cbPrinter.SelectedItem = model.SelectedPrinter;
            }
            // Set after both branches, so the enabled state always follows the read-only flag,
            // even when the list is empty.
            cbPrinter.Enabled = !model.SelectedPrinterReadOnly;
            UpdateNumberOfSelectedItemsLabel();
        }
        /// <summary>
        /// A null or empty media list leaves the tree empty and disabled, whatever the read-only
        /// flag says.
        /// </summary>
        private void InitMediaCb(ISystemActivationModel model)
        {
            cbMedia.Items.Clear();
            if (model.Media != null && model.Media.Count > 0)
            {
                foreach (IComboTreeItem comboItem in model.Media)
                {
                    cbMedia.Items.Add(comboItem);
                }
                cbMedia.SelectedItem = model.SelectedMedia;
                cbMedia.Enabled = !model.SelectedMediaReadOnly;
            }
            else
            {
                cbMedia.Enabled = false;
            }
            UpdateNumberOfSelectedItemsLabel();
        }
        /// <summary>
        /// The selection is the list entry whose ID matches the model's selected set, not the
        /// model's own object. With no match, nothing is selected. A null or empty list leaves the
        /// box disabled.
        /// </summary>
        private void InitCaliSetCb(ISystemActivationModel model)
        {
            cbCaliSet.Items.Clear();
            cbCaliSet.ValueMember = "ID";
            cbCaliSet.DisplayMember = "Name";
            if (model.CaliSets != null && model.CaliSets.Count > 0)
            {
                foreach (IComboItem comboItem in model.CaliSets)
                {
                    cbCaliSet.Items.Add(comboItem);
                }
                cbCaliSet.SelectedItem = model.CaliSets.FirstOrDefault(x => x.ID == model.SelectedCaliSet.ID);
                cbCaliSet.Enabled = !model.SelectedCaliSetReadOnly;
            }
            else
            {
                cbCaliSet.Enabled = false;
            }
            UpdateNumberOfSelectedItemsLabel();
        }

        /// <summary>
        /// Fills the details list with a copy of each model entry. Once the user has changed the
        /// checks, the user's choice (kept by ID in _standardsSelectedByUser) wins over the
        /// model's check state.
        /// </summary>
        private void InitDetailsLv(ISystemActivationModel model)
        {
            _isInit = true;
            lstDetails.BeginUpdate();
            lstDetails.Items.Clear();
            if (model.Details != null)
            {
                foreach (ListItem detail in model.Details)
                {
                    // A ListViewItem can belong to only one ListView, so a fresh copy is added
                    // instead of the model's instance.
                    ListItem item = new ListItem(detail.Text);
                    item.Tag = detail.Tag;
                    item.ParentName = detail.ParentName;
                    item.Version = detail.Version;
                    item.InstallationDate = detail.InstallationDate;
                    // Entries whose Tag is not a Guid always take the model's check state, even
                    // after the user has changed the list.
                    if (_isStandardListChangedByUser && item.Tag is Guid)
                        item.Checked = _standardsSelectedByUser.Contains((Guid)item.Tag);
                    else
                        item.Checked = detail.Checked;
                    lstDetails.Items.Add(item);
                }
            }
            lstDetails.EndUpdate();
            _isInit = false;
            UpdateNumberOfSelectedItemsLabel();
        }

        /// <summary>
        /// Outside init, any check change, including the ones made by Select All and Deselect All,
        /// marks the list as user-changed.
        /// </summary>
        private void lstDetails_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (_isInit)
                return;

            // The user's choice is the whole set of checked entries, not only the one changed.
            _isStandardListChangedByUser = true;
            // Rebuilt from scratch, so unchecking removes an ID and duplicates cannot build up.
            _standardsSelectedByUser.Clear();
            foreach (ListViewItem item in lstDetails.Items)
            {
                if (item.Checked && item.Tag is Guid)
                    _standardsSelectedByUser.Add((Guid)item.Tag);
            }
            UpdateNumberOfSelectedItemsLabel();
        }

        /// <summary>
        /// UpdateControls detaches these handlers while it refills the boxes. Without that,
        /// programmatic selection would call back into the controller in the middle of an update.
        /// </summary>
        private void RegisterEvents()
        {
            cbCaliSet.SelectedIndexChanged += SelectedIndexChanged;
            cbMedia.SelectedIndexChanged += SelectedIndexChanged;
            cbPrinter.SelectedIndexChanged += SelectedIndexChanged;
        }
        private void UnregisterEvents()
        {
            cbCaliSet.SelectedIndexChanged -= SelectedIndexChanged;
            cbMedia.SelectedIndexChanged -= SelectedIndexChanged;
            cbPrinter.SelectedIndexChanged -= SelectedIndexChanged;
        }
        /// <summary>
        /// Sends a partial model: only the combo that raised the event gets its selection filled
        /// in, plus the user's checked IDs and the three change flags. A wait cursor stays on until
        /// the controller call returns.
        /// </summary>
        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            SystemActivationModel sam = new SystemActivationModel();
            sam.SelectedDetails = _standardsSelectedByUser;

            if (sender == cbPrinter)
                sam.SelectedPrinter = cbPrinter.SelectedItem as ComboItem;
            else if (sender == cbMedia)
            {
                _isMediaChangedByUser = true;
                sam.SelectedMedia = cbMedia.SelectedItem;
            }
            else if (sender == cbCaliSet)
            {
                _isCaliChangedByUser = true;
                sam.SelectedCaliSet = cbCaliSet.SelectedItem as ComboItem;
            }

            sam.IsMediaChangedByUser = _isMediaChangedByUser;
            sam.IsCaliChangedByUser = _isCaliChangedByUser;
            sam.IsStandardListChangedByUser = _isStandardListChangedByUser;

            sam.Action = SystemActivationModel.ViewAction.SelectedIndexChanged;

            _controller.UpdateModelFromView(sam);
            this.Cursor = cursor;
        }

        /// <summary>
        /// Gives the controller a new PrinterDialog the same size as this dialog, centred on
        /// screen. This view does nothing else with it.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            SystemActivationModel model = new SystemActivationModel();
            model.PrinterDialog = new PrinterDialog
                                  {
                                      Size = this.Size,
                                      StartPosition = FormStartPosition.CenterScreen
                                  };
            model.Action = SystemActivationModel.ViewAction.Edit;
            _controller.UpdateModelFromView(model);
        }

        /// <summary>
        /// Copies every list row with its check state into the model, so the controller gets its
        /// own items rather than the ones shown. The dialog closes with OK as soon as the
        /// controller call returns.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            SystemActivationModel model = new SystemActivationModel();
            model.SelectedPrinter = cbPrinter.SelectedItem as IComboItem;
            model.SelectedMedia = cbMedia.SelectedItem;
            model.SelectedCaliSet = cbCaliSet.SelectedItem as IComboItem;

            foreach (ListItem item in lstDetails.Items)
            {
                ListItem reference = new ListItem(item.Text);
                reference.Checked = item.Checked;
                reference.Tag = item.Tag;
                reference.ParentName = item.ParentName;
                reference.Version = item.Version;
                reference.InstallationDate = item.InstallationDate;
                model.Details.Add(reference);
            }

            model.QuarorioShowReferencesDialog = new QuarorioShowReferencesDialog();
            model.Action = SystemActivationModel.ViewAction.Save;
            _controller.UpdateModelFromView(model);

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Closes with Cancel without telling the controller.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        
        /// <summary>
        /// Each Checked assignment raises ItemChecked, so for n rows the selected-ID set is rebuilt
        /// n times and ends up holding every Guid-tagged row.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem listViewItem in lstDetails.Items)
            {
                listViewItem.Checked = true;
            }
            lstDetails.Refresh();
            UpdateNumberOfSelectedItemsLabel();
        }

        /// <summary>
        /// Same as Select All, but ends with an empty selected-ID set and the list marked as
        /// user-changed.
        /// </summary>
        private void btnDeselectAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem listViewItem in lstDetails.Items)
            {
                listViewItem.Checked = false;
            }
            lstDetails.Refresh();
            UpdateNumberOfSelectedItemsLabel();
        }

        /// <summary>
        /// Column 0, row 2 is the cell that holds the error visualizer. It is filled with the
        /// colour chosen by UpdateErrorVisualiser, whose Refresh call triggers this repaint.
        /// </summary>
        private void tableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            if (e.Column == 0 && e.Row == 2)
            {
                using (SolidBrush brush = new SolidBrush(this._errorVisualizerBackColor))
                {
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                }
            }
        }

        /// <summary>
        /// Override screen help routine to take context into account
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Display Help
            if (keyData == Keys.F1)
            {
                // Returning true marks F1 as handled, so it is not processed further.
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #region Private methods
        /// <summary>
        /// The title is chosen by the first editable level. For example, a read-only printer with
        /// editable media gives the "add media, caliset and standards" (or spot colors) title. If
        /// all three are read-only, the plain "add" title is used.
        /// </summary>
        private void MakeTitleForDialog(ISystemActivationModel model)
        {
            if (_isStandardDialog)
            {
                if (!model.SelectedPrinterReadOnly)
                {
                    Text = Resources.Dialog_AddRemove_Standards_AddPrinterMediaCalisetStandard;
                }
                else if (!model.SelectedMediaReadOnly)
                {
                    Text = Resources.Dialog_AddRemove_Standards_AddMediaCalisetStandards;
                }
                else if (!model.SelectedCaliSetReadOnly)
                {
                    Text = Resources.Dialog_AddRemove_Standards_AddCalisetStandards;
                }
                else
                {
                    Text = Resources.Dialog_AddRemove_Standards_AddStandards;
                }
            }
            else
            {
                if (!model.SelectedPrinterReadOnly)
                {
                    Text = Resources.Dialog_AddRemove_SpotColors_AddPrinterMediaCalisetSpotColors;
                }
                else if (!model.SelectedMediaReadOnly)
                {
                    Text = Resources.Dialog_AddRemove_SpotColors_AddMediaCalisetSpotColors;
                }
                else if (!model.SelectedCaliSetReadOnly)
                {
                    Text = Resources.Dialog_AddRemove_SpotColors_AddCalisetSpotColors;
                }
                else
                {
                    Text = Resources.Dialog_AddRemove_SpotColors_AddSpotColors;
                }
            }

        }
        /// <summary>
        /// Replaces the observer's entries with the model's errors, recomputes the save state and
        /// banner colour, and only then notifies listeners. After that it decides whether the edit
        /// button blinks.
        /// </summary>
        private void UpdateWarningControl(ISystemActivationModel model)
        {
            this._errorObserver.CleanUp();

            if (model.Errors.Count > 0)
            {
                foreach (IWarningDescription error in model.Errors)
                    this._errorObserver.AddError(error);
            }

            UpdateErrorVisualiser();
            this._errorObserver.ErrorListChangedFireUp();

            //blink code
            if (model.SelectedPrinter != null)
            {
                if (model.SelectedPrinter.Tag == null)
                {
                    StartBlinkButton();
                }
                else if (model.SelectedPrinter.Tag is NetworkPrinter)
                {
                    StopBlinkButton();
                }
                else if (model.SelectedPrinter.Tag is PrinterBase)
                {
                    StopBlinkButton();
                }
            }

            // This block runs after the printer-tag checks and starts or stops the timer in every
            // branch. Blinking happens only when Edit is enabled while UpdateErrorVisualiser has
            // disabled Save.
            if (this.editToolStripButton.Enabled)
            {
                if (this.saveToolStripButton.Enabled) //problem already fixed stop blink
                {
                    StopBlinkButton();
                }
                else //problem exist show warning with blinking
                {
                    StartBlinkButton();
                }
            }
            else // no printer notsupported printer subtype selected
            {
                StopBlinkButton();
            }

        }

        /// <summary>
        /// Resets the phase as well as the image, so the next start shows orange on its first tick.
        /// </summary>
        void StopBlinkButton()
        {
            blink = false;
            this.editToolStripButton.Image = ControlsResources.tb_32x32px_Edit;
            _blinkTimer.Stop();
        }

        void StartBlinkButton()
        {
            _blinkTimer.Start();
        }

        void _blinkTimer_Tick(object sender, EventArgs e)
        {
            blink = !blink;
            if (blink)
            {
                this.editToolStripButton.Image = ControlsResources.tb_32x32px_Edit_Orange;
            }
            else
            {
                this.editToolStripButton.Image = ControlsResources.tb_32x32px_Edit;
            }
        }

        /// <summary>
        /// Controller callbacks are detached for the whole refill and reattached at the end.
        /// </summary>
        private void UpdateControls(ISystemActivationModel model)
        {
            UnregisterEvents();
            
            InitPrinterCb(model);
            InitMediaCb(model);
            InitCaliSetCb(model);
            InitDetailsLv(model);

            // Edit is allowed only for an editable printer that is actually selected and that the
            // model permits editing.
            editToolStripButton.Enabled = editToolStripMenuItem.Enabled = !model.SelectedPrinterReadOnly && model.IsEditPrinterAllowed && model.SelectedPrinter != null;
            // Locks every control, including Cancel. UpdateErrorVisualiser reads Cancel's state
            // and keeps Save disabled while it is off.
            if (model.Disabled)
            {
                quarorioTabControl.Enabled = false;
                lblPrinter.Enabled = false;
                lblMedia.Enabled = false;
                lblCaliSet.Enabled = false;
                lblDetails.Enabled = false;
                cbPrinter.Enabled = false;
                editToolStripButton.Enabled = editToolStripMenuItem.Enabled = false;
                cbMedia.Enabled = false;
                cbCaliSet.Enabled = false;
                lstDetails.Enabled = false;
                selectAllToolStripButton.Enabled = selectAllToolStripMenuItem.Enabled = false;
                deselectAllToolStripButton.Enabled = deselectAllToolStripMenuItem.Enabled = false;
                saveToolStripButton.Enabled = saveToolStripMenuItem.Enabled = false;
                cancelToolStripButton.Enabled = cancelToolStripMenuItem.Enabled = false;
            }
            RegisterEvents();
        }
        #endregion
        /// <summary>
        /// Counts the checked rows and formats the count into the resource text, so three checked
        /// rows pass 3.
        /// </summary>
        private void UpdateNumberOfSelectedItemsLabel()
        {
            int selected = 0;
            foreach (ListViewItem listViewItem in lstDetails.Items)
            {
                if (listViewItem.Checked)
                {
                    selected++;
                }
            }

            _lblNumberOfSelectedItems.Text = string.Format(ControlsResources.ActivationDialog_NumberOfSelectedItems, selected);
        }

        /// <summary>
        /// The scan stops at the first Error-type entry. For example, [Warning, Error] sets
        /// areWarnings but ends in the error state. Save is enabled only when there is no error and
        /// the dialog is not locked.
        /// </summary>
        private void UpdateErrorVisualiser()
        {
            List<IWarningDescription> errors = this._errorObserver.GetAllErrors();

            // determine OK state
            bool isStateOK = true;
            bool areWarnings = false;

            if (errors != null)
            {
                foreach (IWarningDescription warning in errors)
                {
                    if (warning.Type == WarningType.Error)
                    {
                        isStateOK = false;
                        break;
                    }
                    else if (warning.Type == WarningType.Warning)
                    {
                        areWarnings = true;
                    }
                }
            }

            // Cancel is disabled only when a disabled model has locked the dialog.
            bool isUnlocked = cancelToolStripButton.Enabled;
            saveToolStripButton.Enabled = isStateOK && isUnlocked;
            saveToolStripMenuItem.Enabled = isStateOK && isUnlocked;

            // The banner can take keyboard focus only while an error is present.
            this.systemActivationErrorVisualizer.TabStop = !isStateOK;
            if (isStateOK)
            {
                if (areWarnings)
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

            // Repaints the table so CellPaint fills the banner cell with the new colour.
            tableLayoutPanel.Refresh();
        }
    }
}
