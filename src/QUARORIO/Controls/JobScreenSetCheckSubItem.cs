using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// SubItem with the check box of a screen set row: whether the screen set is used for the job.
    /// </summary>
    public class JobScreenSetCheckSubItem : QuarorioListViewSubItem
    {
        #region Fields

        private CheckBox mCheckBox;

        #endregion

        #region Events

        /// <summary>
        /// Raised when the check state changed, by the user or through <see cref="Checked"/>.
        /// </summary>
        public event EventHandler CheckChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="JobScreenSetCheckSubItem"/> class.
        /// </summary>
        public JobScreenSetCheckSubItem()
        {
            mCheckBox = new CheckBox();
            mCheckBox.AutoSize = false;
            mCheckBox.CheckAlign = ContentAlignment.MiddleCenter;
            mCheckBox.Dock = DockStyle.Fill;
            mCheckBox.Text = string.Empty;
            mCheckBox.CheckStateChanged += new EventHandler(CheckBoxCheckStateChanged);
            mCheckBox.MouseClick += new MouseEventHandler(CheckBoxMouseClick);
            this.Controls.Add(mCheckBox);
            this.MouseClick += new MouseEventHandler(CheckBoxMouseClick);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the check state.
        /// </summary>
        public CheckState Checked
        {
            get { return mCheckBox.CheckState; }
            set { mCheckBox.CheckState = value; }
        }

        /// <summary>
        /// Gets or sets whether the check box is shown.
        /// </summary>
        public bool ShowCheck
        {
            get { return mCheckBox.Visible; }
            set { mCheckBox.Visible = value; }
        }

        #endregion

        #region Event handlers

        private void CheckBoxCheckStateChanged(object sender, EventArgs e)
        {
            if (CheckChanged != null)
                CheckChanged(this, EventArgs.Empty);
        }

        private void CheckBoxMouseClick(object sender, MouseEventArgs e)
        {
            SendSubItemMouseClickedEvent(e);
        }

        #endregion
    }
}
