using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Owner drawn combo box that can draw separator lines between groups of items. A separator
    /// belongs to the item it stands above (<see cref="AddSeparator"/>).
    /// </summary>
    public class QuarorioSeparatorComboBox : QuarorioComboBoxWithToolTip
    {
        #region Fields

        /// <summary>
        /// Indices of the items that have a separator line above them.
        /// </summary>
        private readonly List<int> _separators = new List<int>();

        private Color _separatorColor = SystemColors.ControlDark;
        private int _separatorHeight = 1;
        private Padding _separatorMargin = new Padding(1, 0, 1, 0);
        private DashStyle _separatorStyle = DashStyle.Solid;
        private bool _showToolTip = true;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioSeparatorComboBox"/> class.
        /// </summary>
        public QuarorioSeparatorComboBox()
        {
            this.DrawMode = DrawMode.OwnerDrawVariable;
            this.AutoSizeDropDownWidth = true;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the colour of the separator lines.
        /// </summary>
        public Color SeparatorColor
        {
            get { return _separatorColor; }
            set { _separatorColor = value; Invalidate(); }
        }

        /// <summary>
        /// Gets or sets the thickness of the separator lines in pixels.
        /// </summary>
        [DefaultValue(1)]
        public int SeparatorHeight
        {
            get { return _separatorHeight; }
            set { _separatorHeight = Math.Max(0, value); Invalidate(); }
        }

        /// <summary>
        /// Gets or sets the space around a separator line.
        /// </summary>
        public Padding SeparatorMargin
        {
            get { return _separatorMargin; }
            set { _separatorMargin = value; Invalidate(); }
        }

        /// <summary>
        /// Gets or sets the dash style of the separator lines.
        /// </summary>
        [DefaultValue(DashStyle.Solid)]
        public DashStyle SeparatorStyle
        {
            get { return _separatorStyle; }
            set { _separatorStyle = value; Invalidate(); }
        }

        /// <summary>
        /// Gets or sets whether the height of each item follows the height of its text, instead of
        /// the fixed <see cref="ComboBox.ItemHeight"/>.
        /// </summary>
        [DefaultValue(false)]
        public bool AutoAdjustItemHeight { get; set; }

        /// <summary>
        /// Gets or sets whether the drop down list is widened to show the widest item text.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoSizeDropDownWidth { get; set; }

        /// <summary>
        /// Gets or sets whether item texts wider than the control are shown in a tool-tip.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowToolTip
        {
            get { return _showToolTip; }
            set { _showToolTip = value; }
        }

        /// <summary>
        /// Gets or sets whether a disabled combo box keeps its <see cref="Control.BackColor"/>
        /// instead of the system colour for disabled controls.
        /// </summary>
        [DefaultValue(false)]
        public bool UseBackColorForDisabledState { get; set; }

        /// <summary>
        /// Gets or sets the index of the data grid view row that hosts this combo box.
        /// </summary>
        [DefaultValue(0)]
        public int ParentDatagridViewRowIndex { get; set; }

        /// <summary>
        /// Gets whether the tool-tip for long item texts is shown.
        /// </summary>
        protected override bool ToolTipsEnabled
        {
            get { return _showToolTip; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adds a separator line above the item at the given index.
        /// </summary>
        /// <param name="index">The index of the item that follows the separator.</param>
        public void AddSeparator(int index)
        {
            if (!_separators.Contains(index))
            {
                _separators.Add(index);
                if (index < Items.Count)
                    RefreshItems();
            }
        }

        /// <summary>
        /// Removes all separator lines.
        /// </summary>
        public void ClearSeparators()
        {
            _separators.Clear();
            RefreshItems();
        }

        /// <summary>
        /// Removes all items and separator lines.
        /// </summary>
        public void Clear()
        {
            _separators.Clear();
            Items.Clear();
        }

        /// <summary>
        /// Height of the separator area above an item, margins included.
        /// </summary>
        private int SeparatorAreaHeight
        {
            get { return _separatorHeight + _separatorMargin.Vertical; }
        }

        #endregion Methods

        #region Overrides

        /// <summary>
        /// Gives the items that have a separator above them room for the line.
        /// </summary>
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);

            if (e.Index < 0 || e.Index >= Items.Count)
                return;

            int height = ItemHeight;
            if (AutoAdjustItemHeight)
                height = TextRenderer.MeasureText(e.Graphics, GetItemText(Items[e.Index]), Font).Height + 2;

            if (_separators.Contains(e.Index))
                height += SeparatorAreaHeight;

            e.ItemHeight = height;
        }

        /// <summary>
        /// Draws an item, and the separator line above it in the drop down list.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= Items.Count)
            {
                e.DrawBackground();
                base.OnDrawItem(e);
                return;
            }

            Graphics g = e.Graphics;
            Rectangle bounds = e.Bounds;
            bool isEditPart = (e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit;
            bool disabled = !Enabled || (e.State & DrawItemState.Disabled) == DrawItemState.Disabled;

            Color backColor = BackColor;
            if (disabled && !UseBackColorForDisabledState)
                backColor = SystemColors.Control;

            if (!isEditPart && _separators.Contains(e.Index) && bounds.Height > SeparatorAreaHeight)
            {
                Rectangle separatorBounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, SeparatorAreaHeight);
                using (Brush background = new SolidBrush(backColor))
                    g.FillRectangle(background, separatorBounds);

                if (_separatorHeight > 0)
                {
                    int y = separatorBounds.Top + _separatorMargin.Top + _separatorHeight / 2;
                    using (Pen pen = new Pen(_separatorColor, _separatorHeight))
                    {
                        pen.DashStyle = _separatorStyle;
                        g.DrawLine(pen, separatorBounds.Left + _separatorMargin.Left, y,
                            separatorBounds.Right - 1 - _separatorMargin.Right, y);
                    }
                }

                bounds = new Rectangle(bounds.X, bounds.Y + SeparatorAreaHeight, bounds.Width, bounds.Height - SeparatorAreaHeight);
            }

            bool selected = !disabled && (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            Color textColor = ForeColor;
            if (selected)
            {
                backColor = SystemColors.Highlight;
                textColor = SystemColors.HighlightText;
            }
            else if (disabled)
            {
                textColor = SystemColors.GrayText;
            }

            using (Brush background = new SolidBrush(backColor))
                g.FillRectangle(background, bounds);

            TextRenderer.DrawText(g, GetItemText(Items[e.Index]), e.Font ?? Font, bounds, textColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);

            if (selected && (e.State & DrawItemState.Focus) == DrawItemState.Focus)
                ControlPaint.DrawFocusRectangle(g, bounds, textColor, backColor);

            base.OnDrawItem(e);
        }

        /// <summary>
        /// Widens the drop down list to the widest item when <see cref="AutoSizeDropDownWidth"/>
        /// is set.
        /// </summary>
        protected override void OnDropDown(EventArgs e)
        {
            if (AutoSizeDropDownWidth && Items.Count > 0)
            {
                int width = Width;
                using (Graphics g = CreateGraphics())
                {
                    foreach (object item in Items)
                        width = Math.Max(width, TextRenderer.MeasureText(g, GetItemText(item), Font).Width + 6);
                }

                if (Items.Count > MaxDropDownItems)
                    width += SystemInformation.VerticalScrollBarWidth;

                DropDownWidth = width;
            }

            base.OnDropDown(e);
        }

        #endregion Overrides
    }
}
