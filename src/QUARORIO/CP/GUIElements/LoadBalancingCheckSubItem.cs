/*
 * Wraps a centred, text-free check box that fills the cell and exposes its three-state value and
 * its visibility. Clicks on the box and clicks on the cell itself both go to one handler, which
 * passes them on as a sub-item click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// SubItem with the check box of a load balancing row: whether the printer takes part.
    /// </summary>
    public class LoadBalancingCheckSubItem : QuarorioListViewSubItem
    {
        private readonly CheckBox mCheckBox;

        public LoadBalancingCheckSubItem()
        {
            mCheckBox = new CheckBox();
            mCheckBox.AutoSize = false;
            mCheckBox.CheckAlign = ContentAlignment.MiddleCenter;
            mCheckBox.Dock = DockStyle.Fill;
            mCheckBox.Text = string.Empty;
            mCheckBox.MouseClick += CheckBoxMouseClick;
            Controls.Add(mCheckBox);
            // The check box fills the whole cell, so this route mainly gets clicks while ShowCheck
            // has hidden the box.
            MouseClick += CheckBoxMouseClick;
        }

        public CheckState Checked
        {
            get { return mCheckBox.CheckState; }
            set { mCheckBox.CheckState = value; }
        }

        public bool ShowCheck
        {
            get { return mCheckBox.Visible; }
            set { mCheckBox.Visible = value; }
        }

        private void CheckBoxMouseClick(object sender, MouseEventArgs e)
        {
            SendSubItemMouseClickedEvent(e);
        }
    }
}
