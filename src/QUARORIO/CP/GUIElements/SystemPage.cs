/*
 * Hosts the system settings area as a tab control whose sub-pages are created, initialised and
 * added in one pass during construction. The Proof Control Inline and Color Conversion Policies
 * tabs are added only when the product license allows them. A dictionary records the tab index
 * each page type received, and the selection methods turn a page type into a SelectedIndex through
 * it. Whenever a tab is selected, through the control's Selected event or Activate, that page is
 * marked active and the others inactive, its toolbar is adopted, and ToolBarChanged and TabChanged
 * are raised. CleanUp calls Exit on every page before the base cleanup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using QUARORIO.CPTypes.System;
using QUARORIO.CP.GUIElements;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.Controls;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls;

namespace QUARORIO.CP.GUIElements
{
	public class SystemPage : GUIWorking
	{
		#region Fields

		/// <summary>
		/// Sub-pages held in their own fields; SetupTabControl creates them and CleanUp exits them.
		/// </summary>
		private SystemDiverse				mDiversePage;
		private SystemColorConversionPolicies	mColorConversionPolicies;
        private SystemProofControlAddOn mProofControlAddOnPage;
        private SystemGamutViewer mGamutViewerPage;
        private SystemRemoteProofing mSystemRemoteProofing;
        
        /// <summary>
        /// Pages handled through the IOutputTabPage interface as a group; SetupTabControl puts the
        /// web portal page here, and Init and Exit reach it through this list.
        /// </summary>
        private List<IOutputTabPage> _tabPages = new List<IOutputTabPage>();

        private SystemHistoryCenter mSystemHistoryCenter;

        private ICPSystem _cpSystem;
        private GeneralSettings _generalSettings;
        private ProofControlAddOnSettings _proofControlAddOnSettings;

        /// <summary>
        /// Content control of the most recently selected tab, kept so SystemCategory can restore it
        /// when the tab control has no active control.
        /// </summary>
        private Control _lastSelectedTab;

        /// <summary>
        /// Maps each page type to its position in mSystemTabCtrl; only tabs that were actually
        /// added have an entry.
        /// </summary>
        private IDictionary<SystemTabPageType, int> _pagesAndIndices;

        private System.ComponentModel.IContainer components = null;
        private QuarorioConnectedTabsControl mSystemTabCtrl;

        #endregion

        #region Constructors

        /// <summary>
        /// public constructur
        /// </summary>
        public SystemPage(ICPSystem cpSystem, GeneralSettings generalSettings, ProofControlAddOnSettings proofControlAddOnSettings)
		{
			// InitializeComponent must come first because Init styles mSystemTabCtrl, which it
			// creates.
			InitializeComponent();
			Init();
            _cpSystem = cpSystem;
            _generalSettings = generalSettings;
            _proofControlAddOnSettings = proofControlAddOnSettings;

            // SetupTabControl must run after the three settings fields are assigned, since it
            // hands them to the pages it builds.
            _pagesAndIndices = new Dictionary<SystemTabPageType, int>();

            SetupTabControl();
        }

		#endregion

        #region Private Functions
		
		/// <summary>
		/// Replaces the designer's fixed header, border and text colors with those of the current
		/// product palette.
		/// </summary>
		private void Init()
		{
            mSystemTabCtrl.BackColor = System.Drawing.Color.Transparent;
            
            mSystemTabCtrl.BorderColor = ProductPalette.Current.GetColor(ProductColors.HeaderBorderColor);
            mSystemTabCtrl.BorderDisabledColor = ProductPalette.Current.GetColor(ProductColors.HeaderDisabledBorderColor);
            mSystemTabCtrl.HeaderColor = ProductPalette.Current.GetColor(ProductColors.HeaderMainColor);
            mSystemTabCtrl.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.TabHeaderDisabledBackground);
            mSystemTabCtrl.HeaderDisabledTextColor = ProductPalette.Current.GetColor(ProductColors.TabHeaderDisabledText);
            mSystemTabCtrl.HeaderHoverColor = ProductPalette.Current.GetColor(ProductColors.TabHeaderMouseOverBackground);
            mSystemTabCtrl.HeaderSelectedColor = ProductPalette.Current.GetColor(ProductColors.TabHeaderSelectedBackground);
            mSystemTabCtrl.HeaderSelectedTextColor = ProductPalette.Current.GetColor(ProductColors.TabHeaderSelectedText);
            mSystemTabCtrl.HeaderTextColor = ProductPalette.Current.GetColor(ProductColors.TabHeaderNonSelectedText);
        }
		
        #endregion

        #region Properties

        /// <summary>
        /// Get the current system category as defined in the enum SystemCategory
        /// </summary>
        public SystemCategory SystemCategory
        {
            get
            {
                SystemCategory result = SystemCategory.None;

                // The getter has a side effect: when nothing is active, it re-activates the last
                // selected tab's content first.
                if (mSystemTabCtrl.ActiveControl == null)
                {
                    mSystemTabCtrl.ActiveControl = _lastSelectedTab;
                }

                // Only the policies page maps to a category; every other tab yields
                // SystemCategory.None.
                if (mSystemTabCtrl.ActiveControl == mColorConversionPolicies)
                {
                    result = SystemCategory.ColorConversionPolicy;
                }

                return result;
            }
        }
 
        #endregion

		#region Public Functions

        /// <summary>
        /// Clean up
        /// </summary>
        public override void CleanUp()
        {
            this.mDiversePage.Exit();
            this.mColorConversionPolicies.Exit();
            this.mProofControlAddOnPage.Exit();
            this.mGamutViewerPage.Exit();

            // The web portal page is exited through the list rather than through a field.
            this._tabPages.ForEach(p => p.Exit());

            this.mSystemHistoryCenter.Exit();
            this.mSystemRemoteProofing.Exit();
            
            base.CleanUp();
        }

        /// <summary>
        /// Set this tabpage in activated to its subpages
        /// </summary>
        public override void Activate()
        {
            // Re-runs the selection handler for the tab that is already selected, so active flags,
            // toolbar and events are refreshed without changing the selection. If SelectedTab is
            // not a QuarorioTabPage, the cast yields null and every page is marked inactive.
            this.SystemTabCtrlSelected(this, mSystemTabCtrl.SelectedTab as QuarorioTabPage, mSystemTabCtrl.SelectedIndex);
        }

		/// <summary>
		/// is the diverse page active
		/// </summary>
		/// <returns>true if it is</returns>
		public bool IsDiverseSelected()
		{
			return mDiversePage.Active;
		}

		/// <summary>
		/// is the colorconversionpolicy page active
		/// </summary>
		/// <returns>true if it is</returns>
		public bool IsColorConversionPolicySelected()
		{
			return mColorConversionPolicies.Active;
		}

        public bool IsProofControlAddOnSelected()
        {
            return this.mProofControlAddOnPage.Active;
        }

        /// <summary>
        /// Diverse page
        /// </summary>
        public void DiverseSelect()
        {
            // Diverse is always registered first, so this selects index 0.
            mSystemTabCtrl.SelectedIndex = _pagesAndIndices[SystemTabPageType.Diverse];
        }

        /// <summary>
        /// looks whether the license is available and selects the ColorConversionPoliciesTabPage
        /// </summary>
        public void SelectColorConversionPoliciesTabPage()
        {
            // The license is checked because the tab and its dictionary entry exist only when
            // licensed; without the check the indexer would throw KeyNotFoundException.
            if(_cpSystem.ProductInfo.
                IsLicenseAvailable(Licenses.ColorConversionPolicies))
            {
				mSystemTabCtrl.SelectedIndex = _pagesAndIndices[SystemTabPageType.ColorConversionPolices];
            }
        }

        public void SelectProofControlInlineTabPage()
        {
            if (_cpSystem.ProductInfo.
                IsLicenseAvailable (Licenses.ProofControlInline))
            {
                mSystemTabCtrl.SelectedIndex = _pagesAndIndices[SystemTabPageType.ProofControlInline];
            }
        }

        public void SelectTabPage(SystemTabPageType type)
        {
            // Throws KeyNotFoundException for a type whose tab was never added, such as
            // ProofControlInline or ColorConversionPolices without their licenses.
            this.mSystemTabCtrl.SelectedIndex = this._pagesAndIndices[type];
        }
        
		/// <summary>
		/// Setup the tabcontrol
		/// </summary>
		private void SetupTabControl()
		{
            // The counter follows insertion order, so each dictionary value equals the tab's
            // position. Example: with both licenses, Diverse is 0, ProofControlInline 1,
            // GamutViewer 2, ColorConversionPolices 3, RemoteProofing 4, web portal 5,
            // HistoryCenter 6. Without either license, GamutViewer is 1, RemoteProofing 2, web
            // portal 3, HistoryCenter 4.
            var index = 0;

            _pagesAndIndices.Clear();

            this.mDiversePage = new SystemDiverse(_generalSettings);
			this.mProofControlAddOnPage = new SystemProofControlAddOn(_proofControlAddOnSettings, _cpSystem);

            this.mGamutViewerPage = new SystemGamutViewer();
            this.mColorConversionPolicies = new SystemColorConversionPolicies();
            this.mSystemRemoteProofing = new SystemRemoteProofing();
            this._tabPages.Add(new SystemWebPortal());
			this.mSystemHistoryCenter = new SystemHistoryCenter();

            // The history center is not initialised here but at the very end of this method, after
            // the initial selection.
            mDiversePage.Init(_cpSystem);
            mProofControlAddOnPage.Init(_cpSystem);
            mGamutViewerPage.Init(_cpSystem);
            mColorConversionPolicies.Init(_cpSystem);
            mSystemRemoteProofing.Init(_cpSystem);

            this._tabPages.ForEach(p => p.Init(_cpSystem));

            mSystemTabCtrl.AddNewTab
                (
                    new QuarorioTabPage
                        (
                            QUARORIO.Localized.Resources.Properties.Resources.Main_System_DiverseTab,
                            this.mDiversePage
                        )
                );
            this._pagesAndIndices.Add(SystemTabPageType.Diverse, index++);

            if (_cpSystem.ProductInfo.IsLicenseAvailable(Licenses.ProofControlInline))
            {
                mSystemTabCtrl.AddNewTab
                (
                    new QuarorioTabPage
                        (
                            string.Format(QUARORIO.Localized.Resources.Properties.Resources.Main_System_ProofControlAddOnTab, QUARORIO.Localized.Resources.Properties.Resources.ProofControlInline),
                            this.mProofControlAddOnPage
                        )
                );
                this._pagesAndIndices.Add(SystemTabPageType.ProofControlInline, index++);
            }
            else
            {
                // The unlicensed page never gets a tab, so it is marked inactive to keep
                // IsProofControlAddOnSelected false.
                mProofControlAddOnPage.Active = false;
            }

            mSystemTabCtrl.AddNewTab
                (
                    new QuarorioTabPage
                        (
                            "GamutViewer ",
                            this.mGamutViewerPage
                        )
                );
            this._pagesAndIndices.Add(SystemTabPageType.GamutViewer, index++);

            if (_cpSystem.ProductInfo.IsLicenseAvailable(Licenses.ColorConversionPolicies))
            {
                mSystemTabCtrl.AddNewTab
                    (
                        new QuarorioTabPage
                            (
                                    QUARORIO.Localized.Resources.Properties.Resources.Main_System_ColorConversionPolicies,
                                    this.mColorConversionPolicies
                            )
                    );
                this._pagesAndIndices.Add(SystemTabPageType.ColorConversionPolices, index++);
            }

            // The policies page starts inactive whether or not its tab was added; only
            // SystemTabCtrlSelected can make it active.
            mColorConversionPolicies.Active = false;

			mSystemTabCtrl.AddNewTab
                (
                    new QuarorioTabPage
                        (
                                QUARORIO.Localized.Resources.Properties.Resources.Main_System_RemoteProofingTab,
                                this.mSystemRemoteProofing
                        )
                );
            this._pagesAndIndices.Add(SystemTabPageType.RemoteProofing, index++);

            // The web portal is found in _tabPages by its type, and its dictionary key comes from
            // its own SystemTabPageType property rather than a fixed enum value.
            var webPortalTab = this._tabPages.Find(p => p is SystemWebPortal) as SystemWebPortal;
            mSystemTabCtrl.AddNewTab
                (
                    new QuarorioTabPage
                        (
                            QUARORIO.Localized.Resources.Properties.Resources.Main_System_WebPortalTab,
                            webPortalTab
                        )
                );
            this._pagesAndIndices.Add(webPortalTab.SystemTabPageType, index++);

            mSystemTabCtrl.AddNewTab
                (
                    new QuarorioTabPage
                        (
                            QUARORIO.Localized.Resources.Properties.Resources.Main_System_HistoryCenterTab_Title,
                            this.mSystemHistoryCenter
                        )
                );
            this._pagesAndIndices.Add(SystemTabPageType.HistoryCenter, index++);

			// The handler is attached only after all tabs exist, so adding tabs does not run it.
			mSystemTabCtrl.Selected +=
				new QuarorioTabControlEventHandler(SystemTabCtrlSelected);

            this.DiverseSelect();

            this.mSystemHistoryCenter.Init(_cpSystem);
        }

		/// <summary>
		/// Keeps exactly the selected tab's page active. The sender and index parameters are not
		/// used; matching is done by comparing tab references.
		/// </summary>
		private void SystemTabCtrlSelected(object sender, QuarorioTabPage activeTab, int index)
		{

            foreach (QuarorioTabPage tab in this.mSystemTabCtrl.TabPages)
            {
                if (tab == activeTab)
                {
                    // Every tab's content is assumed to implement IOutputTabPage; any other
                    // content would throw InvalidCastException, here and in the else branch.
                    var page = (IOutputTabPage)tab.ContentControl;
                    page.Active = true;

                    // The active page's toolbar becomes this page's toolbar before ToolBarChanged
                    // is raised, so handlers read the new one.
                    this.mToolBar = page.ToolBar;
                    
                    this._lastSelectedTab = tab.ContentControl;
                    this.mSystemTabCtrl.ActiveControl = tab.ContentControl;
                    tab.ContentControl.Focus();

                    if(this.ToolBarChanged != null)
                    {
                        this.ToolBarChanged(this, new EventArgs());
                    }
                }
                else
                {
                    ((IOutputTabPage)tab.ContentControl).Active = false;
                }
            }

            // Raised once per call after the loop, even when activeTab matched no tab.
            if(this.TabChanged != null)
            {
                this.TabChanged(this, EventArgs.Empty);
            }

        }

        #endregion

        #region IUserControl Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Event Handling

        public event EventHandler TabChanged;

        public override event EventHandler<EventArgs> ToolBarChanged;

        #endregion

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The colors set here are replaced by palette colors in Init.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemPage));
            this.mSystemTabCtrl = new QuarorioConnectedTabsControl();
            this.SuspendLayout();
            // 
            // mSystemTabCtrl
            // 
            this.mSystemTabCtrl.BackColor = System.Drawing.Color.Transparent;
            this.mSystemTabCtrl.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mSystemTabCtrl.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            resources.ApplyResources(this.mSystemTabCtrl, "mSystemTabCtrl");
            this.mSystemTabCtrl.HeaderColor = System.Drawing.Color.FromArgb(207, 226, 243);
            this.mSystemTabCtrl.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.mSystemTabCtrl.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.mSystemTabCtrl.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this.mSystemTabCtrl.HeaderItemHeight = 22;
            this.mSystemTabCtrl.HeaderSelectedColor = System.Drawing.Color.White;
            this.mSystemTabCtrl.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mSystemTabCtrl.HeaderTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mSystemTabCtrl.HeaderTextFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mSystemTabCtrl.Name = "mSystemTabCtrl";
            // 
            // SystemPage
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.mSystemTabCtrl);
            resources.ApplyResources(this, "$this");
            this.Name = "SystemPage";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
