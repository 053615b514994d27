using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.ComboBoxWithImages
{
    /// <summary>
    /// A combo box that draws each ImgComboBoxItem with its image before the text, and a
    /// separator line below the items added through AddItemSeparator.
    /// </summary>
    public class ImgComboBox : ComboBox
    {
        private const int IMAGE_MARGIN = 2;
        private const int SEPARATOR_HEIGHT = 3;

        private readonly HashSet<int> _separatorsAfter = new HashSet<int>();

        public ImgComboBox()
        {
            DrawMode = DrawMode.OwnerDrawVariable;
        }

        /// <summary>
        /// Draws a separator line in the drop-down list below the item at the given index.
        /// </summary>
        public void AddItemSeparator(int index)
        {
            _separatorsAfter.Add(index);
            Invalidate();
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            e.ItemHeight = ItemHeight;
            if (_separatorsAfter.Contains(e.Index))
            {
                e.ItemHeight += SEPARATOR_HEIGHT;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= Items.Count)
            {
                return;
            }

            object entry = Items[e.Index];
            ImgComboBoxItem item = entry as ImgComboBoxItem;
            Rectangle bounds = e.Bounds;
            // In the edit part of the box the item is drawn without the separator space.
            bool inList = (e.State & DrawItemState.ComboBoxEdit) == 0;
            bool separator = inList && _separatorsAfter.Contains(e.Index);
            int contentHeight = separator ? bounds.Height - SEPARATOR_HEIGHT : bounds.Height;

            int textLeft = bounds.Left + IMAGE_MARGIN;
            if (item != null && item.Image != null)
            {
                int imageTop = bounds.Top + (contentHeight - item.Image.Height) / 2;
                e.Graphics.DrawImage(item.Image, textLeft, imageTop, item.Image.Width, item.Image.Height);
                textLeft += item.Image.Width + IMAGE_MARGIN;
            }

            Rectangle textBounds = new Rectangle(textLeft, bounds.Top, bounds.Right - textLeft, contentHeight);
            TextRenderer.DrawText(e.Graphics, item != null ? item.Text : GetItemText(entry), e.Font, textBounds, e.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);

            if (separator)
            {
                int y = bounds.Bottom - SEPARATOR_HEIGHT / 2 - 1;
                e.Graphics.DrawLine(SystemPens.ControlDark, bounds.Left, y, bounds.Right, y);
            }
            e.DrawFocusRectangle();
        }
    }
}
