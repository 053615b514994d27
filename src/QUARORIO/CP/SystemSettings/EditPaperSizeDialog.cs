/*
 * Lets the user edit one media size in a modal form and writes the values into the passed settings
 * object only when OK passes the checks. The constructor copies the settings into the controls
 * after InitializeComponent has set their ranges, and fills the unit list from the system's length
 * units. OkButton_Click does the checking and decides whether the form closes, while Cancel closes
 * through its DialogResult and leaves the settings untouched. Roll_CheckedChanged and ReadOnly
 * together decide whether the height field can be used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.SystemSettings
{
    /// <summary>
    /// Edits a media size: name, roll or sheet, length unit, width and height (a roll has no
    /// height). OK is taken only for a name that is not empty and not among the names already
    /// used, and for sizes above zero; the values are then written into the given settings.
    /// </summary>
    public class EditPaperSizeDialog : Form
    {
        private readonly PaperSizeSettings _paperSize;
        private readonly List<string> _usedNames;
        private readonly string _originalName;
        private TextBox _name;
        private CheckBox _roll;
        private ComboBox _unit;
        private NumericUpDown _width;
        private NumericUpDown _height;
        private Button _okButton;
        private Button _cancelButton;
        private bool _readOnly;

        public EditPaperSizeDialog(ICPSystem cpSystem, ref PaperSizeSettings paperSize, List<string> usedSizesNames, bool isNewSize)
        {
            _paperSize = paperSize;
            _usedNames = usedSizesNames ?? new List<string>();
            // A new size has no original name, so every name in the used list counts as taken; an
            // edited size may keep its own name.
            _originalName = isNewSize ? null : paperSize.Name;
            InitializeComponent();

            Icon = cpSystem.ProductInfo.ProductIcon;
            Text = cpSystem.ProductInfo.ProductCaption;
            foreach (GUIControlingElement unit in cpSystem.SystemPools.Units.GetLengthUnits())
            {
                _unit.Items.Add(unit);
                if (unit.id == paperSize.Unit)
                    _unit.SelectedItem = unit;
            }
            // When no length unit matches the stored id, the first one is chosen, so a unit is
            // selected whenever the list has any.
            if (_unit.SelectedIndex < 0 && _unit.Items.Count > 0)
                _unit.SelectedIndex = 0;

            _name.Text = paperSize.Name;
            _roll.Checked = paperSize.Roll;
            // Clamping keeps an out-of-range stored value from throwing when assigned to Value:
            // with Minimum 0 and Maximum 100000, a width of 150000 shows as 100000 and -5 as 0.
            _width.Value = Clamp(_width, paperSize.Width);
            _height.Value = Clamp(_height, paperSize.Height);
            _height.Enabled = !paperSize.Roll;
        }

        /// <summary>
        /// A read-only size is only shown.
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                _name.ReadOnly = value;
                _roll.Enabled = !value;
                _unit.Enabled = !value;
                _width.Enabled = !value;
                // Height stays disabled for a roll even when editing is allowed, the same rule
                // Roll_CheckedChanged applies.
                _height.Enabled = !value && !_roll.Checked;
            }
        }

        private static decimal Clamp(NumericUpDown upDown, double value)
        {
            return Math.Max(upDown.Minimum, Math.Min(upDown.Maximum, (decimal)value));
        }

        private void Roll_CheckedChanged(object sender, EventArgs e)
        {
            // Checking _readOnly as well means a change of Checked made in code cannot re-enable
            // the height of a read-only dialog.
            _height.Enabled = !_readOnly && !_roll.Checked;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Set here, not on the button: Mono closes a modal form as soon as its result is set.
            if (_readOnly)
            {
                // A read-only dialog closes with OK at once and writes nothing back.
                DialogResult = DialogResult.OK;
                return;
            }

            // Surrounding spaces are dropped, so " A4 " is both checked and saved as "A4".
            string name = _name.Text.Trim();
            // Names are matched ignoring case, and a match with the size's own original name is
            // allowed: with used names A4 and Letter, editing A4 accepts "a4", but a new size
            // named "letter" is refused.
            bool nameUsed = _usedNames.Exists(n => string.Equals(n, name, StringComparison.InvariantCultureIgnoreCase))
                            && !string.Equals(name, _originalName, StringComparison.InvariantCultureIgnoreCase);
            // Width must always be above zero; height only for a sheet.
            if (string.IsNullOrEmpty(name) || nameUsed || _width.Value <= 0 || (!_roll.Checked && _height.Value <= 0))
            {
                // Only the name field gets a mark; a bad width or height keeps the dialog open
                // without one.
                _name.BackColor = string.IsNullOrEmpty(name) || nameUsed ? Color.MistyRose : Color.White;
                // None keeps the modal form open so the input can be corrected.
                DialogResult = DialogResult.None;
                return;
            }

            _paperSize.Name = name;
            _paperSize.Roll = _roll.Checked;
            _paperSize.Width = (double)_width.Value;
            // A roll is stored with height 0, whatever the disabled height field still shows.
            _paperSize.Height = _roll.Checked ? 0d : (double)_height.Value;
            GUIControlingElement unit = _unit.SelectedItem as GUIControlingElement;
            // The stored unit is kept when nothing is selected in the list.
            if (unit != null)
                _paperSize.Unit = unit.id;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            _name = new TextBox();
            _roll = new CheckBox();
            _unit = new ComboBox();
            _width = new NumericUpDown();
            _height = new NumericUpDown();
            _okButton = new Button();
            _cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)_width).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_height).BeginInit();
            SuspendLayout();
            _name.Name = "_name";
            _roll.Name = "_roll";
            _unit.Name = "_unit";
            _width.Name = "_width";
            _height.Name = "_height";

            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            AddRow(table, Resources.Name, _name);
            _roll.Text = "Roll";
            _roll.CheckedChanged += Roll_CheckedChanged;
            AddRow(table, string.Empty, _roll);
            _unit.DropDownStyle = ComboBoxStyle.DropDownList;
            AddRow(table, Resources.Unit, _unit);
            _width.DecimalPlaces = 2;
            _width.Maximum = 100000m;
            AddRow(table, Resources.Width, _width);
            _height.DecimalPlaces = 2;
            _height.Maximum = 100000m;
            AddRow(table, Resources.Height, _height);

            _okButton.Text = "OK";
            _okButton.Location = new Point(154, 170);
            _okButton.Click += OkButton_Click;
            _cancelButton.Text = "Cancel";
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(235, 170);

            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            ClientSize = new Size(320, 205);
            Controls.Add(table);
            Controls.Add(_okButton);
            Controls.Add(_cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "EditPaperSizeDialog";
            ((System.ComponentModel.ISupportInitialize)_width).EndInit();
            ((System.ComponentModel.ISupportInitialize)_height).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Places the caption in column 0 and the control, stretched to fill its cell, in column 1
        /// of the next row; RowCount is both the target row and the row counter.
        /// </summary>
        private static void AddRow(TableLayoutPanel table, string caption, Control control)
        {
            control.Dock = DockStyle.Fill;
            table.Controls.Add(new Label { Text = caption, TextAlign = ContentAlignment.MiddleLeft, Dock = DockStyle.Fill }, 0, table.RowCount);
            table.Controls.Add(control, 1, table.RowCount);
            table.RowCount++;
        }
    }
}
