/*
 * Hosts a two-tab printer settings editor in a workflow dialog, with a general tab and an advanced
 * tab both bound to one printer id. The constructor sets the ids, update groups and palette
 * colours. Init must run next: it builds the child controls, adds them as tabs, initialises them
 * with the dialog controller and wires tab selection. Activate and DeActivate log this control in
 * and out of the controller's GUI updater and pass the call on to the tab contents. UpdateData
 * routes a refresh request onto the UI thread and waits for the window handle if it does not exist
 * yet.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using QUARORIO.CPTypes.ProductInfo;
using System.Drawing;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.Controls;
using QUARORIO.Localized.Resources.Properties;
using CPTools.Controls;

using QUARORIO.Dialog;
using QUARORIO.CP.Boundaries;

#endregion

namespace QUARORIO.CP.Workflow
{
    public class PrinterSettingsWFCtrl : UserControl, IControlExtender, IDialogControlInit<QUARORIO.Types.IWorkflowElement>
    {
        #region Fields

        /// <summary>
        /// Guid.Empty when built by the parameterless constructor; Init passes it to both child
        /// controls, so it must be set before Init runs.
        /// </summary>
        private Guid mPrinterId;
        
        /// <summary>
        /// Generated fresh in the constructor, so each instance gets a distinct id.
        /// </summary>
        private Guid mControlID;
        /// <summary>
        /// The parameterless constructor subscribes to WorkflowElementPrinterProfile, while the
        /// printer-id constructor replaces this with an empty list; the setter swaps the whole
        /// list.
        /// </summary>
        private List<UpdateGroup> mGroupIDList;
        private bool mUiCheckerEnable;
        /// <summary>
        /// Stays null until Init; Activate and DeActivate do nothing while it is null.
        /// </summary>
        private IDialogController<QUARORIO.Types.IWorkflowElement> mDialogController;
        private GeneralPrinterSettingsWFCtrl mGeneralPrinterSettingsCtrl;
        private AdvancedPrinterSettingsWFCtrl mAdvancedPrinterSettingsCtrl;
        private IContainer components;
        private QuarorioTabControl mPrinterTabControl;

        #endregion

        #region Properties

        public Guid PrinterId
        {
            get
            {
                return mPrinterId;
            }
        }

        public Guid ControlID
        {
            get
            {
                return mControlID;
            }
        }

        public List<UpdateGroup> GroupIDList
        {
            get
            {
                return mGroupIDList;
            }
            set
            {
                mGroupIDList = value;
            }
        }

        public bool UICheckerEnable
        {
            get
            {
                return mUiCheckerEnable;
            }
            set
            {
                mUiCheckerEnable = value;
            }
        }
        
        #endregion

        #region Constructors
        public PrinterSettingsWFCtrl()
        {
            mPrinterId = Guid.Empty;
            mUiCheckerEnable = false;
            mControlID = Guid.NewGuid();
            mGroupIDList = new List<UpdateGroup> { UpdateGroup.WorkflowElementPrinterProfile };

            InitializeComponent();

            // These palette colours overwrite the designer colours set in InitializeComponent, so
            // they must come after that call.
            mPrinterTabControl.BorderColor = ProductPalette.Current.GetColor(ProductColors.Back_TabsBodyBorder);
            mPrinterTabControl.HeaderColor = ProductPalette.Current.GetColor(ProductColors.SubToolbarBackgroundNormal);
            mPrinterTabControl.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.Back_Main);
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the control id and palette colours are
        /// set, then overrides the printer id and clears the update groups.
        /// </summary>
        public PrinterSettingsWFCtrl(Guid iPrinterId)
            : this()
        {
            mPrinterId = iPrinterId;
            mGroupIDList = new List<UpdateGroup>();
        }
        #endregion

        #region Public functions
        /// <summary>
        /// The filter is ignored; every call goes through the thread-checking overload with an
        /// empty EventArgs.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            RefreshControls(this, new EventArgs());
        }
        #endregion

        #region IDialogControlInit

        /// <summary>
        /// Order matters: the general control gets the system and printer id before the tabs are
        /// added, then both children receive the controller. General is added first, so it becomes
        /// tab index 0, the fallback in Activate.
        /// </summary>
        public void Init(IDialogController<QUARORIO.Types.IWorkflowElement> iController)
        {
            mDialogController = iController;
            mGeneralPrinterSettingsCtrl = new GeneralPrinterSettingsWFCtrl();
            mGeneralPrinterSettingsCtrl.Init(iController.CPSystem, mPrinterId);
            mAdvancedPrinterSettingsCtrl = new AdvancedPrinterSettingsWFCtrl();
            mAdvancedPrinterSettingsCtrl.PrinterID = this.mPrinterId;

            mGeneralPrinterSettingsCtrl.Dock = DockStyle.Fill;
            mGeneralPrinterSettingsCtrl.AutoScaleMode = AutoScaleMode.None;
            mAdvancedPrinterSettingsCtrl.Dock = DockStyle.Fill;
            mAdvancedPrinterSettingsCtrl.AutoScaleMode = AutoScaleMode.None;

            mPrinterTabControl.AddNewTab(Resources.Workflow_PrinterSettingsWFCtrl_TabPagePrinter_Title, mGeneralPrinterSettingsCtrl);
            mPrinterTabControl.AddNewTab(Resources.Workflow_PrinterSettingsWFCtrl_TabPagePrinterAdvanced_Title, mAdvancedPrinterSettingsCtrl);

            mGeneralPrinterSettingsCtrl.Init(iController);
            mAdvancedPrinterSettingsCtrl.Init(iController);

            // Subscribed only after both tabs exist, so adding them does not fire the selection
            // handler here.
            mPrinterTabControl.Selected += TabControlSelected;
            RefreshControls();
        }


        /// <summary>
        /// Only one tab content is activated: the selected tab, or the first page when nothing is
        /// selected.
        /// </summary>
        public void Activate()
        {
            if (mDialogController != null && mDialogController.GUIUpdater != null)
            {
                mDialogController.GUIUpdater.LogIn(this);
                if (mPrinterTabControl.SelectedTab != null)
                {
                    (mPrinterTabControl.SelectedTab.ContentControl as IDialogControlInit<QUARORIO.Types.IWorkflowElement>).Activate();
                }
                else if (mPrinterTabControl.TabPages.Count > 0)
                {
                    (mPrinterTabControl.TabPages[0].ContentControl as IDialogControlInit<QUARORIO.Types.IWorkflowElement>).Activate();
                }
            }
        }

        /// <summary>
        /// Unlike Activate, this deactivates every tab content that implements the dialog
        /// interface, not just the selected one.
        /// </summary>
        public void DeActivate()
        {
            if (mDialogController != null && mDialogController.GUIUpdater != null)
            {
                mDialogController.GUIUpdater.LogOut(this);

                foreach (QuarorioTabPage tp in mPrinterTabControl.TabPages)
                {
                    if (tp.ContentControl is IDialogControlInit<QUARORIO.Types.IWorkflowElement>)
                    {
                        var lTpContent = (tp.ContentControl as IDialogControlInit<QUARORIO.Types.IWorkflowElement>);
                        lTpContent.DeActivate();
                    }
                }
            }
        }
        #endregion


        #region private functions

        private void RefreshControls(object sender, EventArgs e)
        {
            // Three outcomes: null defers the refresh until the handle is created, true re-posts
            // the same call to the UI thread with BeginInvoke, and false runs it directly.
            var lInvoked = QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort(this);

            if (lInvoked == null)
            {
                HandleCreated += PrinterSettingsWFCtrlHandleCreated;
            }
            else if (lInvoked == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), sender, e);
            }
            else
            {
                RefreshControls();
            }
        }

        private void RefreshControls()
        {
            QUARORIO.Types.IWorkflow lCurWorkflow = mDialogController.SelectionProvider.DataRoot as QUARORIO.Types.IWorkflow;
        }
        #endregion

        #region IControlExtender Members

        /// <summary>
        /// Explicit interface members that forward to the Control's own handle state and
        /// HandleCreated event.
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

        /// <summary>
        /// Deactivates all tab contents first and then activates the chosen one, so the previous
        /// tab is always released. Contents that do not implement the dialog interface are skipped.
        /// </summary>
        private void TabControlSelected(Object sender, QuarorioTabPage tab, int index)
        {
            try
            {
                foreach (QuarorioTabPage lPage in mPrinterTabControl.TabPages)
                {
                    var lInitPage = lPage.ContentControl as IDialogControlInit<QUARORIO.Types.IWorkflowElement>;

                    if (lInitPage != null)
                    {
                        lInitPage.DeActivate();
                    }
                }

                var lInitobj = tab.ContentControl as IDialogControlInit<QUARORIO.Types.IWorkflowElement>;

                if (lInitobj != null)
                {
                    lInitobj.Activate();
                }
            }
            catch (Exception lEx)
            {
                // The trace records the type and handler name; the bare throw keeps the original
                // stack trace.
                Trace.TraceError(String.Format("{0}: {1}: {2}",
                                                            GetType().ToString(), "TabControlSelected", lEx.Message));
                throw;
            }
        }


        private void PrinterSettingsWFCtrlHandleCreated(object sender, EventArgs e)
        {
            // Unsubscribes before refreshing, so each deferred subscription runs only once.
            HandleCreated -= PrinterSettingsWFCtrlHandleCreated;
            RefreshControls();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Logs out of the GUI updater and deactivates the tab contents before the designer
                // components are released.
                DeActivate();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer setup; the constructor later replaces the border, header and header-disabled
        /// colours with palette values.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PrinterSettingsWFCtrl));
            this.mPrinterTabControl = new QuarorioTabControl();
            this.SuspendLayout();
            // 
            // mPrinterTabControl
            // 
            resources.ApplyResources(this.mPrinterTabControl, "mPrinterTabControl");
            this.mPrinterTabControl.BackColor = Color.Transparent;
            this.mPrinterTabControl.BorderColor = Color.FromArgb(181, 203, 224);
            this.mPrinterTabControl.BorderDisabledColor = Color.FromArgb(219, 219, 219);
            this.mPrinterTabControl.HeaderColor = Color.FromArgb(206, 225, 242);
            this.mPrinterTabControl.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
            this.mPrinterTabControl.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
            this.mPrinterTabControl.HeaderHoverColor = Color.FromArgb(237, 244, 251);
            this.mPrinterTabControl.HeaderItemHeight = 22;
            this.mPrinterTabControl.HeaderSelectedColor = Color.White;
            this.mPrinterTabControl.HeaderTextColor = Color.FromArgb(96, 144, 192);
            this.mPrinterTabControl.HeaderTextFont = new Font("Verdana", 11F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.mPrinterTabControl.Name = "mPrinterTabControl";
            // 
            // PrinterSettingsWFCtrl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.mPrinterTabControl);
            resources.ApplyResources(this, "$this");
            this.Name = "PrinterSettingsWFCtrl";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
