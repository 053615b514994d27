/*
 * Builds, starts and tears down the application's main window. Init runs the startup sequence: it
 * cleans temporary files, creates and initializes the core system, checks its dependencies and
 * stops with an exception if one is missing, then wires controllers, observers, menu handlers, a
 * remote wizard service and a named pipe import server. The Shown handler finishes activation once
 * the window is visible. Splitter positions are persisted through two properties whose setters
 * only store pending values, which the layout handler applies later. Dispose releases the optional
 * menu items that AddTDItems may insert.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using QUARORIO.Controls;
using QUARORIO.Dialogs;
using QUARORIO.Tools.XML;
using QUARORIO.Shared;
using System.Collections.Generic;
using QUARORIO.CPTypes;
using QUARORIO.CP.CaliWizardTools;
using QUARORIO.CP.Tools;
using QUARORIO.CP.Controller;
using QUARORIO.CP.RemoteCaliWizard;
using QUARORIO.CP.NamedPipe;
using QUARORIO.CP.Calibration;

namespace QUARORIO.CP
{
    /// <summary>
    /// Das Applikationshauptfenster
    /// </summary>
    public partial class AppForm : QuarorioPersistentForm
    {
        /// <summary>
        /// Both properties only expose handler fields that are assigned elsewhere in the class;
        /// they are null until that happens.
        /// </summary>
        public WorkflowActionHandler WorkflowActionManager { get { return this.mWorkflowActionHandler; } }
        public OutputActionHandler OutputActionManager { get { return this.mOutputActionHandler; } }


        #region [ QUARORIOXmlSerializeProperty BottomSplitterPosition ]

        /// <summary>
        /// The position of the splitter
        /// </summary>
        [QUARORIO.Tools.XML.QUARORIOXmlSerializePropertyAttribute(NodePath = "Splitter", NodeName = "_splitterBottomPosition", DeserializationOrder=0)]
        public int BottomSplitterPosition
        {
            // The getter reads the live splitter distance, but the setter only stores a pending
            // value. When 250 is deserialized, 250 is kept in _mainSplitterDistanceToRestore and
            // reaches the control only on a later layout pass.
            get { return this.mMainSplitContainer.SplitterDistance; }
            set { this._mainSplitterDistanceToRestore = value; }
        }

        /// <summary>
        /// The position of the splitter
        /// </summary>
        [QUARORIO.Tools.XML.QUARORIOXmlSerializePropertyAttribute(NodePath = "Splitter", NodeName = "FastAreaSplitterPosition", DeserializationOrder = 0)]
        public int FastAreaSplitterPosition
        {
            // Works the same way as BottomSplitterPosition, but for the fast area split container
            // and its own pending field.
            get { return this.mFastAreaSplitContainer.SplitterDistance; }
            set { this._fastAreaSplitterDistanceToRestore = value; }
        }

        /// <summary>
        /// Applies the pending splitter distances at most once. Each field is set back to null
        /// after use, so later layout passes, such as resizes, do not move a splitter the user has
        /// dragged since.
        /// </summary>
        private void mMainSplitContainer_Layout(object sender, LayoutEventArgs e)
        {
            // Until IsTimeToRestoreLayout is true, pending values stay stored and are tried again
            // on the next layout event.
            if(IsTimeToRestoreLayout)
            {
                if (this._mainSplitterDistanceToRestore.HasValue ||
                    this._fastAreaSplitterDistanceToRestore.HasValue)
                {
                    if(this._mainSplitterDistanceToRestore.HasValue)
                    {
                        // The nullable is cast to int only inside the HasValue check, so the cast
                        // cannot meet an empty value.
                        this.mMainSplitContainer.SplitterDistance = (int)this._mainSplitterDistanceToRestore;
                        this._mainSplitterDistanceToRestore = null;
                    }

                    if (this._fastAreaSplitterDistanceToRestore.HasValue)
                    {
                        this.mFastAreaSplitContainer.SplitterDistance = (int)this._fastAreaSplitterDistanceToRestore;
                        this._fastAreaSplitterDistanceToRestore = null;
                    }
                }
            }
        }

        /// <summary>
        /// HACK for drag empty windows workaround
        /// on form creation set the FixedPanel to Panel1
        /// after the creation is done, reset the FixedPanel to None
        /// this ensures that when dragging the window allways the full window will be shown
        /// </summary>
        protected override void OnCreateControl()
        {
            // Panel1 is fixed only while the base class creates the control. Setting both
            // containers back to None afterwards lets both panels resize proportionally again for
            // the rest of the form's life.
            this.mMainSplitContainer.FixedPanel = FixedPanel.Panel1;
            this.mFastAreaSplitContainer.FixedPanel = FixedPanel.Panel1;

            base.OnCreateControl();

            this.mMainSplitContainer.FixedPanel = FixedPanel.None;
            this.mFastAreaSplitContainer.FixedPanel = FixedPanel.None;
        }
        #endregion

        #region [ Public Properties ]

        /// <summary>
        /// Throws ArgumentNullException while _controller is still null. Init assigns it after the
        /// core system is initialized, so callers must only use this after Init has succeeded.
        /// </summary>
        internal static ControllerFactory Controller
        {
            get
            {
                if (_controller == null)
                    throw new ArgumentNullException();

                return _controller;
            }
        }

        /// <summary>
        /// Reference for Reflection Assembly Call
        /// </summary>
        public static IMenuController MenuControl
        {
            // Reads through the static _menuActionHandler, which Init creates. Before Init has
            // run, this getter dereferences null.
            get { return _menuActionHandler.MenuControl; }
        }

        public static MenuActionHandler MenuActionHandler
        {
            get { return _menuActionHandler; }
        }

        /// <summary>
        /// Gets the Workflow Context Menu
        /// </summary>
        public ContextMenuStrip WorkflowContextMenu
        {
            // These menu getters return designer fields. Because InitializeComponent is called
            // from Init and not from the constructor, they return null until Init has run.
            get { return this.mWorkflowContextMenuStrip; }
        }
        /// <summary>
        /// Gets the Queue Context Menu
        /// </summary>
        public ContextMenuStrip QueueContextMenuStrip
        {
            get { return this.mQueueContextMenuStrip; }
        }

        /// <summary>
        /// Gets the Hot Folder Context Menu
        /// </summary>
        public ContextMenuStrip HotFolderContextMenu
        {
            get { return this.mHotfolderContextMenuStrip; }
        }

        /// <summary>
        /// Gets the Workflow Printer Context Menu
        /// </summary>
        public ContextMenuStrip WorkflowPrinterContextMenu
        {
            get { return this.mWorkflowPrinterContextMenuStrip; }
        }

        public ContextMenuStrip WorkflowOverviewContextMenu
        {
            get
            {
                return mWorkflowOverviewContextMenuStrip;
            }
        }

        /// <summary>
        /// Gets the Printer Context Menu
        /// </summary>
        public ContextMenuStrip OutputContextMenu
        {
            get { return this.mPrinterContextMenuStrip; }
        }

        /// <summary>
        /// Gets the Job Context Menu
        /// </summary>
        public ContextMenuStrip JobListViewItemContextMenu
        {
            get { return this.mJobListViewContextMenuStrip; }
        }

        /// <summary>
        /// Gets the PrinterType Context Menu
        /// </summary>
        public ContextMenuStrip PrinterTypeContextMenu
        {
            get { return this.mPrinterTypeContextMenuStrip; }
        }

        /// <summary>
        /// Gets the PrinterType Context Menu
        /// </summary>
        public ContextMenuStrip PrinterTypeAddMore
        {
            get { return this.mPrinterTypeMoreStrip; }
        }

        /// <summary>
        /// Gets the Papers Context Menu
        /// </summary>
        public ContextMenuStrip PapersContextMenu
        {
            get { return this.mPapersContextMenuStrip; }
        }

        /// <summary>
        /// Gets the Papers MoreButton  Menu
        /// </summary>
        public ContextMenuStrip PapersAddMore
        {
            get { return this.mPapersMoreStrip; }
        }

        /// <summary>
        /// Gets the Calibration Container Context Menu
        /// </summary>
        public ContextMenuStrip CaliContainerContextMenu
        {
            get { return this.mCaliContainerContextMenuStrip; }
        }

        /// <summary>
        /// Gets the Calibration Container MoreButton Menu
        /// </summary>
        public ContextMenuStrip CaliContainerAddMore
        {
            get { return this.mCaliContainerMoreStrip; }
        }

        /// <summary>
        /// Gets the Standard Context Menu
        /// </summary>
        public ContextMenuStrip StandardContextMenu
        {
            get { return this.mStandardContextMenuStrip; }
        }

        /// <summary>
        /// Gets the Standard MoreButton  Menu
        /// </summary>
        public ContextMenuStrip StandardAddMore
        {
            get { return this.mStandardMoreStrip; }
        }

        /// <summary>
        /// Gets the SpotColor Context Menu
        /// </summary>
        public ContextMenuStrip SpotColorContext
        {
            get { return this.mSpotColorContextMenuStrip; }
        }

        /// <summary>
        /// Gets the SpotColor MoreButton  Menu
        /// </summary>
        public ContextMenuStrip SpotColorAddMore
        {
            get { return this.mSpotColorMoreStrip; }
        }

        public ContextMenuStrip StripsContextMenu
        {
            get { return this.mStripsContextMenuStrip; }
        }

        /// <summary>
        /// Gets the GUI controling
        /// </summary>
        public static GUIElements.GUIControling Controling
        {
            // Static, and created as the first step of Init, before the designer controls exist.
            get { return _controling; }
        }

        #endregion
        #region [ Constructor ]

        /// <summary>
        /// Turning off automatic scaling keeps designer sizes from being rescaled by font or DPI.
        /// The constructor does nothing else: Init builds the controls and must be called before
        /// the form is shown.
        /// </summary>
        public AppForm() 
        {
            this.AutoScaleMode = AutoScaleMode.None;
        }
        #endregion

        /// <summary>
        /// Initialisiert die Controller
        /// </summary>
        /// <returns></returns>
        public bool Init(string[] commandLineArgs, QUARORIO.CPTypes.ProductInfo.IMainProductInfo pInfo)
        {
            // The GUI controling object is created before InitializeComponent and receives this
            // form, so the controls it works with are built afterwards.
            _controling = new GUIElements.GUIControling(this);

            // Designer initialization is done here rather than in the constructor, so every
            // control field is null until this line has run.
            InitializeComponent();
            this.mSystemAddPrinterWizardToolStripMenuItem.Visible = false;

            // The wizard support object must exist before CPSystem, because it is passed to its
            // constructor, and it is initialized with that system right afterwards. This two-step
            // order breaks the mutual dependency between the two objects.
            AutoCaliWizardSupport autoCaliWizardSupport = new AutoCaliWizardSupport();

            _system = new CPSystem(pInfo, System.Windows.Forms.Application.StartupPath,
                new QUARORIO.ExportImport.QuarorioExportImportEngine((new global::BasicTools.Version.VersionReader()).ProductVersion),
                new QUARORIO.ExportImport.BackupRestoreEngine(), 
                QUARORIO.CPTools.Scheduler.AutoActionScheduler.Instance, autoCaliWizardSupport, null);
            autoCaliWizardSupport.Init(_system);
            // Also publishes the system through a static field on Program, so code outside the
            // form can reach the same instance.
            Program._system = _system;
            
            // DeleteCpFiles builds file names by plain concatenation, so it relies on GetTempPath
            // returning a path that ends with a separator.
            DeleteCpFiles(Path.GetTempPath());

            string folderQuarorioTempAll = @"QUARORIO_Temp\";
            // Plain concatenation again: the folder name carries its own trailing backslash, so
            // the result is a directory path that ends with a separator.
            string pathQuarorioTempAll = Path.GetTempPath() + folderQuarorioTempAll;
            // Clears only large files, .icc files and every subfolder from the shared temp folder,
            // then makes sure the folder exists. If creating it fails, startup continues without
            // it.
            DeleteAllInFolder(pathQuarorioTempAll);

            if (!Directory.Exists(pathQuarorioTempAll))
            {
                try
                {
                    Directory.CreateDirectory(pathQuarorioTempAll);
                }
                catch (Exception ex)
                {                    
                }
            }

            //must be done befor CPSSystem.Init, because it is needed in CPFactory.CreateInfoTablePool 
         
            CheckRepositoryFile();

            //must be done before ResetResourceLocking,
            //because session cache store files during init 
            try
            {
                // A false result closes the splash and throws. A ProductInfoInitException shows a
                // license message and makes Init return false instead of throwing. Any other
                // exception propagates to the caller unchanged.
                if (!_system.Init(true))
                {
                    SplashScreen.CloseForm();
                    throw new InvalidConstraintException(INIT_CPSYSTEM_FAILED_STR);
                }
            }
            catch (CPSystem.ProductInfoInitException)
            {
                MessageBox.Show(Properties.Resources.ColorProof_Start_LicenseSystemError);
                SplashScreen.CloseForm();
                return false;
            }

            //Must be done after _system.Init to have the updated townshoot data
            DeleteRipPreviewImages();

            // Failures while creating the folder are swallowed inside the helper, so they never
            // stop startup.
            this.CreateRelatedFoldersIfNotExist();            

            // Both menu helpers only insert items, depending on a license or on a configuration
            // setting. They need the initialized system and the designer menus, which is why they
            // run at this point.
            AddOpenColorMenuItems();
            AddTDItems();

            // A failed unlock result stops startup with an InvalidConstraintException that carries
            // the result's user message after the standard failure text.
            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult res = _system.SystemResourceManager.ResetResourceLocking();

            if (!res.Succeeded)
            {
                throw new InvalidConstraintException(String.Format("{0} {1}", INIT_CPSYSTEM_FAILED_STR, res.UserMessage));
            }

            // Each dependency check below closes the splash before throwing, so the start screen
            // does not stay on top of an error. Interop, ProductInfo and HFTools are checked first
            // because the wrapper factory is built from them.
            if (_system.Interop == null)
            {
                SplashScreen.CloseForm();
                throw new NullReferenceException(INTEROP_INFO_IS_NULL_STR);
            }

            if (_system.ProductInfo == null)
            {
                SplashScreen.CloseForm();
                throw new NullReferenceException(SYS_PRODUCT_INFO_IS_NULL_STR);
            }

            if (_system.Interop.HFTools == null)
            {
                SplashScreen.CloseForm();
                throw new NullReferenceException(INTEROP_HFTOOLS_INFO_IS_NULL_STR);
            }

            var factory = QUARORIO.CPTypes.WrapperFactoryInstance.CreateFactory(_system.ProductInfo, _system.Interop.HFTools);

            if (factory == null)
            {
                SplashScreen.CloseForm();
                throw new NullReferenceException(INTEROP_FACTORY_INFO_IS_NULL_STR);
            }

            // Registers the factory created above as the process-wide instance, so the later code
            // that depends on it can reach it.
            CPTypes.WrapperFactorySingleton.CreateFactory(factory);

            // Each observer is created from parts of the initialized system. A null result stops
            // startup in the same way as the checks above.
            this._jobStateObserver = CPToolsFactory.CreateJobStateObserver(_system.UpdatesCollector,_system.SystemDB, _system);
            
            if (this._jobStateObserver == null)
            {
                SplashScreen.CloseForm();
                throw new NullReferenceException(JOB_STATE_OBSERVER_IS_NULL_STR);
            }

            // JobAccountingDataAvailable is handed over as the callback the accounting observer
            // uses when it has data.
            this._jobStateObserver4JobAccounting = CPToolsFactory.CreateJobStateObserver4JobAccounting(
                _system.UpdatesCollector,
                _system.SystemDB,
                _system.SystemPools.PrinterPool,
                _system.SystemDefaults,
                JobAccountingDataAvailable);
            
            if (this._jobStateObserver4JobAccounting == null)
            {
                SplashScreen.CloseForm();
                throw new NullReferenceException(JOB_STATE_OBSERVER_4JOBACCOUNTING_IS_NULL_STR);
            }

            this._jobStateObserver4JobFileWatcher = CPToolsFactory.CreateJobStateObserver4JobFileWatcher(_system);

            if (this._jobStateObserver4JobFileWatcher == null)
            {
                SplashScreen.CloseForm();
                throw new NullReferenceException(JOB_STATE_OBSERVER_4JOBFILEWATCHER_IS_NULL_STR);
            }

            this._proofControlEvaluationObserver = CPToolsFactory.CreateProofControlEvaluationObserver(_system.UpdatesCollector,_system);

            if (this._proofControlEvaluationObserver == null)
            {
                SplashScreen.CloseForm();
                throw new NullReferenceException(PCOA_OBSERVER_IS_NULL_STR);
            }

            // Erzeugen der Controller
            _controller = new AppControllerFactory(_controling, _system);
            // The menu handler is built on top of the controller factory created on the line
            // before. Its events are then routed to GUI controling and to handlers on this form,
            // for shutdown, user mode changes and administrator password changes.
            _menuActionHandler = new MenuActionHandler(_controling, _controller);
            _menuActionHandler.OnDiverse += new GUIElements.DiverseEvent(_controling.SelectDiverse);
            _menuActionHandler.OnShutDown += new GUIElements.ShutDownEvent(_menuActionHandler_OnShutDown);
            _menuActionHandler.OnUserModeChanged += new MenuActionHandler.UserModeChangedEvent(ChangeUserMode);

            // Subscribes to the default view settings event, so changes to the calibration restore
            // option reach this form.
            _system.DefaultViewSettings.EnableCalibrationRestoreChanged += new QUARORIO.CPTypes.DefaultViewSettings.EnableCalibrationRestoreChangedEvent(DefaultViewSettings_EnableCalibrationRestoreChanged);
          
            _menuActionHandler.OnAdminPasswordChange += new MenuActionHandler.AdminPasswordChangeEvent(_menuActionHandler_OnAdminPasswordChange);
            _menuActionHandler.OnRemoveAdminPass += new MenuActionHandler.RemoveAdminPassEvent(_menuActionHandler_OnRemoveAdminPass);

            // Starts usage tracking through the system's tracking object.
            // TrackDbServiceInformation, at the end of Init, sends its event through the same
            // object.
            _system.Revulytics.StartTracking();

            // The product update component is started here, before the remaining form
            // initialization, and is kept in a field.
            _productUpdate = new CP.ProductUpdate.ProductUpdate(_system);
            _productUpdate.Start();

            try
            {
                // Calls the parameterless Init overload. Any exception, including the one thrown
                // for a false result, closes the splash and is rethrown with throw;, which keeps
                // the original stack trace.
                if (!Init())
                {
                    SplashScreen.CloseForm();
                    throw new InvalidConstraintException(INIT_FAILED_STR);
                }
            }
            catch (Exception ex)
            {
                SplashScreen.CloseForm();
                throw;
            }

            // The menu handler is initialized only after the form's own Init has succeeded.
            if (!_menuActionHandler.Init())
            {
                throw new InvalidConstraintException(MENU_ACTION_HANDLER_INIT_FAILED_STR);
            }

            _mainMenuStrip.BackColor = Color.LightGray;

            this.Text = _system.ProductInfo.ProductCaption;

            // The designer sets no icon, so the old one is the default icon that every form shares
            // (Mono's file dialogs and message boxes too): it is replaced, not disposed.
            base.Icon = _system.ProductInfo.ProductIcon;

            // Activation that needs a visible window is left to AppForm_Shown, which runs the
            // first time the form is displayed.
            this.Shown += new EventHandler(this.AppForm_Shown);
            
            //delete all calibration Rip Temp files
            RipOutputDeleteHelper rodh = new RipOutputDeleteHelper(_system);
            // Calibration temp output is removed first, then the protocol table is emptied, so no
            // old entries are left after a fresh start.
            rodh.DeleteRipTempFolder();

            _system.SystemDB.DBCommon.ClearRipProtocolTable();

            //hide menuitems
            HideMenuItems();
            // The menu hiding and disabling steps run after the menu handler's Init.
            HideInteractiveMenuItems();
            HideWorkflowMenuItems();
            DisableItemsWhichAreNotAvailableForRemoteProofing();

            // If the remote calibration wizard service starts, its state change event is
            // subscribed and the status shows disconnected. Otherwise the status shows disabled
            // and no handler is attached.
            RemoteCaliWizardHost.Instance.Init(_system);
            if(RemoteCaliWizardHost.Instance.StartService())
            {
                  RemoteCaliWizardHost.Instance.CPRemoteStub.RCWStateChanged += new EventHandler<RCWStateEventArgs>(CPRemoteStub_RCWStateChanged);                
                  statusLblRCWState.Text = QUARORIO.CP.Properties.Resources.RCW_State_Disconnected_StatusMsg;
            }
            else
            {
                statusLblRCWState.Text = QUARORIO.CP.Properties.Resources.RCW_State_Disabled_StatusMsg;
            }

            // The pipe server calls StartImportFromExternalProcess for each import request it
            // receives. That method moves the call onto the UI thread itself.
            s_jobImportNamedPipeServer = new NamedPipeServer();
            s_jobImportNamedPipeServer.StartServer(StartImportFromExternalProcess);
            // The Send To list is built once now and rebuilt every time the queue menu opens, so
            // it shows the printers of that moment.
            AddPrinterListToJobContextMenuItemSendTo();
            mQueueContextMenuStrip.Opening += new CancelEventHandler(mQueueContextMenuStrip_Opening);

            try
            {
                 // Problems with the imposition proofers are logged and do not stop startup. If
                 // Init throws, AddRemoveImpositionProofers is skipped as well.
                 _system.ImpositionProoferManager.Init(_system.SystemDB.DBGUI, pInfo, _system.SystemPools.PrinterPool, _system.SystemPools.PaperPool, _system.SystemPools.HotfolderPool, _system.SystemPools.WorkflowPool, _system.EntityUpdate, _controller.HotfolderContoller);
                _system.ImpositionProoferManager.AddRemoveImpositionProofers();
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
                global::BasicTools.Logging.Logging.Log("Major ImpositionProofer Problems");
            }

            //check if the Licence contains Newspaper Printing after database import and restart of CP is done
            _system.SystemPools.HotfolderPool.CheckForStandardAPILicence();

            TrackDbServiceInformation();

            // Init only returns true here. Its one false return is the license exception case, and
            // every other failure throws.
            return true;
        }

        private void mQueueContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            AddPrinterListToJobContextMenuItemSendTo();
        }

        /// <summary>
        /// Reads the service database info from the info table and sends a tracking event only when
        /// the value is not empty.
        /// </summary>
        private void TrackDbServiceInformation()
        {
            string serviceDbInfo;
            _system.SystemPools.InfoTablePool.ReadInfo("SystemMonitor", "ServiceDbInfo", out serviceDbInfo);
            if (!string.IsNullOrEmpty(serviceDbInfo))
            {
                _system.Revulytics.TrackEvent(CP.Revulytics.EventGroup.DbMonitoring, CP.Revulytics.EventName.DbMonitoringTransactions, serviceDbInfo);
            }
        }

       
        /// <summary>
        /// Makes sure a repository package is reachable when there is no internet connection. With
        /// internet available, it returns at once.
        /// </summary>
        private void CheckRepositoryFile()
        {
            if (global::BasicTools.Network.InternetConnectionCheck.IsInternetConnectionAvailable()){return;}

            string repositoryPath = string.Empty;
            try
            {
                // A failed read is ignored. The path then stays empty and the system default
                // repository path is used instead.
                _system.SystemDB.DBCommon.ReadDbInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterFileUpdateSourceFolder", out repositoryPath);
            }
            catch (Exception){}

            if (string.IsNullOrEmpty(repositoryPath))
            {
                repositoryPath = _system.SystemDefaults.DefaultRepositoryPath;
            }

            // Either a package file or a zip file under the repository path is enough. Both names
            // are derived from the system database.
            string packageFileResult = System.IO.Path.Combine(repositoryPath, QUARORIO.CPTypes.Repository.RepositoryFile.GetPkgRepositoryFileName(_system.SystemDB));
            if (File.Exists(packageFileResult))
            {
                return;
            }

            string zipFileResult = System.IO.Path.Combine(repositoryPath, QUARORIO.CPTypes.Repository.RepositoryFile.GetZipRepositoryFileName(_system.SystemDB));
            if (File.Exists(zipFileResult))
            {
                return;
            }

            // Only when neither file exists is the splash closed, so the dialog is not hidden
            // behind it, and shown again after the dialog returns.
            SplashScreen.CloseForm();
            using (var dlg = new QUARORIO.CP.Dialogs.RepositoryFile.RepositoryFileDialog(_system))
            {
                dlg.ShowDialog();
                SplashScreen.ShowSplashScreen();
            }
        }

        /// <summary>
        /// With the media center license, the extra standard items are inserted at position 1 of
        /// their menu and of the More strip; without it, they never appear.
        /// </summary>
        private void AddOpenColorMenuItems()
        {
            if (_system.ProductInfo.IsLicenseAvailable(CPTypes.ProductInfo.Licenses.MediaCenterProFeature))
            {
                this.mSystemStandardsToolStripMenuItem.DropDownItems.Insert(1, this.mAddMcpStandardToolStripMenuItem);
                this.mStandardMoreStrip.Items.Insert(1, this.mStandardMoreAddMcpItem);
            }
        }

        /// <summary>
        /// The extra items appear only when the ShowAllItems app setting exists and parses as a
        /// bool equal to true. "True" adds them, while "yes" fails to parse and leaves
        /// createMoreMenu false.
        /// </summary>
        private void AddTDItems()
        {
            bool createMoreMenu = false;
            if ((_system.SystemDefaults.Config.AppSettings.Settings["ShowAllItems"] != null &&
                Boolean.TryParse(_system.SystemDefaults.Config.AppSettings.Settings["ShowAllItems"].Value, out createMoreMenu)) &&
                 createMoreMenu)
            {
                // Inserting at 0, then 1, 2 and 3 puts the new items at the top in that order,
                // ahead of the designer items.
                this.mPapersMoreStrip.Items.Insert(0, this.mPapersMoreTDAddQuarorioItem);
                this.mPapersMoreStrip.Items.Insert(1, this.mPapersMoreSeparator2);

                this.mPapersContextMenuStrip.Items.Insert(0, this.mTDRemovePaperContextMenuItem);
                this.mPapersContextMenuStrip.Items.Insert(1, this.mTDEditPaperContextMenuItem);
                this.mPapersContextMenuStrip.Items.Insert(2, this.mTDExportMediaQUARORIOSetsContextMenuItem);
                this.mPapersContextMenuStrip.Items.Insert(3, this.mPapersContextMenuSeparator3);

                this.mCaliContainerMoreStrip.Items.Insert(0, this.mCaliContainerMoreTDAddQuarorioItem);
                // This separator goes to index 2, so one existing item sits between the added item
                // at index 0 and the separator.
                this.mCaliContainerMoreStrip.Items.Insert(2, this.mCaliContainerMoreSeparator2);

                this.mCaliContainerContextMenuStrip.Items.Insert(0, this.mTDRemoveCaliContainerContextMenuItem);
                this.mCaliContainerContextMenuStrip.Items.Insert(1, this.mTDEditCaliContainerContextMenuItem);
                this.mCaliContainerContextMenuStrip.Items.Insert(2, this.mTDExportCaliQUARORIOSetsContextMenuItem);
                this.mCaliContainerContextMenuStrip.Items.Insert(3, this.mCaliContainerContextMenuSeparator2);

                this.mSpotColorMoreStrip.Items.Insert(0, this.mSpotColorMoreTDAddQuarorioItem);
                this.mSpotColorMoreStrip.Items.Insert(1, this.mSpotColorMoreSeparator2);

                this.mSpotColorContextMenuStrip.Items.Insert(0, this.mTDRemoveSpotColorContextMenuItem);
                this.mSpotColorContextMenuStrip.Items.Insert(1, this.mTDEditSpotColorContextMenuItem);
                this.mSpotColorContextMenuStrip.Items.Insert(2, this.mTDExportSpotQUARORIOSetsContextMenuItem);
                this.mSpotColorContextMenuStrip.Items.Insert(3, this.mSpotColorContextMenuSeparator2);

                this.mStandardMoreStrip.Items.Insert(0, this.mStandardMoreTDAddQuarorioItem);
                this.mStandardMoreStrip.Items.Insert(1, this.mStandardMoreSeparator2);

                this.mStandardContextMenuStrip.Items.Insert(0, this.mTDRemoveStandardContextMenuItem);
                this.mStandardContextMenuStrip.Items.Insert(1, this.mTDEditStandardContextMenuItem);
                this.mStandardContextMenuStrip.Items.Insert(2, this.mTDExportStandardQUARORIOSetsContextMenuItem);
                this.mStandardContextMenuStrip.Items.Insert(3, this.mStandardContextMenuSeparator2);
            }
        }
        private delegate void StartImportFromExternalProcessDelegate(string filePath);

        /// <summary>
        /// Runs on the UI thread. A call from another thread is re-posted with BeginInvoke, which
        /// does not block the pipe thread, and returns at once.
        /// </summary>
        private void StartImportFromExternalProcess(string filePath)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new StartImportFromExternalProcessDelegate(StartImportFromExternalProcess), new object[] {filePath});
                return;
            }

            //if any modal dialog is open do not start import. this can avoid loosing focus to the dialog and more 
            //important causing more problem when working with this dialog because import progress dialog can be modal too
            bool canImportFromExternalMachine = true;
            // If any open form is modal, the request is dropped, not queued. Such an import is
            // lost and has to be sent again.
            foreach (Form openedForm in Application.OpenForms)
            {
                if (openedForm.Modal)
                {
                    canImportFromExternalMachine = false;
                    break;
                }
            }

            // A path that no longer exists is ignored without a message.
            if (canImportFromExternalMachine &&  File.Exists(filePath))
            {
                List<FileInfo> ofiExportPackage = new List<FileInfo>();
                ofiExportPackage.Add(new FileInfo(filePath));
                // The file is handed over as a one-item list of dropped files, so the import goes
                // through the same path as a file dropped on the window.
                _menuActionHandler.DroppedFiles = ofiExportPackage;
                _menuActionHandler.ImportJob(null, null);
            }
        }

        /// <summary>
        /// Makes sure the proof control output folder exists under the system path. Any error is
        /// swallowed.
        /// </summary>
        private void CreateRelatedFoldersIfNotExist()
        {
            try
            {
                string proofControlOutputFolder = Path.Combine(_system.PathTranslator.SystemPath, "ProofControl Output");

                if (!System.IO.Directory.Exists(proofControlOutputFolder))
                {
                    System.IO.Directory.CreateDirectory(proofControlOutputFolder);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Is used for every Startup to clean 
        /// the old RipPreview Images from harddisk
        /// Can not be done on RIP Connection because 
        /// this will be maybe not after user will login
        /// </summary>
        private void DeleteRipPreviewImages()
        {
            // The file system path variable is read from the info table and passed to the reader,
            // which derives the preview folder from it.
            try
            {
                //Get CpFileSystemPath Var
                string pathVariablesValue = string.Empty;
                this._system.SystemPools.InfoTablePool.ReadInfo("CPPathVariable", "*FileSystem*", out pathVariablesValue);

                QUARORIO.CPTypes.Rip.RipPropertiesReader reader = new CPTypes.Rip.RipPropertiesReader();
                reader.InitDefault(pathVariablesValue);

                //Check if Folder not exists
                if (!Directory.Exists(reader.PreviewImagesFolderPath))
                {
                    return;
                }

                //Get Tif Files
                string[] tifFiles = Directory.GetFiles(reader.PreviewImagesFolderPath);

                //Delete Files
                foreach (string tifFile in tifFiles)
                {
                    // The try block wraps the whole loop, so the first file that cannot be deleted
                    // ends the cleanup for the remaining files.
                    File.Delete(tifFile);
                }
            }
            catch (Exception ex)
            {
                //DO NOTHHING
            }
        }

        /// <summary>
        /// Richtet das Applikationshauptfenster ein.
        /// </summary>
        private void AppForm_Shown(object sender, EventArgs e)
        {
            // The main window is visible: the start screen has done its work.
            SplashScreen.CloseForm();
            // The system is activated first and the scheduler's timer notifications are started
            // afterwards.
            _system.ActivateColorProofSystem();
            QUARORIO.CPTools.Scheduler.AutoActionScheduler.Instance.StartTimerNotifications();
            try
            {
                InitializeApplicationUserMode();
                // With new entities, the notification dialog is shown, and the NotifyUserAbout
                // entry is cleared only if the user confirms with OK. With none, it is cleared
                // straight away. Cancelling therefore keeps the entry.
                List<Guid> newEntities = _system.EntityUpdate.GetNewEntitiesForUpdate();

                if (newEntities.Count > 0)
                {
                    QUARORIO.CP.Dialogs.UserNotificationDlg userNotifyDlg = new QUARORIO.CP.Dialogs.UserNotificationDlg(_system, newEntities);
                    DialogResult res = userNotifyDlg.ShowDialog();

                    if (res == DialogResult.OK)
                    {
                        _system.SystemPools.InfoTablePool.WriteInfo(VERSION_HEADER_INFO_STR, "NotifyUserAbout", "");
                    }
                }
                else
                {
                    _system.SystemPools.InfoTablePool.WriteInfo(VERSION_HEADER_INFO_STR, "NotifyUserAbout", "");
                }

                // After an update, the user is offered a backup, which runs through the
                // System.Backup menu command when the answer is Yes.
                if (_system.DoUpdateScenario)
                {
                    DialogResult res = MessageBox.Show(Properties.Resources.ColorProof_Updated,
                                                   _system.ProductInfo.ProductCaption, MessageBoxButtons.YesNo);
                    if (res == DialogResult.Yes)
                    {
                        _menuController.ExecuteCommand(MAIN_MENU_STR, "System.Backup");
                    }
                }
            }
            catch (Exception ex)
            {
                //DO nothing just produce a info TraceOutput
                Trace.WriteLine(ex.Message + "Internal Message: info level: AppForm_Shown splitter position set failed");
            }
            
            // Runs even if the block above failed, because its exceptions are caught.
            PerformMediaExchange();
        }

        #region [ Dispose ]
        /// <summary>
        /// Managed resources are released only when disposing is true. PrivateDispose runs before
        /// the designer components are disposed, and the base class runs last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PrivateDispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Disposes resources in this class (and only this class)
        /// </summary>
        private void PrivateDispose()
        {
            // Disposes the icon, then each of the items AddTDItems inserts only conditionally.
            // Each item is disposed through its field, whether or not it was ever inserted into a
            // strip.
            if (this.Icon != null) base.Icon.Dispose();

            if (this.mTDExportSpotQUARORIOSetsContextMenuItem != null)
            {
                mTDExportSpotQUARORIOSetsContextMenuItem.Dispose();
            }
            if (this.mTDExportStandardQUARORIOSetsContextMenuItem != null)
            {
                mTDExportStandardQUARORIOSetsContextMenuItem.Dispose();
            }
            if (this.mTDExportCaliQUARORIOSetsContextMenuItem != null)
            {
                mTDExportCaliQUARORIOSetsContextMenuItem.Dispose();
            }
            if (this.mTDExportMediaQUARORIOSetsContextMenuItem != null)
            {
                mTDExportMediaQUARORIOSetsContextMenuItem.Dispose();
            }
            if (this.mTDEditStandardContextMenuItem != null)
            {
                mTDEditStandardContextMenuItem.Dispose();
            }
            if (this.mTDRemoveStandardContextMenuItem != null)
            {
                mTDRemoveStandardContextMenuItem.Dispose();
            }
            if (this.mTDEditSpotColorContextMenuItem != null)
            {
                mTDEditSpotColorContextMenuItem.Dispose();
            }
            if (this.mTDRemoveSpotColorContextMenuItem != null)
            {
                mTDRemoveSpotColorContextMenuItem.Dispose();
            }             
            if (this.mTDEditCaliContainerContextMenuItem != null)
            {
                mTDEditCaliContainerContextMenuItem.Dispose();
            }
            if (this.mTDRemoveCaliContainerContextMenuItem != null)
            {
                mTDRemoveCaliContainerContextMenuItem.Dispose();
            }
            if (this.mTDEditPaperContextMenuItem != null)
            {
                mTDEditPaperContextMenuItem.Dispose();
            }
            if (this.mTDRemovePaperContextMenuItem != null)
            {
                mTDRemovePaperContextMenuItem.Dispose();
            }
            if (this.mStandardMoreTDAddQuarorioItem != null)
            {
                mStandardMoreTDAddQuarorioItem.Dispose();
            }
            if (this.mSpotColorMoreTDAddQuarorioItem != null)
            {
                mSpotColorMoreTDAddQuarorioItem.Dispose();
            }
            if (this.mCaliContainerMoreTDAddQuarorioItem != null)
            {
                mCaliContainerMoreTDAddQuarorioItem.Dispose();
            }
            if (this.mPapersMoreTDAddQuarorioItem != null)
            {
                mPapersMoreTDAddQuarorioItem.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Clears only the top level of the folder. Files larger than 1,000,000 bytes or with the
        /// extension ".icc" are deleted: a 2 MB log and a 500 KB .icc file go, a 500 KB .txt file
        /// stays. The extension test is case sensitive, so ".ICC" stays.
        /// </summary>
        private void DeleteAllInFolder(string folder)
        {
            if (!string.IsNullOrEmpty(folder))
            {
                var directoryInfo = new DirectoryInfo(folder);

                var MAXFILESIZE = 1000000;

                // Check if directory exist
                if (!directoryInfo.Exists)
                {
                    return;
                }

                // Get files and delete files
                var txtFiles = directoryInfo.GetFiles();
                // Each deletion has its own try block, so a locked file is skipped and the loop
                // continues with the rest.
                for (var i = 0; i < txtFiles.Length; i++)
                {
                    try
                    {
                        if (txtFiles[i].Length > MAXFILESIZE || txtFiles[i].Extension == ".icc")
                        {
                            txtFiles[i].Delete();
                        }

                    }
                    catch (Exception ex)
                    {
                    }
                }

                // Get directories and removed them
                var directories = directoryInfo.GetDirectories();
                for (var i = 0; i < directories.Length; i++)
                {
                    try
                    {
                        // Every subfolder is deleted recursively, whatever its size, and a failure
                        // only skips that one folder.
                        directories[i].Delete(true);
                    }
                    catch (Exception ex)
                    {}
                }
            }
        }

        /// <summary>
        /// Deletes two fixed file names from the given folder. Names are appended by plain
        /// concatenation, so the folder must end with a separator.
        /// </summary>
        private void DeleteCpFiles(string folder)
        {
            if (!string.IsNullOrEmpty(folder))
            {
                if (File.Exists(folder + "xmljob.xml"))
                {
                    try
                    {
                        File.Delete(folder + "xmljob.xml");
                    }
                    catch (Exception ex)
                    {
                    }
                }

                if (File.Exists(folder + "ProtokollPrint.xml"))
                {
                    try
                    {
                        File.Delete(folder + "ProtokollPrint.xml");
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }   
        }

        /// <summary>
        /// Hides not Applicable Menuitems
        /// </summary>
        private void HideMenuItems()
        {
            //for all the licenses, we should hide menu items instead of sets them disable
            //we do it because it's more confortable for users
            if (!_system.ProductInfo.IsLicenseAvailable(CPTypes.ProductInfo.Licenses.ColorPolicyFeature))
            {
                this.mSystemColorConversionPoliciesToolStripMenuItem.Visible = false;
            }

            if (!_system.ProductInfo.IsLicenseAvailable(CPTypes.ProductInfo.Licenses.ProofControlInline))
            {
                this.mSystemProofControlInlineToolStripMenuItem.Visible = false;
            }

        }

        /// <summary>
        /// Disables Application Resources which are not Applicable because of the RemoteProof only License
        /// </summary>
        private void DisableItemsWhichAreNotAvailableForRemoteProofing()
        {
            // With a remote-proof-only license, the hotfolder, workflow and database menus are
            // disabled. Every hotfolder is also set to DEACTIVE with an empty message, at each
            // start.
            if (_system.ProductInfo.IsRemoteProofOnlyLicenseAvailable())
            {
                this.mHotfolderToolStripMenuItem.Enabled = false;
                this.mWorkflowToolStripMenuItem.Enabled = false;
                this.mDatabaseToolStripMenuItem.Enabled = false;

                QUARORIO.Types.IHotfolder[] hfolders = _system.SystemPools.HotfolderPool.GetAllHotfolders();
                foreach (var hfolder in hfolders)
                {
                    _system.SystemPools.HotfolderPool.SetHotfolderState(hfolder.ID, QUARORIO.Types.HotFolderState.DEACTIVE, string.Empty);
                }
            }
        }
    }
}
