/*
 * Combines a vertical bar of navigation buttons with a content panel. Each ButtonTabPage pairs a
 * button, hosted in the toolbar, with a control shown in mPanel while that page is selected. Pages
 * are selected by control, index or title, or by a left click on a button. A selection swaps the
 * panel contents through ChangeControl and raises SelectedIndexChanged with the page's position in
 * mTabPages. The current selection is read back from which toolbar button is active, by its
 * position among the toolbar's controls, which AddTabPage adds in the same order as the page list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    public partial class ButtonTabControl : UserControl
    {
        public delegate void SelectedIndexChangedEventHandler(object sender, TabButtonSelectedIndexChangedArgs e);

        #region Fields

        /// <summary>
        /// Pages in the order they were added. Positions in this list are the indices reported by
        /// events and accepted by SetSelectedPage(int) and RemoveTabPage.
        /// </summary>
        private List<ButtonTabPage> mTabPages;

        #endregion

        #region Properties

        public List<ButtonTabPage> TabPages
        {
            get { return mTabPages; }
        }

        #endregion

        #region Events

        public event SelectedIndexChangedEventHandler SelectedIndexChanged;

        #endregion

        #region Ctors

        /// <summary>
        /// The list exists before InitializeComponent runs. The toolbar width is set afterwards, so
        /// it replaces any width applied there.
        /// </summary>
        public ButtonTabControl()
        {
            mTabPages = new List<ButtonTabPage>();

            InitializeComponent();

            mNavigationToolbarControl.Width = 172;
        }

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Matches pages by reference and has no break. Every page holding this same control
        /// instance is applied and raises its own event, and the last one wins. When nothing
        /// matches, nothing changes.
        /// </summary>
        public void SetSelectedPage(Control iControl)
        {
            int indexCounter = 0;

            foreach(ButtonTabPage page in mTabPages)
            {
                if(page.Contents == iControl)
                {
                    ChangeControl(page.Contents);
                    mNavigationToolbarControl.SetActiveButton(page.Button);

                    if (SelectedIndexChanged != null)
                        SelectedIndexChanged(this, new TabButtonSelectedIndexChangedArgs(indexCounter, page.Button, page.Contents));
                }

                indexCounter++;
            }
        }

        /// <summary>
        /// Out-of-range indices and null entries are ignored, and no event is raised.
        /// </summary>
        public void SetSelectedPage(int iIndex)
        {
            if (mTabPages.Count > 0 && iIndex <= mTabPages.Count - 1 && iIndex >= 0)
            {
                ButtonTabPage page = mTabPages[iIndex];

                if (page != null)
                {
                    ChangeControl(page.Contents);
                    mNavigationToolbarControl.SetActiveButton(page.Button);

                    if (SelectedIndexChanged != null)
                        SelectedIndexChanged(this,
                                             new TabButtonSelectedIndexChangedArgs(iIndex, page.Button,
                                                                                   page.Contents));
                }
            }
        }

        /// <summary>
        /// Compares button text with ==, so the match is ordinal and case-sensitive. Only the first
        /// matching page is selected.
        /// </summary>
        public void SetSelectedPage(string iTitle)
        {
            int indexCounter = 0;

            foreach (ButtonTabPage page in mTabPages)
            {
                if (page.Button.ButtonText == iTitle)
                {
                    ChangeControl(page.Contents);
                    mNavigationToolbarControl.SetActiveButton(page.Button);

                    if (SelectedIndexChanged != null)
                        SelectedIndexChanged(this, new TabButtonSelectedIndexChangedArgs(indexCounter, page.Button, page.Contents));

                    break;
                }

                indexCounter++;
            }
        }

        /// <summary>
        /// The toolbar grows by 55 for each page, and RemoveTabPage shrinks it by the same amount.
        /// The click handler is attached here and detached in RemoveTabPage.
        /// </summary>
        public void AddTabPage(ButtonTabPage iTabPage)
        {
            mTabPages.Add(iTabPage);

            mNavigationToolbarControl.Height += 55;
            mNavigationToolbarControl.Controls.Add(iTabPage.Button);
            iTabPage.Button.MouseClick += TabButtonMouseClick;
        }

        /// <summary>
        /// The condition iIndex + 1 &lt;= Count is the same as iIndex &lt; Count. The page's button
        /// and contents are removed from the control but not disposed, and since the page leaves
        /// the list, DisposeTabPages will not reach them.
        /// </summary>
        public void RemoveTabPage(int iIndex)
        {
            if (mTabPages != null && mTabPages.Count > 0 && iIndex >= 0 && iIndex + 1 <= mTabPages.Count)
            {
                var page = mTabPages[iIndex];
                page.Button.MouseClick -= TabButtonMouseClick;
                mNavigationToolbarControl.Height -= 55;
                mNavigationToolbarControl.Controls.Remove(page.Button);
                if (page.Contents != null && mPanel.Controls.Contains(page.Contents))
                    mPanel.Controls.Remove(page.Contents);
                mTabPages.Remove(page);
            }
        }

        /// <summary>
        /// With no pages, GetSelectedIndex returns 0 and the list indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Control GetSelectedTabPageControl()
        {
            return mTabPages[GetSelectedIndex()].Contents;
        }

        public string GetSelectedTitle()
        {
            return mTabPages[GetSelectedIndex()].Button.ButtonText;
        }

        /// <summary>
        /// Returns the position of the first active button among the toolbar's controls, or 0 when
        /// none is active, so 0 does not distinguish the first page from no selection. Every
        /// toolbar child must be a QuarorioNavigationButtonControl, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public int GetSelectedIndex()
        {
            int indexCounter = 0;
            int selectedIndex = 0;

            foreach (var control in mNavigationToolbarControl.Controls)
            {
                if (((QuarorioNavigationButtonControl)control).IsActive)
                {
                    selectedIndex = indexCounter;
                    break;
                }
                indexCounter++;
            }

            return selectedIndex;
        }
        public int ButtonListTop
        {
            get { return mNavigationToolbarControl.ButtonListTop; }
            set { mNavigationToolbarControl.ButtonListTop = value; }
        }
        /// <summary>
        /// Keeps the left label the same width as the toolbar.
        /// </summary>
        public int NavigationBarWidth
        {
            get { return mNavigationToolbarControl.Width; }
            set
            {
                mNavigationToolbarControl.Width = value;
                mLeftLabel.Width = value;
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// Replaces the panel's contents only when the requested control is not already its first
        /// child, so reselecting the shown page does nothing. Controls.Clear removes the previous
        /// page's control without disposing it, so that control can be shown again later. A null
        /// control leaves the panel empty.
        /// </summary>
        private void ChangeControl(Control iControl)
        {
            if (mPanel.Controls != null)
            {
                if (mPanel.Controls.Count == 0 || mPanel.Controls[0] != iControl)
                {
                    mPanel.Controls.Clear();
                    if (iControl != null)
                        mPanel.Controls.Add(iControl);
                }
            }
        }

        /// <summary>
        /// Only left clicks select a page. The sender is matched by reference against each page's
        /// button. Unlike SetSelectedPage, this handler does not call SetActiveButton.
        /// </summary>
        private void TabButtonMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int indexCounter = 0;

                foreach (ButtonTabPage page in mTabPages)
                {
                    if (page.Button == (QuarorioNavigationButtonControl)sender)
                    {
                        ChangeControl(page.Contents);

                        if (SelectedIndexChanged != null)
                            SelectedIndexChanged(this, new TabButtonSelectedIndexChangedArgs(indexCounter, page.Button, page.Contents));

                        break;
                    }

                    indexCounter++;
                }
            }
        }

        /// <summary>
        /// Disposes the button and the contents of every page still in the list, including pages
        /// that are not currently shown.
        /// </summary>
        private void DisposeTabPages()
        {
            foreach (ButtonTabPage page in mTabPages)
            {
                if (page.Button != null)
                    page.Button.Dispose();

                if (page.Contents != null)
                    page.Contents.Dispose();
            }
        }

        #endregion

        #endregion

        #region Outside Methods Block

        /// <summary>
        /// Page disposal happens only on explicit disposal, before the designer components and the
        /// base class are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeTabPages();

                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion
    }

    #region UserDefinedDatatypes

    /// <summary>
    /// Event data for SelectedIndexChanged: the page's position in TabPages, its button and its
    /// contents control.
    /// </summary>
    public class TabButtonSelectedIndexChangedArgs : EventArgs
    {
        private int _selectedIndex;
        private QuarorioNavigationButtonControl _button;
        private Control _selectedControl;

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        public QuarorioNavigationButtonControl Button
        {
            get { return _button; }
            set { _button = value; }
        }

        public Control SelectedControl
        {
            get { return _selectedControl; }
            set { _selectedControl = value; }
        }

        public TabButtonSelectedIndexChangedArgs(int selectedIndex, QuarorioNavigationButtonControl button, Control selectedControl)
        {
            _selectedIndex = selectedIndex;
            _button = button;
            _selectedControl = selectedControl;
        }
    }
    #endregion
}
