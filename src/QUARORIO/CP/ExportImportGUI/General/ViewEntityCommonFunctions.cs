using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BasicTools.FileHash;
using QUARORIO.Controls.OptionGroupBox;

namespace QUARORIO.CP.ExportImportGUI.General
{
    /// <summary>
    /// Helpers shared by the views that show an entity from the database beside the one being
    /// imported.
    /// </summary>
    public static class ViewEntityCommonFunctions
    {
        /// <summary>
        /// Colours the check boxes in which the two option groups differ, on both sides.
        /// With compareCheckState the groups hold the same options in the same order and the
        /// check boxes at one position are compared by their check state (a position only one side
        /// has counts as different); otherwise the groups are lists of texts, and a text the other
        /// side does not have is coloured.
        /// </summary>
        public static void HighlightDifferentCells(OptionGroupBoxCtrl left, OptionGroupBoxCtrl right, Color color, bool compareCheckState)
        {
            List<IOptionCheckBox> leftItems = left.CheckBoxList.ToList();
            List<IOptionCheckBox> rightItems = right.CheckBoxList.ToList();

            if (compareCheckState)
            {
                for (int i = 0; i < leftItems.Count || i < rightItems.Count; i++)
                {
                    IOptionCheckBox leftItem = i < leftItems.Count ? leftItems[i] : null;
                    IOptionCheckBox rightItem = i < rightItems.Count ? rightItems[i] : null;
                    if (leftItem != null && rightItem != null && leftItem.IsChecked == rightItem.IsChecked)
                    {
                        continue;
                    }
                    if (leftItem != null)
                    {
                        leftItem.BackgroundColor = color;
                    }
                    if (rightItem != null)
                    {
                        rightItem.BackgroundColor = color;
                    }
                }
                return;
            }

            HighlightMissingTexts(leftItems, rightItems, color);
            HighlightMissingTexts(rightItems, leftItems, color);
        }

        private static void HighlightMissingTexts(List<IOptionCheckBox> items, List<IOptionCheckBox> otherItems, Color color)
        {
            foreach (IOptionCheckBox item in items)
            {
                if (!otherItems.Any(other => QuarorioFileHashTool.AreEqual(item.TextCheckBox, other.TextCheckBox)))
                {
                    item.BackgroundColor = color;
                }
            }
        }
    }
}
