/*
 * Shows a scrollable list of color entries by reusing a fixed set of ColorListItem child controls.
 * Only as many children are created as whole rows fit in the control's height.
 * UpdateDisplayedItems then hands the ColorItems that overlap the _view window to those children
 * in order. Setting ColorItems gives each entry a virtual rectangle, one row per item, resets the
 * scroll position and rebuilds the children. Scrolling comes from outside through ScrollView,
 * since the mouse wheel is only forwarded through ColorListMouseWheel. A click on a child clears
 * every selection, selects that entry, repaints and raises ColorItemSelected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.Colors
{
    [ExcludeFromCodeCoverage]
    public partial class ColorList : UserControl
    {
        #region Events

        public event EventHandler<MouseEventArgs> ColorListMouseWheel;

        public event EventHandler<ColorItemEventArgs> ColorItemSelected;

        public event EventHandler<EventArgs> ColorItemDoubleClick; 

        #endregion
        #region Fields

        private List<ColorItem> _colorItems;

        /// <summary>
        /// Used only to read the row height, so row layout and scroll steps all use this instance's
        /// Height.
        /// </summary>
        private ColorListItem _dummy = new ColorListItem();

        /// <summary>
        /// The visible window in the virtual coordinates of the item rectangles; Y is the scroll
        /// offset, and Width and Height follow the control size.
        /// </summary>
        private Rectangle _view;

        private Color _borderColor = ProductPalette.Current.GetColor(ProductColors.ControlBorder);

        #endregion

        #region Properties

        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }

            set
            {
                _borderColor = value;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return _colorItems.Count == 0;
            }
        }

        /// <summary>
        /// Set-only: the given entries are copied into the existing list, so later changes to the
        /// caller's list do not reach this control.
        /// </summary>
        public List<ColorItem> ColorItems
        {
            set
            {
                _colorItems.Clear();
                _colorItems.AddRange(value);

                int count = 0;
                ColorItem selectedItem=null;

                foreach (ColorItem item in _colorItems)
                {
                    // Rows are stacked by index; with a row height of 20, three items get Y values
                    // 0, 20 and 40.
                    item.Rectangle = new Rectangle(0, count, Width, _dummy.Height);
                    count += _dummy.Height;

                    if (item.IsSelected)
                    {
                        // If several items are flagged, the last one wins and is the only one
                        // reported.
                        selectedItem = item;
                    }
                }

                // Scrolls back to the top, because the previous offset may lie past the end of the
                // new list.
                _view.Y = 0;
                UpdateItemControls();
                UpdateDisplayedItems();

                if (selectedItem != null && ColorItemSelected != null)
                {
                    ColorItemSelected(this, new ColorItemEventArgs(selectedItem)); 
                }
            }
        }
        #endregion

        #region Constructor

        public ColorList()
        {
            InitializeComponent();

            _colorItems = new List<ColorItem>();
            _dummy = new ColorListItem();

            _view = new Rectangle(0, 0, Width, Height);

            MouseWheel += ColorList_MouseWheel;

            // Flicker
            DoubleBuffered = true;
        }
        #endregion

        #region Public Methods

        public void ScrollView(object sender, ScrollEventArgs e)
        {
            // Total content height; if it is shorter than the view, there is nothing to scroll and
            // the call does nothing.
            int height = _colorItems.Count * _dummy.Height;
            if(height<_view.Height)
            {
                return;
            }

            switch (e.Type)
            {
                case ScrollEventType.First:

                    _view.Y = 0;
                    break;

                case ScrollEventType.Last:

                    // Puts the bottom of the view on the last row.
                    _view.Y = height - _view.Height;
                    break;

                case ScrollEventType.SmallDecrement:

                    if (_view.Y <= 0)
                    {
                        return;
                    }

                    _view.Y -= _dummy.Height;
                    break;

                case ScrollEventType.SmallIncrement:

                    // Stops one row step early once the view already reaches the end of the
                    // content.
                    if (_view.Y + _view.Height >= height)
                    {
                        return;
                    }

                    _view.Y += _dummy.Height;

                    break;

                case ScrollEventType.ThumbTrack:

                    // NewValue is read as a row index, not as pixels.
                    _view.Y = _dummy.Height*e.NewValue;

                    if (_view.Bottom>height)
                    {
                        // Clamps to a top that leaves a whole number of rows in view. Example: row
                        // 20, view height 70, 10 items (200): 70/20 = 3.5 gives 3 rows = 60, so Y
                        // = 140.
                        float factor = (float)_view.Height/_dummy.Height;
                        factor = _dummy.Height*(int) factor;
                        _view.Y = height - (int)factor;
                    }

                    break;

                case ScrollEventType.EndScroll:
                    break;
            }

            // Scroll types with no case here, such as LargeIncrement, leave the offset unchanged
            // but still refresh the children.
            UpdateDisplayedItems();
            foreach (Control item in Controls)
            {
                item.Invalidate();
            }
        }

        /// <summary>
        /// Wraps the entry in a temporary ColorListItem that is never added to Controls, so
        /// selection and the event follow the same path as a real click.
        /// </summary>
        public void SelectItem(ColorItem colorItem)
        {
            ColorListItem colorListItem = new ColorListItem();
            colorListItem.ColorItem = colorItem;
            item_Click(colorListItem, new EventArgs());
        }
        #endregion
        #region Private Methods

        private void UpdateItemControls()
        {
            // Integer division keeps only whole rows: Height 70 with row 20 gives 3 children, or
            // fewer if there are fewer items.
            int itemHeight = Height/_dummy.Height;
            int rectangleCount = _colorItems.Count<itemHeight ? _colorItems.Count:itemHeight;
            // The children are copied to an array before Clear so they can be disposed without
            // iterating the collection being emptied.
            Control[] oldItems = new Control[Controls.Count];
            Controls.CopyTo(oldItems, 0);
            Controls.Clear();
            foreach (Control oldItem in oldItems)
            {
                oldItem.Dispose();
            }
            int width = Width;

            for (int i = 0; i < rectangleCount; i++)
            {
                ColorListItem item  = new ColorListItem();
                item.Click += item_Click;
                item.DoubleClick += item_DoubleClick;
                Controls.Add(item);
                item.Top = i*item.Height;
                item.Width = width;
                item.TabStop = false;
            }
        }

        /// <summary>
        /// After a resize, pulls the view up by whole rows while it extends at least one row past
        /// the content, stopping at 0. Example: 5 rows of 20 (100), view Y 60 and height 70: bottom
        /// 130 is 30 over, so Y becomes 40; bottom 110 is only 10 over, so the loop stops.
        /// </summary>
        private void RefreshView()
        {
            if (_colorItems.Count > 0)
            {
                int height = _colorItems.Count*_colorItems[0].Rectangle.Height;

                while (_view.Bottom > height)
                {
                    if(_view.Bottom-height < _colorItems[0].Rectangle.Height)
                    {
                        break;
                    }

                    _view.Y -= _colorItems[0].Rectangle.Height;

                    if (_view.Y <= 0)
                    {
                        _view.Y = 0;
                        return;
                    }
                }
            }
        }

        public void UpdateDisplayedItems()
        {
            ControlCollection items = Controls;
            int index = 0;

            if (items != null && items.Count > 0)
            {
                foreach (ColorItem item in _colorItems)
                {
                    // A row that is only partly visible still counts, because any nonzero overlap
                    // height takes a child.
                    if (Rectangle.Intersect(item.Rectangle, _view).Height != 0)
                    {
                        ColorListItem cli = items[index] as ColorListItem ;
                        if (cli != null) cli.ColorItem = item;

                        index++;
                        // Stops once every child has an entry; later items are out of view.
                        if (index == items.Count)
                        {
                            return;
                        }
                    }
                }
            }
        }

        private void ColorList_SizeChanged(object sender, EventArgs e)
        {
            _view.Width = Width;
            _view.Height = Height;

            // With no items there are no children to rebuild; only the border is repainted.
            if (_colorItems.Count > 0)
            {
                UpdateItemControls();
                RefreshView();
                UpdateDisplayedItems();
            }
            Invalidate();
        }

        private void item_Click(object sender, EventArgs e)
        {
            ColorListItem colorItem = sender as ColorListItem;

            // Selection is cleared before the null check, so a click without a Selectable leaves
            // nothing selected.
            foreach (ColorItem color in _colorItems)
            {
                color.Select = false;
            }

            if (colorItem == null || colorItem.Selectable==null)
            {
                return;
            }

            colorItem.Selectable.Select = true;

            foreach (Control item in Controls)
            {
                item.Invalidate();
            }

            if(ColorItemSelected!=null)
            {
                ColorItemSelected(this, new ColorItemEventArgs(colorItem));
            }
        }

        /// <summary>
        /// The event carries no item; handlers rely on the selection made by the click that comes
        /// before a double click.
        /// </summary>
        private void item_DoubleClick(object sender, EventArgs e)
        {
            if (ColorItemDoubleClick != null)
            {
                ColorItemDoubleClick(this, new EventArgs());
            }
        }

        private void ColorList_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (Pen pen = new Pen(_borderColor))
            {
                // Insets by one pixel; the extra minus one is needed because DrawRectangle draws
                // one pixel wider and taller than the rectangle.
                Rectangle drawArea = new Rectangle(1 , 1, ClientRectangle.Width - 3, ClientRectangle.Height - 3);
                g.DrawRectangle(pen, drawArea);
            }
        }

        /// <summary>
        /// Method contains a simple implementaion of the mouse scroll event
        /// </summary>
        private void ColorList_MouseWheel(object sender, MouseEventArgs e)
        {
            // Passes on the original sender and does not scroll by itself; a subscriber has to
            // call ScrollView.
            if(ColorListMouseWheel!=null)
            {
                ColorListMouseWheel(sender, e);
            }
        } 
        #endregion
    }
}
