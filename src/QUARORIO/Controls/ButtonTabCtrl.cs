/*
 * Shows pages as a vertical bar of navigation buttons beside a panel that holds the selected
 * page's content. AddTabPage puts each page in the list and its button in the toolbar in the same
 * call, so a page's list index matches its button's position among the toolbar's children, and
 * GetSelectedIndex relies on that. Selecting by control, index, title or left click swaps the
 * panel content through ChangeControl and raises SelectedIndexChanged with the index, button and
 * contents.
 */
namespace QUARORIO.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using QUARORIO.Controls;
    using QUARORIO.Tools.ControlUtilties;

    public partial class ButtonTabCtrl : UserControl
    {

        /// <summary>
        /// Handlers receive the page's list index together with its button and contents, in a new
        /// args object for each raise.
        /// </summary>
        public delegate void SelectedIndexChangedEventHandler(object sender, TabButtonSelectedIndexChangedArgs e);
        public event SelectedIndexChangedEventHandler SelectedIndexChanged;

        /// <summary>
        /// TabPages returns this list itself, so pages added to it directly get no button in the
        /// bar and no click handler.
        /// </summary>
        private List<ButtonTabPageCtrl> mTabPages;
        #region Constructor

        public ButtonTabCtrl()
        {
            InitializeComponent();
            mTabPages = new List<ButtonTabPageCtrl>();

            // Set after InitializeComponent so it overrides any width the resources applied.
            mNavigationToolbarControl.Width = 172;
        }

        #endregion

        #region Public properties

        public List<ButtonTabPageCtrl> TabPages
        {
            get 
            {
                return mTabPages;
            }
        }


        #endregion

        #region Public methods

        public void SetSelectedPage(Control iControl)
        {
            int i = 0;
            // The loop does not break, so each page holding this control is shown and reported in
            // turn; i counts every page, so the reported index is the list position.
            foreach (ButtonTabPageCtrl l_control in mTabPages)
            {
                if (l_control.Contents == iControl)
                {
                    ChangeControl(l_control.Contents);
                    mNavigationToolbarControl.SetActiveButton(l_control.Button);

                    // Call the event if set
                    if (SelectedIndexChanged != null)
                    {
                        SelectedIndexChanged(this, new TabButtonSelectedIndexChangedArgs(i, l_control.Button, l_control.Contents));
                    }
                }
                i++;
            }
        }

        public void SetSelectedPage(int iIndex)
        {
            // Negative or too large indexes, and any index on an empty list, are ignored: with 3
            // pages, 2 is accepted while 3 and -1 do nothing.
            if ((mTabPages.Count > 0) && (iIndex <= (mTabPages.Count - 1)) && (iIndex >= 0))
            {
                ButtonTabPageCtrl l_tabPage = mTabPages[iIndex];

                if (l_tabPage != null)
                {
                    ChangeControl(l_tabPage.Contents);
                    mNavigationToolbarControl.SetActiveButton(l_tabPage.Button);

                    // Call the event if set
                    if (SelectedIndexChanged != null)
                    {
                        SelectedIndexChanged(this, new TabButtonSelectedIndexChangedArgs( iIndex, l_tabPage.Button, l_tabPage.Contents));
                    }
                }
            }
        }
        
        public void SetSelectedPage(string iTitle)
        {
            int i = 0;
            foreach (ButtonTabPageCtrl l_control in mTabPages)
            {
                // String == is an ordinal, case-sensitive match; the break makes the first page
                // with that title win.
                if (l_control.Button.ButtonText == iTitle)
                {
                    ChangeControl(l_control.Contents);
                    mNavigationToolbarControl.SetActiveButton(l_control.Button);

                    // Call the event if set
                    if (SelectedIndexChanged != null)
                    {
                        SelectedIndexChanged(this, new TabButtonSelectedIndexChangedArgs(i, l_control.Button, l_control.Contents));
                    }

                    break;

                }
                i++;
            }
        }

        public void AddTabPage(ButtonTabPageCtrl iTabPage)
        {
            mTabPages.Add(iTabPage);
            // Each page makes the bar 55 pixels taller, the height of a page button; three pages
            // add 165, and RemoveTabPage takes the same 55 off again.
            mNavigationToolbarControl.Height = mNavigationToolbarControl.Height + 55;
            
            // A page named General gives its button the name GeneralNavigationButton, set before
            // the Namer calls run.
            iTabPage.Button.Name = iTabPage.Name + "NavigationButton";
            iTabPage.Button.AccessibleName = null;
            QATools.Namer.ApplyTo(iTabPage.Button);
            QATools.Namer.ApplyTo(iTabPage.Contents);
            QATools.Namer.ApplyTo(iTabPage);
            
            // The bar places its buttons itself; a button still docked to fill its page would be
            // laid out again on every placement, and the dialog would never be drawn.
            iTabPage.Button.Dock = DockStyle.None;
            // Adding the button in the same call as the list keeps toolbar order equal to list
            // order.
            mNavigationToolbarControl.Controls.Add(iTabPage.Button);
            // Add mouse click event handler for tab buttons
            iTabPage.Button.MouseClick += new MouseEventHandler(this.TabButtonMouseClick);
        }

        public void RemoveTabPage(int iIndex)
        {
            // iIndex + 1 <= Count is the same as iIndex < Count; with 2 pages, index 1 is removed
            // and 2 is ignored.
            if ((mTabPages != null) && (mTabPages.Count > 0) && (iIndex >= 0) && (iIndex + 1 <= mTabPages.Count))
            {
                ButtonTabPageCtrl l_tabPage = mTabPages[iIndex];

                // Detached first, so the removed button no longer drives page changes here.
                l_tabPage.Button.MouseClick -= this.TabButtonMouseClick;

                mNavigationToolbarControl.Height = mNavigationToolbarControl.Height - 55;

                mNavigationToolbarControl.Controls.Remove(l_tabPage.Button);

                mTabPages.Remove(l_tabPage);
            }
        }

        /// <summary>
        /// GetSelectedIndex returns 0 when no button is active, so this then gives the first page;
        /// on an empty list the indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public Control GetSelectedTabPageControl()
        {
            return mTabPages[GetSelectedIndex()].Contents;
        }

        public string GetSelectedTitle()
        {
            return mTabPages[GetSelectedIndex()].Button.ButtonText;
        }

        public int GetSelectedIndex()
        {
            // Stays 0 when no toolbar child is active, so no selection looks like a selected first
            // page; the typed foreach casts each child and throws InvalidCastException on any
            // other control type.
            int index = 0;
            int i = 0;
            foreach (QuarorioNavigationButtonControl ctrl in mNavigationToolbarControl.Controls)
            {
                if (ctrl.IsActive)
                {
                    index = i;
                    break;
                }
                i++;
            }
            return index;
        }

        #endregion

        #region Public properties

        public Int32 NavigationBarWidth
        {
            get
            {
                return mNavigationToolbarControl.Width;
            }
            set
            {
                // The left label follows the bar's width so the two stay equal.
                mNavigationToolbarControl.Width = value;
                mLeftLabel.Width = value;
            }
        }

        #endregion


        #region Private

        private void ChangeControl(Control iControl)
        {
            // to be careful.
            // it is possible that some control aren't placed in user control ctrl (like gbManageActor)
            if (mPanel.Controls != null)
            {
                // if the content control already exists we do nothing 
                // (this branch occurs when mouse around the selected tab page button)
                if ((mPanel.Controls.Count == 0) || (mPanel.Controls[0] != iControl))
                {   
                    // Clear only removes the previous content from the panel, so that page's
                    // control can be added back later; a null iControl leaves the panel empty.
                    mPanel.Controls.Clear();

                    // in design mode the content control is sometimes null
                    if (iControl != null)
                    {
                        mPanel.Controls.Add(iControl);
                    }
                }
            }
        }

        /// <summary>
        /// The sender must be a QuarorioNavigationButtonControl, or the cast throws.
        /// </summary>
        private void TabButtonMouseClick(object iSender, MouseEventArgs e)
        {
            // only left button handled
            if (e.Button == MouseButtons.Left)
            {
                int i = 0;
                foreach (ButtonTabPageCtrl l_control in mTabPages)
                {
                    // Buttons are compared by reference, and i tracks the list position reported
                    // to handlers.
                    if (l_control.Button == (QuarorioNavigationButtonControl)iSender)
                    {
                        ChangeControl(l_control.Contents);

                        // Call the event if set
                        if (SelectedIndexChanged != null)
                        {
                            SelectedIndexChanged(this, new TabButtonSelectedIndexChangedArgs(i, l_control.Button, l_control.Contents));
                        }

                        break;
                    }
                    i++;
                }

            }
        }

        #endregion
    }
}
