/*
 * Wraps an owner-drawn drop-down list whose selection is kept as a text, ControlText, instead of
 * as an index. Setting ControlText or Items both go through SelectControlText, which looks the
 * text up in the current items; so the two can be set in either order. The shared _filling flag
 * marks selection changes made by the code itself, so only a choice by the user updates
 * ControlText and raises SelectChanged. UpdateToolTip runs after every change of ControlText and
 * whenever ShowToolTip is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.Dialogs.StandardDialog.ProofControlStandard
{
    /// <summary>
    /// Choice among fixed texts (Items). ControlText is the chosen text; it may be set before the
    /// items are, and is chosen once they arrive. A choice made by the user raises SelectChanged.
    /// The texts are drawn with TextAlign; with ShowToolTip the chosen text is also shown as
    /// tooltip, for texts wider than the field.
    /// </summary>
    public class TextComboControl : UserControl
    {
        private readonly ComboBox _comboBox = new ComboBox();
        private readonly ToolTip _toolTip = new ToolTip();
        private string[] _items = new string[0];
        private string _controlText = string.Empty;
        private ContentAlignment _textAlign = ContentAlignment.MiddleLeft;
        private bool _showToolTip;
        /// <summary>
        /// True while the code itself changes the combo box's selection or items; during that time,
        /// ComboBox_SelectedIndexChanged ignores the change.
        /// </summary>
        private bool _filling;

        public event EventHandler SelectChanged;

        public TextComboControl()
        {
            _comboBox.Dock = DockStyle.Fill;
            _comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBox.DrawMode = DrawMode.OwnerDrawFixed;
            _comboBox.DrawItem += ComboBox_DrawItem;
            _comboBox.SelectedIndexChanged += ComboBox_SelectedIndexChanged;
            Controls.Add(_comboBox);
            // The control takes the combo box's height, so the docked box fills it without extra
            // space.
            Height = _comboBox.PreferredHeight;
        }

        public string ControlText
        {
            get { return _controlText; }
            set
            {
                // Null is stored as an empty text, so ControlText never returns null.
                _controlText = value ?? string.Empty;
                SelectControlText();
            }
        }

        public string DefaultText { get; set; }

        public string[] Items
        {
            get { return _items; }
            set
            {
                _items = value ?? new string[0];
                // The flag stays set while the list is cleared and refilled, so that selection
                // changes caused by the refill do not overwrite the stored text or raise
                // SelectChanged.
                _filling = true;
                _comboBox.Items.Clear();
                _comboBox.Items.AddRange(_items);
                _filling = false;
                // The stored text is looked up again, so a ControlText set earlier is selected
                // now. For example, if ControlText is "B" and the items are then set to {"A","B"},
                // index 1 is selected.
                SelectControlText();
            }
        }

        public int MaxLength
        {
            get { return _comboBox.MaxLength; }
            set { _comboBox.MaxLength = value; }
        }

        public bool ShowToolTip
        {
            get { return _showToolTip; }
            set
            {
                _showToolTip = value;
                UpdateToolTip();
            }
        }

        public ContentAlignment TextAlign
        {
            get { return _textAlign; }
            set
            {
                _textAlign = value;
                _comboBox.Invalidate();
            }
        }

        private void SelectControlText()
        {
            _filling = true;
            // IndexOf gives -1 when the text is not among the items, which clears the selection;
            // the stored text is kept for a later Items assignment.
            _comboBox.SelectedIndex = Array.IndexOf(_items, _controlText);
            _filling = false;
            UpdateToolTip();
        }

        private void UpdateToolTip()
        {
            // When ShowToolTip is off, passing null removes the tooltip from the combo box.
            _toolTip.SetToolTip(_comboBox, _showToolTip ? _controlText : null);
        }

        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection (index -1) leaves ControlText unchanged.
            if (_filling || _comboBox.SelectedIndex < 0)
            {
                return;
            }
            // The text is taken from _items, so it matches ControlText's lookup in
            // SelectControlText.
            _controlText = _items[_comboBox.SelectedIndex];
            UpdateToolTip();
            if (SelectChanged != null)
            {
                SelectChanged(this, EventArgs.Empty);
            }
        }

        private void ComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            // Items are drawn only for an index inside _items; for any other index, only the
            // background and the focus rectangle are drawn.
            if (e.Index >= 0 && e.Index < _items.Length)
            {
                TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
                switch (_textAlign)
                {
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        // Without a right or center flag, the text is drawn left-aligned, so the
                        // left alignments need no case.
                        flags |= TextFormatFlags.Right;
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        flags |= TextFormatFlags.HorizontalCenter;
                        break;
                }
                TextRenderer.DrawText(e.Graphics, _items[e.Index], e.Font, e.Bounds, e.ForeColor, flags);
            }
            e.DrawFocusRectangle();
        }
    }
}
