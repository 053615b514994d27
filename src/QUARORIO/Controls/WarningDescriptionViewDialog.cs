using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTypes;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Window that lists all warnings of a <see cref="QuarorioWarningControl"/>, each with the
    /// symbol of its type. A double click (or Enter) on a warning raises
    /// <see cref="WarningDescriptionActivated"/>; the window is hidden, not destroyed, when the
    /// user closes it.
    /// </summary>
    public class WarningDescriptionViewDialog : Form
    {
        #region Fields

        private readonly ListView _listView;
        private readonly System.Windows.Forms.ImageList _images;
        private bool _closing;

        #endregion

        #region Events

        /// <summary>
        /// Raised when the user activated a warning of the list.
        /// </summary>
        public event EventHandler<WarningDescriptionActivatedEventArgs> WarningDescriptionActivated;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WarningDescriptionViewDialog"/> class.
        /// </summary>
        public WarningDescriptionViewDialog()
        {
            _images = new System.Windows.Forms.ImageList();
            _images.ImageSize = new Size(16, 16);
            _images.ColorDepth = ColorDepth.Depth32Bit;
            _images.Images.Add(WarningType.Error.ToString(), Properties.Resources.imgError);
            _images.Images.Add(WarningType.Warning.ToString(), Properties.Resources.imgWarning);
            _images.Images.Add(WarningType.Information.ToString(), Properties.Resources.imginfo);
            _images.Images.Add(WarningType.Unknown.ToString(), Properties.Resources.imgDots);

            _listView = new ListView();
            _listView.Dock = DockStyle.Fill;
            _listView.View = View.Details;
            _listView.FullRowSelect = true;
            _listView.HeaderStyle = ColumnHeaderStyle.None;
            _listView.MultiSelect = false;
            _listView.SmallImageList = _images;
            _listView.ShowItemToolTips = true;
            _listView.Columns.Add(string.Empty, -2);
            _listView.ItemActivate += new EventHandler(ListViewItemActivate);
            _listView.Resize += new EventHandler(ListViewResize);

            Text = QuarorioControlResources.QuarorioWarningControl_Text;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(420, 220);
            Controls.Add(_listView);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the given warnings.
        /// </summary>
        public void UpdateData(Collection<IWarningDescription> warningDescriptions)
        {
            _listView.BeginUpdate();
            try
            {
                _listView.Items.Clear();
                if (warningDescriptions == null)
                    return;

                foreach (IWarningDescription description in warningDescriptions)
                {
                    ListViewItem item = new ListViewItem(description.Description, description.Type.ToString());
                    item.ToolTipText = description.TooltipText;
                    _listView.Items.Add(item);
                }
                _listView.Columns[0].Width = -2;
            }
            finally
            {
                _listView.EndUpdate();
            }
        }

        /// <summary>
        /// Shows the window beside the given form (in the middle of the screen without one).
        /// </summary>
        public void Display(Form owner)
        {
            if (owner != null)
            {
                Rectangle ownerBounds = owner.Bounds;
                Location = new Point(ownerBounds.Left + Math.Max(0, (ownerBounds.Width - Width) / 2),
                    ownerBounds.Top + Math.Max(0, (ownerBounds.Height - Height) / 2));
                if (!Visible)
                    Show(owner);
            }
            else
            {
                Rectangle screen = Screen.PrimaryScreen.WorkingArea;
                Location = new Point(screen.Left + (screen.Width - Width) / 2, screen.Top + (screen.Height - Height) / 2);
                if (!Visible)
                    Show();
            }
            Activate();
        }

        /// <summary>
        /// Closing by the user only hides the window, so it can be shown again.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason == CloseReason.UserClosing && !_closing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        /// <summary>
        /// Closes the window for good.
        /// </summary>
        public new void Close()
        {
            _closing = true;
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _images.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ListViewItemActivate(object sender, EventArgs e)
        {
            if (_listView.SelectedItems.Count == 0)
                return;

            if (WarningDescriptionActivated != null)
                WarningDescriptionActivated(this, new WarningDescriptionActivatedEventArgs(_listView.SelectedItems[0].Text));
        }

        private void ListViewResize(object sender, EventArgs e)
        {
            if (_listView.Columns.Count > 0)
                _listView.Columns[0].Width = Math.Max(50, _listView.ClientSize.Width - 2);
        }

        #endregion
    }
}
