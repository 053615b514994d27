/*
 * Builds the workflow tab as a tab control holding three pages: the overview, the labels and the
 * control strips, each initialised with the system. Selecting a tab makes its page the only active
 * one and takes that page's toolbar as the page's toolbar. It then moves the focus to the page and
 * raises ToolBarChanged, then TabChanged. The last overview filter is kept, so RefreshTemplateList
 * can redraw the overview under the same filter. CleanUp unhooks the selection handler before it
 * shuts down each page.
 */
using System;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls;
using QUARORIO.CPTypes.System;
using QUARORIO.FilterEngine;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// The main window's workflow tab: the workflow overview, the labels and the control strips,
    /// each on its own tab with its own toolbar.
    /// </summary>
    public class WorkflowPage : GUIWorking
    {
        #region Fields
        private readonly ICPSystem _cpSystem;
        private readonly QuarorioConnectedTabsControl mWorkflowTabCtrl;
        private readonly WorkflowOverview mOverviewPage;
        private readonly WorkflowLabel mLabelPage;
        private readonly WorkflowStrip mStripPage;

        /// <summary>
        /// The filter last given to RefreshWorkflowOverview. Until that is first called, it is
        /// empty text of type TextData.
        /// </summary>
        private string _filterText = string.Empty;
        private FilterType _filterType = FilterType.TextData;
        #endregion

        /// <summary>Raised when another tab of the workflow page is selected, or the page is shown again.</summary>
        public event EventHandler TabChanged;

        /// <summary>Raised when the toolbar changes with the selected tab.</summary>
        public override event EventHandler<EventArgs> ToolBarChanged;

        #region Properties
        /// <summary>
        /// Cell selection of the workflow overview.
        /// </summary>
        public IWorkflowOverViewSelection CellSelectionMgr
        {
            get { return mOverviewPage.CellSelectionMgr; }
        }

        /// <summary>
        /// The kind of the selected tab.
        /// </summary>
        public WorkflowCategory CurrentWorkflowCategory
        {
            get
            {
                // With no selected tab the result is None. Otherwise the tab's content is compared
                // by reference with the three pages, and any other content also gives None.
                Control selected = mWorkflowTabCtrl.SelectedTab == null ? null : mWorkflowTabCtrl.TabPages[mWorkflowTabCtrl.SelectedIndex].ContentControl;
                if (selected == mOverviewPage)
                {
                    return WorkflowCategory.OverView;
                }
                if (selected == mLabelPage)
                {
                    return WorkflowCategory.Labels;
                }
                if (selected == mStripPage)
                {
                    return WorkflowCategory.ControlStrips;
                }
                return WorkflowCategory.None;
            }
        }
        #endregion

        #region Construction
        public WorkflowPage(ICPSystem cpSystem)
            : base()
        {
            _cpSystem = cpSystem;

            mWorkflowTabCtrl = new QuarorioConnectedTabsControl();
            mWorkflowTabCtrl.Dock = DockStyle.Fill;
            mWorkflowTabCtrl.Name = "mWorkflowTabCtrl";
            mWorkflowTabCtrl.BackColor = System.Drawing.Color.Transparent;
            mWorkflowTabCtrl.HeaderItemHeight = 22;
            mWorkflowTabCtrl.HeaderTextFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            // All header and border colours come from the current product palette, so the tab
            // strip follows the product's colour scheme.
            mWorkflowTabCtrl.BorderColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabSelectedTab_BorderColor);
            mWorkflowTabCtrl.BorderDisabledColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabSelectedTab_BorderDisabledColor);
            mWorkflowTabCtrl.HeaderColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabHeader_Color);
            mWorkflowTabCtrl.HeaderDisabledColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabDisabled_HeaderColor);
            mWorkflowTabCtrl.HeaderDisabledTextColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabDisabledText_Color);
            mWorkflowTabCtrl.HeaderHoverColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabHeader_HoverColor);
            mWorkflowTabCtrl.HeaderSelectedColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabSelected_HeaderColor);
            mWorkflowTabCtrl.HeaderSelectedTextColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabSelectedText_Color);
            mWorkflowTabCtrl.HeaderTextColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabText_Color);
            Controls.Add(mWorkflowTabCtrl);

            // With only the remote proof license the overview shows the light version notice.
            mOverviewPage = new WorkflowOverview(!_cpSystem.ProductInfo.IsRemoteProofOnlyLicenseAvailable());
            mLabelPage = new WorkflowLabel();
            mStripPage = new WorkflowStrip();

            mOverviewPage.Init(_cpSystem);
            mLabelPage.Init(_cpSystem);
            mStripPage.Init(_cpSystem);

            // The order of adding fixes the indices: overview 0, labels 1, strips 2. Setting
            // SelectedIndex to 0 below relies on the overview being added first.
            mWorkflowTabCtrl.AddNewTab(new QuarorioTabPage(Resources.Main_Workflow_Tab, mOverviewPage));
            mWorkflowTabCtrl.AddNewTab(new QuarorioTabPage(Resources.CP_TabPage_Label, mLabelPage));
            mWorkflowTabCtrl.AddNewTab(new QuarorioTabPage(Resources.CP_TabPage_Strip, mStripPage));

            // Every page starts inactive so that its header draws with the disabled colours; then
            // the overview is activated. GUIControling takes the overview's toolbar as the first one.
            mOverviewPage.Active = false;
            mLabelPage.Active = false;
            mStripPage.Active = false;

            mWorkflowTabCtrl.Selected += WorkflowTabCtrlSelected;

            mOverviewPage.Active = true;
            // The first toolbar is set directly here, so the page has a toolbar before any tab
            // selection has gone through WorkflowTabCtrlSelected.
            mToolBar = mOverviewPage.ToolBar;
            mWorkflowTabCtrl.SelectedIndex = 0;
        }
        #endregion

        #region Tabs
        private void WorkflowTabCtrlSelected(object sender, QuarorioTabPage activeTab, int index)
        {
            foreach (QuarorioTabPage page in mWorkflowTabCtrl.TabPages)
            {
                // Every tab's content must implement IOutputTabPage. A page added with other
                // content would make this cast throw on the next selection.
                IOutputTabPage outputPage = (IOutputTabPage)page.ContentControl;
                if (page == activeTab)
                {
                    outputPage.Active = true;
                    // The toolbar is replaced before ToolBarChanged is raised, so handlers that
                    // read it get the new page's toolbar.
                    mToolBar = outputPage.ToolBar;
                    mWorkflowTabCtrl.ActiveControl = page.ContentControl;
                    page.ContentControl.Focus();
                    // ToolBarChanged is raised only for the tab matching activeTab, so once per
                    // selection. If activeTab is not among the pages, all pages end up inactive
                    // and only TabChanged follows.
                    if (ToolBarChanged != null)
                    {
                        ToolBarChanged(this, EventArgs.Empty);
                    }
                }
                else
                {
                    outputPage.Active = false;
                }
            }

            // TabChanged is raised after the loop, once every page's Active state already matches
            // the new selection.
            if (TabChanged != null)
            {
                TabChanged(this, EventArgs.Empty);
            }
        }

        public bool IsWorkflowOverviewSelected()
        {
            return CurrentWorkflowCategory == WorkflowCategory.OverView;
        }

        public bool IsWorkflowOverviewPrinterHeaderSelected()
        {
            // The overview is asked about its printer header only when it is the selected tab.
            // With the labels tab selected, for example, the result is false whatever the
            // overview's state.
            return IsWorkflowOverviewSelected() && mOverviewPage.IsPrinterHeaderSelected;
        }
        #endregion

        #region Overview
        /// <summary>
        /// Shows the hotfolders and workflows that match the filter; the filter is kept for
        /// later refreshes.
        /// </summary>
        public void RefreshWorkflowOverview(string filterText, FilterType filterType)
        {
            // A null filter is stored as empty text, so RefreshTemplateList never passes null on
            // to the overview.
            _filterText = filterText ?? string.Empty;
            _filterType = filterType;
            mOverviewPage.RefreshWorkflowOverview(_filterText, _filterType);
        }

        /// <summary>
        /// The nesting templates changed: the overview shows the workflows with their templates
        /// again, under the current filter.
        /// </summary>
        public void RefreshTemplateList()
        {
            // This reuses the stored filter, so a template change does not reset what the user
            // filtered for.
            mOverviewPage.RefreshWorkflowOverview(_filterText, _filterType);
        }
        #endregion

        public override void Activate()
        {
            // Showing the page again raises only TabChanged. The toolbar stays the one of the tab
            // selected last.
            if (TabChanged != null)
            {
                TabChanged(this, EventArgs.Empty);
            }
        }

        public override void CleanUp()
        {
            // The handler is removed first, so a selection event during shutdown cannot reactivate
            // a page that is being exited.
            mWorkflowTabCtrl.Selected -= WorkflowTabCtrlSelected;
            mOverviewPage.Exit();
            mLabelPage.Exit();
            mStripPage.Exit();
            base.CleanUp();
        }
    }
}
