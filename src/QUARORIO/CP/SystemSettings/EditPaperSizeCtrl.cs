/*
 * Shows one media size in a two-column table of captions and fields, filled once through Init from
 * the settings and a unit pool; the control keeps no reference to the settings and writes nothing
 * back. The constructor builds the rows top to bottom, so the order of its calls is the order on
 * screen. ReadOnly locks the fields, and each HighLight method colours a single field
 * independently of the others.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.SystemSettings
{
    /// <summary>
    /// Shows a media size: name, roll or sheet, length unit, width and height. With ReadOnly set
    /// the fields can't be changed (as in the import preview).
    /// </summary>
    public class EditPaperSizeCtrl : UserControl
    {
        /// <summary>
        /// Grows by one row per AddRow call or per hand-added row, and RowCount doubles as the
        /// index of the next free row.
        /// </summary>
        private readonly TableLayoutPanel _table;
        private readonly TextBox _name;
        private readonly CheckBox _roll;
        private readonly TextBox _unit;
        private readonly TextBox _width;
        private readonly TextBox _height;
        private bool _readOnly;

        public EditPaperSizeCtrl()
        {
            _table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true };
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));

            _name = AddRow(Resources.Name);
            _roll = new CheckBox { Text = "Roll", AutoCheck = true, Dock = DockStyle.Fill };
            // The roll row gets an empty caption label so the check box lines up with the other
            // fields in the second column.
            _table.Controls.Add(new Label(), 0, _table.RowCount);
            _table.Controls.Add(_roll, 1, _table.RowCount);
            _table.RowCount++;
            _unit = AddRow(Resources.Unit);
            _width = AddRow(Resources.Width);
            _height = AddRow(Resources.Height);

            // With scaling off, the fixed font and size below are used as given instead of being
            // scaled to the system font.
            AutoScaleMode = AutoScaleMode.None;
            Font = new Font("Verdana", 8.25F);
            Size = new Size(320, 160);
            Controls.Add(_table);
        }

        /// <summary>
        /// Puts a caption label in column 0 and a white text box in column 1 of the next free row,
        /// then advances RowCount so the following call fills the row below.
        /// </summary>
        private TextBox AddRow(string caption)
        {
            Label label = new Label { Text = caption, TextAlign = ContentAlignment.MiddleLeft, Dock = DockStyle.Fill };
            TextBox textBox = new TextBox { Dock = DockStyle.Fill, BackColor = Color.White };
            _table.Controls.Add(label, 0, _table.RowCount);
            _table.Controls.Add(textBox, 1, _table.RowCount);
            _table.RowCount++;
            return textBox;
        }

        /// <summary>
        /// Whether the fields can be changed.
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                _name.ReadOnly = value;
                // The unit field stays read-only whichever value is set; only name, width, height
                // and roll follow the flag.
                _unit.ReadOnly = true;
                _width.ReadOnly = value;
                _height.ReadOnly = value;
                // A check box has no ReadOnly, so turning AutoCheck off stops clicks from toggling
                // it while Checked can still be set in code.
                _roll.AutoCheck = !value;
            }
        }

        /// <summary>
        /// Shows the media size; the unit is named through the unit pool.
        /// </summary>
        public void Init(IUnitPool unitPool, PaperSizeSettings paperSize)
        {
            _name.Text = paperSize.Name;
            _roll.Checked = paperSize.Roll;
            // The stored unit is an id; the pool maps it to an object whose ToString gives the
            // shown text.
            _unit.Text = unitPool.GetLengthUnit(paperSize.Unit).ToString();
            // Numbers are formatted in the current culture, so 210.5 may show as 210,5.
            _width.Text = paperSize.Width.ToString(CultureInfo.CurrentCulture);
            // A roll has no fixed height.
            _height.Text = paperSize.Roll ? string.Empty : paperSize.Height.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Each of these methods only sets the background of one field; putting the colour back is
        /// up to the caller.
        /// </summary>
        public void HighLightMediaSizeNameField(Color color) { _name.BackColor = color; }
        public void HighLightMediaSizeRollField(Color color) { _roll.BackColor = color; }
        public void HighLightMediaSizeUnitField(Color color) { _unit.BackColor = color; }
        public void HighLightMediaSizeWidthField(Color color) { _width.BackColor = color; }
        public void HighLightMediaSizeHeightField(Color color) { _height.BackColor = color; }
    }
}
