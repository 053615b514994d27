/*
 * A settings panel that shows job-level and image-level pages in a single tab control, chosen
 * through two navigation toolbars whose buttons are told apart by their localized Tag strings.
 * Assigning DialogController builds a dictionary of page helpers keyed by localized page title,
 * hands the controller to each helper, logs this control into the controller's GUI updater and
 * opens the job settings pages. Each button click clears the nav path and every tab, then rebuilds
 * the page set for the clicked tag; UpdateData later re-evaluates the same tag against the current
 * selection. Job pages are added or removed one at a time, while image pages are queued in a
 * PageSwitcher and applied in one ModifyTabs call before pages are activated or deactivated.
 * Dispose runs CleanUp, which unhooks events, logs out of the GUI updater and releases the
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Threading;
using BasicTools.Help;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.ImageAddOns.Strip;
using QUARORIO.CP.ImageFiles.Postprocessing;
using QUARORIO.CP.Channels;
using QUARORIO.CP.JobImageDlg.Image.ColorManagement.ConversionCTLW;
using QUARORIO.CP.JobImageDlg.Job;
using QUARORIO.CP.JobImageDlg.Job.LabelsAndStrips;
using QUARORIO.CP.LayeredPrinting;
using QUARORIO.CP.Validation;
using QUARORIO.Controls;
using QUARORIO.Dialog;
using QUARORIO.Tools.Attributes;
using CPTools.ProductInfo.Boundaries;
using CPTools.Controller;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.JobImageDlg
{
    [QUARORIOContextHelp("18")]
    public partial class MainSettingsControl : UserControl, IControlExtender
    {
        #region fields

        /// <summary>
        /// Stored read-only state; SetReadOnly pushes it into the pages that support it.
        /// </summary>
        bool _readOnly;
        /// <summary>
        /// Font captured in the constructor after the designer resources are applied;
        /// ShouldSerializeFont compares against it, ResetFont restores it, and CleanUp disposes it.
        /// </summary>
        readonly Font _defaultFont;
        /// <summary>
        /// When true, DisableAllTabPages keeps the printer, settings and proof output pages
        /// enabled, and SetReadOnly leaves the cleanup page alone and forces both strip pages
        /// writable.
        /// </summary>
        bool _isJobImported;
        /// <summary>
        /// Stays null until a non-null value reaches the DialogController setter; UpdateData
        /// returns early while it is null.
        /// </summary>
        private IDialogController<Caching.Interfaces.IJobElement> _dialogController;
        /// <summary>
        /// Page helpers keyed by localized page title; the same string becomes the tab title in
        /// AddNewTab and QuarorioTabPage, so GetTabPageIndex can find a tab by key. Filled with
        /// Add, so every key must be a distinct string.
        /// </summary>
        Dictionary<string, TabInitHelper<Caching.Interfaces.IJobElement>> _tabPages;
        /// <summary>
        /// Tag of the navigation button whose pages are shown; null until the first click. The
        /// click handlers compare against it to ignore a repeated click, and the Set*TabPages
        /// methods compare against it to decide whether to append the tag to the nav path.
        /// </summary>
        string _lastTag;
        /// <summary>
        /// Update groups reported through GroupIDList: Settings and Image.
        /// </summary>
        private List<UpdateGroup> _groupIDList;
        /// <summary>
        /// Fixed identity reported through ControlID.
        /// </summary>
        private Guid _controlID;
        #endregion fields

        /// <summary>
        /// Construction order matters: the designer controls must exist before Init recolors them,
        /// and SetLocalisedStrings must replace the design-time Tags before any code compares tags.
        /// No tab page is created here; that waits for DialogController.
        /// </summary>
        public MainSettingsControl()
        {
            InitializeComponent();
            Init();
            // Overrides the designer's header color with the product palette's tab header color.
            quarorioTabControl.HeaderColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TabHeader);
            // Taken after InitializeComponent so it holds whatever font the resources assigned,
            // which is the baseline for designer serialization.
            _defaultFont = Font;
            _groupIDList = new List<UpdateGroup>();
            _groupIDList.Add(UpdateGroup.Settings);
            _groupIDList.Add(UpdateGroup.Image);
            _controlID = new Guid("{E77F58B4-52A3-4343-A0BB-67BA3D8EFD8C}");
            _dialogController = null;
            _tabPages = new Dictionary<string, TabInitHelper<Caching.Interfaces.IJobElement>>();
            SetLocalisedStrings();
            // Both toolbars get the same 90-pixel width that the designer set as ToolbarWidth on
            // the navigation bar.
            quarorioNavigationToolbarControl1.Width = 90;
            quarorioNavigationToolbarControl2.Width = 90;
            // Starts with the job toolbar active, so the nav path begins with its title; the image
            // toolbar's buttons are reset to inactive.
            ActivateToolbar(quarorioNavigationToolbarControl2);
            // Each tab selection refreshes a print layers page and moves focus to the page
            // content.
            quarorioTabControl.Selected += new QuarorioTabControlEventHandler(quarorioTabControl_Selected);
        }

        /// <summary>
        /// Replaces designer colors on the label, tab header and both toolbars and their buttons
        /// with the palette's light background and disabled-tab colors, so the control follows
        /// whichever palette ProductPalette.Current returns. With flat buttons the idle toolbar
        /// titles switch to the palette's dark text color.
        /// </summary>
        void Init()
        {
            labelLeft.BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BackgroundLight);
            quarorioTabControl.HeaderDisabledColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TabDisabledHeader);
            quarorioNavigationToolbarControl2.BackIdleColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BackgroundLight);
            quarorioNavigationButtonControl7.OpacityColorUpSecond = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BackgroundLight);
            quarorioNavigationButtonControl6.OpacityColorUpSecond = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BackgroundLight);
            quarorioNavigationButtonControl5.OpacityColorUpSecond = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BackgroundLight);
            quarorioNavigationToolbarControl1.BackIdleColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BackgroundLight);
            quarorioNavigationButtonControl4.OpacityColorUpSecond = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BackgroundLight);
            quarorioNavigationButtonControl3.OpacityColorUpSecond = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BackgroundLight);
            quarorioNavigationButtonControl2.OpacityColorUpSecond = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BackgroundLight);
            quarorioNavigationButtonControl1.OpacityColorUpSecond = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BackgroundLight);
            if (ProductPalette.Current.UseFlatButtons)
            {
                quarorioNavigationToolbarControl1.TitleIdleColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TextDark);
                quarorioNavigationToolbarControl2.TitleIdleColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.TextDark);
            }

        }

        #region properties

        /// <summary>
        /// Plain pass-through to the base font; it exists so ShouldSerializeFont and ResetFont
        /// below can follow the WinForms designer pattern for the Font property.
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        /// <summary>
        /// The designer writes the font into generated code only when it differs from the
        /// constructor's captured font.
        /// </summary>
        private bool ShouldSerializeFont()
        {
            return !base.Font.Equals(_defaultFont);
        }

        /// <summary>
        /// Restores the constructor's font object itself, not a copy.
        /// </summary>
        public override void ResetFont()
        {
            base.Font = _defaultFont;
        }

        /// <summary>
        /// Every assignment reapplies SetReadOnly to the current pages. The DialogController setter
        /// does not call SetReadOnly, so a value set before the pages exist is only stored and
        /// reaches the pages on the next assignment.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
                SetReadOnly();
            }
        }

        /// <summary>
        /// Plain flag with no side effects; DisableAllTabPages and SetReadOnly read it only when
        /// they run, so it has to be set before calling them.
        /// </summary>
        public bool IsJobImported
        {
            get { return _isJobImported; }
            set { _isJobImported = value; }
        }

        /// <summary>
        /// Reads the screenset name from the screen page when its helper returns a OneBitPage,
        /// otherwise returns an empty string. The dictionary indexer throws KeyNotFoundException
        /// until DialogController has built the pages.
        /// </summary>
        public string OneBitPageScreensetName
        {
            get
            {
                if (_tabPages[QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Screen].GetPageCtrl() is OneBitPage oneBitPage)
                   return oneBitPage.ScreensetName;
                return string.Empty;
            }
            // Writes are dropped silently when the helper returns no OneBitPage.
            set
            {
                if (_tabPages[QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Screen].GetPageCtrl() is OneBitPage oneBitPage)
                   oneBitPage.ScreensetName = value;
            }
        }

        /// <summary>
        /// The getter always returns null; the controller is only kept in _dialogController. A null
        /// assignment is ignored.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IDialogController<Caching.Interfaces.IJobElement> DialogController
        {
            get
            {
                return null;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                _dialogController = value;
                // Pages must exist before the controller is handed to each helper in the loop
                // below.
                InitTabPages();
                foreach (var item in _tabPages.Values)
                {
                    item.DialogController = _dialogController;
                }
                // Logging in lets the GUI updater reach this control, which implements
                // IControlExtender; CleanUp logs it out again.
                _dialogController.GUIUpdater.LogIn(this);
                // Opens the settings button's pages. _lastTag is still null here, so the settings
                // tag is appended to the nav path after the job toolbar title; _lastTag itself is
                // not updated.
                SetJobTabPages(quarorioNavigationButtonControl7.Tag as string);
            }
        }
        #endregion properties

        #region methods
        /// <summary>
        /// The Tags assigned here are also the dispatch keys: SetJobTabPages and SetImageTabPages
        /// compare incoming tags against these same properties, so a button's Tag and the branch
        /// that serves it always agree.
        /// </summary>
        private void SetLocalisedStrings()
        {
            quarorioNavigationToolbarControl2.Title = QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationJobToolbarTitle;
            quarorioNavigationButtonControl7.Tag = QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationSettingButtonTag;
            quarorioNavigationButtonControl7.Tooltip = QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationSettingButtonToolTip;
            quarorioNavigationButtonControl6.Tag = QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationLabelButtonTag;
            quarorioNavigationButtonControl6.Tooltip = QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationLabelToolTip;
            quarorioNavigationButtonControl5.Tag = QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationPrinterButtonTag;
            quarorioNavigationButtonControl5.Tooltip = QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationPrinterToolTip;
            quarorioNavigationToolbarControl1.Title = QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationImageToolbarTitle;
            quarorioNavigationButtonControl4.Tag = QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationFileButtonTag;
            quarorioNavigationButtonControl4.Tooltip = QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationFileToolTip;
            quarorioNavigationButtonControl3.Tag = QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationCMButtonTag;
            quarorioNavigationButtonControl3.Tooltip = QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationCMMToolTip;
            quarorioNavigationButtonControl2.Tag = QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationLSMButtonTag;
            quarorioNavigationButtonControl2.Tooltip = QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationMarksToolTip;
            quarorioNavigationButtonControl1.Tag = QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationBackupButtonTag;
            quarorioNavigationButtonControl1.Tooltip = QUARORIO.Localized.Resources.Properties.Resources.JID_NavigationBackupToolTip;
        }

        /// <summary>
        /// Creates one TabInitHelper per page. License lists and checker objects are passed to
        /// TabInitHelper.Create; the rest of this class sees their effect only as GetPageCtrl
        /// returning a control or null. Settings, printer and both label pages are added without
        /// licenses or checker.
        /// </summary>
        private void InitTabPages()
        {
            // Passed as the license list for the RIP output and screen pages.
            var freeproduct = new List<Licenses> { Licenses.LICENSE_FREE_PRODUCT, Licenses.LICENSE_PRODUCT_P2P };
            _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Settings, TabInitHelper<Caching.Interfaces.IJobElement>.Create(new JobSettings()));

            // The controller selects between the V3 label views and the older label views; both
            // variants raise ShowLabelTemplatesEdit into the same handler.
            if (_dialogController.OverrideLabelVersion)
            {
                var labelsV3View = new QUARORIO.CP.Labels.View.QuarorioJobLabelsV3View(LabelControllerFactory.GetJobLabelController());
                labelsV3View.ShowLabelTemplatesEdit += labelsView_ShowLabelTemplatesEdit;
                _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_JobLabel,
                              TabInitHelper<Caching.Interfaces.IJobElement>.Create(labelsV3View));
            }
            else
            {
                var labelsView = new QUARORIO.CP.Labels.View.QuarorioJobLabelsView(LabelControllerFactory.GetJobLabelController());
                labelsView.ShowLabelTemplatesEdit += labelsView_ShowLabelTemplatesEdit;
                _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_JobLabel,
                              TabInitHelper<Caching.Interfaces.IJobElement>.Create(labelsView));
            }

            _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_JobStrip, TabInitHelper<Caching.Interfaces.IJobElement>.Create(JobStrips.Create()));
            _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Printer, TabInitHelper<Caching.Interfaces.IJobElement>.Create(new PrinterSettings()));
            _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Advanced, TabInitHelper<Caching.Interfaces.IJobElement>.Create(new PrinterAdvanced()));
            
            // Passed with a PrintLayersChecker for the print layers page.
            var licenses = new List<Licenses>{Licenses.LICENSE_PRODUCT_LayeredPrinting, Licenses.LICENSE_PRODUCT_MergedJob};
            _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_PrintLayers, TabInitHelper<Caching.Interfaces.IJobElement>.Create(new PrintLayers(), licenses, new PrintLayersChecker()));

            // Kept in a local so its ImageChangedEvent can be forwarded after the page is
            // registered.
            MergePage mergePage = new MergePage();
            _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Merge, TabInitHelper<Caching.Interfaces.IJobElement>.Create(mergePage));
            _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_RIPOutput, TabInitHelper<Caching.Interfaces.IJobElement>.Create(new RIPOutput(), freeproduct, new RipChecker()));
            // RIP settings, conversion CT and conversion LW get null as their license list but
            // still receive a checker.
            _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_RIPSettings, TabInitHelper<Caching.Interfaces.IJobElement>.Create(new RIPSettings(), null, new RipChecker()));
            _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Screen, TabInitHelper<Caching.Interfaces.IJobElement>.Create(new OneBitPage(), freeproduct, new OneBitChecker()));
            _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_ProofOutput, TabInitHelper<Caching.Interfaces.IJobElement>.Create(new ProofOutput()));
            // The same ConversionCTLW factory builds both conversion pages; the flag is false here
            // for CT and true for LW, each with its own checker.
            _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_ConvCT, TabInitHelper<Caching.Interfaces.IJobElement>.Create(ConversionCTLW.Create(false), null, new OneBitChecker(true)));
            _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_ConvLW, TabInitHelper<Caching.Interfaces.IJobElement>.Create(ConversionCTLW.Create(true), null, new LWChecker()));
            _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Channels, TabInitHelper<Caching.Interfaces.IJobElement>.Create(new ChannelsView()));

            // Re-raised through this control's ImageChangedEvent.
            mergePage.ImageChangedEvent += mergePage_ImageChangedEvent;

            // Same V3 or older choice as for the job label page, now for image labels.
            if (_dialogController.OverrideLabelVersion)
            {
                var labelsV3View = new QUARORIO.CP.Labels.View.QuarorioImageLabelsV3View(LabelControllerFactory.GetImageLabelController());
                labelsV3View.ShowLabelTemplatesEdit += labelsView_ShowLabelTemplatesEdit;
                _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Label, TabInitHelper<Caching.Interfaces.IJobElement>.Create(labelsV3View));
            }
            else
            {
                var labelsView = new QUARORIO.CP.Labels.View.QuarorioImageLabelsView(LabelControllerFactory.GetImageLabelController());
                labelsView.ShowLabelTemplatesEdit += labelsView_ShowLabelTemplatesEdit;
                _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Label, TabInitHelper<Caching.Interfaces.IJobElement>.Create(labelsView));
            }

            _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Strip, TabInitHelper<Caching.Interfaces.IJobElement>.Create(StripPage.Create()));
            _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Markers, TabInitHelper<Caching.Interfaces.IJobElement>.Create(new MarkerPage()));
            _tabPages.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Clean, TabInitHelper<Caching.Interfaces.IJobElement>.Create(CleanupBackupPage.Create()));
            
        }

        /// <summary>
        /// Opens the label templates dialog modally for the controller's CPSystem; the code
        /// continues only after it closes.
        /// </summary>
        void labelsView_ShowLabelTemplatesEdit(object sender, EventArgs e)
        {
            var dlg = new LabelTemplatesDlg(_dialogController.CPSystem);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Raised by the print layers page; switches to the printer tab by its title. A negative
        /// index means that tab is not shown, so nothing changes.
        /// </summary>
        void printLayerCtrl_MainLayerSelected(object sender, EventArgs e)
        {
            int pos = quarorioTabControl.GetTabPageIndex(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Printer);
            if (pos < 0)
                return;
            quarorioTabControl.SelectedIndex = pos;
        }

        /// <summary>
        /// Raised only when the merge page reports an image change, with this control as sender.
        /// </summary>
        public event EventHandler ImageChangedEvent;
        void OnImageChanged(EventArgs e)
        {
            if (ImageChangedEvent != null)
            {
                ImageChangedEvent(this, e);
            }
        }
        void mergePage_ImageChangedEvent(object sender, EventArgs e)
        {
            OnImageChanged(e);
        }

        /// <summary>
        /// Clears the nav path and restarts it with the given toolbar's title; the Set*TabPages
        /// methods then append the button tag. Only the other toolbars have their buttons set
        /// inactive; the given toolbar's buttons keep their state.
        /// </summary>
        void ActivateToolbar(QuarorioNavigationToolbarControl t)
        {
            naviPathControl.Clear();
            foreach (var ctrl in quarorioNavigationBarControl1.Controls)
            {
                if (ctrl is QuarorioNavigationToolbarControl)
                {
                    var toolbar = ctrl as QuarorioNavigationToolbarControl;
                    if (toolbar == t)
                    {
                        toolbar.IsActive = true;
                        naviPathControl.Add(toolbar.Title);
                    }
                    else
                    {
                        toolbar.IsActive = false;
                        foreach (var ctrlItem in toolbar.Controls)
                        {
                            var navigationButtonControl = ctrlItem as QuarorioNavigationButtonControl;
                            if (navigationButtonControl != null)
                            {
                                navigationButtonControl.IsActive = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies TabPages first because ModifyTabs removes the pages it is given. Each page whose
        /// content implements IDialogControlInit is deactivated before all tabs are removed in one
        /// call.
        /// </summary>
        private void RemoveAllTabPages()
        {
            var prevTabs = new List<QuarorioTabPage>(quarorioTabControl.TabPages);
            int count = quarorioTabControl.TabPages.Count;
            for (int i = 0; i < count; i++)
            {
                // Calls DeActivate on the page control directly; the TabInitHelper is not
                // involved.
                var activation = quarorioTabControl.TabPages[i].ContentControl as IDialogControlInit<Caching.Interfaces.IJobElement>;
                if (activation != null)
                    activation.DeActivate();
            }
            quarorioTabControl.ModifyTabs(null, prevTabs);
        }

        /// <summary>
        /// Disables every page control its helper currently returns. With IsJobImported true, the
        /// printer, settings and proof output pages are skipped. Example: imported job, key
        /// Printer: the first test fails, so the page stays enabled; key Merge: all three tests
        /// pass, so it is disabled. Nothing in this class sets Enabled back to true.
        /// </summary>
        public void DisableAllTabPages()
        {
            var keys = _tabPages.Keys;
            foreach (var key in keys)
            {
                TabInitHelper<Caching.Interfaces.IJobElement> helper = _tabPages[key];

                Control ctrl = helper.GetPageCtrl();
                if (ctrl != null)
                {
                    if (key != QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Printer || !IsJobImported)
                    {
                        if (key != QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Settings || !IsJobImported)
                        {
                            if (key != QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_ProofOutput || !IsJobImported)
                            {
                                ctrl.Enabled = false;
                            }
                        }
                    }
                }
            
            }
        }

        /// <summary>
        /// Only six pages react; the others ignore ReadOnly. RIP settings and both conversion pages
        /// always follow _readOnly. The cleanup page follows it only for non-imported jobs. Both
        /// strip pages follow it for non-imported jobs and are forced writable for imported ones.
        /// Pages whose helper returns null are skipped.
        /// </summary>
        private void SetReadOnly()
        {
            var keys = _tabPages.Keys;
            foreach (var key in keys)
            {
                var helper = _tabPages[key];

                Control ctrl = helper.GetPageCtrl();
                if (ctrl != null)
                {
                    if (key == QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Clean && !_isJobImported)
                    {
                        var c = ctrl as CleanupBackupPage;
                        if (c != null)
                        {
                            c.ReadOnly = _readOnly;
                        }
                    }
                    else if (key == QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_RIPSettings)
                    {
                        var c = ctrl as RIPSettings;
                        if (c != null)
                        {
                            c.ReadOnly = _readOnly;
                        }
                    }
                    else if (key == QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_ConvCT)
                    {
                        var c = ctrl as ConversionCTLW;
                        if (c != null)
                        {
                            c.ReadOnly = _readOnly;
                        }
                    }
                    else if (key == QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_ConvLW)
                    {
                        var c = ctrl as ConversionCTLW;
                        if (c != null)
                        {
                            c.ReadOnly = _readOnly;
                        }
                    }
                    else if (key == QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Strip)
                    {
                        var c = ctrl as StripPage;
                        if (c != null)
                        {
                            // Imported job: the image strip page is always writable, whatever
                            // ReadOnly says.
                            if (!_isJobImported)
                            {
                                c.ReadOnly = _readOnly;
                            }
                            else
                            {
                                c.ReadOnly = false;
                            }
                        }
                    }
                    else if (key == QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_JobStrip)
                    {
                        var c = ctrl as JobStrips;
                        if (c != null)
                        {
                            // Imported job: the job strip page is always writable, whatever
                            // ReadOnly says.
                            if (!IsJobImported)
                            {
                                c.ReadOnly = _readOnly;
                            }
                            else
                            {
                                c.ReadOnly = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the three job buttons. A page is added when its helper returns a control that is
        /// not shown yet. It is removed and its helper deactivated when the helper returns null but
        /// the page's RemoveRef is still shown. A tag that matches no job button changes nothing
        /// except possibly the nav path, which is how UpdateData can call this with an image tag.
        /// </summary>
        private void SetJobTabPages(string tag)
        {
            // Appends the tag only on an actual switch; UpdateData passes _lastTag itself, so the
            // path stays unchanged there.
            if (tag != _lastTag)
            {
                naviPathControl.Add(tag);
            }
            // Newly added controls are collected here and activated only after all tabs of the
            // branch are in place.
            var activeCtrls = new List<IDialogControlInit<Caching.Interfaces.IJobElement>>();
            string key;
            Control ctrl;

            if (tag == quarorioNavigationButtonControl7.Tag.ToString()) // Settings
            {
                key = QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Settings;
                ctrl = _tabPages[key].GetPageCtrl(null);
                if (ctrl != null && !quarorioTabControl.Contains(ctrl))
                {
                    quarorioTabControl.AddNewTab(key, ctrl);
                    activeCtrls.Add(ctrl as IDialogControlInit<Caching.Interfaces.IJobElement>);
                }
                else if (ctrl == null && quarorioTabControl.Contains(_tabPages[key].RemoveRef))
                {
                    quarorioTabControl.RemoveTabPage(_tabPages[key].RemoveRef);
                    _tabPages[key].Deactivate();
                }
            }
            else if (tag == quarorioNavigationButtonControl6.Tag.ToString()) // Labels
            {
                key = QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_JobLabel;
                ctrl = _tabPages[key].GetPageCtrl(null);
                if (ctrl != null && !quarorioTabControl.Contains(ctrl))
                {
                    quarorioTabControl.AddNewTab(key, ctrl);
                    activeCtrls.Add(ctrl as IDialogControlInit<Caching.Interfaces.IJobElement>);
                }

                key = QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_JobStrip;
                ctrl = _tabPages[key].GetPageCtrl(null);
                if (ctrl != null && !quarorioTabControl.Contains(ctrl))
                {
                    quarorioTabControl.AddNewTab(key, ctrl);
                    activeCtrls.Add(ctrl as IDialogControlInit<Caching.Interfaces.IJobElement>);
                }
                else if (ctrl == null && quarorioTabControl.Contains(_tabPages[key].RemoveRef))
                {
                    quarorioTabControl.RemoveTabPage(_tabPages[key].RemoveRef);
                    _tabPages[key].Deactivate();
                }
            }
            else if (tag == quarorioNavigationButtonControl5.Tag.ToString()) // Printer
            {
                // Insertion order printer, advanced, print layers is the order the tabs are added.
                var keySink = new List<string>();
                keySink.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Printer);
                keySink.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Advanced);
                keySink.Add(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_PrintLayers);

                foreach (var sinkKey in keySink)
                {
                    SetJobTabPage(activeCtrls, sinkKey);
                }

                // Lets the print layers page jump to the printer tab; CleanUp unsubscribes this
                // handler.
                var printLayersCtrl = _tabPages[QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_PrintLayers].GetPageCtrl(null) as PrintLayers;
                if (printLayersCtrl != null)
                {
                    printLayersCtrl.MainLayerSelected += printLayerCtrl_MainLayerSelected;
                }
            }

            // Entries are null when a page control does not implement IDialogControlInit; those
            // are skipped.
            foreach (var n in activeCtrls)
            {
                if (n != null)
                {
                    n.Activate();
                }
            }
        }

        /// <summary>
        /// Same add or remove rule as the inline branches above, shared by the printer pages
        /// through the caller's activation list.
        /// </summary>
        private void SetJobTabPage(List<IDialogControlInit<Caching.Interfaces.IJobElement>> activateList, string pageName)
        {
            var ctrl = _tabPages[pageName].GetPageCtrl(null);
            if (ctrl != null && !quarorioTabControl.Contains(ctrl))
            {
                quarorioTabControl.AddNewTab(pageName, ctrl);
                activateList.Add(ctrl as IDialogControlInit<Caching.Interfaces.IJobElement>);
            }
            else if (ctrl == null && quarorioTabControl.Contains(_tabPages[pageName].RemoveRef))
            {
                quarorioTabControl.RemoveTabPage(_tabPages[pageName].RemoveRef);
                _tabPages[pageName].Deactivate();
            }
        }

        /// <summary>
        /// Records the selected tab's title, queues each page of the chosen image button in a
        /// PageSwitcher with the current element selection, applies every add and remove in one
        /// ModifyTabs call, reselects the old tab by title if it survived, and only then activates
        /// and deactivates pages.
        /// </summary>
        private void SetImageTabPages(string tag, IList<Caching.Interfaces.IJobElement> checkList)
        {
            if (tag != _lastTag)
            {
                naviPathControl.Add(tag);
            }
            string selection = null;
            if (quarorioTabControl.SelectedTab != null)
                selection = quarorioTabControl.SelectedTab.Title;
            // A fresh switcher per call, so queued changes never carry over between calls.
            var pageSwitcher = new PageSwitcher(quarorioTabControl, _tabPages);
            if (tag == quarorioNavigationButtonControl4.Tag.ToString()) // File
            {
                pageSwitcher.SetImageTabPage(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Merge, checkList);
                pageSwitcher.SetImageTabPage(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_RIPOutput, checkList);
                pageSwitcher.SetImageTabPage(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_RIPSettings, checkList);
                pageSwitcher.SetImageTabPage(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Screen, checkList);
            }
            else if (tag == quarorioNavigationButtonControl3.Tag.ToString()) // CM
            {
                pageSwitcher.SetImageTabPage(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_ProofOutput, checkList);
                pageSwitcher.SetImageTabPage(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_ConvCT, checkList);

                // When conversion LW is queued for adding, a Channels tab already shown is queued
                // for removal. The next line then sees Channels shown but queued for removal and
                // queues it for adding again, so ModifyTabs receives Channels in both lists. If
                // Channels is not shown, the removal call does nothing and Channels is added
                // normally.
                if (PageSwitcher.Action.Add == pageSwitcher.SetImageTabPage(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_ConvLW, checkList))
                {
                    pageSwitcher.RemovePageControlIfExists(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Channels, checkList);
                }

                pageSwitcher.SetImageTabPage(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Channels, checkList);
            }
            else if (tag == quarorioNavigationButtonControl2.Tag.ToString()) // marks
            {
                pageSwitcher.SetImageTabPage(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Label, checkList);
                pageSwitcher.SetImageTabPage(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Strip, checkList);
                pageSwitcher.SetImageTabPage(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Markers, checkList);
            }
            else if (tag == quarorioNavigationButtonControl1.Tag.ToString()) // backup
            {
                pageSwitcher.SetImageTabPage(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Clean, checkList);
            }

            // Tab reconfiguration runs before the selection is restored, so the index lookup sees
            // the final tab set.
            pageSwitcher.PerformTabReconfiguration();

            // Example: Channels was selected and is still shown at index 2 while index 0 is
            // selected: index 2 is selected again. A title that is no longer shown leaves the
            // selection to the tab control.
            if (selection != null)
            {
                int pos = quarorioTabControl.GetTabPageIndex(selection);
                if (pos >= 0 && pos != quarorioTabControl.SelectedIndex)
                    quarorioTabControl.SelectedIndex = pos;
            }

            // Activation waits until the tabs and selection are final.
            pageSwitcher.PerformActivationDeactivation();
        }

        /// <summary>
        /// Runs only from Dispose(true). Removes the print layers handler, logs out of the GUI
        /// updater if both controller and updater exist, cleans up each helper, unloads the screen
        /// page's handlers and disposes the captured font. Each key is checked with ContainsKey
        /// first, since the dictionary is empty when no controller was ever assigned.
        /// </summary>
        private void CleanUp()
        {
            if (_tabPages.ContainsKey(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_PrintLayers))
            {
                var printLayersCtrl = _tabPages[QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_PrintLayers].GetPageCtrl(null) as PrintLayers;
                if (printLayersCtrl != null)
                {
                    printLayersCtrl.MainLayerSelected -= printLayerCtrl_MainLayerSelected;
                }
            }

            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {
                _dialogController.GUIUpdater.LogOut(this);
            }

            foreach (var value in _tabPages.Values)
            {
                value.CleanUp();
            }

            // one bit page event handler cleanup
            if (_tabPages.ContainsKey(QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Screen))
            {
                var oneBitPage = _tabPages[QUARORIO.Localized.Resources.Properties.Resources.CP_TabPage_Screen].GetPageCtrl() as OneBitPage;
                if (oneBitPage != null)
                {
                    oneBitPage.UnloadEventHandlers();
                }
            }
 
            // After this the captured font is disposed, so ResetFont must not be called on a
            // disposed control.
            _defaultFont.Dispose();
        }

        #endregion methods

        #region events

        /// <summary>
        /// Ignores senders that are not navigation buttons and clicks on the button already shown.
        /// _lastTag is updated last so that SetJobTabPages still sees the old tag and appends the
        /// new one to the nav path.
        /// </summary>
        void JobButton_Click(object sender, EventArgs e)
        {
            var control = sender as QuarorioNavigationButtonControl;
            if (control == null)
                return;
            string nextTag = control.Tag.ToString();
            if (_lastTag == nextTag)
                return;
            ActivateToolbar(quarorioNavigationToolbarControl2);
            // Every tab is cleared, image pages included, so the job branch starts from an empty
            // tab control.
            RemoveAllTabPages();
            SetJobTabPages(nextTag);
            _lastTag = nextTag;
        }

        /// <summary>
        /// Same flow as JobButton_Click, but the image pages are filtered by the element selection,
        /// which the provider fills into the list passed by reference.
        /// </summary>
        void ImgButton_Click(object sender, EventArgs e)
        {
            var control = sender as QuarorioNavigationButtonControl;
            if (control == null)
                return;
            string nextTag = control.Tag.ToString();
            if (_lastTag == nextTag)
                return;
            ActivateToolbar(quarorioNavigationToolbarControl1);
            RemoveAllTabPages();
            IList<Caching.Interfaces.IJobElement> checkList = new List<Caching.Interfaces.IJobElement>();
            _dialogController.SelectionProvider.GetSelection(ref checkList);
            SetImageTabPages(nextTag, checkList);
            _lastTag = nextTag;
        }

        /// <summary>
        /// Opens the color management pages programmatically. Setting _lastTag to "Settings" first
        /// makes sure the switch runs and the tag is appended to the nav path even when the same
        /// pages are already shown. The literal tags match the designer's English Tags.
        /// </summary>
        public void SetColorManagementTab()
        {
            _lastTag = "Settings";
            string nextTag = "Color Management";
            ActivateToolbar(quarorioNavigationToolbarControl1);
            RemoveAllTabPages();
            IList<Caching.Interfaces.IJobElement> checkList = new List<Caching.Interfaces.IJobElement>();

            _dialogController.SelectionProvider.GetSelection(ref checkList);
            SetImageTabPages(nextTag, checkList);
            _lastTag = nextTag;

            //without delay the focus on order properties page after Color Management was selected from the Merge tab
            if (quarorioTabControl == null || quarorioTabControl.ActiveControl == null)
                Thread.Sleep(100);

            // When proof output has focus, the last tab is selected for two to four tabs. Example:
            // proof output, conversion CT and Channels give 3 tabs, so index 2, Channels, is
            // selected; with one tab or more than four the selection stays.
            if (quarorioTabControl != null && (quarorioTabControl.ActiveControl != null && quarorioTabControl.ActiveControl.GetType() == typeof(ProofOutput)))
            {
                if (quarorioTabControl.TabPages.Count == 2)
                    quarorioTabControl.SelectedIndex = 1;
                else if (quarorioTabControl.TabPages.Count == 3)
                    quarorioTabControl.SelectedIndex = 2;
                else if (quarorioTabControl.TabPages.Count == 4)
                    quarorioTabControl.SelectedIndex = 3;
            }
        }

        /// <summary>
        /// A print layers page reloads its data through UpdateData(null) each time its tab is
        /// selected; any selected page gets focus.
        /// </summary>
        void quarorioTabControl_Selected(Object sender, QuarorioTabPage tab, int index)
        {
            var pLController = tab.ContentControl as PrintLayers;
            if (pLController != null)
                pLController.UpdateData(null);
            tab.ContentControl.Focus();
        }

        #endregion events

        #region IControlExtender Members

        /// <summary>
        /// Same GUID for every instance.
        /// </summary>
        public Guid ControlID
        {
            get { return _controlID; }
        }

        /// <summary>
        /// Assignments are ignored; the list is fixed in the constructor.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public List<UpdateGroup> GroupIDList
        {
            get
            {
                return _groupIDList;
            }
            set
            {
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool UICheckerEnable
        {
            get
            {
                return false;
            }
            set
            {
                // empty; not enabled
            }
        }

        /// <summary>
        /// No-op until a controller is assigned. Reapplies the job pages for _lastTag, then either
        /// disables the image toolbar when the selection is null or empty, leaving image tabs as
        /// they are, or enables it and re-evaluates the image pages. Example: _lastTag is the file
        /// tag and two elements are selected: the job pass matches no branch, and the image pass
        /// re-checks merge, RIP output, RIP settings and screen against those two elements.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            if (_dialogController == null)
                return;

            IList<Caching.Interfaces.IJobElement> selection = new List<Caching.Interfaces.IJobElement>();
            _dialogController.SelectionProvider.GetSelection(ref selection);

            SetJobTabPages(_lastTag);
            if (selection == null || selection.Count <= 0)
            {
                quarorioNavigationToolbarControl1.Enabled = false;
            }
            else
            {
                quarorioNavigationToolbarControl1.Enabled = true;
                SetImageTabPages(_lastTag, selection);
            }
        }

        #endregion

        #region Dialog

        /// <summary>
        /// F1 opens context help for this control, and returning true marks the key as handled so
        /// it goes no further; any other key takes the base path.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Managed cleanup, including CleanUp, runs only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion Dialog

        /// <summary>
        /// Batches image page changes for one switch. The required order is SetImageTabPage or
        /// RemovePageControlIfExists calls, then PerformTabReconfiguration, then
        /// PerformActivationDeactivation. The dictionary is shared with the owning control, not
        /// copied.
        /// </summary>
        class PageSwitcher
        {
            private readonly QuarorioTabControl _quarorioTabControl;
            private readonly Dictionary<string, TabInitHelper<Caching.Interfaces.IJobElement>> _tabPages;
            private List<TabInitHelper<Caching.Interfaces.IJobElement>> _activationList = new List<TabInitHelper<Caching.Interfaces.IJobElement>>();
            private List<TabInitHelper<Caching.Interfaces.IJobElement>> _deactivationList = new List<TabInitHelper<Caching.Interfaces.IJobElement>>();
            private List<QuarorioTabPage> _pagesToAdd = new List<QuarorioTabPage>();
            private List<QuarorioTabPage> _pagesToRemove = new List<QuarorioTabPage>();

            public PageSwitcher(QuarorioTabControl quarorioTabControl, Dictionary<string, TabInitHelper<Caching.Interfaces.IJobElement>> tabPages)
            {
                _quarorioTabControl = quarorioTabControl;
                _tabPages = tabPages;
            }

            /// <summary>
            /// Result of queuing one page: whether it was queued for adding, queued for removal, or
            /// left unchanged.
            /// </summary>
            public enum Action { None, Add, Remove };

            /// <summary>
            /// Returns Add when the helper yields a control that is either not shown or shown but
            /// already queued for removal; that page and its helper are queued for adding and
            /// activation. Returns Remove when the helper yields null while its RemoveRef is shown;
            /// that tab and its helper are queued for removal and deactivation. Otherwise returns
            /// None: a shown page stays, and an unavailable page that is not shown stays absent.
            /// </summary>
            public Action SetImageTabPage(string pageName, IList<Caching.Interfaces.IJobElement> checkList)
            {
                var helper = _tabPages[pageName];
                var ctrl = helper.GetPageCtrl(checkList);
                if (ctrl != null)
                {
                    if (!_quarorioTabControl.Contains(ctrl) || _pagesToRemove.Exists(p => p.ContentControl == ctrl))
                    {
                        _pagesToAdd.Add(new QuarorioTabPage(pageName, ctrl));
                        _activationList.Add(helper);
                        return Action.Add;
                    }
                }
                else if (ctrl == null && _quarorioTabControl.Contains(helper.RemoveRef))
                {
                    _pagesToRemove.Add(FindTabByControl(helper.RemoveRef));
                    _deactivationList.Add(helper);
                    return Action.Remove;

                }
                return Action.None;
            }

            /// <summary>
            /// Queues only the tab removal of a shown page; its helper goes on no deactivation
            /// list.
            /// </summary>
            public Action RemovePageControlIfExists(string pageName, IList<Caching.Interfaces.IJobElement> checkList)
            {
                var helper = _tabPages[pageName];
                var ctrl = helper.GetPageCtrl(checkList);
                if (ctrl != null && _quarorioTabControl.Contains(ctrl))
                {
                    _pagesToRemove.Add(FindTabByControl(ctrl));
                    return Action.Remove;
                }
                return Action.None;
            }

            /// <summary>
            /// ModifyTabs is skipped when nothing is queued.
            /// </summary>
            public void PerformTabReconfiguration()
            {
                if (_pagesToAdd.Count > 0 || _pagesToRemove.Count > 0)
                {
                    _quarorioTabControl.ModifyTabs(_pagesToAdd, _pagesToRemove);
                }
            }

            /// <summary>
            /// Every activation runs before any deactivation.
            /// </summary>
            public void PerformActivationDeactivation()
            {
                _activationList.ForEach(page => page.Activate());
                _deactivationList.ForEach(page => page.Deactivate());
            }

            /// <summary>
            /// Linear search over the shown tabs by content control; returns null when no tab holds
            /// it.
            /// </summary>
            private QuarorioTabPage FindTabByControl(Control c)
            {
                foreach (var tab in _quarorioTabControl.TabPages)
                {
                    if (tab.ContentControl == c)
                        return tab;
                }
                return null;
            }
        }
    }
}
