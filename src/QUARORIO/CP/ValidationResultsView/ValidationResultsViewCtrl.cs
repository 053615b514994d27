/*
 * Keeps the results in a list and the shown controls in a top-down flow panel, and brings the two
 * together only in UpdateDisplay, which throws away every shown control and builds headings and
 * message boxes anew. ClearAll empties both. Message widths follow the panel: they are set when a
 * box is built and again on every resize of the panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.ValidationResultsView
{
    /// <summary>
    /// Lists validation results grouped as errors, warnings and information, each group under a
    /// heading with its count. AddItem only collects; UpdateDisplay rebuilds the list from what
    /// was collected. Every message gets a read-only RichTextBoxEx that grows to show all of its
    /// text. Scrollable switches the scroll bars of the list on and off.
    /// </summary>
    public class ValidationResultsViewCtrl : UserControl
    {
        /// <summary>
        /// Results in the order they were added; within a group UpdateDisplay keeps this order.
        /// </summary>
        private readonly List<ValidationResultItem> _items = new List<ValidationResultItem>();
        private readonly FlowLayoutPanel _itemsPanel = new FlowLayoutPanel();

        public ValidationResultsViewCtrl()
        {
            _itemsPanel.Dock = DockStyle.Fill;
            _itemsPanel.FlowDirection = FlowDirection.TopDown;
            _itemsPanel.WrapContents = false;
            _itemsPanel.AutoScroll = true;
            // Keeps the width of every message box in step with the panel when it is resized.
            _itemsPanel.Resize += (sender, e) => FitItemWidths();
            Controls.Add(_itemsPanel);
        }

        public bool Scrollable
        {
            get { return _itemsPanel.AutoScroll; }
            set { _itemsPanel.AutoScroll = value; }
        }

        public void ClearAll()
        {
            _items.Clear();
            ClearDisplay();
        }

        public void AddItem(string text, ItemGroups group)
        {
            _items.Add(new ValidationResultItem { Text = text, Group = group });
        }

        public void UpdateDisplay()
        {
            _itemsPanel.SuspendLayout();
            ClearDisplay();
            // Groups are walked in the order of the enum's values, and a group without items gets
            // no heading.
            foreach (ItemGroups group in Enum.GetValues(typeof(ItemGroups)))
            {
                List<ValidationResultItem> groupItems = _items.FindAll(item => item.Group == group);
                if (groupItems.Count == 0)
                {
                    continue;
                }
                Label heading = new Label();
                heading.AutoSize = true;
                heading.Font = new Font(Font, FontStyle.Bold);
                heading.Margin = new Padding(3, 8, 3, 3);
                // The heading is the group's enum name followed by its count, so two items give
                // the name with "(2)".
                heading.Text = string.Format("{0} ({1})", group, groupItems.Count);
                _itemsPanel.Controls.Add(heading);
                foreach (ValidationResultItem item in groupItems)
                {
                    RichTextBoxEx message = new RichTextBoxEx();
                    message.BorderStyle = BorderStyle.None;
                    message.ReadOnly = true;
                    message.ScrollBars = RichTextBoxScrollBars.None;
                    // The box takes the control's colours so it reads as plain text rather than as
                    // an input field.
                    message.BackColor = BackColor;
                    message.ForeColor = ForeColor;
                    message.Width = ItemWidth();
                    message.Text = item.Text;
                    _itemsPanel.Controls.Add(message);
                }
            }
            // Layout was suspended so all the added controls are laid out once here instead of
            // after every Add.
            _itemsPanel.ResumeLayout(true);
        }

        private void ClearDisplay()
        {
            // Controls are taken from the front one at a time and disposed, because removing them
            // alone does not free their handles and a foreach over the collection would fail while
            // it changes.
            while (_itemsPanel.Controls.Count > 0)
            {
                Control control = _itemsPanel.Controls[0];
                _itemsPanel.Controls.RemoveAt(0);
                control.Dispose();
            }
        }

        private int ItemWidth()
        {
            // Leaves room for a vertical scroll bar and 8 pixels of margin, never going below 50:
            // a client width of 400 with a 17-pixel scroll bar gives 375.
            return Math.Max(50, _itemsPanel.ClientSize.Width - SystemInformation.VerticalScrollBarWidth - 8);
        }

        private void FitItemWidths()
        {
            foreach (Control control in _itemsPanel.Controls)
            {
                // Headings size themselves and are left alone; only message boxes are resized.
                if (control is RichTextBoxEx)
                {
                    control.Width = ItemWidth();
                }
            }
        }
    }
}
