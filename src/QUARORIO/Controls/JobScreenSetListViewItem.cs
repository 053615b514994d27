/*
 * A list view item that adds a check state to the image screen-set item it extends. New items and
 * copies of a plain base item start Checked, while copies of another job item take that item's
 * state.
 */
using System;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    public class JobScreenSetListViewItem : ImageScreenSetListViewItem, IComparable
    {
        #region Properties

        public CheckState ItemCheckState
        {
            get { return mItemCheckState; }
            set { mItemCheckState = value; }
        }

        #endregion

        #region Fields

        private CheckState mItemCheckState = CheckState.Checked;

        #endregion

        public JobScreenSetListViewItem() {}


        public JobScreenSetListViewItem(ImageScreenSetListViewItem iOriginalBase) : base(iOriginalBase)
        {
            mItemCheckState = CheckState.Checked;
        }

        public JobScreenSetListViewItem(JobScreenSetListViewItem iOriginal) : base(iOriginal)
        {
            // The state is copied from the source rather than reset to Checked.
            mItemCheckState = iOriginal.mItemCheckState;
        }

    }
}
