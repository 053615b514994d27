using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Colors
{
    /// <summary>
    /// One row of a ColorList: shows the colour item it is given as a swatch and its name, on the
    /// highlight colour while the item is selected. ColorList reuses the rows while scrolling by
    /// handing them other items. As an IColorItem it passes on the data of the item it shows.
    /// </summary>
    public class ColorListItem : UserControl, IColorItem
    {
        /// <summary>
        /// ColorList stacks its rows at this height.
        /// </summary>
        private const int RowHeight = 20;
        private const int SwatchMargin = 2;

        private IColorItem _colorItem;

        public ColorListItem()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Height = RowHeight;
        }

        #region Properties
        /// <summary>
        /// The item shown in this row; setting it repaints the row.
        /// </summary>
        public IColorItem ColorItem
        {
            get
            {
                return _colorItem;
            }
            set
            {
                _colorItem = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The shown item's selection, null when no selectable item is shown.
        /// </summary>
        public ISelectable Selectable
        {
            get
            {
                return _colorItem as ISelectable;
            }
        }
        #endregion

        #region IColorItem Members
        public string ColorName
        {
            get
            {
                return _colorItem == null ? string.Empty : _colorItem.ColorName;
            }
        }

        public Color Color
        {
            get
            {
                return _colorItem == null ? Color.Empty : _colorItem.Color;
            }
        }

        public Lab Lab
        {
            get
            {
                return _colorItem == null ? null : _colorItem.Lab;
            }
        }

        public CMYK CMYK
        {
            get
            {
                return _colorItem == null ? null : _colorItem.CMYK;
            }
        }

        public IColorDefinitionAdmin ColorDef
        {
            get
            {
                return _colorItem == null ? null : _colorItem.ColorDef;
            }
        }
        #endregion

        #region ILoaded Members
        public bool IsLoaded
        {
            get
            {
                return _colorItem != null && _colorItem.IsLoaded;
            }
        }

        public void Load(Color color, CMYK cmyk, Lab lab, IColorDefinitionAdmin colorDef)
        {
            if (_colorItem != null)
            {
                _colorItem.Load(color, cmyk, lab, colorDef);
                Invalidate();
            }
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            bool selected = Selectable != null && Selectable.IsSelected;
            Color back = selected ? SystemColors.Highlight : BackColor;
            Color fore = selected ? SystemColors.HighlightText : ForeColor;

            using (Brush backBrush = new SolidBrush(back))
            {
                e.Graphics.FillRectangle(backBrush, ClientRectangle);
            }
            if (_colorItem == null)
            {
                return;
            }

            int swatchSize = Height - 2 * SwatchMargin;
            Rectangle swatch = new Rectangle(SwatchMargin, SwatchMargin, swatchSize, swatchSize);
            if (_colorItem.IsLoaded)
            {
                using (Brush swatchBrush = new SolidBrush(_colorItem.Color))
                {
                    e.Graphics.FillRectangle(swatchBrush, swatch);
                }
            }
            e.Graphics.DrawRectangle(SystemPens.ControlDark, swatch);

            Rectangle text = new Rectangle(swatch.Right + 2 * SwatchMargin, 0, Math.Max(0, Width - swatch.Right - 2 * SwatchMargin), Height);
            TextRenderer.DrawText(e.Graphics, _colorItem.ColorName, Font, text, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
    }
}
