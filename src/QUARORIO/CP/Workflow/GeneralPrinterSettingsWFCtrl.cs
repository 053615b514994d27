/*
 * Edits one printer's entry in a workflow's per-printer settings, together with two workflow-wide
 * paper tint flags. Init(ICPSystem, Guid) must run first: it records the printer and its type and
 * fills the model label, the media list, the resolution units and the calibration sets through a
 * PrinterSettingsWFController. Init with the dialog controller then supplies the workflow and
 * loads the values. The printer's entry is looked up by printer ID in WFPrinterSettings each time
 * it is needed, and if the entry is missing the tab neither loads nor writes. One change handler
 * writes back the property that matches the sender, while the _refreshing flag stops writes during
 * loads. Choosing a media refills the paper sizes and calibration sets, and the browse buttons set
 * file paths for a custom calibration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Dialog;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Types;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Workflow
{
    /// <summary>
    /// The general tab of a printer's page in the workflow dialog: media and paper size the
    /// workflow prints on with this printer, the calibration set (a set bound to printer type and
    /// media, or a custom calibration with its own calibration and printer ICC files), the RIP
    /// resolution and antialiasing, and the workflow's paper tint options. Changes go to the
    /// workflow at once; an update reloads the tab.
    /// </summary>
    public class GeneralPrinterSettingsWFCtrl : UserControl, IDialogControlInit<IWorkflowElement>, IControlExtender
    {
        private readonly Guid _controlID = Guid.NewGuid();
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        private IDialogController<IWorkflowElement> _dialogController;
        /// <summary>
        /// Supplies the model name, the calibration set list and the custom state for this printer.
        /// The tab owns it and disposes of it in Dispose.
        /// </summary>
        private readonly PrinterSettingsWFController _controller = new PrinterSettingsWFController();
        private ICPSystem _cpSystem;
        /// <summary>
        /// Set by Init(ICPSystem, Guid); it is the key for this printer's entry in
        /// WFPrinterSettings.
        /// </summary>
        private Guid _printerId;
        /// <summary>
        /// Filters both the media list and the paper sizes to what this printer type supports.
        /// </summary>
        private Guid _printerTypeId;
        /// <summary>
        /// Set during a refresh and while a media change refills the dependent lists, so the change
        /// events those assignments raise write nothing.
        /// </summary>
        private bool _refreshing;

        private readonly TableLayoutPanel _table;
        private readonly Label _printerModel;
        private readonly ComboBox _media;
        private readonly ComboBox _paperSize;
        private readonly ComboBox _calibrationSet;
        private readonly TextBox _calibrationFile;
        private readonly TextBox _printerIccFile;
        private readonly NumericUpDown _resolution;
        private readonly ComboBox _resolutionUnit;
        private readonly CheckBox _antialiasing;
        private readonly NumericUpDown _antialiasingQuality;
        private readonly ComboBox _antialiasingFilter;
        private readonly CheckBox _paperTintSimulation;
        private readonly CheckBox _gaplessPaperTint;

        public GeneralPrinterSettingsWFCtrl()
        {
            _groupIDList.Add(UpdateGroup.Workflow_Printer);
            _groupIDList.Add(UpdateGroup.Workflow_ColorProcessCalibration);

            _table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 3, AutoSize = true, Padding = new Padding(10) };
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 180F));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));

            _printerModel = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
            // The list items are PaperTypeClass objects, shown by their Name property; the paper
            // size list works the same way with PaperSizeSettings.
            _media = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill, DisplayMember = "Name" };
            _paperSize = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill, DisplayMember = "Name" };
            _calibrationSet = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
            // Read-only: the paths change only through the browse buttons or by choosing a
            // calibration set.
            _calibrationFile = new TextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = Color.White };
            _printerIccFile = new TextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = Color.White };
            Button browseCalibration = new Button { Text = "...", Width = 30 };
            Button browsePrinterIcc = new Button { Text = "...", Width = 30 };
            _resolution = new NumericUpDown { Minimum = 1, Maximum = 10000, Width = 120 };
            _resolutionUnit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
            _antialiasing = new CheckBox { Text = Resources.Antialiasing, AutoSize = true };
            _antialiasingQuality = new NumericUpDown { Minimum = 1, Maximum = 16, Width = 120 };
            // The items are boxed AntialiasingFilter values, so the workflow's filter can be
            // assigned to SelectedItem as it is and cast straight back.
            _antialiasingFilter = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160, DataSource = Enum.GetValues(typeof(AntialiasingFilter)) };
            _paperTintSimulation = new CheckBox { Text = "Paper tint simulation", AutoSize = true };
            _gaplessPaperTint = new CheckBox { Text = "Gapless paper tint", AutoSize = true };

            AddRow(Resources.Printer, _printerModel, null);
            AddRow(Resources.Paper, _media, null);
            AddRow(Resources.Paper, _paperSize, null);
            AddRow(Resources.CaliSet, _calibrationSet, null);
            AddRow(Resources.Calibration, _calibrationFile, browseCalibration);
            AddRow(Resources.GuiElemements_OutputDetail_PrinterCalibration_PrinterICCProfile, _printerIccFile, browsePrinterIcc);
            AddRow(Resources.Resolution, _resolution, null);
            AddRow(Resources.ResolutionUnit, _resolutionUnit, null);
            AddRow(string.Empty, _antialiasing, null);
            AddRow(Resources.Antialiasing_Quality, _antialiasingQuality, null);
            AddRow(Resources.Antialiasing, _antialiasingFilter, null);
            AddRow(string.Empty, _paperTintSimulation, null);
            AddRow(string.Empty, _gaplessPaperTint, null);

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25F);
            Controls.Add(_table);

            _media.SelectedIndexChanged += ControlValueChanged;
            _paperSize.SelectedIndexChanged += ControlValueChanged;
            // SelectionChangeCommitted fires only when the user picks an entry. Setting
            // SelectedValue or DataSource in code therefore never rebinds the workflow's
            // calibration set.
            _calibrationSet.SelectionChangeCommitted += ControlValueChanged;
            _resolution.ValueChanged += ControlValueChanged;
            _resolutionUnit.SelectedIndexChanged += ControlValueChanged;
            _antialiasing.CheckedChanged += ControlValueChanged;
            _antialiasingQuality.ValueChanged += ControlValueChanged;
            _antialiasingFilter.SelectedIndexChanged += ControlValueChanged;
            _paperTintSimulation.CheckedChanged += ControlValueChanged;
            _gaplessPaperTint.CheckedChanged += ControlValueChanged;
            // true chooses the calibration file, false the printer ICC profile.
            browseCalibration.Click += (s, e) => BrowseCustomFile(true);
            browsePrinterIcc.Click += (s, e) => BrowseCustomFile(false);
        }

        private void AddRow(string caption, Control control, Control extra)
        {
            _table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, _table.RowCount);
            _table.Controls.Add(control, 1, _table.RowCount);
            if (extra != null)
            {
                _table.Controls.Add(extra, 2, _table.RowCount);
            }
            _table.RowCount++;
        }

        /// <summary>
        /// Binds the tab to the printer: its model, the resolution units and the calibration set
        /// list of the printer's type.
        /// </summary>
        public void Init(ICPSystem cpSystem, Guid printerId)
        {
            _cpSystem = cpSystem;
            _printerId = printerId;
            // The type is looked up once here and reused for every media and paper size query.
            _printerTypeId = cpSystem.SystemPools.PrinterPool.GetPrinterTypeID(printerId);

            // Must run before PrinterModel and CaliContainers are read below.
            _controller.Init(cpSystem, printerId, true, Guid.Empty);
            _printerModel.Text = _controller.PrinterModel;

            // SelectedValue, set during a refresh, is matched against ValueMember, so the refresh
            // assigns a calibration binding ID.
            _calibrationSet.DataSource = _controller.CaliContainers;
            _calibrationSet.DisplayMember = _controller.CaliContainerDisplayMember;
            _calibrationSet.ValueMember = _controller.CaliContainerValueMember;

            _resolutionUnit.Items.Clear();
            foreach (ResolutionUnit unit in Enum.GetValues(typeof(ResolutionUnit)))
            {
                // Each item pairs a unit with its display text. DisplayMember "Value" shows the
                // text, while the refresh and the handler compare and read the Key.
                _resolutionUnit.Items.Add(new KeyValuePair<ResolutionUnit, string>(unit, _controller.GetResolutionUnitDisplayString(unit)));
            }
            _resolutionUnit.DisplayMember = "Value";

            _media.Items.Clear();
            // The media list is filled only here, with activated paper types for this printer
            // type. A workflow media that is not among them leaves the selection empty.
            foreach (PaperTypeClass media in cpSystem.SystemPools.PaperPool.GetActivatedPaperTypesArrayFilteredByPrinterType(_printerTypeId))
            {
                _media.Items.Add(media);
            }
        }

        #region IControlExtender

        public Guid ControlID
        {
            get { return _controlID; }
        }

        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            set { _groupIDList = value; }
        }

        public bool UICheckerEnable
        {
            get { return false; }
            set { }
        }

        public void UpdateData(List<Guid> filter)
        {
            // The filter is not read; every update reloads the whole tab.
            RefreshControls(this, EventArgs.Empty);
        }

        #endregion

        #region IDialogControlInit

        public void Init(IDialogController<IWorkflowElement> controller)
        {
            // Expects Init(ICPSystem, Guid) to have run already, since the refresh reads the
            // printer ID, printer type and system pools that it sets.
            _dialogController = controller;
            RefreshControls(this, EventArgs.Empty);
        }

        public void Activate()
        {
            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {
                _dialogController.GUIUpdater.LogIn(this);
            }
        }

        public void DeActivate()
        {
            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {
                _dialogController.GUIUpdater.LogOut(this);
            }
        }

        #endregion

        private IWorkflow GetWorkflow()
        {
            return _dialogController == null ? null : _dialogController.SelectionProvider.DataRoot as IWorkflow;
        }

        /// <summary>
        /// Returns null when there is no workflow, when the workflow has no printer settings, or
        /// when there is no entry for _printerId.
        /// </summary>
        private IWFPrinterProperties GetPrinterProperties()
        {
            IWorkflow workflow = GetWorkflow();
            IWFPrinterProperties printerProperties = null;
            if (workflow != null && workflow.WFPrinterSettings != null)
            {
                workflow.WFPrinterSettings.TryGetValue(_printerId, out printerProperties);
            }
            return printerProperties;
        }

        private void RefreshControls(object sender, EventArgs e)
        {
            // When called from a thread other than the control's, the method posts itself to the
            // UI thread and returns; null or false carry on here.
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), sender, e);
                return;
            }

            IWorkflow workflow = GetWorkflow();
            IWFPrinterProperties printerProperties = GetPrinterProperties();
            if (workflow == null || printerProperties == null)
            {
                return;
            }

            _refreshing = true;
            try
            {
                // The media is chosen first because the paper size list depends on it.
                SelectMedia(printerProperties.MediaID);
                FillPaperSizes(printerProperties.MediaID, printerProperties.PaperSize);

                // The list offers the sets for this media and proof standard; the workflow's set
                // is chosen in it, a custom calibration as the Custom entry.
                _controller.SetProperties(true, printerProperties.MediaID, printerProperties.ProofStandardDetailID);
                var calibrationSet = printerProperties.CalibrationSet;
                // A missing calibration set maps to Guid.Empty as well, the same value a custom
                // one maps to.
                Guid selected = calibrationSet == null || calibrationSet.IsCustom ? Guid.Empty : calibrationSet.CaliContainerBindingID;
                // The value is set on both the controller and the combo box, because
                // UpdateEnabledStates takes the custom state from _controller, not from the combo
                // box.
                _controller.SelectedCaliContainer = selected;
                _calibrationSet.SelectedValue = selected;
                _calibrationFile.Text = calibrationSet != null ? calibrationSet.Calibration : string.Empty;
                _printerIccFile.Text = calibrationSet != null ? calibrationSet.PrinterICC : string.Empty;

                // The stored double is clamped to 1 to 10000 for display, so 0.5 shows as 1 and
                // 20000 as 10000. The workflow keeps its value.
                _resolution.Value = Math.Max(_resolution.Minimum, Math.Min(_resolution.Maximum, (decimal)printerProperties.Resolution));
                // The items are KeyValuePairs, so the match is made by Key. If no unit matches,
                // the previous selection stays.
                foreach (KeyValuePair<ResolutionUnit, string> unit in _resolutionUnit.Items)
                {
                    if (unit.Key == printerProperties.CurrentResolutionUnit)
                    {
                        _resolutionUnit.SelectedItem = unit;
                    }
                }
                _antialiasing.Checked = printerProperties.UseAntialiasing;
                // The quality shown is clamped to 1 to 16.
                _antialiasingQuality.Value = Math.Max(_antialiasingQuality.Minimum, Math.Min(_antialiasingQuality.Maximum, printerProperties.AntialiasingQuality));
                _antialiasingFilter.SelectedItem = printerProperties.CurrentAntialiasingFilter;
                _paperTintSimulation.Checked = workflow.PaperTintSimulation;
                _gaplessPaperTint.Checked = workflow.GaplessPaperTint;
                // Runs after all values are in place, so the enabled states match the loaded
                // custom and antialiasing settings.
                UpdateEnabledStates();
            }
            finally
            {
                _refreshing = false;
            }

            // Outside administrator mode the tab shows the settings but can't change them.
            _table.Enabled = _dialogController.CPSystem.AdminMode;
        }

        /// <summary>
        /// Clearing the selection first means a media ID that is not in the list leaves nothing
        /// selected, rather than the previous media. Items are matched by ID.
        /// </summary>
        private void SelectMedia(Guid mediaId)
        {
            _media.SelectedItem = null;
            foreach (PaperTypeClass media in _media.Items)
            {
                if (media.ID == mediaId)
                {
                    _media.SelectedItem = media;
                }
            }
        }

        /// <summary>
        /// Rebuilds the size list for the printer type and media; an empty media ID leaves it
        /// empty. The given size is selected again only if it is offered for this media, otherwise
        /// nothing is selected.
        /// </summary>
        private void FillPaperSizes(Guid mediaId, Guid paperSizeId)
        {
            _paperSize.Items.Clear();
            if (mediaId == Guid.Empty)
            {
                return;
            }

            foreach (PaperSizeSettings paperSize in _cpSystem.SystemPools.PaperPool.GetPaperSizesArrayFilteredByPrinterTypeAndPaperType(_printerTypeId, mediaId))
            {
                _paperSize.Items.Add(paperSize);
                if (paperSize.ID == paperSizeId)
                {
                    _paperSize.SelectedItem = paperSize;
                }
            }
        }

        /// <summary>
        /// The calibration file boxes are usable only for a custom calibration, and the quality and
        /// filter only while antialiasing is checked.
        /// </summary>
        private void UpdateEnabledStates()
        {
            bool isCustom = _controller.IsCustom;
            _calibrationFile.Enabled = isCustom;
            _printerIccFile.Enabled = isCustom;
            _antialiasingQuality.Enabled = _antialiasing.Checked;
            _antialiasingFilter.Enabled = _antialiasing.Checked;
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            IWorkflow workflow = GetWorkflow();
            IWFPrinterProperties printerProperties = GetPrinterProperties();
            if (_refreshing || workflow == null || printerProperties == null)
            {
                // The enabled states are updated even when nothing is written, so toggling
                // antialiasing during a refresh still enables or disables its two fields.
                UpdateEnabledStates();
                return;
            }

            if (sender == _media && _media.SelectedItem != null)
            {
                Guid mediaId = ((PaperTypeClass)_media.SelectedItem).ID;
                // Only a real change counts. The new media is stored, then, with _refreshing set,
                // the paper sizes are refilled and the calibration sets reloaded for it. The
                // stored paper size is kept as the preselection, and clearing the list raises no
                // write.
                if (printerProperties.MediaID != mediaId)
                {
                    printerProperties.MediaID = mediaId;
                    _refreshing = true;
                    try
                    {
                        FillPaperSizes(mediaId, printerProperties.PaperSize);
                        _controller.SetProperties(true, mediaId, printerProperties.ProofStandardDetailID);
                    }
                    finally
                    {
                        _refreshing = false;
                    }
                }
            }
            else if (sender == _paperSize && _paperSize.SelectedItem != null)
            {
                printerProperties.PaperSize = ((PaperSizeSettings)_paperSize.SelectedItem).ID;
            }
            else if (sender == _calibrationSet && _calibrationSet.SelectedValue is Guid)
            {
                // The type check skips the events raised before the binding delivers a Guid.
                // Guid.Empty, the Custom entry, gives this printer and media a default custom
                // calibration; any other ID binds the chosen set. Either way, the boxes then show
                // the resulting paths.
                Guid bindingId = (Guid)_calibrationSet.SelectedValue;
                _controller.SelectedCaliContainer = bindingId;
                if (bindingId == Guid.Empty)
                {
                    printerProperties.CalibrationSet.SetDefaultCustomCalibrationSystem(_cpSystem.SystemPools, _printerId, printerProperties.MediaID);
                }
                else
                {
                    printerProperties.CalibrationSet.SetCalibrationBindingSystem(_cpSystem.SystemPools.PrinterPool, _cpSystem.SystemPools.CaliContainers, bindingId, _printerId);
                }
                _calibrationFile.Text = printerProperties.CalibrationSet.Calibration;
                _printerIccFile.Text = printerProperties.CalibrationSet.PrinterICC;
            }
            else if (sender == _resolution)
                printerProperties.Resolution = (double)_resolution.Value;
            else if (sender == _resolutionUnit && _resolutionUnit.SelectedItem != null)
                printerProperties.CurrentResolutionUnit = ((KeyValuePair<ResolutionUnit, string>)_resolutionUnit.SelectedItem).Key;
            else if (sender == _antialiasing)
                printerProperties.UseAntialiasing = _antialiasing.Checked;
            else if (sender == _antialiasingQuality)
                printerProperties.AntialiasingQuality = (int)_antialiasingQuality.Value;
            else if (sender == _antialiasingFilter && _antialiasingFilter.SelectedItem != null)
                printerProperties.CurrentAntialiasingFilter = (AntialiasingFilter)_antialiasingFilter.SelectedItem;
            else if (sender == _paperTintSimulation)
                workflow.PaperTintSimulation = _paperTintSimulation.Checked;
            else if (sender == _gaplessPaperTint)
                workflow.GaplessPaperTint = _gaplessPaperTint.Checked;

            // Runs after every write, since a calibration set or antialiasing change alters which
            // fields apply.
            UpdateEnabledStates();
        }

        /// <summary>
        /// For a custom calibration: chooses the calibration file or the printer ICC profile.
        /// </summary>
        private void BrowseCustomFile(bool calibration)
        {
            // Does nothing unless this printer has an entry and the selected calibration set is
            // the custom one.
            IWFPrinterProperties printerProperties = GetPrinterProperties();
            if (printerProperties == null || !_controller.IsCustom)
            {
                return;
            }

            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // Any file is accepted for the calibration; the ICC profile is limited to .icc and
                // .icm.
                dialog.Filter = calibration ? "*.*|*.*" : "ICC (*.icc;*.icm)|*.icc;*.icm";
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // The chosen path is stored in the calibration set and shown in the read-only box.
                // Cancelling leaves both unchanged.
                if (calibration)
                {
                    printerProperties.CalibrationSet.Calibration = dialog.FileName;
                    _calibrationFile.Text = dialog.FileName;
                }
                else
                {
                    printerProperties.CalibrationSet.PrinterICC = dialog.FileName;
                    _printerIccFile.Text = dialog.FileName;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The helper controller is disposed only on an explicit Dispose, not when called from
            // a finalizer.
            if (disposing)
            {
                _controller.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
