/*
 * Hosts the database area as a tab control with a Standards tab and a Spot Colors tab (both
 * tree-style pages) and a Strips tab, and keeps one toolbar and one set of menu action handlers in
 * step with whichever tab is active. The constructor builds the controls, applies palette colors,
 * creates the three pages, subscribes to tab, selection, user-mode and printer-update events, and
 * forces handle creation. Tab switches, selection changes and printer updates all end in
 * EnableDisableButtons, which asks the menu controller for each command's state and copies it onto
 * the toolbar. The public query methods read the Active flag and the first selected node of the
 * tree pages to report what kind of item is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls;
using QUARORIO.CP.DatabaseTab;
using QUARORIO.CP.GUIElements.DatabaseTab;
using QUARORIO.CPTypes.ProductInfo;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.GUIElements
{

    /// <summary>
    /// This is a container control containing
    /// Database functionality.
    /// </summary>
    public class DatabasePage : GUIWorking
    {
        /// <summary>
        /// Command keys passed to the menu controller's UpdateUI in EnableDisableButtons, one per
        /// toolbar button; expand and collapse come first.
        /// </summary>
        private const string DATABASE_EXPAND_STR = "Database.Expand";
        private const string DATABASE_COLLAPSE_STR = "Database.Collapse";

        /// <summary>
        /// Keys for the item commands; each one's Enabled result is copied to the toolbar button of
        /// the same name.
        /// </summary>
        private const string DATABASE_IMPORT_STR = "Database.Import";
        private const string DATABASE_EXPORT_STR = "Database.Export";
        private const string DATABASE_REMOVE_STR = "Database.Remove";
        private const string DATABASE_EDIT_STR = "Database.Edit";
        private const string DATABASE_UPLOAD_STR = "Database.Upload";
        private const string DATABASE_DUPLICATE_STR = "Database.Duplicate";

        /// <summary>
        /// Set in the constructor before SetupTabControl, which needs it to initialise the pages,
        /// check the license and subscribe to update events.
        /// </summary>
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;

        /// <summary>
        /// One cache is shared by the Standards and Spot Colors pages; this page owns it and
        /// disposes it in DisposePrivate.
        /// </summary>
        private readonly PrinterNodeImageCache _imageCache = new PrinterNodeImageCache();

        private SystemStrips mStripsPage;
        private DatabaseTabPage mStandardsPage;
        private DatabaseTabPage mSpotColorsPage;
        private QUARORIO.CP.GUIElements.DatabaseTab.DatabaseMenuActionHandlers mActionHandlers;

        /// <summary>
        /// Content control of the tab last activated in DatabaseTabCtrlSelected, used by
        /// DatabaseCategory to restore the tab control's ActiveControl when it has been cleared.
        /// </summary>
        private Control _lastSelectedTab = null;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created in InitializeComponent; tabs are added in SetupTabControl in the order Standards
        /// (0), Spot Colors (1), Strips (2), which the *Select methods rely on.
        /// </summary>
        private QuarorioConnectedTabsControl mDatabaseTabCtrl;

        /// <summary>Raised when the selected tab changes.</summary>
        public event EventHandler TabChanged;

        /// <summary>Raised when the selected items in the active tab changes.</summary>        
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Raised when the toolbar is changed after changing the tab.
        /// </summary>
        public override event EventHandler<System.EventArgs> ToolBarChanged;

        /// <summary>
        /// Gets the selected database item kind.
        /// </summary>
        public DatabaseCategory DatabaseCategory
        {
            // Stays None unless the application form exists and reports the database tab as
            // selected, so callers outside that tab always see None.
            get
            {
                var category = DatabaseCategory.None;
                if (QUARORIO.CP.AppForm.Controling != null && QUARORIO.CP.AppForm.Controling.IsDatabaseTabSelected())
                {
                    // Focus elsewhere can leave ActiveControl null, which would match none of the
                    // pages below; the last tab activated through DatabaseTabCtrlSelected is put
                    // back first.
                    if (mDatabaseTabCtrl.ActiveControl == null)
                        mDatabaseTabCtrl.ActiveControl = _lastSelectedTab;

                    if (mDatabaseTabCtrl.ActiveControl == mStripsPage)
                    {
                        category = DatabaseCategory.Strip;
                    }
                    else if (mDatabaseTabCtrl.ActiveControl == mStandardsPage || mDatabaseTabCtrl.ActiveControl == mSpotColorsPage)
                    {

                        // The list is taken from the Standards page when it is Active, otherwise
                        // from the Spot Colors page, whichever of the two is the ActiveControl.
                        IList<HierarchicalDataNode> selectedItem = mStandardsPage.Active ? mStandardsPage.Selected : mSpotColorsPage.Selected;

                        // Only the first selected node decides the category; an empty selection,
                        // or a node type not listed, leaves None.
                        if (selectedItem.Count > 0)
                        {
                            if (selectedItem[0] is PrinterNode)
                            {
                                category = DatabaseCategory.PrinterType;
                            }
                            else if (selectedItem[0] is MediaNode)
                            {
                                category = DatabaseCategory.Media;
                            }
                            else if (selectedItem[0] is CaliSetNode)
                            {
                                category = DatabaseCategory.CaliSets;
                            }
                            else if (selectedItem[0] is StandardNode)
                            {
                                category = DatabaseCategory.Standards;
                            }
                            else if (selectedItem[0] is SpotColorNode)
                            {
                                category = DatabaseCategory.SpotColor;
                            }
                        }
                    }
                }

                return category;
            }
        }

        /// <summary>
        /// Constructs the database organizer.
        /// </summary>
        public DatabasePage(QUARORIO.CPTypes.System.ICPSystem cpSystem)
            : base()
        {
            // InitializeComponent must run first because it creates mDatabaseTabCtrl, which Init
            // recolors and SetupTabControl fills.
            InitializeComponent();
            Init();
            this._cpSystem = cpSystem;
            SetupTabControl();
        }

        /// <summary>
        /// Replaces the fixed designer colors of the tab control with colors from the current
        /// product palette.
        /// </summary>
        private void Init()
        {
            this.mDatabaseTabCtrl.BackColor = System.Drawing.Color.Transparent;

            this.mDatabaseTabCtrl.BorderColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabSelectedTab_BorderColor);
            this.mDatabaseTabCtrl.BorderDisabledColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabSelectedTab_BorderDisabledColor);
            this.mDatabaseTabCtrl.HeaderColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabHeader_Color);
            this.mDatabaseTabCtrl.HeaderDisabledColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabDisabled_HeaderColor);
            this.mDatabaseTabCtrl.HeaderDisabledTextColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabDisabledText_Color);
            this.mDatabaseTabCtrl.HeaderHoverColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabHeader_HoverColor);
            this.mDatabaseTabCtrl.HeaderSelectedColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabSelected_HeaderColor);
            this.mDatabaseTabCtrl.HeaderSelectedTextColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabSelectedText_Color);
            this.mDatabaseTabCtrl.HeaderTextColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.DatabaseTabText_Color);
        }

        /// <summary>
        /// Called only from Dispose when disposing is true.
        /// </summary>
        private void DisposePrivate()
        {
            _imageCache.Dispose();
        }

        private void SetupTabControl()
        {
            // Both tree pages get the same image cache.
            mStandardsPage = new DatabaseTabPage(DatabaseTabPage.TabType.StandardsTab, _imageCache);
            mSpotColorsPage = new DatabaseTabPage(DatabaseTabPage.TabType.SpotColorsTab, _imageCache);
            mStripsPage = new SystemStrips();

            this.mStandardsPage.Init(_cpSystem);
            this.mSpotColorsPage.Init(_cpSystem);
            this.mStripsPage.Init(_cpSystem);

            // A user-mode change can alter which commands are allowed, so the toolbar state is
            // recomputed.
            QUARORIO.CP.AppForm.MenuActionHandler.OnUserModeChanged += MenuActionHandler_OnUserModeChanged;

            this.mStandardsPage.SelectionChanged += SelectedCollectionChanged;
            this.mSpotColorsPage.SelectionChanged += SelectedCollectionChanged;

            this.mActionHandlers = new QUARORIO.CP.GUIElements.DatabaseTab.DatabaseMenuActionHandlers();
            // The action handlers receive both tree pages; the Strips page is not passed to them.
            this.mActionHandlers.Init(QUARORIO.CP.AppForm.Controller, mStandardsPage, mSpotColorsPage);

            //Create database tabs only if user has ICC feature
            if (_cpSystem.ProductInfo.IsLicenseAvailable(Licenses.CaptConnectICCProfiler))
            {
                // Without the profiler license no tabs are added at all, and the pages stay
                // created but unshown.
                this.mDatabaseTabCtrl.AddNewTab(new QuarorioTabPage(Resources.Main_System_StandardTab, mStandardsPage));
                this.mDatabaseTabCtrl.AddNewTab(new QuarorioTabPage(Resources.Main_System_SpotColorTab, mSpotColorsPage));
                this.mDatabaseTabCtrl.AddNewTab(new QuarorioTabPage(Resources.Main_System_StripsTab, mStripsPage));
            }

            //This is needed to setup properly the gray colors of the disabled tab header
            mStandardsPage.Active = false;
            // Set before the Selected handler is attached, so these changes do not go through
            // DatabaseTabCtrlSelected.
            mSpotColorsPage.Active = false;
            mStripsPage.Active = false;

            this.mDatabaseTabCtrl.Selected += DatabaseTabCtrlSelected;

            // With the license the Standards page starts active and its toolbar becomes the page
            // toolbar; setting SelectedIndex happens after the Selected handler is attached.
            if (_cpSystem.ProductInfo.IsLicenseAvailable(Licenses.CaptConnectICCProfiler))
            {
                mStandardsPage.Active = true;
                mToolBar = mStandardsPage.ToolBar;
                EnableDisableButtons(mToolBar);
                this.mDatabaseTabCtrl.SelectedIndex = 0;
            }

            // The toolbar is docked above the tab control; a later tab switch swaps mToolBar to
            // another page's toolbar and raises ToolBarChanged.
            mToolBar.Dock = DockStyle.Top;
            Controls.Add(mToolBar);

            // All the handles should be created before wittnessing the UpdateMessages
            // (inside this page's own window: under Mono a hidden page whose handle is made before
            // its parent's stays outside the window and never shows)
            CreateControl();
            // Reading Handle forces each page's window to be created now, including pages not yet
            // shown; the returned value is not used.
            IntPtr whandler = mStandardsPage.Handle;
            whandler = mSpotColorsPage.Handle;
            whandler = mStripsPage.Handle;
            // Printer and printer-type updates share one handler, since both only need the toolbar
            // recomputed.
            _cpSystem.UpdatesCollector.UpdatesPrinterEvent += UpdatesCollector_UpdatesPrinterEvent;
            _cpSystem.UpdatesCollector.UpdatesPrinterTypeEvent += UpdatesCollector_UpdatesPrinterEvent;
        }

        /// <summary>
        /// Recomputes the current toolbar after the user mode changes.
        /// </summary>
        private void MenuActionHandler_OnUserModeChanged()
        {
            EnableDisableButtons(mToolBar);
        }

        /// <summary>
        /// The update IDs and fullRefresh flag are ignored; any printer update just refreshes
        /// button states.
        /// </summary>
        void UpdatesCollector_UpdatesPrinterEvent(QUARORIO.CPTypes.System.UpdateItem[] updateIDs, bool fullRefresh)
        {
            EnableDisableButtons(mToolBar);
        }

        /// <summary>
        /// Makes the chosen tab's page the only Active one, switches the toolbar to that page's
        /// toolbar and raises ToolBarChanged, then TabChanged, then passes the tree page's
        /// selection to the action handlers.
        /// </summary>
        private void DatabaseTabCtrlSelected(object sender, QuarorioTabPage activeTab, int index)
        {
            foreach (QuarorioTabPage page in mDatabaseTabCtrl.TabPages)
            {
                if (page == activeTab)
                {
                    // Each tab's content must implement IOutputTabPage; the cast throws for any
                    // other control.
                    var outputPage = (IOutputTabPage)page.ContentControl;

                    //activate this tab
                    outputPage.Active = true;
                    mToolBar = outputPage.ToolBar;
                    // Remembered so DatabaseCategory can restore ActiveControl later.
                    _lastSelectedTab = page.ContentControl;
                    mDatabaseTabCtrl.ActiveControl = page.ContentControl;
                    page.ContentControl.Focus();
                    if (ToolBarChanged != null)
                        ToolBarChanged(this, new EventArgs());
                }
                else
                {
                    var outputPage = (IOutputTabPage)page.ContentControl;

                    //deactivate this tab
                    outputPage.Active = false;
                }
            }

            if (TabChanged != null)
                TabChanged(this, EventArgs.Empty);

            // Selecting the Strips tab leaves both tree pages inactive, so neither branch runs and
            // the action handlers keep their previous selection.
            if (mStandardsPage.Active)
            {
                mActionHandlers.Selected = mStandardsPage.Selected;
                EnableDisableButtons(mStandardsPage.ToolBar);
                mActionHandlers.SelectionChanged();
            }
            else if (mSpotColorsPage.Active)
            {
                mActionHandlers.Selected = mSpotColorsPage.Selected;
                EnableDisableButtons(mSpotColorsPage.ToolBar);
                mActionHandlers.SelectionChanged();
            }
        }

        /// <summary>
        /// Raised by either tree page when its grid selection changes.
        /// </summary>
        private void SelectedCollectionChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            // The sender is taken to be the page's selection list; the as cast yields null for any
            // other sender.
            mActionHandlers.Selected = sender as IList<HierarchicalDataNode>;

            EnableDisableButtons(mToolBar);
            mActionHandlers.SelectionChanged();

            // Forwarded with the original sender and arguments, not with this page as sender.
            if (SelectionChanged != null)
                SelectionChanged(sender, e);
        }

        /// <summary>
        /// Papers can be shown on both tree tabs, so index 0 or 1 is kept; any other index, such as
        /// 2 for Strips, falls back to Standards.
        /// </summary>
        public void PapersSelect()
        {
            if (mDatabaseTabCtrl.SelectedIndex != 0 && mDatabaseTabCtrl.SelectedIndex != 1)
            {
                mDatabaseTabCtrl.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Same rule as PapersSelect: stays on either tree tab, otherwise moves to Standards.
        /// </summary>
        public void CaliContainerSelect()
        {
            if (mDatabaseTabCtrl.SelectedIndex != 0 && mDatabaseTabCtrl.SelectedIndex != 1)
            {
                mDatabaseTabCtrl.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Standards is always tab index 0.
        /// </summary>
        public void StandardSelect()
        {
            if (mDatabaseTabCtrl.SelectedIndex != 0)
            {
                mDatabaseTabCtrl.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Spot Colors is always tab index 1.
        /// </summary>
        public void SpotColorSelect()
        {
            if (mDatabaseTabCtrl.SelectedIndex != 1)
            {
                mDatabaseTabCtrl.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// Strips is index 2; it is set even when already selected.
        /// </summary>
        public void StripsSelect()
        {
            mDatabaseTabCtrl.SelectedIndex = 2;
        }        

        /// <summary>
        /// Tests if papers are active and selected.
        /// </summary>
        /// <returns>True if papers are active and selected,
        /// false otherwise..
        /// </returns>
        public bool IsPapersSelected()
        {
            // When both tree pages are inactive or have nothing selected, the result is false;
            // only the first selected node is tested.
            bool ret = false;
            if (mStandardsPage.Active && mStandardsPage.Selected.Count > 0)
            {
                ret = mStandardsPage.Selected[0] is MediaNode;
            }
            else if (mSpotColorsPage.Active && mSpotColorsPage.Selected.Count > 0)
            {
                ret = mSpotColorsPage.Selected[0] is MediaNode;
            }
            return ret;
        }

        /// <summary>
        /// Tests if Cali Containers are active and selected.
        /// </summary>
        /// <returns>True if Cali Containers are active and selected,
        /// false otherwise..
        /// </returns>
        public bool IsCaliContainersSelected()
        {
            // Same pattern as IsPapersSelected: the Standards page wins when it is Active,
            // otherwise the Spot Colors page is checked.
            bool ret = false;
            if (mStandardsPage.Active && mStandardsPage.Selected.Count > 0)
            {
                ret = mStandardsPage.Selected[0] is CaliSetNode;
            }
            else if (mSpotColorsPage.Active && mSpotColorsPage.Selected.Count > 0)
            {
                ret = mSpotColorsPage.Selected[0] is CaliSetNode;
            }
            return ret;
        }

        /// <summary>
        /// Tests if Standards are active and selected.
        /// </summary>
        /// <returns>True if Standards are active and selected,
        /// false otherwise..
        /// </returns>
        public bool IsStandardSelected()
        {
            // Only the Standards page is checked; a standard node on the Spot Colors page does not
            // count.
            bool ret = false;
            if (mStandardsPage.Active)
            {
                if (mStandardsPage.Selected.Count > 0)
                    ret = mStandardsPage.Selected[0] is StandardNode;
            }
            return ret;
        }

        /// <summary>
        /// Tests if SpotColors are active and selected.
        /// </summary>
        /// <returns>True if SpotColors are active and selected,
        /// false otherwise..
        /// </returns>
        public bool IsSpotColorSelected()
        {
            // Only the Spot Colors page is checked, and only its first selected node.
            bool ret = false;
            if (mSpotColorsPage.Active)
            {
                if (mSpotColorsPage.Selected.Count > 0)
                    ret = mSpotColorsPage.Selected[0] is SpotColorNode;
            }
            return ret;
        }

        /// <summary>
        /// Tests if strips list is active and selected.
        /// </summary>
        /// <returns>True if strips list is active and selected,
        /// false otherwise.
        /// </returns>
        public bool IsStripsSelected()
        {
            // No selection is examined; being the active tab is enough.
            return mStripsPage.Active;
        }

        /// <summary>
        /// Tests if printers are active and selected.
        /// </summary>
        /// <returns>True if printers are active and selected,
        /// false otherwise..
        /// </returns>
        public bool IsPrinterSelected()
        {
            // Printer nodes are looked for in the active tree page, first selected node only.
            bool ret = false;
            if (mStandardsPage.Active && mStandardsPage.Selected.Count > 0)
            {
                ret = mStandardsPage.Selected[0] is PrinterNode;
            }
            else if (mSpotColorsPage.Active && mSpotColorsPage.Selected.Count > 0)
            {
                ret = mSpotColorsPage.Selected[0] is PrinterNode;
            }

            return ret;
        }

        /// <summary>
        /// This method is used to refresh a tab pages.
        /// Changes in database are stored and refreshed
        /// where they are required.
        /// </summary>
        /// <param name="refreshList">A list containig the tab pages
        /// to be refreshed.</param>
        public void RefreshTabs(List<string> refreshList)
        {
            // Only the "Strip" entry has an effect, and it reloads the Strips page; other entries
            // are ignored, and a null list throws.
            if (refreshList.Contains("Strip"))
                mStripsPage.InitStripsPage();
        }

        /// <summary>
        /// Appends the message parsed from an error XML to msg, separated by a newline when msg
        /// already has text. Example: msg "Import failed" plus a parsed message "Bad file" gives
        /// "Import failed\nBad file".
        /// </summary>
        public static void AddLastError(string errorXml, ref string msg)
        {
            QUARORIO.Db.Error error = new QUARORIO.Db.Error();
            // With no XML the message is set empty, so msg is left unchanged.
            if (!string.IsNullOrEmpty(errorXml))
                error.SetXml(errorXml);
            else
                error.ErrorMessage = string.Empty;
            // A parsed error with an empty message also leaves msg as it was.
            if (!string.IsNullOrEmpty(error.ErrorMessage))
            {
                if (!string.IsNullOrEmpty(msg))
                    msg += "\n";
                msg += error.ErrorMessage;
            }
        }

        /// <summary>
        /// Performs clean-up before the form is closed.
        /// </summary>
        public override void CleanUp()
        {
            // Handlers are detached before the pages exit, so no tab or selection event reaches
            // this page while they shut down.
            mDatabaseTabCtrl.Selected -= DatabaseTabCtrlSelected;
            QUARORIO.CP.AppForm.MenuActionHandler.OnUserModeChanged -= MenuActionHandler_OnUserModeChanged;
            this.mStandardsPage.SelectionChanged -= SelectedCollectionChanged;
            this.mSpotColorsPage.SelectionChanged -= SelectedCollectionChanged;

            // Each page is told to exit before the base class cleans up.
            mStandardsPage.Exit();
            mSpotColorsPage.Exit();
            mStripsPage.Exit();

            base.CleanUp();
        }

        /// <summary>
        /// Reactivates the selected tab when the GUIElement is
        /// displayed again.
        /// </summary>
        public override void Activate()
        {
            // Replays the tab selection handler with the current tab, so Active flags, toolbar and
            // action-handler selection are set again; if SelectedTab is not a QuarorioTabPage,
            // null is passed and every page is deactivated.
            DatabaseTabCtrlSelected(this, mDatabaseTabCtrl.SelectedTab as QuarorioTabPage, mDatabaseTabCtrl.SelectedIndex);
        }

        /// <summary>
        /// Only a database Toolbar is updated; any other control, including null, returns at once.
        /// </summary>
        private void EnableDisableButtons(UserControl toolbarControl)
        {
            DatabaseTab.Toolbar toolbar = toolbarControl as Toolbar;
            if (toolbar == null)
                return;

            // One struct is passed to every UpdateUI call below, and its Enabled value is read
            // right after each call as that command's state.
            UpdateUIStruct updateStruct = new UpdateUIStruct(false, false, String.Empty);
            QUARORIO.CP.AppForm.Controller.MenuController.UpdateUI(DATABASE_EXPAND_STR, updateStruct);
            toolbar.ExpandEnabled = updateStruct.Enabled;

            QUARORIO.CP.AppForm.Controller.MenuController.UpdateUI(DATABASE_COLLAPSE_STR, updateStruct);
            toolbar.CollapseEnabled = updateStruct.Enabled;

            QUARORIO.CP.AppForm.Controller.MenuController.UpdateUI(DATABASE_IMPORT_STR, updateStruct);
            toolbar.ImportEnabled = updateStruct.Enabled;

            QUARORIO.CP.AppForm.Controller.MenuController.UpdateUI(DATABASE_EXPORT_STR, updateStruct);
            toolbar.ExportEnabled = updateStruct.Enabled;

            QUARORIO.CP.AppForm.Controller.MenuController.UpdateUI(DATABASE_REMOVE_STR, updateStruct);
            toolbar.RemoveEnabled = updateStruct.Enabled;

            QUARORIO.CP.AppForm.Controller.MenuController.UpdateUI(DATABASE_EDIT_STR, updateStruct);
            toolbar.EditEnabled = updateStruct.Enabled;

            QUARORIO.CP.AppForm.Controller.MenuController.UpdateUI(DATABASE_UPLOAD_STR, updateStruct);
            toolbar.UploadEnabled = updateStruct.Enabled;

            QUARORIO.CP.AppForm.Controller.MenuController.UpdateUI(DATABASE_DUPLICATE_STR, updateStruct);
            toolbar.DuplicateEnabled = updateStruct.Enabled;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed resources, including the shared image cache, are released only on explicit
            // disposal.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                DisposePrivate();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tab control with fixed colors and font and applies localized resources; Init
        /// runs right after and replaces the colors with palette values.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabasePage));
            this.mDatabaseTabCtrl = new QUARORIO.Controls.QuarorioConnectedTabsControl();
            this.SuspendLayout();
            // 
            // mDatabaseTabCtrl
            // 
            this.mDatabaseTabCtrl.BackColor = System.Drawing.Color.Transparent;
            this.mDatabaseTabCtrl.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mDatabaseTabCtrl.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            resources.ApplyResources(this.mDatabaseTabCtrl, "mDatabaseTabCtrl");
            this.mDatabaseTabCtrl.HeaderColor = System.Drawing.Color.FromArgb(207, 226, 243);
            this.mDatabaseTabCtrl.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.mDatabaseTabCtrl.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.mDatabaseTabCtrl.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this.mDatabaseTabCtrl.HeaderItemHeight = 22;
            this.mDatabaseTabCtrl.HeaderSelectedColor = System.Drawing.Color.White;
            this.mDatabaseTabCtrl.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mDatabaseTabCtrl.HeaderTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mDatabaseTabCtrl.HeaderTextFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mDatabaseTabCtrl.Name = "mDatabaseTabCtrl";
            // 
            // DatabasePage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.mDatabaseTabCtrl);
            resources.ApplyResources(this, "$this");
            this.Name = "DatabasePage";
            this.ResumeLayout(false);
        }
    }
}
