/*
 * Represents one row of a custom list view as a UserControl whose child sub items are laid out
 * left to right by TabIndex to match a list of column widths. Selection state drives the colors.
 * Outside assignments to BackColor and ForeColor are discarded; only IsSelected and the Normal,
 * Selected and Highlighted color properties change them, and a one-pixel border is painted around
 * selected rows. The context menu is held privately and attached only while DisplayContextMenu
 * shows it, and together with SendItemClickedEvent it is protected for derived rows to call from
 * their own mouse handling.
 */
namespace QUARORIO.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class QuarorioListViewItem : UserControl
    {
        #region // Member Variables //
        private bool _isSelected;

        private Color _selectedBackColor = Color.FromArgb(222, 232, 241);
        private Color _selectedBorderColor = Color.FromArgb(96, 144, 190);
        private Color _normalBackColor = Color.FromArgb(255, 255, 255);

        private Color _selectedForeColor = Color.FromArgb(0, 70, 185);
        private Color _normalForeColor = Color.Black;

        /// <summary>
        /// Transparent marks the absence of a highlight: it is never written to the back color, and
        /// deselection falls back to NormalBackColor while it is set.
        /// </summary>
        private Color _highlightedBackColor = Color.Transparent;

        /// <summary>
        /// Kept apart from base.ContextMenuStrip, so the framework's own right-click handling does
        /// not show it; see DisplayContextMenu.
        /// </summary>
        private ContextMenuStrip _contextMenuStrip;
        private bool _showToolTips;
        private System.ComponentModel.IContainer components;
        #endregion

        #region // Properties //
        /// <summary>
        /// Pushes the font to direct children only; controls nested deeper inside sub items are not
        /// reached here.
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;

                foreach (Control lControl in Controls)
                {
                    lControl.Font = value;
                }
            }
        }

        /// <summary>
        /// The empty setter discards every assignment, including the White set in
        /// InitializeComponent, so the row's color comes only from the selection and color
        /// properties below, which write base.BackColor.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
            }
        }

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
            }
        }

        /// <summary>
        /// Acts only on a real change, so setting the same value raises no event. Deselecting
        /// restores the highlight color when one is set, otherwise the normal color. Each event
        /// fires after the colors have changed.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;

                    if (_isSelected)
                    {
                        base.BackColor = _selectedBackColor;
                        base.ForeColor = _selectedForeColor;

                        if (ItemSelectedEvent != null)
                        {
                            ItemSelectedEvent(this, new EventArgs());
                        }
                    }
                    else
                    {
                        base.BackColor = _highlightedBackColor == Color.Transparent ? _normalBackColor : _highlightedBackColor;
                        base.ForeColor = _normalForeColor;

                        if (ItemDeselectedEvent != null)
                        {
                            ItemDeselectedEvent(this, new EventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applied at once only while the row is selected.
        /// </summary>
        public Color SelectedBackColor
        {
            get
            {
                return _selectedBackColor;
            }
            set
            {
                _selectedBackColor = value;

                if (_isSelected)
                {
                    base.BackColor = _selectedBackColor;
                }
            }
        }

        public Color SelectedBorderColor
        {
            get
            {
                return _selectedBorderColor;
            }
            set { _selectedBorderColor = value; }
        }

        /// <summary>
        /// Applied at once only while the row is selected.
        /// </summary>
        public Color SelectedForeColor
        {
            get
            {
                return _selectedForeColor;
            }
            set
            {
                _selectedForeColor = value;

                if (_isSelected)
                {
                    base.ForeColor = _selectedForeColor;
                }
            }
        }

        /// <summary>
        /// Applied at once only while the row is unselected.
        /// </summary>
        public Color NormalForeColor
        {
            get
            {
                return _normalForeColor;
            }
            set
            {
                _normalForeColor = value;

                if (!_isSelected)
                {
                    base.ForeColor = _normalForeColor;
                }
            }
        }

        /// <summary>
        /// Applied at once only while the row is unselected.
        /// </summary>
        public Color NormalBackColor
        {
            get
            {
                return _normalBackColor;
            }
            set
            {
                _normalBackColor = value;

                if (!_isSelected && base.BackColor != _normalBackColor)
                {
                    base.BackColor = _normalBackColor;
                }
            }
        }

        /// <summary>
        /// The getter returns the stored menu even while base.ContextMenuStrip is null, which is
        /// how DisplayContextMenu reaches it.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return _contextMenuStrip;
            }
            set
            {
                _contextMenuStrip = value;
            }
        }

        /// <summary>
        /// Setting also pushes the value to every direct sub item through UpdateToolTips.
        /// </summary>
        public bool ShowToolTips
        {
            get
            {
                return _showToolTips;
            }
            set
            {
                _showToolTips = value;
                UpdateToolTips();
            }
        }

        public Color HighlightedBackColor
        {
            get
            {
                return _highlightedBackColor;
            }
            set
            {
                _highlightedBackColor = value;

                if (!_isSelected && base.BackColor != _highlightedBackColor)
                {
                    if (_highlightedBackColor != Color.Transparent)
                    {
                        base.BackColor = _highlightedBackColor;
                    }
                }
            }
        }
        #endregion

        #region // Constructor/Destructor //
        public QuarorioListViewItem()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
        }
        #endregion

        #region // Event Declarations //
        public event MouseEventHandler ItemClickedEvent;
        public event EventHandler ItemSelectedEvent;
        public event EventHandler ItemDeselectedEvent;
        #endregion

        #region // Public Methods //
        /// <summary>
        /// Needs at least two widths; otherwise nothing moves. Sub items are found by TabIndex from
        /// 0 upward: the first keeps its X and ends at columnWidths[0], each next one starts one
        /// pixel after the previous, and the one whose TabIndex is the last index stretches to the
        /// row's right edge. With widths [150, 100, 80], a 478-wide row and the first at X 7, they
        /// get 143 wide, then 100 at 151, then 225 at 252.
        /// </summary>
        public virtual void UpdateWidths(List<int> columnWidths)
        {
            try
            {
                this.SuspendLayout();

                int lStartPoint = 0;

                if (columnWidths != null && columnWidths.Count > 1)
                {
                    // Counting up to Controls.Count covers every TabIndex when the indexes run
                    // from 0 without gaps. A missing index is skipped, and the start point does
                    // not advance for it.
                    for (int lTabIndexCounter = 0; lTabIndexCounter < Controls.Count; lTabIndexCounter++)
                    {
                        QuarorioListViewSubItem lSubItemControl = GetControlWithTabIndex(lTabIndexCounter) as QuarorioListViewSubItem;

                        if (lSubItemControl != null)
                        {
                            if (lTabIndexCounter == 0)
                            {
                                lSubItemControl.Width = columnWidths[lTabIndexCounter] - lSubItemControl.Location.X;
                                lStartPoint = lSubItemControl.Location.X + lSubItemControl.Width + 1;
                            }
                            else
                            {
                                lSubItemControl.Location = new Point(lStartPoint, lSubItemControl.Location.Y);

                                // The last column ignores its own width and fills the remaining
                                // space, leaving the last pixel where DrawBorder draws the right
                                // edge.
                                if (lSubItemControl.TabIndex == (columnWidths.Count - 1))
                                {
                                    lSubItemControl.Width = Width - lSubItemControl.Location.X - 1;
                                }
                                else if (lTabIndexCounter < columnWidths.Count)
                                {
                                    lSubItemControl.Width = columnWidths[lTabIndexCounter];
                                    lStartPoint = lSubItemControl.Location.X + lSubItemControl.Width + 1;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Runs whatever happened above, so a failure part way through still resumes
                // layout, with the sub items positioned up to that point.
                this.ResumeLayout(true);
            }
        }
        #endregion

        #region // Protected Methods //
        /// <summary>
        /// Reaches direct children only, and among them only sub items.
        /// </summary>
        protected virtual void UpdateToolTips()
        {
            foreach (Control lControl in Controls)
            {
                QuarorioListViewSubItem lListViewSubItem = lControl as QuarorioListViewSubItem;

                if (lListViewSubItem != null)
                {
                    lListViewSubItem.ShowToolTips = _showToolTips;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The border is drawn after the base paint so it sits on top of the background.
            DrawBorder(e.Graphics);
        }

        /// <summary>
        /// Attaches the menu to base only while it is open and shows it at the mouse position in
        /// this control's coordinates. Each opening adds one Closed handler, which detaches the
        /// menu and removes itself again.
        /// </summary>
        protected void DisplayContextMenu(MouseEventArgs e)
        {
            if (_contextMenuStrip != null)
            {
                Point lLocation = new Point(e.X, e.Y);
                _contextMenuStrip.Closed += ContextMenuStripClosed;
                base.ContextMenuStrip = _contextMenuStrip;
                ContextMenuStrip.Show(this, lLocation);
            }
        }
        #endregion

        #region // Private Methods //
        /// <summary>
        /// Returns the first direct child with that TabIndex, or null when none has it.
        /// </summary>
        private Control GetControlWithTabIndex(int iTabIndex)
        {
            Control lFoundControl = null;

            foreach (Control iControl in Controls)
            {
                if (iControl.TabIndex == iTabIndex)
                {
                    lFoundControl = iControl;
                    break;
                }
            }

            return lFoundControl;
        }

        /// <summary>
        /// Draws a one-pixel frame on the outermost pixels, from 0 to Width - 1 and Height - 1,
        /// only while the row is selected. Save and Restore leave the Graphics state unchanged for
        /// later painting.
        /// </summary>
        private void DrawBorder(Graphics graphics)
        {
            if (_isSelected)
            {
                Graphics g = graphics;
                GraphicsState state = g.Save();

                using (Pen pen = new Pen(_selectedBorderColor))
                {
                    g.DrawLine(pen, 0, 0, Width - 1, 0);
                    g.DrawLine(pen, 0, 0, 0, Height - 1);
                    g.DrawLine(pen, Width - 1, 0, Width - 1, Height - 1);
                    g.DrawLine(pen, 0, Height - 1, Width - 1, Height - 1);
                }
                g.Restore(state);
            }
        }

        /// <summary>
        /// Clearing base.ContextMenuStrip keeps the menu from opening on later right-clicks until
        /// DisplayContextMenu is called again.
        /// </summary>
        private void ContextMenuStripClosed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            base.ContextMenuStrip = null;
            _contextMenuStrip.Closed -= ContextMenuStripClosed;
        }
        #endregion

        #region // Non-Auto Generated Methods //
        /// <summary>
        /// Lets derived rows raise ItemClickedEvent with this row as sender, and only when a
        /// handler is attached.
        /// </summary>
        protected void SendItemClickedEvent(MouseEventArgs e)
        {
            if (ItemClickedEvent != null)
            {
                ItemClickedEvent(this, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // QuarorioListViewItem
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "QuarorioListViewItem";
            this.Size = new System.Drawing.Size(478, 27);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
