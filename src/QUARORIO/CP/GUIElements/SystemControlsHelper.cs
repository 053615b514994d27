/*
 * Rebuilds a ListView's groups from the text of one sub-item column, or from the sub-item's
 * TagInfo.OrigName when that is set. Items with equal text share one group even when they are not
 * adjacent, and groups are added in order of first appearance.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace QUARORIO.CP.GUIElements
{
    internal class SystemControlsHelper
    {
        #region Methods

        internal static void MakeGroupsForItems(ListView listView, int subItemIndex)
        {
            if (listView == null)
            {
                return;
            }

            listView.BeginUpdate();

            try
            {
                // Existing groups are dropped, so every call starts over from the current items.
                listView.Groups.Clear();
                ListViewGroup currentGroup = null;
                Dictionary<string, ListViewGroup> processedGroups = new Dictionary<string, ListViewGroup>();

                foreach (ListViewItem item in listView.Items)
                {
                    // subItemIndex must exist on every item, or the indexer throws; the finally
                    // block still ends the update.
                    ListViewItem.ListViewSubItem subItem = item.SubItems[subItemIndex];
                    string groupText = subItem.Text;

                    if (subItem.Tag is TagInfo)
                    {
                        TagInfo tagInfo = (TagInfo) subItem.Tag;
                        if (!string.IsNullOrEmpty(tagInfo.OrigName))
                        {
                            groupText = tagInfo.OrigName;
                        }
                    }
                   
                    // A run of equal texts reuses currentGroup without a lookup; for texts A, A,
                    // B, A the items go to groups A, A, B, A, and only two groups are created.
                    if (currentGroup == null || currentGroup.Header != groupText)
                    {
                        ListViewGroup grp = null;
                        if (!processedGroups.TryGetValue(groupText, out grp))
                        {
                            grp = new ListViewGroup(groupText);
                            listView.Groups.Add(grp);
                            processedGroups.Add(groupText, grp);
                        }

                        currentGroup = grp;
                    }

                    item.Group = currentGroup;
                }
            }
            finally
            {
                // Runs even after an exception, so redrawing always resumes.
                listView.EndUpdate();
            }
        }

        #endregion
    }
}
