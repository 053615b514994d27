using System.ComponentModel;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// A group of tab buttons in the button row of a <see cref="QUARORIOTabCtrl"/>. A group that
    /// is not <see cref="AlwaysVisible"/> is only shown while it is the selected group.
    /// </summary>
    public class QUARORIOTabGroup2 : FlowLayoutPanel
    {
        private bool _alwaysVisible;

        public QUARORIOTabGroup2()
        {
            FlowDirection = FlowDirection.LeftToRight;
            WrapContents = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Margin = new Padding(0, 0, 8, 0);
        }

        /// <summary>
        /// Gets or sets whether the group is shown also while another group is selected.
        /// </summary>
        [DefaultValue(false)]
        public bool AlwaysVisible
        {
            get { return _alwaysVisible; }
            set
            {
                _alwaysVisible = value;
                QUARORIOTabCtrl owner = Parent == null ? null : Parent.Parent as QUARORIOTabCtrl;
                if (owner != null)
                    owner.UpdateGroupVisibility();
            }
        }
    }
}
