using System;
using System.Windows.Forms;
using QUARORIO.Controls;
using QUARORIO.CPTypes.System;
using Selection = QUARORIO.Selection;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Base of the job detail panel: owns the tab control that derived panels fill with pages and
    /// hands the selected job or image of the job list to every page that shows job details.
    /// </summary>
    public class BaseJobDetails : UserControl, IDetailView
    {
        #region Fields
        protected QuarorioTabControl mJobDetailsTabControl;
        protected ISharedPreviewAccess mSharedPreviewAccess;

        private Selection.SelectionItem _currentSelection;
        #endregion

        #region Properties
        public bool HasSelection
        {
            get { return _currentSelection != null; }
        }
        #endregion

        #region Construction
        public BaseJobDetails(ICPSystem cpSystem, Selection.ISelectionPool selectionPool, QUARORIO.Caching.Interfaces.IMainCache cache)
        {
            mJobDetailsTabControl = new QuarorioTabControl();
            mJobDetailsTabControl.Dock = DockStyle.Fill;
            Controls.Add(mJobDetailsTabControl);

            if (selectionPool != null)
            {
                // Jobs and images of the live job list; the pages ignore history items.
                Subscribe(selectionPool, Selection.SelectableType.Job);
                Subscribe(selectionPool, Selection.SelectableType.Image);
            }
        }

        private void Subscribe(Selection.ISelectionPool selectionPool, Selection.SelectableType type)
        {
            Selection.ISelectionSubscribe<Selection.SelectionItem> subscribe = selectionPool.Subscribe(type);
            if (subscribe != null)
            {
                subscribe.SelectionEvent += OnJobSelection;
            }
        }
        #endregion

        #region Selection observation
        /// <summary>
        /// The first selected item is shown; a deselection or an empty list empties the pages.
        /// </summary>
        private void OnJobSelection(object sender, Selection.SelectionEventArgs<Selection.SelectionItem> e)
        {
            Selection.SelectionItem item = null;
            if (e != null && e.IsSelected && e.ItemList != null && e.ItemList.Count > 0)
            {
                item = e.ItemList[0];
            }

            if (InvokeRequired)
            {
                BeginInvoke(new Action<Selection.SelectionItem>(ShowSelection), item);
                return;
            }
            ShowSelection(item);
        }

        private void ShowSelection(Selection.SelectionItem item)
        {
            _currentSelection = item;
            foreach (QuarorioTabPage page in mJobDetailsTabControl.TabPages)
            {
                IJobDetailsPage detailsPage = page.ContentControl as IJobDetailsPage;
                if (detailsPage != null)
                {
                    detailsPage.SelectedItem = item;
                }
            }
        }
        #endregion
    }
}
