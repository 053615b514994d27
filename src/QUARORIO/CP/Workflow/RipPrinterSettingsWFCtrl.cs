/*
 * Hosts a workflow element's RIP printer settings inside a dialog, either as one general settings
 * panel or as a tab control holding an output panel and a general panel. Init receives the dialog
 * controller and builds the child panels according to the soft-proofing licence and whether the
 * workflow's hotfolder is an imposition hotfolder. Activate and DeActivate log this control in or
 * out of the controller's GUI updater and pass the call on to the child panels. Selecting a tab
 * deactivates every page and then activates the chosen one. Init must run first, because the other
 * members reach the controller through the field it sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Types;
using Quarorio = QUARORIO.Controls;
using QUARORIO.Dialog;

namespace QUARORIO.CP.Workflow
{
    public class RipPrinterSettingsWFCtrl : UserControl, IControlExtender, IDialogControlInit<IWorkflowElement>
    {
        #region Fields

        private const string RIP_OUTPUT_STR = "RipOutput";
        private const string GENERAL_SETTINGS_STR = "GeneralSettings";

        /// <summary>
        /// Set once per instance in the constructor and exposed through ControlID.
        /// </summary>
        private Guid mControlID;
        /// <summary>
        /// Starts with the single group OutputMarginR; callers may replace the whole list through
        /// the setter.
        /// </summary>
        private List<UpdateGroup> mGroupIDList;
        private bool mUiCheckerEnable;

        /// <summary>
        /// Stays null until Init runs, so Activate and DeActivate do nothing before that.
        /// </summary>
        private IDialogController<IWorkflowElement> mDialogController;

        /// <summary>
        /// Created in Init in both the licensed and the unlicensed case.
        /// </summary>
        private GeneralRipPrinterSettingsWFCtrl mGeneralRipPrinterSettingsCtrl;

        /// <summary>
        /// Created only when the soft-proofing licence is available, so it stays null otherwise.
        /// </summary>
        private OutputRipPrinterSettingsWFCtrl mOutputRipPrinterSettingsCtrl;

        private IContainer components;

        private Quarorio.QuarorioTabControl mRipTabControl;

        #endregion Fields

        #region Properties

        #region IDialogPanel Members

        public Guid ControlID
        {
            get { return mControlID; }
        }

        #endregion

        #region GroupIDList

        public List<UpdateGroup> GroupIDList
        {
            get { return mGroupIDList; }
            set { mGroupIDList = value; }
        }

        #endregion

        #region UICheckerEnable

        /// <summary>
        /// enabifng validaton for groups
        /// </summary>
        public bool UICheckerEnable
        {
            get { return mUiCheckerEnable; }
            set { mUiCheckerEnable = value; }
        }

        #endregion

        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public RipPrinterSettingsWFCtrl()
        {
            mUiCheckerEnable = false;

            mControlID = Guid.NewGuid();
            mGroupIDList = new List<UpdateGroup>();
            mGroupIDList.Add(UpdateGroup.OutputMarginR);

            // This must run before the palette colours below, because InitializeComponent creates
            // the tab control and sets its own fixed colours, which the palette values then
            // replace.
            InitializeComponent();

            mRipTabControl.BorderColor = ProductPalette.Current.GetColor(ProductColors.NavigationSearchButtonSelectedBackColor);
            mRipTabControl.HeaderColor = ProductPalette.Current.GetColor(ProductColors.ToolStripBackColor);
            mRipTabControl.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.FormBackColor);

        }
        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            // DeActivate runs here so this control and its panels are logged out of the GUI
            // updater before the components are disposed.
            if (disposing && (components != null))
            {
                DeActivate();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The filter is not passed on; every call triggers the same full refresh.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            RefreshControls(this, new EventArgs());
        }

        #endregion

        #region IDialogPanel Members

        public void Init(IDialogController<IWorkflowElement> iController)
        {
            mDialogController = iController;

            mGeneralRipPrinterSettingsCtrl = new GeneralRipPrinterSettingsWFCtrl();
            mGeneralRipPrinterSettingsCtrl.Dock = DockStyle.Fill;
            mGeneralRipPrinterSettingsCtrl.AutoScaleMode = AutoScaleMode.None;

            // Without the soft-proofing licence the tab control is hidden and the general panel is
            // added straight to this control, so no tab page ever exists; Activate and DeActivate
            // then reach the general panel directly.
            if (!mDialogController.CPSystem.ProductInfo.IsLicenseAvailable(Licenses.PdfxSoftProofing))
            {
                mRipTabControl.Visible = false;
                Controls.Add(mGeneralRipPrinterSettingsCtrl);               
                mGeneralRipPrinterSettingsCtrl.Init(iController);
            }
            else
            {
                // The output panel is created whenever the licence exists, even if the imposition
                // check below leaves it out of the tab control.
                mOutputRipPrinterSettingsCtrl = new OutputRipPrinterSettingsWFCtrl();
                mOutputRipPrinterSettingsCtrl.Dock = DockStyle.Fill;
                mOutputRipPrinterSettingsCtrl.AutoScaleMode = AutoScaleMode.None;

                mRipTabControl.Selected += TabControlSelected;

                if (!IsImpositionHotfolder())
                {
                    // For an imposition hotfolder the output tab is skipped, leaving the general
                    // tab as the only page.
                    mRipTabControl.AddNewTab(Resources.RipOutput, mOutputRipPrinterSettingsCtrl);
                    mOutputRipPrinterSettingsCtrl.Init(iController);
                }
                mRipTabControl.AddNewTab(Resources.GeneralSettings, mGeneralRipPrinterSettingsCtrl);
                mGeneralRipPrinterSettingsCtrl.Init(iController);
            }

            RefreshControls();
        }

        public bool IsImpositionHotfolder()
        {
            // Returns false when the data root is null or is not an IWorkflow; otherwise the
            // answer comes from the hotfolder pool for that workflow's hotfolder.
            if (mDialogController.SelectionProvider.DataRoot != null &&
                mDialogController.SelectionProvider.DataRoot is IWorkflow)
            {
                IWorkflow workflow = mDialogController.SelectionProvider.DataRoot as IWorkflow;

               return mDialogController.CPSystem.SystemPools.HotfolderPool.IsImpositionHotfolder(workflow.Hotfolder);
            }

            return false;
        }
        public void Activate()
        {
            if (mDialogController != null && mDialogController.GUIUpdater != null)
            {
                // Only one child is activated: the selected tab, else the first tab, else the
                // general panel when the unlicensed layout left the tab control without pages.
                mDialogController.GUIUpdater.LogIn(this);

                if (mRipTabControl.SelectedTab != null)
                {
                    ((IDialogControlInit<IWorkflowElement>)mRipTabControl.SelectedTab.ContentControl).Activate();
                }
                else if (mRipTabControl.TabPages.Count > 0)
                {
                    ((IDialogControlInit<IWorkflowElement>)mRipTabControl.TabPages[0].ContentControl).Activate();
                }
                else if (mGeneralRipPrinterSettingsCtrl != null)
                {
                    ((IDialogControlInit<IWorkflowElement>)mGeneralRipPrinterSettingsCtrl).Activate();
                }
            }
        }

        public void DeActivate()
        {
            if (mDialogController != null && mDialogController.GUIUpdater != null)
            {
                mDialogController.GUIUpdater.LogOut(this);

                // Only pages whose content implements the dialog interface are deactivated, so
                // other content is skipped instead of causing a failed cast.
                foreach (Quarorio.QuarorioTabPage page in mRipTabControl.TabPages)
                {
                    if (page.ContentControl is IDialogControlInit<IWorkflowElement>)
                    {
                        IDialogControlInit<IWorkflowElement> PanelControl = (IDialogControlInit<IWorkflowElement>)page.ContentControl;
                        PanelControl.DeActivate();
                    }
                }

                // With no tab pages the general panel sits directly on this control, so it has to
                // be deactivated by a direct call.
                if (mRipTabControl.TabPages.Count == 0 && mGeneralRipPrinterSettingsCtrl != null)
                {
                    ((IDialogControlInit<IWorkflowElement>)mGeneralRipPrinterSettingsCtrl).DeActivate();
                }
            }
        }
        #endregion

        #region Private Methods

        private void RefreshControls(object sender, EventArgs e)
        {
            // A null result defers the refresh until the window handle exists, true marshals this
            // same method onto the UI thread with BeginInvoke, and false runs the refresh at once
            // on the current thread.
            bool? lInvoke = InvokeCheck.InvokeRequiredShort(this);

            if (lInvoke == null)
            {
                HandleCreated += new EventHandler(RipPrinterSettingsWFCtrlHandleCreated);
                return;
            }

            if (lInvoke == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), new object[] { sender, e });
            }
            else
            {
                RefreshControls();
            }
        }
        
        private void RefreshControls()
        {
            IWorkflow elem = mDialogController.SelectionProvider.DataRoot as IWorkflow;
        }

        #region Event Handlers

        private void TabControlSelected(object sender, Quarorio.QuarorioTabPage tab, int index)
        {
            try
            {
                //click deactivate for each tab page
                foreach (Quarorio.QuarorioTabPage page in mRipTabControl.TabPages)
                {
                    // A null content control is skipped, so pages without content are left alone.
                    IDialogControlInit<IWorkflowElement> PanelControl = (IDialogControlInit<IWorkflowElement>)page.ContentControl;
                    if (PanelControl != null)
                    {
                        PanelControl.DeActivate();
                    }
                }

                // Deactivating all pages first means only the newly selected panel ends up active,
                // however many tabs exist.
                IDialogControlInit<IWorkflowElement> Panel = (IDialogControlInit<IWorkflowElement>)tab.ContentControl;
                if (Panel != null)
                {
                    Panel.Activate();
                }
            }
            catch (Exception ex)
            {
                // The error is traced with the type and handler name and then rethrown unchanged.
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "TabControlSelected", ex.Message));
                throw;
            }
        }

        private void RipPrinterSettingsWFCtrlHandleCreated(object sender, EventArgs e)
        {
            // The handler unsubscribes itself first, so each deferred refresh runs once even if
            // the handle is recreated later.
            HandleCreated -= RipPrinterSettingsWFCtrlHandleCreated;
            RefreshControls();
        }
        #endregion
        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RipPrinterSettingsWFCtrl));
            mRipTabControl = new Quarorio.QuarorioTabControl();
            SuspendLayout();
            // 
            // mRipTabControl
            // 
            resources.ApplyResources(mRipTabControl, "mRipTabControl");
            mRipTabControl.BackColor = Color.Transparent;
            mRipTabControl.BorderColor = Color.FromArgb(181, 203, 224);
            mRipTabControl.BorderDisabledColor = Color.FromArgb(219, 219, 219);
            mRipTabControl.HeaderColor = Color.FromArgb(206, 225, 242);
            mRipTabControl.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
            mRipTabControl.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
            mRipTabControl.HeaderHoverColor = Color.FromArgb(237, 244, 251);
            mRipTabControl.HeaderItemHeight = 22;
            mRipTabControl.HeaderSelectedColor = Color.White;
            mRipTabControl.HeaderSelectedTextColor = Color.FromArgb(0, 70, 185);
            mRipTabControl.HeaderTextColor = Color.FromArgb(96, 144, 192);
            mRipTabControl.HeaderTextFont = new Font("Verdana", 11F, FontStyle.Bold, GraphicsUnit.Pixel);
            mRipTabControl.Name = "mRipTabControl";
            // 
            // RipPrinterSettingsWFCtrl
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(mRipTabControl);
            resources.ApplyResources(this, "$this");
            Name = "RipPrinterSettingsWFCtrl";
            ResumeLayout(false);
        }

        #endregion

        #region IControlExtender Members

        /// <summary>
        /// The explicit IControlExtender members pass straight through to the Control's own
        /// IsHandleCreated property and HandleCreated event.
        /// </summary>
        bool IControlExtender.IsHandleCreated
        {
            get { return IsHandleCreated; }
        }

        event EventHandler IControlExtender.HandleCreated
        {
            add { HandleCreated += value; }
            remove { HandleCreated -= value; }
        }

        #endregion
    }
}
