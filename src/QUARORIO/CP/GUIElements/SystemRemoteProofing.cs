/*
 * A settings page that shows three remote proofing settings objects (outgoing e-mail, sending
 * proof jobs, receiving proof jobs) as pages of one grouped property editor. Init(ICPSystem)
 * stores the system, subscribes to user mode changes and builds the pages. Every mode change
 * rebuilds them, so the AdminMode check chooses a different page setup. Each rebuild also
 * re-attaches handlers for import and download errors and for two edit requests that open dialogs.
 * It also starts a worker thread that resets the FTP and local hot folders after a delay. Error
 * events are moved onto the UI thread before a warning box is shown.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.ExportImport;

using QUARORIO.Dialogs;

using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;

using QUARORIO.Controls;
using QUARORIO.Controls.PropertyControls;

using QUARORIO.CP.Dialogs;

using ProductBoundaries = CPTools.ProductInfo.Boundaries;

using System.Threading;

namespace QUARORIO.CP.GUIElements
{
    [QUARORIOContextHelpAttribute("79")]
    public class SystemRemoteProofing : QuarorioPersistentUserControl, IOutputTabPage
    {
        private const string VERDANA_FONT_STR = "Verdana";

        #region Fields

        /// <summary>
        /// Starts true; this class only stores and returns the value.
        /// </summary>
        private bool _active = true;

        private ICPSystem _cpSystem;
        /// <summary>
        /// Holds exactly three pages, filled at fixed indices 0, 1 and 2 by the three page
        /// builders; this order is the order the editor receives.
        /// </summary>
        private QUARORIOPropertyPage[] _cp05RemoteProofingPages = new QUARORIOPropertyPage[3];
        private UserControl _toolBar;

        #endregion

        #region Properties

        /// <summary>
        /// Persisted under the Settings node by the XML attribute; reads and writes go straight to
        /// the editor's splitter.
        /// </summary>
        [QUARORIOXmlSerializePropertyAttribute(NodePath = "Settings", NodeName = "DescriptionSplitterPosition")]
        public int DescriptionSplitterPosition
        {
            get { return mPropertyEditorRemoteProofing.DescriptionSplitterPosition; }
            set { mPropertyEditorRemoteProofing.DescriptionSplitterPosition = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Only the palette colours and the splitter are set here; the pages are not built until
        /// Init(ICPSystem) supplies a system.
        /// </summary>
        public SystemRemoteProofing()
        {
            InitializeComponent();

            Init();
            // The description splitter starts at the editor's full height.
            mPropertyEditorRemoteProofing.DescriptionSplitterPosition = mPropertyEditorRemoteProofing.Size.Height;
        }

        #endregion

        #region Methods

        /// <summary>
        /// InitRemoteProofingPage later replaces AlternatingRowBackColor with Color.Empty and sets
        /// CategoryBackColor again.
        /// </summary>
        private void Init()
        {
            //Set the property editor's colors depending on the product boundaries
            mPropertyEditorRemoteProofing.AlternatingRowBackColor = ProductBoundaries.ProductPalette.Current.GetColor(ProductColors.TableGray);
            mPropertyEditorRemoteProofing.CategoryBackColor = ProductBoundaries.ProductPalette.Current.GetColor(ProductColors.MenuBackColor);
            mPropertyEditorRemoteProofing.PropertyDescriptionBackColor = ProductBoundaries.ProductPalette.Current.GetColor(ProductColors.TableGray);
        }

        /// <summary>
        /// Must be called before any page is built, because every page builder and handler uses
        /// _cpSystem; Exit removes the user mode subscription made here.
        /// </summary>
        public void Init(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;

            AppForm.MenuActionHandler.OnUserModeChanged += MenuActionHandler_OnUserModeChanged;

            InitRemoteProofingPage();
        }

        #region Interface Members

        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        public UserControl ToolBar
        {
            get { return _toolBar; }
        }

        public void Exit()
        {
            AppForm.MenuActionHandler.OnUserModeChanged -= MenuActionHandler_OnUserModeChanged;
        }

        #endregion


        /// <summary>
        /// Rebuilding on a mode change makes the builders check AdminMode again.
        /// </summary>
        private void MenuActionHandler_OnUserModeChanged()
        {
            InitRemoteProofingPage();
        }

        /// <summary>
        /// The pages are built first and the array is assigned last, so the editor receives all
        /// three filled slots.
        /// </summary>
        private void InitRemoteProofingPage()
        {
            InitPages();

            mPropertyEditorRemoteProofing.CPSystem = _cpSystem;
            mPropertyEditorRemoteProofing.Grouped = true;
            mPropertyEditorRemoteProofing.SortByPriority = true;
            mPropertyEditorRemoteProofing.AlternatingRowBackColor = Color.Empty;
            mPropertyEditorRemoteProofing.CategoryBackColor = ProductBoundaries.ProductPalette.Current.GetColor(ProductColors.MenuBackColor);
            mPropertyEditorRemoteProofing.PropertyNameFont = new Font(VERDANA_FONT_STR, 10, FontStyle.Regular, GraphicsUnit.Pixel);
            mPropertyEditorRemoteProofing.PropertyValueFont = new Font(VERDANA_FONT_STR, 10, FontStyle.Regular, GraphicsUnit.Pixel);
            mPropertyEditorRemoteProofing.FixedDescriptionText = Localized.Resources.Properties.Resources.PropertyEditor_DescriptionText;

            mPropertyEditorRemoteProofing.PropertyObjectArray = _cp05RemoteProofingPages;
        }

        /// <summary>
        /// Removing each handler before adding it keeps exactly one subscription per event across
        /// repeated rebuilds.
        /// </summary>
        private void InitPages()
        {
            InitCP05EmailSettingsPages();
            InitCP05SendingProofJobsPages();
            InitCP05ReceivingProofJobsPages();

            _cpSystem.ExportImportEngine.JobHotfolderImportErrorOccurred -= ExportImportEngine_JobHotfolderImportErrorOccurred;
            _cpSystem.ExportImportEngine.JobHotfolderImportErrorOccurred += ExportImportEngine_JobHotfolderImportErrorOccurred;

            _cpSystem.ExportImportEngine.FtpJobDownloadErrorOccurred -= ExportImportEngine_FtpJobDownloadErrorOccurred;
            _cpSystem.ExportImportEngine.FtpJobDownloadErrorOccurred += ExportImportEngine_FtpJobDownloadErrorOccurred;

            // Each call starts a new thread, so every rebuild, including each user mode change,
            // triggers another hot folder reset.
            Thread th = new Thread(StartRemoteProofing);
            // The worker copies the UI thread's culture settings, so anything it formats or
            // localizes matches the UI.
            th.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            th.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            th.Start();
        }

        private void StartRemoteProofing()
        {
            // The five-second wait runs on the worker thread, so the UI is not blocked.
            Thread.Sleep(5000);

            _cpSystem.ExportImportEngine.ResetFtpHotFolder();
            _cpSystem.ExportImportEngine.ResetHotFolder();
        }

        /// <summary>
        /// Builds page 0 from the e-mail settings object.
        /// </summary>
        private void InitCP05EmailSettingsPages()
        {
            bool isRemoteProofingNotificationLicenseAvailable = _cpSystem.ProductInfo.IsLicenseAvailable(Licenses.RemoteProofingNotification);

            object[] CP05EmailSettingsArray = new object[1] { _cpSystem.CP05EmailSettings };

            string[] usedPropertyNames = null;

            ArrayList al = new ArrayList();
            al.Add("Outgoing E-Mail Notifications");
            // The names listed here are passed to the page as its used property names.
            usedPropertyNames = (string[])al.ToArray(typeof(string));

            System.Collections.Generic.List<QUARORIOPropertyPage> quarorioPropertyPageList = new System.Collections.Generic.List<QUARORIOPropertyPage>();

            // In admin mode the shorter constructor is used; otherwise an extra array holding one
            // empty string is passed before the used names.
            if (_cpSystem.AdminMode)
            { 
                quarorioPropertyPageList.Add(new QUARORIOPropertyPage(
                    CP05EmailSettingsArray, null, null
                    , false
                    , usedPropertyNames
                    ));
            }
            else
            { 
                quarorioPropertyPageList.Add(new QUARORIOPropertyPage(CP05EmailSettingsArray, null, null
                    , false, new string[] { string.Empty}
                    , usedPropertyNames
                    ));
            }

            // The list always holds exactly one page, so index 0 below is that page.
            QUARORIOPropertyPage[] quarorioPropertyPageArray = new QUARORIOPropertyPage[quarorioPropertyPageList.Count];
            for (int iPageIndex = 0; iPageIndex < quarorioPropertyPageList.Count; iPageIndex++)
            {
                quarorioPropertyPageArray[iPageIndex] = quarorioPropertyPageList[iPageIndex];
            }

            _cp05RemoteProofingPages[0] = quarorioPropertyPageArray[0];

            // The edit request is raised by the sending settings object but is attached here,
            // during page 0's build.
            _cpSystem.CP05SendingProofJobsSettings.RemoteSitesEditInvoked -= CP05SendingProofJobsSettings_RemoteSitesEditInvoked;
            _cpSystem.CP05SendingProofJobsSettings.RemoteSitesEditInvoked += CP05SendingProofJobsSettings_RemoteSitesEditInvoked;
        }

        /// <summary>
        /// Builds page 1 from the sending proof jobs settings, with the same admin and non-admin
        /// split as page 0.
        /// </summary>
        private void InitCP05SendingProofJobsPages()
        {
            object[] CP05SendingProofJobsSettingsArray = new object[1] { _cpSystem.CP05SendingProofJobsSettings };

            string[] usedPropertyNames = null;

            ArrayList al = new ArrayList();
            al.Add("Remote Proofing Sites");
            al.Add("Receive E-mail Notifications from Remote Sites");
            usedPropertyNames = (string[])al.ToArray(typeof(string));

            System.Collections.Generic.List<QUARORIOPropertyPage> quarorioPropertyPageList = new System.Collections.Generic.List<QUARORIOPropertyPage>();

            if (_cpSystem.AdminMode)
            { 
                quarorioPropertyPageList.Add(new QUARORIOPropertyPage(
                    CP05SendingProofJobsSettingsArray, null, null
                    , false
                    , usedPropertyNames
                    ));
            }
            else
            { 
                quarorioPropertyPageList.Add(new QUARORIOPropertyPage(CP05SendingProofJobsSettingsArray, null, null
                    , false, new string[] { string.Empty }
                    , usedPropertyNames
                    ));
            }

            QUARORIOPropertyPage[] quarorioPropertyPageArray = new QUARORIOPropertyPage[quarorioPropertyPageList.Count];
            for (int iPageIndex = 0; iPageIndex < quarorioPropertyPageList.Count; iPageIndex++)
            {
                quarorioPropertyPageArray[iPageIndex] = quarorioPropertyPageList[iPageIndex];
            }

            _cp05RemoteProofingPages[1] = quarorioPropertyPageArray[0];
        }

        /// <summary>
        /// Builds page 2 from the receiving proof jobs settings, with the same admin and non-admin
        /// split, and attaches the dongle serial number edit request.
        /// </summary>
        private void InitCP05ReceivingProofJobsPages()
        {
            object[] CP05ReceivingProofJobsSettingsArray = new object[1] { _cpSystem.CP05ReceivingProofJobsSettings };

            string[] usedPropertyNames = null;

            ArrayList al = new ArrayList();
            al.Add("Job Import FTP Settings");
            al.Add("Job Import Hotfolder Settings");
            al.Add("Import Job Handling");
            usedPropertyNames = (string[])al.ToArray(typeof(string));

            System.Collections.Generic.List<QUARORIOPropertyPage> quarorioPropertyPageList = new System.Collections.Generic.List<QUARORIOPropertyPage>();

            if (_cpSystem.AdminMode)
            { 
                quarorioPropertyPageList.Add(new QUARORIOPropertyPage(
                    CP05ReceivingProofJobsSettingsArray, null, null
                    , false
                    , usedPropertyNames
                    ));
            }
            else
            { 
                quarorioPropertyPageList.Add(new QUARORIOPropertyPage(CP05ReceivingProofJobsSettingsArray, null, null
                    , false, new string[] { string.Empty }
                    , usedPropertyNames
                    ));
            }

            QUARORIOPropertyPage[] quarorioPropertyPageArray = new QUARORIOPropertyPage[quarorioPropertyPageList.Count];
            for (int iPageIndex = 0; iPageIndex < quarorioPropertyPageList.Count; iPageIndex++)
            {
                quarorioPropertyPageArray[iPageIndex] = quarorioPropertyPageList[iPageIndex];
            }

            _cp05RemoteProofingPages[2] = quarorioPropertyPageArray[0];

            _cpSystem.CP05ReceivingProofJobsSettings.DongleSerialNumbersEditInvoked -= CP05ReceivingProofJobsSettings_DongleSerialNumbersEditInvoked;
            _cpSystem.CP05ReceivingProofJobsSettings.DongleSerialNumbersEditInvoked += CP05ReceivingProofJobsSettings_DongleSerialNumbersEditInvoked;
        }

        /// <summary>
        /// The FTP download error and hotfolder import error handlers both forward to
        /// DisplayErrorMessage, which handles calls from any thread.
        /// </summary>
        private void ExportImportEngine_FtpJobDownloadErrorOccurred(object sender, QuarorioExportImportErrorOcuredEventArgs e)
        {
            DisplayErrorMessage(e);
        }

        private void ExportImportEngine_JobHotfolderImportErrorOccurred(object sender, QuarorioExportImportErrorOcuredEventArgs e)
        {
            DisplayErrorMessage(e);
        }

        private void CP05SendingProofJobsSettings_RemoteSitesEditInvoked(object sender, EventArgs e)
        {
            // The dialog is modal, and the using block disposes it once it closes.
            using (RemoteSitesDlg dlg = new RemoteSitesDlg(_cpSystem.ProductInfo, _cpSystem.SystemPools.RemoteSitePool, _cpSystem.SystemPools.WorkflowPool, Guid.Empty))
            {
                dlg.ShowDialog();
            }
        }

        private void CP05ReceivingProofJobsSettings_DongleSerialNumbersEditInvoked(object sender, EventArgs e)
        {
            using (DongleSerialNumbersDlg dlg = new DongleSerialNumbersDlg(_cpSystem))
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// F1 opens context help for this control and is consumed by returning true; all other keys
        /// go to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }


        #endregion

        #region Thread Safe

        private delegate void DisplayErrorMessageDelegate(QuarorioExportImportErrorOcuredEventArgs e);

        private void DisplayErrorMessage(QuarorioExportImportErrorOcuredEventArgs e)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the call without waiting, so the thread that raised the error
                // continues at once; the queued call re-enters this method on the UI thread, where
                // InvokeRequired is false.
                this.BeginInvoke(new DisplayErrorMessageDelegate(DisplayErrorMessage), e);
                return;
            }

            MessageBox.Show(e.Message, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // After the box closes, the control and its children are repainted.
            this.Invalidate(true);
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        private PropertyEditor mPropertyEditorRemoteProofing;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Several colours and fonts set here are replaced at run time by Init() and
        /// InitRemoteProofingPage.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemRemoteProofing));
            this.mPropertyEditorRemoteProofing = new PropertyEditor();
            this.SuspendLayout();
            // 
            // mPropertyEditorRemoteProofing
            // 
            this.mPropertyEditorRemoteProofing.AlternatingRowBackColor = Color.FromArgb(239, 239, 239);
            resources.ApplyResources(this.mPropertyEditorRemoteProofing, "mPropertyEditorRemoteProofing");
            this.mPropertyEditorRemoteProofing.BackColor = Color.White;
            this.mPropertyEditorRemoteProofing.BrowseFileFilter = null;
            this.mPropertyEditorRemoteProofing.BrowseIcon = null;
            this.mPropertyEditorRemoteProofing.CategoryBackColor = Color.FromArgb(181, 203, 224);
            this.mPropertyEditorRemoteProofing.CheckBoxOnLeft = false;
            this.mPropertyEditorRemoteProofing.ComboBoxIcon = null;
            this.mPropertyEditorRemoteProofing.CPSystem = null;
            this.mPropertyEditorRemoteProofing.DescriptionBackColor = Color.White;
            this.mPropertyEditorRemoteProofing.DescriptionPanelMinSize = 80;
            this.mPropertyEditorRemoteProofing.DontBoldValueText = true;
            this.mPropertyEditorRemoteProofing.DoubleRowColor = false;
            this.mPropertyEditorRemoteProofing.EditableLists = false;
            this.mPropertyEditorRemoteProofing.FileFolderEditable = false;
            this.mPropertyEditorRemoteProofing.FilterNumberTypes = false;
            this.mPropertyEditorRemoteProofing.FixedDescriptionText = "Description";
            this.mPropertyEditorRemoteProofing.FrameBackColor = Color.White;
            this.mPropertyEditorRemoteProofing.Grouped = true;
            this.mPropertyEditorRemoteProofing.GroupRowHeight = 24;
            this.mPropertyEditorRemoteProofing.Name = "mPropertyEditorRemoteProofing";
            this.mPropertyEditorRemoteProofing.PropertyDefaultGroupValue = false;
            this.mPropertyEditorRemoteProofing.PropertyDefaultValue = false;
            this.mPropertyEditorRemoteProofing.PropertyDescriptionBackColor = Color.FromArgb(239, 239, 239);
            this.mPropertyEditorRemoteProofing.PropertyDescriptionFont = new Font(VERDANA_FONT_STR, 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.mPropertyEditorRemoteProofing.PropertyDescriptionTitleColor = Color.FromArgb(0, 70, 185);
            this.mPropertyEditorRemoteProofing.PropertyDescriptionTitleFont = new Font(VERDANA_FONT_STR, 11F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.mPropertyEditorRemoteProofing.PropertyNameFont = new Font(VERDANA_FONT_STR, 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.mPropertyEditorRemoteProofing.PropertyObject = null;
            this.mPropertyEditorRemoteProofing.PropertyRowsReadOnly = false;
            this.mPropertyEditorRemoteProofing.PropertyValueFont = new Font(VERDANA_FONT_STR, 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.mPropertyEditorRemoteProofing.QuestionType = PropertyEditorConstants.BoolDisplayType.YesNo;
            this.mPropertyEditorRemoteProofing.ResetButton = null;
            this.mPropertyEditorRemoteProofing.RowHeight = 0;
            this.mPropertyEditorRemoteProofing.ShowAlterEditControl = false;
            this.mPropertyEditorRemoteProofing.ShowDescription = true;
            this.mPropertyEditorRemoteProofing.ShowDescriptionBorder = false;
            this.mPropertyEditorRemoteProofing.ShowEditBorder = true;
            this.mPropertyEditorRemoteProofing.ShowEditorSign = true;
            this.mPropertyEditorRemoteProofing.ShowFixedDescription = true;
            this.mPropertyEditorRemoteProofing.ShowPropertyEditorGroup = false;
            this.mPropertyEditorRemoteProofing.ShowPropertyGridBorder = true;
            this.mPropertyEditorRemoteProofing.SortByPriority = false;
            this.mPropertyEditorRemoteProofing.TabStop = false;
            this.mPropertyEditorRemoteProofing.ValidateFileFolderPath = false;
            // 
            // SystemRemoteProofing
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.mPropertyEditorRemoteProofing);
            this.Name = "SystemRemoteProofing";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #endregion
    }
}
