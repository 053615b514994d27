using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Menu item whose drop down list shows at most <see cref="VisibleItems"/> items and scrolls
    /// the others into view.
    /// </summary>
    public class QuarorioToolStripMenuItemWithScrolling : QuarorioToolStripMenuItem
    {
        private int _visibleItems;

        /// <summary>
        /// Gets or sets how many items of the drop down list are shown at once; 0 shows all.
        /// </summary>
        [DefaultValue(0)]
        public int VisibleItems
        {
            get { return _visibleItems; }
            set { _visibleItems = Math.Max(0, value); }
        }

        /// <summary>
        /// Limits the height of the drop down list to <see cref="VisibleItems"/> items before it
        /// opens; the list then scrolls.
        /// </summary>
        protected override void OnDropDownShow(EventArgs e)
        {
            int height = 0;
            if (_visibleItems > 0 && DropDownItems.Count > _visibleItems)
            {
                int shown = 0;
                foreach (ToolStripItem item in DropDownItems)
                {
                    if (!item.Available)
                        continue;
                    height += item.Height + item.Margin.Vertical;
                    if (++shown == _visibleItems)
                        break;
                }
                height += DropDown.Padding.Vertical;
            }

            DropDown.MaximumSize = height > 0 ? new Size(0, height) : Size.Empty;
            base.OnDropDownShow(e);
        }
    }
}
