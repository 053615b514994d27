/*
 * A WinForms user control for viewing and editing a standard's name, version and description.
 * During an import it also shows the imported standard's values beside them. Init must run once
 * with the controller before anything else, because UpdateUI, the text-changed handlers and the F1
 * handling all read the controller it stores. Edits pass straight from the handlers into the
 * controller's standard and detail version, with no separate save step. The layout is one table
 * panel: existing data in column 0, imported data in column 2, headers in row 0. Init then removes
 * whichever column has nothing to show.
 */
using BasicTools.Help;
using QUARORIO.Controls;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.CommonComparer;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QUARORIO.CP.Dialogs
{
    public class QuarorioStandardGeneralCtrl : UserControl
    {
        #region fields

        #region privates

        /// <summary>
        /// Assigned only by Init, and read by every other member, so none of them may run before
        /// Init.
        /// </summary>
        private IStandardDialogController _controller;
        /// <summary>
        /// Stays null unless something assigns it, so Dispose checks it before disposing.
        /// </summary>
        private IContainer components;
        private QuarorioTabControl quarorioTabControl;
        private Label _labelName;
        /// <summary>
        /// Editable name combo. Its TextChanged handler passes every non-placeholder text to the
        /// controller's ReplaceNameOrInit.
        /// </summary>
        private QuarorioSeparatorComboBox _comboBoxName;
        private TableLayoutPanel _tableLayoutPanelMain;
        private TextBox _textBoxVersion;
        private TextBox _textBoxDescription;
        private Label _labelDescription;
        private Label _labelVersion;
        private Label _labelImportedName;
        /// <summary>
        /// Holds at most the single imported name item added in Init, and has no TextChanged
        /// handler.
        /// </summary>
        private QuarorioSeparatorComboBox _comboBoxImportedName;
        private Label _labelImportedVersion;
        private Label _labelImportedDescription;
        private TextBox _textBoxImportedVersion;
        private TextBox _textBoxImportedDescription;
        private Label _labelImportedData;
        private Label _labelExistingData;
        #endregion

        #endregion

        #region methods

        #region public

        #region ctor

        /// <summary>
        /// The palette colours must be applied after InitializeComponent, which sets fixed defaults
        /// that these replace.
        /// </summary>
        public QuarorioStandardGeneralCtrl()
        {
            InitializeComponent();
     
            // Only the border, header and disabled-header colours come from the palette. The other
            // tab colours keep the fixed values from InitializeComponent.
            quarorioTabControl.BorderColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.Border);
            quarorioTabControl.HeaderColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TableHeader);
            quarorioTabControl.HeaderDisabledColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.GroupHeader);
        }

        #endregion

        /// <summary>
        /// Runs once after the controller is ready. UpdateUI comes before the import branch so that
        /// branch can disable every field regardless of access level. When there is no existing
        /// standard, the existing fields stay empty.
        /// </summary>
        public  void Init(IStandardDialogController controller)
        {
            _controller = controller;

            // Skipped when there is no existing standard, so the existing fields stay blank and
            // the combo list stays empty.
            if (!_controller.Standard.IsStandardNull)
            {
                _textBoxDescription.BackColor = System.Drawing.Color.White;
                _textBoxDescription.ForeColor = System.Drawing.Color.Black;
                _textBoxVersion.BackColor = System.Drawing.Color.White;
                _textBoxVersion.ForeColor = System.Drawing.Color.Black;

                // The combo is filled before its text is set so the text can match a list item.
                InitStandardsCombo();

                // Setting the version raises OnVersionTextChanged. It finds the text equal to
                // StandardDetailVersion and writes nothing back.
                _textBoxVersion.Text = _controller.StandardDetailVersion;
                // Setting the text raises OnNameTextChanged, which calls ReplaceNameOrInit, so an
                // empty name is not pushed back.
                if (!string.IsNullOrEmpty(_controller.Standard.Name))
                {
                    _comboBoxName.Text = _controller.Standard.Name;
                }
                // Read after the name is set, so it reflects whatever standard ReplaceNameOrInit
                // left in place. The handler this raises finds the values equal and writes
                // nothing.
                _textBoxDescription.Text = _controller.Standard.Description;
            }
            // In ReadOnly and Edit this sets the description text again from the same controller
            // value.
            UpdateUI();
            if (_controller.IsImportedStandardAndDetail)
            {
                _textBoxImportedDescription.BackColor = System.Drawing.Color.White;
                _textBoxImportedDescription.ForeColor = System.Drawing.Color.Black;
                _textBoxImportedVersion.BackColor = System.Drawing.Color.White;
                _textBoxImportedVersion.ForeColor = System.Drawing.Color.Black;
                
                _textBoxImportedDescription.Text = _controller.ImportedStandard.Description;
                _textBoxImportedVersion.Text = _controller.ImportedStandardDetailVersion;

                // The imported combo's list holds only this one entry, so its text always matches
                // an item.
                _comboBoxImportedName.Items.Add(new NamedComboItem(_controller.ImportedStandard.Name, _controller.ImportedStandard.ID));
                _comboBoxImportedName.Text = _controller.ImportedStandard.Name;

                // All six fields are disabled here, overriding whatever UpdateUI enabled just
                // before.
                _textBoxImportedDescription.Enabled = false;
                _textBoxImportedVersion.Enabled = false;
                _comboBoxImportedName.Enabled = false;
                _textBoxDescription.Enabled = false;
                _textBoxVersion.Enabled = false;
                _comboBoxName.Enabled = false;

                // Differences are highlighted only when there is an existing standard to compare
                // against. Otherwise the empty existing column is removed.
                if(_controller.Standard.IsStandardNull == false)
                    VisualizeDifferences();
                else
                    RemoveExistingDataControls();
            }
            else
                RemoveImportedDataControls();


            // Setting the combo text can leave it fully selected. This clears the highlight.
            _comboBoxName.SelectionLength = 0;
        }

        #endregion

        #region properties

        #region public

        /// <summary>
        /// Exposes the combo itself rather than its text, so callers can read its items and
        /// selection directly.
        /// </summary>
        public QuarorioSeparatorComboBox Names
        {
            get { return _comboBoxName; }
        }

        public string Description
        {
            // Trimmed, unlike Version.
            get { return _textBoxDescription.Text.Trim(); }
            // Setting the text raises OnDescriptionTextChanged. That handler writes the trimmed
            // value into the controller's standard unless it matches case-insensitively.
            set{ _textBoxDescription.Text = value; }
        }

        public string Version
        {
            // Returned untrimmed, although OnVersionTextChanged stores the trimmed text in the
            // controller.
            get { return _textBoxVersion.Text; }
        }

        #endregion

        #endregion

        /// <summary>
        /// The description is reloaded from the controller in ReadOnly and Edit but not in None.
        /// With ReadOnly, fields stay editable unless the standard is read-only or the detail is
        /// OC.
        /// </summary>
        public void UpdateUI()
        {
            // Any access level other than the three handled cases leaves the enabled states
            // unchanged.
            switch (_controller.DialogAccessLvl)
            {
                case DialogAccessLevel.None:
                    _comboBoxName.Enabled = false;
                    _textBoxVersion.Enabled = false;
                    _textBoxDescription.Enabled = false;
                    break;

                case DialogAccessLevel.ReadOnly:
                    // The description follows the standard's read-only flag, while name and
                    // version follow the OC flag, so the two can differ.
                    _textBoxDescription.Enabled = (_controller.Standard.IsReadOnly==false);
                    _textBoxVersion.Enabled = !_controller.IsOCDetail;
                    _comboBoxName.Enabled = !_controller.IsOCDetail;
                    // The handler this raises sees equal text and writes nothing back.
                    _textBoxDescription.Text = _controller.Standard.Description;
                    break;

                case DialogAccessLevel.Edit:
                    _textBoxDescription.Text = _controller.Standard.Description;
                    _textBoxVersion.Enabled = true;
                    _comboBoxName.Enabled = true;
                    _textBoxDescription.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// Strips the existing-data column so only the imported values remain, moved into column 0.
        /// Column 1 holds no controls, so only its style is dropped before the column 2 controls
        /// are shifted.
        /// </summary>
        private void RemoveExistingDataControls()
        {
            // Controls are gathered into a list first so the panel's Controls collection is not
            // changed while it is being enumerated.
            var existingDataControls = new List<Control>();
            foreach (Control control in _tableLayoutPanelMain.Controls)
                if (_tableLayoutPanelMain.GetColumn(control) == 0)
                    existingDataControls.Add(control);

            foreach (var control in existingDataControls)
                _tableLayoutPanelMain.Controls.Remove(control);

            // Under Mono the panel gets no styles from its resources.
            if (_tableLayoutPanelMain.ColumnStyles.Count > 1)
                _tableLayoutPanelMain.ColumnStyles.RemoveAt(1);

            // SetColumn only moves controls and does not change the collection, so it is done
            // during enumeration. For example, the imported description goes from cell (2,6) to
            // (0,6).
            foreach (Control control in _tableLayoutPanelMain.Controls)
                if (_tableLayoutPanelMain.GetColumn(control) == 2)
                    _tableLayoutPanelMain.SetColumn(control, 0);

            // Set after the move so that no control sits in a column that no longer exists.
            _tableLayoutPanelMain.ColumnCount = 1;
        }

        /// <summary>
        /// Strips the imported-data column and the header row. Every remaining control moves up one
        /// row, e.g. the name label from row 1 to row 0. After column 2 is cleared only the
        /// existing-data header sits in row 0, so it is the control removed with row style 0.
        /// </summary>
        private void RemoveImportedDataControls()
        {
            var importedDataControls = new List<Control>();
            Control rowControlToRemove;

            // Collected before removal for the same enumeration reason as in
            // RemoveExistingDataControls.
            foreach (Control control in _tableLayoutPanelMain.Controls)
                if (_tableLayoutPanelMain.GetColumn(control) == 2)
                    importedDataControls.Add(control);

            foreach (var control in importedDataControls)
                _tableLayoutPanelMain.Controls.Remove(control);

            _tableLayoutPanelMain.ColumnCount = 1;

            rowControlToRemove = null;

            // Each control moves up one row. For example, _comboBoxName goes from row 2 to row 1
            // and _textBoxDescription from row 6 to row 5.
            foreach (Control control in _tableLayoutPanelMain.Controls)
                if (_tableLayoutPanelMain.GetRow(control) > 0)
                    _tableLayoutPanelMain.SetRow(control, _tableLayoutPanelMain.GetRow(control) - 1);
                else
                    rowControlToRemove = control;
                

            // Stays null only if no control sits in row 0, and then rows and styles are left
            // alone.
            if (rowControlToRemove != null)
            {
                _tableLayoutPanelMain.Controls.Remove(rowControlToRemove);
                if (_tableLayoutPanelMain.RowStyles.Count > 0)
                    _tableLayoutPanelMain.RowStyles.RemoveAt(0);
                // Drops one row to match the removed style and header.
                _tableLayoutPanelMain.RowCount--;
            }
        }

        /// <summary>
        /// Uses exact, case-sensitive comparison, so "abc" and "ABC" are highlighted even though
        /// the edit handlers treat them as equal. Only the imported fields are marked.
        /// </summary>
        private void VisualizeDifferences()
        {
            // A colour is set only on a mismatch, so matching fields keep the white background set
            // in Init.
            if (_controller.Standard.Name.Equals(_controller.ImportedStandard.Name) == false)
                _comboBoxImportedName.BackColor = System.Drawing.Color.LightYellow;

            if (_controller.Standard.Description.Equals(_controller.ImportedStandard.Description) == false)
                _textBoxImportedDescription.BackColor = System.Drawing.Color.LightYellow;

            // Compares the detail versions as stored in the controller, not the trimmed text-box
            // contents.
            if (_controller.StandardDetailVersion.Equals(_controller.ImportedStandardDetailVersion) == false)
                _textBoxImportedVersion.BackColor = System.Drawing.Color.LightYellow;
        }

        /// <summary>
        /// An OC detail lists only MXN standards. An empty or null pool leaves the list empty.
        /// Sorting a copy leaves the pool's array order untouched.
        /// </summary>
        private void InitStandardsCombo()
        {
            // An empty or null result returns early, leaving the combo empty. In that case the
            // name text set in Init will not match any item.
            var standards = _controller.Pools.StdPool.Get();

            if (standards == null || standards.Length == 0)
                return;

            var sorted = new List<Standard.Standard>(standards);
            // Item order is whatever StandardNameComparer defines, applied to the copy.
            sorted.Sort(new StandardNameComparer());

            foreach (var standard in sorted)
            {
                // The OC flag is read once per standard. Its answer decides whether non-MXN
                // standards are skipped.
                if (_controller.IsOCDetail)
                {
                    if (standard.IsMxnStandard)
                    {
                        _comboBoxName.Items.Add(new NamedComboItem(standard.Name, standard.ID));
                    }
                }
                else
                {
                    _comboBoxName.Items.Add(new NamedComboItem(standard.Name, standard.ID));
                }

              
            }
        }

        /// <summary>
        /// F1 is consumed here and not passed on. The help topic depends on whether the detail is
        /// OC.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                // The topic ID is chosen only by the OC flag, and null is passed as the first
                // argument to ShowContextHelp.
                string helpTopicID = _controller.IsOCDetail ? "160" : "63";
                QuarorioRipHelp.Instance.ShowContextHelp(null, helpTopicID);
                return true;
            }

            // All keys other than F1 go through normal processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region eventHandlers

        /// <summary>
        /// The name-warning placeholder text, compared trimmed and case-insensitively, is never
        /// passed on as a name. UpdateUI then refreshes the fields for the replaced standard.
        /// </summary>
        private void OnNameTextChanged(object sender, System.EventArgs e)
        {
            if(String.Compare(_comboBoxName.Text.Trim(), Resources.Dialogs_AddMulticolorProofStandard_NameWarningText.Trim(), StringComparison.OrdinalIgnoreCase) != 0)
            {
                // Passes the untrimmed combo text, unlike the description and version handlers,
                // which trim before storing.
                _controller.ReplaceNameOrInit(_comboBoxName.Text);
                UpdateUI();
            }            
        }

        /// <summary>
        /// Edits that differ only in case or surrounding whitespace are not written back, e.g. "Abc
        /// " against "abc".
        /// </summary>
        private void OnDescriptionTextChanged(object sender, System.EventArgs e)
        {
            // Both sides are trimmed before comparison. A Description setter call with the current
            // value therefore never writes back.
            if (String.Compare(_controller.Standard.Description.Trim(), _textBoxDescription.Text.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                return;
            
            _controller.Standard.Description = _textBoxDescription.Text.Trim();
        }

        /// <summary>
        /// Same rule as the description handler. For example, "1.0 " against "1.0" is ignored,
        /// while "1.1" stores "1.1" in StandardDetailVersion.
        /// </summary>
        private void OnVersionTextChanged(object sender, System.EventArgs e)
        {
            if (String.Compare(_controller.StandardDetailVersion.Trim(), _textBoxVersion.Text.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                return;

            _controller.StandardDetailVersion = _textBoxVersion.Text.Trim();
        }

        #endregion

        #region overrides

        /// <summary>
        /// Disposes the designer container only when called from Dispose(true), then lets the base
        /// class release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region designer

        /// <summary>
        /// Builds the grid with existing fields in column 0 and imported fields in column 2, across
        /// rows 0 to 6. Only the name, version and description editors get TextChanged handlers,
        /// each attached after its resources are applied.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuarorioStandardGeneralCtrl));
            quarorioTabControl = new QuarorioTabControl();
            _labelName = new Label();
            _comboBoxName = new QuarorioSeparatorComboBox();
            _tableLayoutPanelMain = new TableLayoutPanel();
            _labelExistingData = new Label();
            _textBoxImportedDescription = new TextBox();
            _labelImportedDescription = new Label();
            _textBoxImportedVersion = new TextBox();
            _labelImportedVersion = new Label();
            _comboBoxImportedName = new QuarorioSeparatorComboBox();
            _labelImportedName = new Label();
            _textBoxDescription = new TextBox();
            _labelDescription = new Label();
            _labelVersion = new Label();
            _textBoxVersion = new TextBox();
            _labelImportedData = new Label();
            _tableLayoutPanelMain.SuspendLayout();
            SuspendLayout();
            // 
            // quarorioTabControl
            // 
            resources.ApplyResources(quarorioTabControl, "quarorioTabControl");
            quarorioTabControl.BackColor = System.Drawing.Color.Transparent;
            quarorioTabControl.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            quarorioTabControl.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            quarorioTabControl.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            quarorioTabControl.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            quarorioTabControl.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            quarorioTabControl.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            quarorioTabControl.HeaderItemHeight = 34;
            quarorioTabControl.HeaderSelectedColor = System.Drawing.Color.White;
            quarorioTabControl.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            quarorioTabControl.HeaderTextColor = System.Drawing.Color.FromArgb(96, 144, 192);
            quarorioTabControl.Name = "quarorioTabControl";
            quarorioTabControl.TabStop = false;
            // 
            // _labelName
            // 
            resources.ApplyResources(_labelName, "_labelName");
            _labelName.Name = "_labelName";
            // 
            // _comboBoxName
            // 
            _comboBoxName.AutoAdjustItemHeight = false;
            _comboBoxName.AutoCompleteSource = AutoCompleteSource.ListItems;
            _comboBoxName.AutoSizeDropDownWidth = true;
            _comboBoxName.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(_comboBoxName, "_comboBoxName");
            _comboBoxName.DrawMode = DrawMode.OwnerDrawVariable;
            _comboBoxName.ForeColor = System.Drawing.Color.Black;
            _comboBoxName.FormattingEnabled = true;
            _comboBoxName.Name = "_comboBoxName";
            _comboBoxName.ParentDatagridViewRowIndex = 0;
            _comboBoxName.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            _comboBoxName.SeparatorHeight = 1;
            _comboBoxName.SeparatorMargin = new Padding(1, 0, 1, 0);
            _comboBoxName.SeparatorStyle = DashStyle.Solid;
            _comboBoxName.ShowToolTip = true;
            _comboBoxName.UseBackColorForDisabledState = true;
            _comboBoxName.TextChanged += new EventHandler(OnNameTextChanged);
            // 
            // _tableLayoutPanelMain
            // 
            resources.ApplyResources(_tableLayoutPanelMain, "_tableLayoutPanelMain");
            _tableLayoutPanelMain.Controls.Add(_labelExistingData, 0, 0);
            _tableLayoutPanelMain.Controls.Add(_textBoxImportedDescription, 2, 6);
            _tableLayoutPanelMain.Controls.Add(_labelImportedDescription, 2, 5);
            _tableLayoutPanelMain.Controls.Add(_textBoxImportedVersion, 2, 4);
            _tableLayoutPanelMain.Controls.Add(_labelImportedVersion, 2, 3);
            _tableLayoutPanelMain.Controls.Add(_comboBoxImportedName, 2, 2);
            _tableLayoutPanelMain.Controls.Add(_labelImportedName, 2, 1);
            _tableLayoutPanelMain.Controls.Add(_textBoxDescription, 0, 6);
            _tableLayoutPanelMain.Controls.Add(_labelDescription, 0, 5);
            _tableLayoutPanelMain.Controls.Add(_labelVersion, 0, 3);
            _tableLayoutPanelMain.Controls.Add(_labelName, 0, 1);
            _tableLayoutPanelMain.Controls.Add(_comboBoxName, 0, 2);
            _tableLayoutPanelMain.Controls.Add(_textBoxVersion, 0, 4);
            _tableLayoutPanelMain.Controls.Add(_labelImportedData, 2, 0);
            _tableLayoutPanelMain.Name = "_tableLayoutPanelMain";
            // 
            // _labelExistingData
            // 
            resources.ApplyResources(_labelExistingData, "_labelExistingData");
            _labelExistingData.Name = "_labelExistingData";
            // 
            // _textBoxImportedDescription
            // 
            _textBoxImportedDescription.AcceptsReturn = true;
            resources.ApplyResources(_textBoxImportedDescription, "_textBoxImportedDescription");
            _textBoxImportedDescription.Name = "_textBoxImportedDescription";
            // 
            // _labelImportedDescription
            // 
            resources.ApplyResources(_labelImportedDescription, "_labelImportedDescription");
            _labelImportedDescription.Name = "_labelImportedDescription";
            // 
            // _textBoxImportedVersion
            // 
            resources.ApplyResources(_textBoxImportedVersion, "_textBoxImportedVersion");
            _textBoxImportedVersion.Name = "_textBoxImportedVersion";
            // 
            // _labelImportedVersion
            // 
            resources.ApplyResources(_labelImportedVersion, "_labelImportedVersion");
            _labelImportedVersion.Name = "_labelImportedVersion";
            // 
            // _comboBoxImportedName
            // 
            _comboBoxImportedName.AutoAdjustItemHeight = false;
            _comboBoxImportedName.AutoCompleteMode = AutoCompleteMode.Suggest;
            _comboBoxImportedName.AutoCompleteSource = AutoCompleteSource.ListItems;
            _comboBoxImportedName.AutoSizeDropDownWidth = true;
            _comboBoxImportedName.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(_comboBoxImportedName, "_comboBoxImportedName");
            _comboBoxImportedName.DrawMode = DrawMode.OwnerDrawVariable;
            _comboBoxImportedName.ForeColor = System.Drawing.Color.Black;
            _comboBoxImportedName.FormattingEnabled = true;
            _comboBoxImportedName.Name = "_comboBoxImportedName";
            _comboBoxImportedName.ParentDatagridViewRowIndex = 0;
            _comboBoxImportedName.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            _comboBoxImportedName.SeparatorHeight = 1;
            _comboBoxImportedName.SeparatorMargin = new Padding(1, 0, 1, 0);
            _comboBoxImportedName.SeparatorStyle = DashStyle.Solid;
            _comboBoxImportedName.ShowToolTip = true;
            _comboBoxImportedName.UseBackColorForDisabledState = true;
            // 
            // _labelImportedName
            // 
            resources.ApplyResources(_labelImportedName, "_labelImportedName");
            _labelImportedName.Name = "_labelImportedName";
            // 
            // _textBoxDescription
            // 
            _textBoxDescription.AcceptsReturn = true;
            resources.ApplyResources(_textBoxDescription, "_textBoxDescription");
            _textBoxDescription.Name = "_textBoxDescription";
            _textBoxDescription.TextChanged += new EventHandler(OnDescriptionTextChanged);
            // 
            // _labelDescription
            // 
            resources.ApplyResources(_labelDescription, "_labelDescription");
            _labelDescription.Name = "_labelDescription";
            // 
            // _labelVersion
            // 
            resources.ApplyResources(_labelVersion, "_labelVersion");
            _labelVersion.Name = "_labelVersion";
            // 
            // _textBoxVersion
            // 
            resources.ApplyResources(_textBoxVersion, "_textBoxVersion");
            _textBoxVersion.Name = "_textBoxVersion";
            _textBoxVersion.TextChanged += new EventHandler(OnVersionTextChanged);
            // 
            // _labelImportedData
            // 
            resources.ApplyResources(_labelImportedData, "_labelImportedData");
            _labelImportedData.Name = "_labelImportedData";
            // 
            // QuarorioStandardGeneralCtrl
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(_tableLayoutPanelMain);
            Controls.Add(quarorioTabControl);
            resources.ApplyResources(this, "$this");
            Name = "QuarorioStandardGeneralCtrl";
            _tableLayoutPanelMain.ResumeLayout(false);
            _tableLayoutPanelMain.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
