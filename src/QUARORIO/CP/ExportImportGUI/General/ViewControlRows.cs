/*
 * Lays out read-only rows from the top of a host control down. Each Add method places its controls
 * at the running _top, adds them to the host's Controls and moves _top down by the height used.
 * Rows appear in call order and are never moved or removed, so a later row always lies below the
 * earlier ones. Check boxes and radio buttons have AutoCheck off, so clicks do not change them,
 * and value fields are read-only text boxes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.ExportImportGUI.General
{
    /// <summary>
    /// Builds the read-only rows of the import view controls: captions, check boxes and value
    /// fields stacked from the top of a scrollable panel, all disabled for input.
    /// </summary>
    internal class ViewControlRows
    {
        /// <summary>
        /// All sizes are in pixels. A row is 26 high and holds 22-high controls, leaving a 4-pixel
        /// gap. Each indent level moves 20 right. Caption and value columns together give a full
        /// row width of 460.
        /// </summary>
        private const int LeftMargin = 10;
        private const int RowHeight = 26;
        private const int IndentWidth = 20;
        private const int CaptionWidth = 220;
        private const int ValueWidth = 240;

        private readonly Control _host;
        /// <summary>
        /// The y position of the next row. It starts 10 below the host's top and only grows.
        /// </summary>
        private int _top = 10;

        public ViewControlRows(Control host)
        {
            _host = host;
        }

        /// <summary>A bold caption heading a group of rows.</summary>
        public Label AddHeader(string text)
        {
            // The header font is a bold copy of the host's font as it is when this is called.
            Label label = new Label
            {
                AutoSize = false,
                Text = text,
                Font = new Font(_host.Font, FontStyle.Bold),
                ForeColor = Color.FromArgb(0, 70, 185),
                Location = new Point(LeftMargin, _top),
                Size = new Size(CaptionWidth + ValueWidth, RowHeight - 4)
            };
            _host.Controls.Add(label);
            _top += RowHeight;
            return label;
        }

        public CheckBox AddCheckBox(string text, bool isChecked, int indent = 0)
        {
            // Indenting moves the control right and narrows it, so its right edge stays at 470.
            // For example, indent 2 gives X 50 and width 420.
            CheckBox checkBox = new CheckBox
            {
                AutoSize = false,
                Text = text,
                Checked = isChecked,
                AutoCheck = false,
                ForeColor = Color.FromArgb(0, 70, 185),
                Location = new Point(LeftMargin + indent * IndentWidth, _top),
                Size = new Size(CaptionWidth + ValueWidth - indent * IndentWidth, RowHeight - 4)
            };
            _host.Controls.Add(checkBox);
            _top += RowHeight;
            return checkBox;
        }

        public RadioButton AddRadioButton(string text, bool isChecked, int indent = 0)
        {
            // With AutoCheck off, a radio button also stops unchecking its siblings, so each shows
            // exactly the state it was given.
            RadioButton radioButton = new RadioButton
            {
                AutoSize = false,
                Text = text,
                Checked = isChecked,
                AutoCheck = false,
                ForeColor = Color.FromArgb(0, 70, 185),
                Location = new Point(LeftMargin + indent * IndentWidth, _top),
                Size = new Size(CaptionWidth + ValueWidth - indent * IndentWidth, RowHeight - 4)
            };
            _host.Controls.Add(radioButton);
            _top += RowHeight;
            return radioButton;
        }

        /// <summary>A caption with a read-only text field showing the value.</summary>
        public TextBox AddValue(string caption, string value, int indent = 0)
        {
            // The caption narrows with the indent, but the value box always starts at x 230, so
            // all values line up in one column. For example, indent 1 gives a caption at x 30 that
            // is 200 wide.
            Label label = new Label
            {
                AutoSize = false,
                Text = caption,
                ForeColor = Color.FromArgb(0, 70, 185),
                TextAlign = ContentAlignment.MiddleLeft,
                Location = new Point(LeftMargin + indent * IndentWidth, _top),
                Size = new Size(CaptionWidth - indent * IndentWidth, RowHeight - 4)
            };
            TextBox textBox = new TextBox
            {
                Text = value ?? string.Empty,
                ReadOnly = true,
                BackColor = Color.White,
                Location = new Point(LeftMargin + CaptionWidth, _top),
                Size = new Size(ValueWidth, RowHeight - 4)
            };
            _host.Controls.Add(label);
            _host.Controls.Add(textBox);
            _top += RowHeight;
            return textBox;
        }

        /// <summary>A list with the given column captions, filling the width of the host.</summary>
        public ListView AddList(params string[] columns)
        {
            // The list is a fixed 8 rows tall (208 pixels), and _top then moves down by 214.
            ListView listView = new ListView
            {
                View = View.Details,
                FullRowSelect = true,
                HeaderStyle = ColumnHeaderStyle.Nonclickable,
                Location = new Point(LeftMargin, _top),
                Size = new Size(CaptionWidth + ValueWidth, 8 * RowHeight),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };
            foreach (string column in columns)
            {
                // Columns share the width equally with integer division; three columns get 456 / 3
                // = 152 each. With no columns, the loop does not run and nothing is divided.
                listView.Columns.Add(column, (CaptionWidth + ValueWidth - 4) / columns.Length);
            }
            _host.Controls.Add(listView);
            _top += 8 * RowHeight + 6;
            return listView;
        }

        /// <summary>Adds a control of its own height at the next row.</summary>
        public T AddControl<T>(T control) where T : Control
        {
            // Only the position and width are set. The control keeps its own height, so that
            // height must be set before the call, because _top moves down by it plus 6.
            control.Location = new Point(LeftMargin, _top);
            control.Width = CaptionWidth + ValueWidth;
            control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _host.Controls.Add(control);
            _top += control.Height + 6;
            return control;
        }

        /// <summary>Leaves a gap of half a row.</summary>
        public void AddSpace()
        {
            // 13 pixels.
            _top += RowHeight / 2;
        }
    }
}
