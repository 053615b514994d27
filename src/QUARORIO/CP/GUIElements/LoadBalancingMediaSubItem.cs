using System;
using System.Windows.Forms;
using QUARORIO.Controls;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// SubItem with the media combo of a load balancing row: the media the printer uses for the
    /// workflow.
    /// </summary>
    public class LoadBalancingMediaSubItem : QuarorioListViewSubItem
    {
        private readonly ComboBox mMediaComboBox;

        public LoadBalancingMediaSubItem()
        {
            mMediaComboBox = new ComboBox();
            mMediaComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            mMediaComboBox.Dock = DockStyle.Fill;
            mMediaComboBox.SelectedIndexChanged += MediaComboBoxSelectedIndexChanged;
            Controls.Add(mMediaComboBox);
        }

        /// <summary>
        /// Adds a media entry; an entry with the same group and media is not added twice.
        /// </summary>
        public void AddItem(Guid groupID, Guid mediaID, string mediaName, System.Drawing.Image image)
        {
            if (FindItem(groupID, mediaID) >= 0)
                return;

            mMediaComboBox.Items.Add(new MediaComboItem(groupID, mediaID, mediaName, image));
        }

        /// <summary>
        /// Selects the entry of the group and media; an unknown pair clears the selection.
        /// </summary>
        public void SetSelectedMedia(Guid groupID, Guid mediaID)
        {
            mMediaComboBox.SelectedIndex = FindItem(groupID, mediaID);
        }

        /// <summary>
        /// The chosen entry, or null when none is chosen.
        /// </summary>
        public MediaComboItem GetSelectedMedia()
        {
            return mMediaComboBox.SelectedItem as MediaComboItem;
        }

        private int FindItem(Guid groupID, Guid mediaID)
        {
            for (int i = 0; i < mMediaComboBox.Items.Count; i++)
            {
                MediaComboItem item = (MediaComboItem)mMediaComboBox.Items[i];
                if (item.GroupID == groupID && item.MediaID == mediaID)
                    return i;
            }
            return -1;
        }

        private void MediaComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            if (mToolTip != null)
                mToolTip.SetToolTip(mMediaComboBox, mMediaComboBox.Text);
        }
    }
}
