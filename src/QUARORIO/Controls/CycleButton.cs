using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Button that steps through a list of captions: each click shows the next one
    /// (<see cref="Index"/>). With <see cref="ShowMenu"/> a right click offers all captions to
    /// choose from. Without captions it is a plain button.
    /// </summary>
    public class CycleButton : Button
    {
        private string[] _captions = new string[0];
        private int _index;
        private bool _showMenu;

        /// <summary>
        /// Gets or sets the captions stepped through.
        /// </summary>
        public string[] Captions
        {
            get { return _captions; }
            set
            {
                _captions = value ?? new string[0];
                Index = _index;
            }
        }

        /// <summary>
        /// Gets or sets the index of the caption shown.
        /// </summary>
        [DefaultValue(0)]
        public int Index
        {
            get { return _index; }
            set
            {
                _index = _captions.Length == 0 ? 0 : Math.Max(0, Math.Min(_captions.Length - 1, value));
                if (_captions.Length > 0)
                    Text = _captions[_index];
            }
        }

        /// <summary>
        /// Gets or sets whether a right click shows the captions as a menu.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowMenu
        {
            get { return _showMenu; }
            set { _showMenu = value; }
        }

        /// <summary>
        /// Shows the next caption, then raises the click.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (_captions.Length > 0)
                Index = (_index + 1) % _captions.Length;
            base.OnClick(e);
        }

        /// <summary>
        /// A right click shows the captions as a menu when <see cref="ShowMenu"/> is set.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            if (!_showMenu || mevent.Button != MouseButtons.Right || _captions.Length == 0)
                return;

            ContextMenuStrip menu = new ContextMenuStrip();
            for (int i = 0; i < _captions.Length; i++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(_captions[i]);
                item.Checked = i == _index;
                item.Tag = i;
                item.Click += (sender, args) => Index = (int)((ToolStripItem)sender).Tag;
                menu.Items.Add(item);
            }
            menu.Closed += (sender, args) => menu.BeginInvoke(new MethodInvoker(menu.Dispose));
            menu.Show(this, mevent.Location);
        }
    }
}
