/*
 * Builds and coordinates the main window's tab pages, the details pane and the printer queue panel
 * around one shared color proof system, cache provider and filter service. Before Init runs,
 * callers must assign Tab and Details, because Init adds pages to the tab control and wires the
 * workflow page's selection into Details without checking either. PanelDynamic and SplitBottom
 * should also be set first, since Init builds the queue panel only when PanelDynamic is set. Init
 * creates settings, then cache and filter services, then the email services, then the tabs in a
 * fixed order, then the queues. After that, tab and selection events move the details pane and the
 * help topic index. CleanUp releases the pages and cache and then shuts down communication with
 * the proof machines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Diagnostics;

using QUARORIO.Controls.WorkflowView.Enums;
using QUARORIO.Controls.WorkflowView;
using QUARORIO.Controls;
using BasicTools.DragDrop;
using QUARORIO.CP.Printer;

using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Selection;
using QUARORIO.CP.Queue;
using QUARORIO.ColorProof.JobListView.Queue;
using QUARORIO.CP.DragDrop;
using QUARORIO.FilterEngine;
using QUARORIO.CP.Cache;
using QUARORIO.CacheStructure.Job;
using QUARORIO.CP.Dialogs;
using System.IO;

using BasicTools;
using QUARORIO.BasicTools;
using QUARORIO.CP.Emailing;
using QUARORIO.CP.ProofControlAddOnUtilities;

using QUARORIO.CP.Controller;
using QUARORIO.CPTypes.Interfaces.AdminPassword;

using QUARORIO.Caching.Interfaces;
using QUARORIO.Tools.Attributes;   

namespace QUARORIO.CP.GUIElements
{
    public class GUIControling
    {
        #region constants
        /// <summary>
        /// Appended as-is to the suite's app data path, so the leading backslash supplies the path
        /// separator. DeleteFileCache prunes this folder at every Init.
        /// </summary>
        private const string CACHE_FOLDER = @"\cache";
        /// <summary>
        /// Subfolder of the suite's app data path that DeleteCSVFiles empties of CSV files during
        /// Init.
        /// </summary>
        private const string CSV_FOLDER = @"\temp";
        private const string INVALID_SYSTEM_WORKING_CONTROL_STR = "Invalid system working control!";
        /// <summary>
        /// Any file in the cache folder whose full path contains this text is deleted outright by
        /// DeleteFileCache, before the keep-newest-ten rule applies to the remaining files.
        /// </summary>
        private const string CROMATICADAPT = "ChromaticAdapt_";
        /// <summary>
        /// Matched with Contains rather than as a suffix, so a file such as report.csv.bak is
        /// deleted as well.
        /// </summary>
        private const string CSVEXT = ".csv";
        #endregion

        #region members

        private AppForm _main;
         
        /// <summary>
        /// Context help topic for the current tab. It starts at 1 and is overwritten by
        /// TabSelectionChanged only when the selected page's type carries a help attribute.
        /// </summary>
        int _optionIndex = 1;
        private QUARORIO.Controls.ButtonTabControl _mainTabCtrl;	//reference at main tab control
        IMainTab _jobs;
        IMainTab _output;
        IMainTab _system;
        IMainTab _database;
        IMainTab _history;
        IMainTab _workflow;
        /// <summary>
        /// Holds the QueuePrinter built by InitQueues. The queue methods cast it back to
        /// QueuePrinter, so they depend on InitQueues having run with a PanelDynamic set.
        /// </summary>
        System.Windows.Forms.UserControl _queues;
        Details _details;

        /// <summary>
        /// Cell selection manager taken from the workflow page in SetupWorkflow. It stays null when
        /// the workflow license is absent, which is why the workflow-related paths check _workflow
        /// first.
        /// </summary>
        IWorkflowOverViewSelection _wfOverviewCellSelection;

        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        
        private GeneralSettings _generalSettings;

        private ProofControlAddOnSettings _proofControlAddOnSettings;

        private CacheProvider _cacheProvider = null;
        
        private CPImportedJobsEmailService _cpImportedJobsEmailService;

        private ExportMeasurementService _exportMeasurementService;

        private CPJobsEmailService _cpJobsEmailService;

        private CPHotFolderEmailService _cpHotFolderEmailService;

        private CPPrinterStatusEmailService _cpPrinterStatusEmailService;

        /// <summary>
        /// Filter registration ID for the live job list. It remains Guid.Empty until the filter
        /// service LogIn in InitJobsHistory succeeds.
        /// </summary>
        private Guid _jobLiveListFilterID = Guid.Empty;

        private Guid _jobHistoryListFilterID = Guid.Empty;

        /// <summary>
        /// Only stored and returned through the public properties; nothing in this class reads
        /// these flags itself.
        /// </summary>
        bool _selectedJobInProcessing;

        bool _selectedJobInHoldForUserConfig;

        /// <summary>
        /// Its HandleDragFromHistoryToJobs method is the drop handler registered on the jobs tab
        /// button in MakeHistoryJobReceiver.
        /// </summary>
        DragDropGUIController _dragControler;

        Panel _panelDynamic;

        SplitContainer _splitRight;

        SplitContainer _splitBottom;

        IFilterService _filterService;
        #endregion

        #region constructor/destructor

        public AppForm Main
        {
            get { return _main; }
        }

        public GeneralSettings GeneralSettings
        {
            get { return _generalSettings; }
        }

        public ProofControlAddOnSettings ProofControlAddOnSettings
        {
            get { return _proofControlAddOnSettings; }
        }

        /// <summary>
        /// Exposes the cache provider through its IMainCache interface. This returns null before
        /// Init and after CleanUp, because CleanUp clears the field.
        /// </summary>
        public IMainCache MainCache
        {
            get { return (IMainCache)_cacheProvider; }
        }

        /// <summary>
        /// Closes the wizards of both wizard supports: the static calibration support and the one
        /// owned by the color proof system.
        /// </summary>
        public void CloseWizards()
        {
            CaliWizardTools.CaliWizardSupport.CloseWizards();
            _cpSystem.AutoCaliWizardSupport.CloseWizards();
        }

        public IWorkflowOverViewSelection WorkflowOverViewSelection
        {
            get
            {
                return _wfOverviewCellSelection;
            }
        }

        public int OptionIndex
        {
            get
            {
                return _optionIndex;
            }
            set
            {
                _optionIndex = value;
            }
        }

        /// <summary>
        /// These page accessors use as-casts, so each returns null until its page has been created
        /// or when the page is not of the expected type.
        /// </summary>
        public ImagePoolWorking JobPage
        {
            get
            {
                return _jobs as ImagePoolWorking;
            }
        }

        public HistoryWorking HistoryPage
        {
            get
            {
                return _history as HistoryWorking;
            }
        }

        public OutputPage PrinterPage
        {
            get
            {
                return _output as OutputPage;
            }
        }

        public WorkflowPage WorkflowPage
        {
            get
            {
                return _workflow as WorkflowPage;
            }
        }

        public bool SelectedJobInProcessing
        {
            get { return _selectedJobInProcessing; }
            set { _selectedJobInProcessing = value; }
        }

        public bool SelectedJobInHoldForUserConfig
        {
            get { return _selectedJobInHoldForUserConfig; }
            set { _selectedJobInHoldForUserConfig = value; }
        }

        /// <summary>
        /// Only stores the owning form; all other state is created in Init.
        /// </summary>
        public GUIControling(AppForm mainForm)
        {
            this._main = mainForm;
        }

        /// <summary>
        /// The call order here is load-bearing. The cache provider must exist before the filter and
        /// email services that take it. InitJobsHistory needs the filter service and the tab
        /// control. The workflow page is added only when its license is present. The output,
        /// database and system pages follow, and the queues come last because they use the cache,
        /// the filter service and the tab control's navigation width.
        /// </summary>
        public void Init(ControllerFactory controller)
        {
            this._cpSystem = controller.CPSystem;

            IAdminPasswordController adminPasswordController = controller.GetAdminPasswordController();
            string password = adminPasswordController.GetCurrentPassword();

            // The general settings receive only whether a non-blank admin password is set, never
            // the password itself.
            bool passwordExists = !string.IsNullOrWhiteSpace(password);
            // Call Init to load the general settings parameters from the Database
            _generalSettings = new GeneralSettings(this._cpSystem, passwordExists);
            // Init loads the stored values before the change handler is attached, so loading does
            // not trigger a template pool update through the handler attached on the next line.
            _generalSettings.Init();
            _generalSettings.SettingsChanged += GeneralSettings_SettingsChanged;

            _proofControlAddOnSettings = new ProofControlAddOnSettings(this._cpSystem);
           

            // The system page is constructed here with both settings objects, but it is added to
            // the tab control only later by SetupSystem. Its tab therefore comes after output and
            // database.
            SystemPage systemPage = new SystemPage(this._cpSystem, _generalSettings, _proofControlAddOnSettings);

            // All services below share this one cache provider, and InitFilterService reads the
            // field, so this line must stay ahead of them.
            _cacheProvider = new CacheProvider(this._cpSystem);
            InitFilterService();

            InitCPImportedJobsEmailService();

            InitExportMeasurementService();

            InitCPJobsEmailService();

            InitCPHotFolderEmailService();

            InitCPPrinterStatusEmailService();

            // Creates the jobs and history tabs first, so they come before every other tab in the
            // control.
            InitJobsHistory();

            if (_cpSystem.ProductInfo.IsLicenseAvailable(QUARORIO.CPTypes.ProductInfo.Licenses.ColorProofWorkflowLicenseKey))
            {
                //Delay the setup and construction of the workflow tab until product info has been validated
                SetupWorkflow(new WorkflowPage(this._cpSystem));
            }

            // Output and database are always added. Their position in the tab order follows the
            // optional workflow tab.
            OutputPage output = new OutputPage(this._cpSystem);
            SetupOutput(output);

            DatabasePage databasePage = new DatabasePage(this._cpSystem);
            SetupDatabasePage(databasePage);

            SetupSystem(systemPage);

            // Runs after all pages exist, so a restored system's hotfolders and workflows are
            // revalidated before the queues are built.
            ValidateSystemAfterRestore();

            // Startup housekeeping: the cache folder is trimmed and CSV files are removed on every
            // launch.
            InitQueues();
            DeleteFileCache();
            DeleteCSVFiles();

            // Names the control and starts the user on the jobs page.
            if (_mainTabCtrl != null)
            {
                _mainTabCtrl.Name = "mainTab";
                _mainTabCtrl.SetSelectedPage(_jobs.TabPage as GUIElementTabPage);
            }

            // Removing the handler before adding it means repeated Init calls do not stack
            // duplicate handlers on the printer update event.
            _cpSystem.UpdatesCollector.UpdatesPrinterEvent -= new QUARORIO.CPTypes.System.UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
            _cpSystem.UpdatesCollector.UpdatesPrinterEvent += new QUARORIO.CPTypes.System.UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
        }

        /// <summary>
        /// Detaches the settings handler and releases the workflow, output and system pages. Any
        /// exception thrown during this release is caught and discarded, so the caller always
        /// continues.
        /// </summary>
        public void Exit()
        {
            try
            {
                _generalSettings.SettingsChanged -= GeneralSettings_SettingsChanged;

                if (_workflow != null)
                {
                    _workflow.CleanUp();
                }

                if (_output != null)
                {
                    _output.CleanUp();
                }

                if (_system != null)
                {
                    _system.CleanUp();
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Does nothing when the temp folder is absent. Otherwise it deletes every file whose path
        /// contains CSVEXT; subfolders are not visited because GetFiles lists only the top level.
        /// </summary>
        internal void DeleteCSVFiles()
        {
            string csvFolder = SoftwareSuiteEnvironment.GetAppDataPathForSuite() + CSV_FOLDER;
            if (!Directory.Exists(csvFolder)) return; //nothing to delete

            string[] filesInFolder = Directory.GetFiles(csvFolder);
            SortedList sortedFiles = new SortedList();

            foreach (string file in filesInFolder)
            {
                // Contains checks the whole path, so a ".csv" occurring in the folder path itself
                // would match every file in the folder.
                if (file.Contains(CSVEXT))
                {
                    File.Delete(file);
                    continue;
                }
            }
        }


        /// <summary>
        /// Keeps at most the ten most recently written files in the cache folder, after first
        /// deleting every file that contains the chromatic adaptation marker. Example: with 13
        /// other files, the loop deletes the 3 oldest; with 10 or fewer, Count minus 10 is zero or
        /// negative and nothing is deleted.
        /// </summary>
        internal void DeleteFileCache()
        {
            string cacheFolder = SoftwareSuiteEnvironment.GetAppDataPathForSuite() + CACHE_FOLDER;

            if (!Directory.Exists(cacheFolder)) return; //nothing to delete

            string[] filesInFolder = Directory.GetFiles(cacheFolder);
            SortedList sortedFiles = new SortedList();

            foreach (string file in filesInFolder)
            {
                // Chromatic adaptation files are never kept and do not count toward the ten files
                // that are retained.
                if (file.Contains(CROMATICADAPT))
                {
                    File.Delete(file);
                    continue;
                }

               // Files are keyed by last write time in ticks, so the SortedList orders them from
               // oldest to newest.
               DateTime lastWriteTime = File.GetLastWriteTime(file);

                long ticks = lastWriteTime.Ticks;
                // SortedList rejects duplicate keys. Two files with the same timestamp T are
                // therefore stored at T and T+1, which keeps both files and their relative order.
                while (sortedFiles.ContainsKey(ticks))
                {
                    ticks++;
                }
                sortedFiles.Add(ticks, file);
            }

            // Index 0 is the oldest file, so deleting indices below Count minus 10 leaves the ten
            // newest.
            for (int i = 0; i < sortedFiles.Count - 10; i++)
            {
                File.Delete((string)sortedFiles.GetByIndex(i));
            }
        }

        /// <summary>
        /// Shutdown path. It releases the jobs and history pages, then output and system, then the
        /// cache provider, then calls Exit, and last deactivates the proof system. Exit calls
        /// CleanUp on output and system a second time.
        /// </summary>
        public void CleanUp()
        {
            if (_jobs != null)
            {
                _jobs.CleanUp();
            }

            if (_history != null)
            {
                _history.CleanUp();
            }

            if (_output != null)
            {
                _output.CleanUp();
            }

            if (_system != null)
            {
                _system.CleanUp();
            }

            // Clearing the field makes MainCache return null afterwards and lets CleanUp skip the
            // provider if it is called again.
            if (_cacheProvider != null)
            {
                _cacheProvider.CleanUp();
                _cacheProvider = null;
            }

            Exit();

            // close all communications with proof machines
            _cpSystem.DeactivateColorProofSystem();
        }

        #endregion

        #region GeneralSettings Events Handler
        /// <summary>
        /// Handle event when General settings are changed
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        private void GeneralSettings_SettingsChanged(object sender, EventArgs e)
        {
            // A change to the general settings makes the job template pool rebuild its templates.
            _cpSystem.SystemPools.JobTemplatePool.UpdateTemplatePool();
        }
        #endregion

        #region AppForm Helper

        /// <summary>
        /// Goes through the static AppForm.Controling rather than this instance, and returns
        /// quietly when it or its form is not yet available, for example during startup.
        /// </summary>
        private void UpdateActionManagers()
        {
            if (null == AppForm.Controling || (null == AppForm.Controling.Main)) return;

            if (AppForm.Controling.Main.WorkflowActionManager != null)
                AppForm.Controling.Main.WorkflowActionManager.UpdateUI();

            if (AppForm.Controling.Main.OutputActionManager != null)
                AppForm.Controling.Main.OutputActionManager.UpdateUI();
        }

        /// <summary>
        /// Reads the context help attribute, including inherited ones, from the given page type and
        /// returns its TopicID as an int. It returns null when the type has no such attribute.
        /// Example: a TopicID of "42" yields 42, and a non-numeric TopicID makes int.Parse throw a
        /// FormatException.
        /// </summary>
        private int? GetOptionIndex(Type t)
        {
            System.Reflection.MemberInfo memberInfo = t;
            object[] attr = memberInfo.GetCustomAttributes(typeof(QUARORIOContextHelpAttribute), true);
            if (attr.Length > 0)
            {
                QUARORIOContextHelpAttribute quarorioContextHelp = (QUARORIOContextHelpAttribute)attr[0];
                int topicID = int.Parse(quarorioContextHelp.TopicID);
                return topicID;
            }
            return null;
        }
        #endregion
        #region working control

        /// <summary>
        /// Setting a new control moves the selection handler from the old control to the new one.
        /// The value must not be null, because the handler is attached to it directly.
        /// </summary>
        public ButtonTabControl Tab
        {
            get { return _mainTabCtrl; }
            set
            {
                if (_mainTabCtrl != null)
                {
                    _mainTabCtrl.SelectedIndexChanged -= TabControlSelectedIndexChanged;
                }

                _mainTabCtrl = value;
                _mainTabCtrl.SelectedIndexChanged += TabControlSelectedIndexChanged;

            }

        }

        public Details Details
        {
            get { return _details; }
            set { _details = value; }
        }

        public Panel PanelDynamic
        {
            get { return _panelDynamic; }
            set { _panelDynamic = value; }
        }

        public SplitContainer SplitRight
        {
            get { return _splitRight; }
            set { _splitRight = value; }
        }

        /// <summary>
        /// Each assignment of a non-null container attaches SplitBottomSplitterMoved, which keeps
        /// the queue panel within its minimum and maximum height.
        /// </summary>
        public SplitContainer SplitBottom
        {
            get { return _splitBottom; }
            set
            {
                _splitBottom = value;

                if (_splitBottom != null)
                {
                    _splitBottom.SplitterMoved += SplitBottomSplitterMoved;
                }
            }
        }

        /// <summary>
        /// Builds the printer queue panel. It returns early without a dynamic panel, and clears the
        /// panel again if the control is not an IQueue or its Init fails. In those failure cases
        /// the strip events, drag and drop and context menus are never registered.
        /// </summary>
        void InitQueues()
        {
            if (_panelDynamic == null)
            {
                return;
            }

            var queuePrinter = new QueuePrinter();
            queuePrinter.Dock = DockStyle.Fill;
            // Lets the queue's size limits propagate to the hosting panel and the bottom splitter.
            queuePrinter.MinMaxSizeChanged += Queue_MinMaxSizeChanged;
            _queues = queuePrinter;

            _panelDynamic.Controls.Clear();
            _panelDynamic.Controls.Add(_queues);

            //Contract is fixed in ColorProof code, not soo dynamic
            IQueue queue = _queues as IQueue;
            if (queue == null)
            {
                _panelDynamic.Controls.Clear();
                return;
            }

            // The strip item factory reads the cached jobs and shares the job selection pool, both
            // publishing to it and subscribing to it, so selections made in the queue and
            // elsewhere stay in sync.
            var factory = new QUARORIO.ColorProof.JobListView.Queue.QueueStripItemFactory(_cacheProvider.Jobs);
            factory.CPSystem = _cpSystem;
            factory.MainCache = _cacheProvider;
            factory.SelectionPublish = _cpSystem.SystemPools.SelectionPool.Publish(SelectableType.Job);
            factory.SelectionSubscribe = _cpSystem.SystemPools.SelectionPool.Subscribe(SelectableType.Job);

            // The queue is laid out using the width of the tab control's navigation bar.
            int navigatorWidth = _mainTabCtrl.NavigationBarWidth;

            bool enableFastPreview = Properties.Settings.Default.FastAreaPreview;
            if (!queue.Init(_cpSystem, _filterService, _cacheProvider.QueueSource, factory, enableFastPreview, navigatorWidth).Succeeded)
            {
                _panelDynamic.Controls.Clear();
                return;
            }

            // When strips change, drag and drop registration is rebuilt so that new strips also
            // accept drops.
            queuePrinter.StripUpdate += queuePrinter_StripUpdate;

            RegisterForDragDrop();
            RegisterForNewQueueStripEvents();
            RegisterForQueueContextMenu();
        }

        /// <summary>
        /// Removes the jobs from the first strip in which any of the given IDs is among the
        /// selected items, then adds them to the strip whose PrinterId matches the target. If no
        /// strip matches, the jobs are removed but not added anywhere. If nothing is selected, only
        /// the add step happens.
        /// </summary>
        public void MoveJobsToAnotherPrinterQueue(List<Guid> jobIds, Guid targetPrinterID)
        {
            bool shouldBreak = false;

            //Iterate through queues and find the source queue
            //In the start queue iterate through queued jobs to find the JobId and remove it from current queue

            foreach (IQueueStrip currentItem in ((QUARORIO.Controls.QueuePrinter)_queues).StripList.Values)
            {
                NewQueueStrip strip = (NewQueueStrip)currentItem;

                foreach(IJobQueueItem queueItem in strip.JobQueueStripListControlPrint.SelectedItems)
                {
                    if (jobIds.Contains(queueItem.JobQueueItemDataAccessor.ID))
                    {
                        strip.RemoveJobs(jobIds);
                        shouldBreak = true;
                        break;
                    }
                }

                if (shouldBreak)
                {
                    break;
                }
            }

            //Identify the destination queue and add the jobs
            foreach (IQueueStrip currentItem in ((QUARORIO.Controls.QueuePrinter)_queues).StripList.Values)
            {
                // Only the first strip with a matching printer ID receives the jobs.
                NewQueueStrip strip = (NewQueueStrip)currentItem;

                if (strip.PrinterId == targetPrinterID)
                {
                    strip.AddJobs(jobIds);
                    break;
                }
            }
        }

        /// <summary>
        /// Every strip is asked to release its lock on these jobs, whether or not it held them.
        /// </summary>
        public void ClearTempJobListsUsedForMovingJobs(ICollection<Guid> jobs)
        {
            foreach (IQueueStrip currentItem in ((QUARORIO.Controls.QueuePrinter)_queues).StripList.Values)
            {
                NewQueueStrip strip = (NewQueueStrip)currentItem;
                strip.ReleaseLockJObsInList(jobs);
            }
        }

        void queuePrinter_StripUpdate()
        {
            RegisterForDragDrop();
        }

        /// <summary>
        /// Copies the queue control's size limits to the dynamic panel and then re-clamps the
        /// bottom splitter to those limits. Senders that are not Controls are ignored.
        /// </summary>
        void Queue_MinMaxSizeChanged(object sender, EventArgs e)
        {
            Control queue = sender as Control;
            if (queue == null)
            {
                return;
            }

            _panelDynamic.MinimumSize = queue.MinimumSize;
            _panelDynamic.MaximumSize = queue.MaximumSize;
            ValidateBottomSplitterPosition();
        }

        /// <summary>
        /// For each strip whose printer is still in the pool, this copies the printer identity onto
        /// its list control and builds the list of compatible printer types. It then stores the
        /// drop parameter in Tag and registers the list both as a drop receiver and as a drag
        /// source. Strips with unknown printers are skipped.
        /// </summary>
        void RegisterForDragDrop()
        {
            foreach (IQueueStrip currentItem in ((QUARORIO.Controls.QueuePrinter)_queues).StripList.Values)
            {
                NewQueueStrip strip = (NewQueueStrip)currentItem;
                PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(strip.PrinterId);
                if (printer != null)
                {
                    strip.JobQueueStripListControlPrint.PrinterId = printer.PrinterID;
                    strip.JobQueueStripListControlPrint.PrinterName = printer.PrinterName;
                    strip.JobQueueStripListControlPrint.PrinterTypeId = printer.PrinterTypeID;

                    // Every strip, including this one, is checked. A printer type is added when
                    // the calibration containers report a cumulated calibration set between the
                    // two printers, and it is added only once.
                    foreach (IQueueStrip currentPrinterQueue in ((QUARORIO.Controls.QueuePrinter)_queues).StripList.Values)
                    {
                        NewQueueStrip printerQueue = (NewQueueStrip)currentPrinterQueue;
                        PrinterBase printerToCheck = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerQueue.PrinterId);
                        if (printerToCheck != null)
                        {
                            if (_cpSystem.SystemPools.CaliContainers.IsPrinterHaveCumulatedCaliSet(printer, printerToCheck)
                                && !strip.JobQueueStripListControlPrint.CompatiblePrinters.Contains(printerToCheck.PrinterTypeID))
                            {
                                strip.JobQueueStripListControlPrint.CompatiblePrinters.Add(
                                  printerToCheck.PrinterTypeID);
                            }
                        }
                    }

                    // DragDropOccured later compares the string forms of these Tag values to
                    // decide whether the source queue and the target queue differ.
                    PrinterQueueDragDropParameter dragDropParameter = new PrinterQueueDragDropParameter(strip.JobQueueStripListControlPrint.CompatiblePrinters,
                     strip.PrinterId);
                    strip.JobQueueStripListControlPrint.Tag = dragDropParameter;

                    // The receiver accepts both file copies and printer queue item moves, and
                    // sends both to DragDropOccured.
                    DragDropHandler.Instance.MakeReceiver(strip.JobQueueStripListControlPrint,
                        DragDropOccured,
                        DragDropHandler.Instance.FileInfoCopy,
                        DragDropHandler.Instance.PrinterQueueItemMove);

                    DragDropHandler.Instance.MakeSender(strip.JobQueueStripListControlPrint,
                        new DragDropHandler.GetDragDropData(strip.JobQueueStripListControlPrint.GetDragDropDataFromQueueItem));
                }
            }
        }

        //Remark : We are iterating through lists until we find the particular handle we needed to register.
        private void RegisterForQueueContextMenu()
        {
            // Gives every strip the main form's queue context menu. This is repeated on each
            // printer update, so strips created later also get it.
            foreach (IQueueStrip currentItem in ((QUARORIO.Controls.QueuePrinter)_queues).StripList.Values)
            {
                NewQueueStrip strip = (NewQueueStrip)currentItem;
                strip.JobQueueContextMenuStrip = AppForm.Controling.Main.QueueContextMenuStrip;
            }
        }

        private void RegisterForNewQueueStripEvents()
        {
            foreach (IQueueStrip currentItem in ((QUARORIO.Controls.QueuePrinter)_queues).StripList.Values)
            {
                NewQueueStrip strip = (NewQueueStrip)currentItem;
                strip.ItemDoubleClick += queueStrip_ItemDoubleClick;
            }
        }

        /// <summary>
        /// Forwards a strip item double-click to the menu command for that parent and item.
        /// </summary>
        private void queueStrip_ItemDoubleClick(object sender, NewQueueStrip.ItemDoubleClickEventArgs e)
        {
            AppForm.MenuControl.ExecuteCommand(e.ParentID, e.ItemID);
        }

        /// <summary>
        /// Printer updates can change the strips, so the context menu is assigned to them again.
        /// </summary>
        private void UpdatesCollector_UpdatesPrinterEvent(QUARORIO.CPTypes.System.UpdateItem[] updateIDs, bool fullRefresh)
        {
            RegisterForQueueContextMenu();
        }


        /// <summary>
        /// Drop on a printer queue. Opens the image dialog for dropped files or raises DropOnPrinterQueueOccured for moved queue items
        /// </summary>
        /// <param name="data">dragDrop data (sender, receiver and dragged items)</param>
        void DragDropOccured(IDragDropData data)
        {
            QUARORIO.ColorProof.JobListView.Queue.JobQueueStripListControl receiver = data.Receiver as JobQueueStripListControl;
            List<FileInfo> dragFileInfoData = data.DragItemObject as List<FileInfo>;
            if (receiver != null)
            {
                // Dropped files open the image dialog for the receiving strip's printer, with the
                // first standard of that printer's type preselected. When the type has no
                // standards, the drop does nothing.
                if (dragFileInfoData != null && dragFileInfoData.Count > 0)
                {
                    DragDropGUIController dragControler = new DragDropGUIController();
                    // The list control's Parent is cast to NewQueueStrip to obtain the printer ID.
                    Guid printerTypeID = _cpSystem.SystemPools.PrinterPool.GetPrinterTypeID(
                            ((NewQueueStrip)receiver.Parent).PrinterId);
                    QUARORIO.CP.Standard.Standard[] standards = _cpSystem.SystemPools.StdPool.GetStandards(printerTypeID);
                    if (standards != null && standards.Length > 0)
                    {
                        dragControler.OpenImageDialog(dragFileInfoData, ((NewQueueStrip)receiver.Parent).PrinterId,
                           standards[0].ID);
                    }
                }
                else
                {
                    // Any drop that is not a file list is treated as a move of queue items, so
                    // DragItemObject is cast to PrinterQueueDragDropData.
                    QUARORIO.ColorProof.JobListView.Queue.JobQueueStripListControl sender = data.Sender as JobQueueStripListControl;
                    QUARORIO.ColorProof.JobListView.Queue.JobQueueStripListControl receiverQueue
                        = data.Receiver as JobQueueStripListControl;

                    List<object> draggedItems = ((PrinterQueueDragDropData)data.DragItemObject).SelectedItems;

                    // The move event is raised only when the two queues' Tag strings differ, none
                    // of the dragged items is busy, and at least one listener is attached.
                    if (sender.Tag.ToString() != receiverQueue.Tag.ToString()
                        && !IsDrawThrobberTrueInSelectedItems(draggedItems)
                        && DropOnPrinterQueueOccured != null)
                    {
                        DragDropDataEventArgs dragDropDataEventArgs = new DragDropDataEventArgs(data);
                        DropOnPrinterQueueOccured(this, dragDropDataEventArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true at the first item whose throbber is drawn, and false for an empty list.
        /// Every element must be an IJobQueueItem, or the foreach cast throws.
        /// </summary>
        private bool IsDrawThrobberTrueInSelectedItems(List<object> items)
        {
            bool isDrawThrobberTrue = false;

            foreach (IJobQueueItem item in items)
            {
                if (item.IsDrawThrobber)
                {
                    isDrawThrobberTrue = true;
                    break;
                }
            }
            return isDrawThrobberTrue;
        }

        /// <summary>
        /// Raised by DragDropOccured when queue items are dropped on a different printer queue. The
        /// event arguments wrap the original drag and drop data.
        /// </summary>
        public event EventHandler<DragDropDataEventArgs> DropOnPrinterQueueOccured;

        /// <summary>
        /// Moves the details pane and the help topic to the new tab before the action managers
        /// refresh their UI.
        /// </summary>
        void TabControlSelectedIndexChanged(object sender, EventArgs e)
        {
            TabSelectionChanged();

            UpdateActionManagers();
        }

        /// <summary>
        /// Collapses or expands the right split's second panel and syncs every page's collapse
        /// button with it. Only the workflow page is null-checked, because it exists only with its
        /// license.
        /// </summary>
        public void ShowHideDetails(bool iShow)
        {
            _splitRight.Panel2Collapsed = !iShow;
            if (_jobs.TabPage != null)
            {
                (_jobs.TabPage as GUIElementTabPage).CollapseExpandBtnActive = iShow;
            }
            if (_history.TabPage != null)
            {
                (_history.TabPage as GUIElementTabPage).CollapseExpandBtnActive = iShow;
            }
            if (_workflow != null && _workflow.TabPage != null)
            {
                (_workflow.TabPage as GUIElementTabPage).CollapseExpandBtnActive = iShow;
            }
            if (_output.TabPage != null)
            {
                (_output.TabPage as GUIElementTabPage).CollapseExpandBtnActive = iShow;
            }
            if (_system.TabPage != null)
            {
                (_system.TabPage as GUIElementTabPage).CollapseExpandBtnActive = iShow;
            }
            if (_database.TabPage != null)
            {
                (_database.TabPage as GUIElementTabPage).CollapseExpandBtnActive = iShow;
            }
        }

        /// <summary>
        /// Matches the selected tab page against each known page in turn. It focuses the matching
        /// details control and takes the help topic from that page's attribute, leaving
        /// _optionIndex unchanged when the attribute is absent. If no page matches, nothing
        /// changes.
        /// </summary>
        public void TabSelectionChanged()
        {
            if (_mainTabCtrl.GetSelectedTabPageControl() == _jobs.TabPage)
            {
                _details.FocusDetailsControl(GUIType.JobListGUI);
                int? topicId = GetOptionIndex(typeof(ImagePoolWorking));
                if (topicId != null)
                {
                    _optionIndex = (int)topicId;
                }
            }
            else if (_mainTabCtrl.GetSelectedTabPageControl() == _history.TabPage)
            {
                _details.FocusDetailsControl(GUIType.HistoryGUI);
                int? topicId = GetOptionIndex(typeof(HistoryWorking));
                if (topicId != null)
                {
                    _optionIndex = (int)topicId;
                }
            }
            else if (_workflow != null && _mainTabCtrl.GetSelectedTabPageControl() == _workflow.TabPage)
            {
                // The workflow branch is reached only when the workflow page exists. Its details
                // depend on the current workflow category and cell.
                FocusWorkflowDetails();
                int? topicId = GetOptionIndex(typeof(WorkflowOverview));
                if (topicId != null)
                {
                    _optionIndex = (int)topicId;
                }
            }
            else if (_mainTabCtrl.GetSelectedTabPageControl() == _output.TabPage)
            {
                FocusOutputDetails();
                int? topicId = GetOptionIndex(typeof(OutputPrinterPage));
                if (topicId != null)
                {
                    _optionIndex = (int)topicId;
                }
            }
            else if (_mainTabCtrl.GetSelectedTabPageControl() == _system.TabPage)
            {
                FocusSystemDetails();
                int? topicId = GetOptionIndex(typeof(SystemDiverse));
                if (topicId != null)
                {
                    _optionIndex = (int)topicId;
                }
            }
            else if (_mainTabCtrl.GetSelectedTabPageControl() == _database.TabPage)
            {
                FocusDatabasePage();
                int? topicId = GetOptionIndex(typeof(DatabasePage));
                if (topicId != null)
                {
                    _optionIndex = (int)topicId;
                }
            }
        }

        /// <summary>
        /// Keeps the queue panel's height between its minimum and maximum size. The height left for
        /// the second panel is Height minus SplitterWidth minus SplitterDistance. Example: with
        /// Height 600 and SplitterWidth 4, a minimum of 100 caps the distance at 496, and a maximum
        /// of 300 raises a smaller distance to 296.
        /// </summary>
        void ValidateBottomSplitterPosition()
        {
            // Written only on change, to avoid setting the same minimum again on every call.
            if (_splitBottom.Panel2MinSize != _panelDynamic.MinimumSize.Height)
            {
                _splitBottom.Panel2MinSize = _panelDynamic.MinimumSize.Height;
            }

            int minDist = _splitBottom.Height - _splitBottom.SplitterWidth - _panelDynamic.MinimumSize.Height;
            if (_splitBottom.SplitterDistance > minDist)
            {
                _splitBottom.SplitterDistance = minDist;
            }

            int maxDist = _splitBottom.Height - _splitBottom.SplitterWidth - _panelDynamic.MaximumSize.Height;
            if (_splitBottom.SplitterDistance < maxDist)
            {
                _splitBottom.SplitterDistance = maxDist;
            }
        }

        /// <summary>
        /// Setting SplitterDistance inside validation can raise SplitterMoved again. The handler
        /// therefore detaches itself while it validates and reattaches in finally, so a failure is
        /// only traced and the handler is never lost.
        /// </summary>
        void SplitBottomSplitterMoved(object sender, SplitterEventArgs e)
        {
            _splitBottom.SplitterMoved -= SplitBottomSplitterMoved;
            try
            {
                ValidateBottomSplitterPosition();
            }
            catch (Exception ex)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "SplitBottomSplitterMoved", ex.Message));
            }
            finally
            {
                _splitBottom.SplitterMoved += SplitBottomSplitterMoved;
            }
        }

        /// <summary>
        /// Creates the jobs and history pages over the same cached jobs and images, adds both tabs,
        /// and registers one filter per list with the filter service. Update events from the system
        /// then flow through each filter's callback to its list. If either LogIn fails, a message
        /// is shown and the rest of the setup, including the views and the history-to-jobs drop
        /// target, is skipped.
        /// </summary>
        private void InitJobsHistory()
        {
            System.Drawing.Bitmap tabImage = null;

            _jobs = new ImagePoolWorking(_cpSystem);
            (_jobs as ImagePoolWorking).HeaderItems = MainCache.Jobs;
            (_jobs as ImagePoolWorking).ListItems = MainCache.Images;


            _history = new HistoryWorking(_cpSystem);
            (_history as HistoryWorking).HeaderItems = MainCache.Jobs;
            (_history as HistoryWorking).ListItems = MainCache.Images;

            tabImage = QUARORIO.CP.Properties.Resources.tab_main_jobs;

            // Each page receives its own GUIElementTabPage, which is wrapped in a ButtonTabPage
            // carrying the localized caption, icon and tooltip.
            _jobs.TabPage = new GUIElementTabPage(_jobs);
            _jobs.TabPage.Dock = DockStyle.Fill;
            _mainTabCtrl.AddTabPage(new ButtonTabPage("Main_ImagePool_Name", QUARORIO.Localized.Resources.Properties.Resources.Main_ImagePool_Name, _jobs.TabPage, tabImage, QUARORIO.Localized.Resources.Properties.Resources.MainWindow_JobButton_ToolTip));

            tabImage = QUARORIO.CP.Properties.Resources.tab_main_history;

            _history.TabPage = new GUIElementTabPage(_history);
            _history.TabPage.Dock = DockStyle.Fill;
            _mainTabCtrl.AddTabPage(new ButtonTabPage("Main_History_Tab", QUARORIO.Localized.Resources.Properties.Resources.Main_History_Tab, _history.TabPage, tabImage, QUARORIO.Localized.Resources.Properties.Resources.MainWindow_HistoryButton_ToolTip));

            (_jobs.ToolBar as JobToolbar).FilterChanged += SetJobListFilter;
            (_history.ToolBar as JobToolbar).FilterChanged += SetHistoryFilter;

            // LogIn stores the filter's ID in the field. SetJobListFilter and the update callback
            // both look up this filter through that ID.
            IQuarorioResult result = _filterService.LogIn<ICachedJob>(_cacheProvider.JobSource, (_jobs as ImagePoolWorking).OnUpdateJobList, out _jobLiveListFilterID);

            if (!result.Succeeded)
            {
                MessageBox.Show(result.UserMessage);
                return;
            }
            // Live job updates from the system are forwarded to this filter's callback, which then
            // refreshes the job list through OnUpdateJobList.
            _cpSystem.UpdatesCollector.UpdatesLiveJobsEvent += new QUARORIO.CPTypes.System.UpdatesDelegate(_filterService.GetUpdatesCallback(_jobLiveListFilterID).Invoke);

            result = _filterService.LogIn<ICachedJob>(_cacheProvider.HistorySource, (_history as HistoryWorking).OnUpdateJobList, out _jobHistoryListFilterID);

            if (!result.Succeeded)
            {
                MessageBox.Show(result.UserMessage);
                return;
            }
            _cpSystem.UpdatesCollector.UpdatesHistoryJobsEvent += new QUARORIO.CPTypes.System.UpdatesDelegate(_filterService.GetUpdatesCallback(_jobHistoryListFilterID).Invoke);

            // Proof control evaluation updates bypass the filter and go straight to the history
            // page.
            _cpSystem.UpdatesCollector.UpdatesProofControlEvaluationEvent += (_history as HistoryWorking).OnUpdateProofControlledJobs;

            (_jobs as ImagePoolWorking).InitView(new FilterDbSourceWrapper(_cacheProvider.JobSource, _filterService, _jobLiveListFilterID));
            (_history as HistoryWorking).InitView(new FilterDbSourceWrapper(_cacheProvider.HistorySource, _filterService, _jobHistoryListFilterID));
            // Drops on the jobs tab button are handled by HandleDragFromHistoryToJobs.
            MakeHistoryJobReceiver();
        }

        private void MakeHistoryJobReceiver()
        {
            // The jobs button receives a fresh GUID string as its Tag and accepts drops. The tab
            // page's TabIndex is used as the index into TabPages here.
            _mainTabCtrl.TabPages[_jobs.TabPage.TabIndex].Button.Tag = Guid.NewGuid().ToString();
            _mainTabCtrl.TabPages[_jobs.TabPage.TabIndex].Button.AllowDrop = true;

            _dragControler = new DragDropGUIController();
            // Registration uses the button at index 0 and accepts text moves only.
            global::BasicTools.DragDrop.DragDropHandler.Instance.MakeReceiver(_mainTabCtrl.TabPages[0].Button,
                    _dragControler.HandleDragFromHistoryToJobs,
                    global::BasicTools.DragDrop.DragDropHandler.Instance.TextMove);
        }

        /// <summary>
        /// True when the filter box in either the jobs toolbar or the history toolbar has focus.
        /// </summary>
        public bool IsJobToolbarFilterFocused()
        {
            return (_jobs.ToolBar as JobToolbar).IsFilterInFocus() || (_history.ToolBar as JobToolbar).IsFilterInFocus();
        }

        public bool IsHistoryTabSelected()
        {
            return _mainTabCtrl.GetSelectedTabPageControl() == _history.TabPage;
        }

        public void SelectHistoryTab()
        {
            if (_mainTabCtrl == null || _history.TabPage == null)
            {
                return;
            }

            _mainTabCtrl.SetSelectedPage(_history.TabPage);
            _history.TabPage.Focus();
        }

        public bool IsJobsTabSelected()
        {
            return _mainTabCtrl.GetSelectedTabPageControl() == _jobs.TabPage;
        }

        public void SelectJobsTab()
        {
            if (_mainTabCtrl == null || _jobs.TabPage == null)
            {
                return;
            }

            _mainTabCtrl.SetSelectedPage(_jobs.TabPage);
            _jobs.TabPage.Focus();
        }

        /// <summary>
        /// Requires the cache provider to exist, which Init guarantees by creating it on the line
        /// before.
        /// </summary>
        private void InitFilterService()
        {
            _filterService = new FilterService(_cacheProvider, _cpSystem);
        }

        private void InitCPImportedJobsEmailService()
        {
            _cpImportedJobsEmailService = new CPImportedJobsEmailService(_cacheProvider, _cpSystem);
        }

        private void InitExportMeasurementService()
        {
            _exportMeasurementService = new ExportMeasurementService(_cacheProvider, _cpSystem);
        }

        private void InitCPJobsEmailService()
        {
            _cpJobsEmailService = new CPJobsEmailService(_cacheProvider, _cpSystem);
        }

        private void InitCPHotFolderEmailService()
        {
            _cpHotFolderEmailService = new CPHotFolderEmailService(_cpSystem);
        }

        private void InitCPPrinterStatusEmailService()
        {
            _cpPrinterStatusEmailService = new CPPrinterStatusEmailService(_cpSystem);
        }

        /// <summary>
        /// Does nothing while filtering is disabled for the live list. Otherwise the filter text
        /// and type go to the live list's filter registration, and the returned result is not
        /// checked.
        /// </summary>
        public void SetJobListFilter(string text, FilterType filterType)
        {
            if (!_filterService.IsFilteringEnabled(_jobLiveListFilterID))
            {
                return;
            }
            IQuarorioResult result = _filterService.SetFilter(_jobLiveListFilterID, text, filterType, false);
        }

        public void SetHistoryFilter(string text, FilterType filterType)
        {
            if (!_filterService.IsFilteringEnabled(_jobHistoryListFilterID))
            {
                return;
            }
            IQuarorioResult result = _filterService.SetFilter(_jobHistoryListFilterID, text, filterType, false);
        }

        /// <summary>
        /// Workflow filtering does not go through the filter service; it refreshes the workflow
        /// overview directly, and only when the workflow page exists.
        /// </summary>
        public void SetWorkflowFilter(string filterText, FilterType filterType)
        {
            if (_workflow != null)
            {
                (_workflow as WorkflowPage).RefreshWorkflowOverview(filterText, filterType);
            }
        }
        #endregion
        #region print queue
        /// <summary>
        /// True as soon as any strip's print list control reports that it is selected.
        /// </summary>
        public bool IsPrinterQueueSelected()
        {
            foreach (IQueueStrip currentItem in ((QUARORIO.Controls.QueuePrinter)_queues).StripList.Values)
            {
                NewQueueStrip strip = (NewQueueStrip)currentItem;
                if (strip.JobQueueStripListControlPrint.IsSelected)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion //print queue
        #region printer
        /// <summary>
        /// The TabChanged handler is attached before the null checks. Without a tab control, the
        /// page is stored but no tab is added.
        /// </summary>
        private void SetupOutput(OutputPage output)
        {
            this._output = output;
            output.TabChanged += new EventHandler(output_TabChanged);

            if (this._output == null || _mainTabCtrl == null)
            {
                return;
            }

            System.Drawing.Bitmap tabImage = QUARORIO.CP.Properties.Resources.tab_main_output;

            this._output.TabPage = new GUIElementTabPage(this._output);
            this._output.TabPage.Dock = DockStyle.Fill;
            (_output.TabPage as GUIElementTabPage).PaintBorder = false;

            // The final argument passes whether no printers are installed.
            this._mainTabCtrl.AddTabPage(new ButtonTabPage("Main_Output_Tab", QUARORIO.Localized.Resources.Properties.Resources.Main_Output_Tab, this._output.TabPage, tabImage, QUARORIO.Localized.Resources.Properties.Resources.MainWindow_OutputButton_ToolTip, QUARORIO.Localized.Resources.Properties.Resources.MainWindow_OutputButton_ToggleText, !_cpSystem.SystemPools.PrinterPool.HasInstalledPrinters));
        }

        /// <summary>
        /// The database and workflow variants below follow the same pattern: false unless that
        /// page's tab is selected and the page has the expected type, otherwise the page's own
        /// answer.
        /// </summary>
        public bool IsPrinterOutputSettingsSelected()
        {
            bool printerOutputSettingsSelected = false;

            if (_mainTabCtrl.GetSelectedTabPageControl() == _output.TabPage)
            {
                if (!(_output is OutputPage))
                {
                    return false;
                }

                printerOutputSettingsSelected =  ((OutputPage) _output).IsPrinterSelected();
            }
            
            return printerOutputSettingsSelected;
        }

        public bool IsPrinterDatabaseSettingsSelected()
        {
            bool printerDatabaseSettingsSelected = false;

            if (_mainTabCtrl.GetSelectedTabPageControl() == _database.TabPage)
            {
                if (!(_database is DatabasePage))
                {
                    return false;
                }

                printerDatabaseSettingsSelected = ((DatabasePage)_database).IsPrinterSelected();
            }

            return printerDatabaseSettingsSelected;
        }

        public bool IsPrinterWorkflowSettingsSelected()
        {
            bool printerWorkflowSettingsSelected = false;

            if (_workflow != null && _mainTabCtrl.GetSelectedTabPageControl() == _workflow.TabPage)
            {
                if (!(_workflow is WorkflowPage))
                {
                    return false;
                }

                printerWorkflowSettingsSelected =
                    ((WorkflowPage)_workflow).IsWorkflowOverviewPrinterHeaderSelected();
            }

            return printerWorkflowSettingsSelected;
        }

        /// <summary>
        /// These two focus checks return false unless the output tab is selected, and otherwise ask
        /// the output page.
        /// </summary>
        public bool IsPrintersListInFocus()
        {
            if (_mainTabCtrl.GetSelectedTabPageControl() != _output.TabPage)
            {
                return false;
            }
            if (!(_output is OutputPage))
            {
                return false;
            }
            return ((OutputPage)_output).IsPrintersListInFocus();
        }

        public bool IsPrinterMaintenanceInFocus()
        {
            if (_mainTabCtrl.GetSelectedTabPageControl() != _output.TabPage)
            {
                return false;
            }
            if (!(_output is OutputPage))
            {
                return false;
            }
            return ((OutputPage)_output).IsPrinterMaintenanceInFocus();
        }

        /// <summary>
        /// Selects the output tab, focuses it and selects the printers on the output page.
        /// </summary>
        public void SelectOutputTab()
        {
            if (_mainTabCtrl == null || _output.TabPage == null)
            {
                return;
            }

            _mainTabCtrl.SetSelectedPage(_output.TabPage);
            _output.TabPage.Focus();
            ((OutputPage)_output).SelectPrinters();
        }

        /// <summary>
        /// Switching tabs inside the output page always shows the printer details.
        /// </summary>
        void output_TabChanged(object sender, EventArgs e)
        {
            FocusOutputDetails();
        }

        private void FocusOutputDetails()
        {
            _details.FocusDetailsControl(GUIType.PrintersGUI);
        }
        /// <summary>
        /// Asks the output page to refresh its printer view. It does nothing without a tab control
        /// or an output page.
        /// </summary>
        public void RefreshPrinter()
        {
            if (_mainTabCtrl == null || _output == null)
            {
                return;
            }

            (_output as OutputPage).RefreshPrinter();
        }
        #endregion
        #region workflow
        /// <summary>
        /// Adds the workflow tab and connects its cell selection manager both to this class and to
        /// the details pane, so that cell selections drive UpdateActionManagers and
        /// FocusWorkflowDetails. The page must be a WorkflowPage, because it is cast unchecked
        /// after the tab is added.
        /// </summary>
        private void SetupWorkflow(IMainTab workflow)
        {        
            this._workflow = workflow;

            if (this._workflow == null || _mainTabCtrl == null)
            {
                return;
            }

            System.Drawing.Bitmap tabImage = QUARORIO.CP.Properties.Resources.tab_main_workflows;

            this._workflow.TabPage = new GUIElementTabPage(this._workflow);
            this._workflow.TabPage.Dock = DockStyle.Fill;
            (_workflow.TabPage as GUIElementTabPage).PaintBorder = false;

            string toolTip = QUARORIO.Localized.Resources.Properties.Resources.MainWindow_WorkflowButton_ToolTip;
            // With only the remote proof license, the tooltip shows the light-version text
            // instead.
            if (_cpSystem.ProductInfo.IsRemoteProofOnlyLicenseAvailable())
            {
                toolTip = QUARORIO.Localized.Resources.Properties.Resources.ColorProofLightVersion;
            }
            this._mainTabCtrl.AddTabPage(new ButtonTabPage("Main_Workflow_Tab", QUARORIO.Localized.Resources.Properties.Resources.Main_Workflow_Tab, this._workflow.TabPage, tabImage, toolTip));

            WorkflowPage workflowPage = this._workflow as WorkflowPage;
            this._wfOverviewCellSelection = workflowPage.CellSelectionMgr;
            workflowPage.TabChanged += new EventHandler(WorkflowPageTabChanged);
            this._wfOverviewCellSelection.SelectedChangedUpdateUI += new EventHandler(_wfOverviewCellSelection_SelectedChangedUpdateUI);
            // Details receives the same selection manager, so both see the same current cell.
            this._details.WfCellSelectionMgr = this._wfOverviewCellSelection;

            (this._workflow.ToolBar as WorkflowToolBar).FilterChanged += new FilterChangedEventHandler(SetWorkflowFilter);
        }

        /// <summary>
        /// Does nothing when there is no workflow page, which is the case without the workflow
        /// license.
        /// </summary>
        public void SelectWorkflowTab()
        {
            if (_mainTabCtrl == null || _workflow == null || _workflow.TabPage == null)
            {
                return;
            }

            _mainTabCtrl.SetSelectedPage(_workflow.TabPage);
            _workflow.TabPage.Focus();
        }

        public bool IsWorkflowTabSelected()
        {
            if (_workflow == null || _workflow.TabPage == null)
            {
                return false;
            }
            return _mainTabCtrl.GetSelectedTabPageControl() == _workflow.TabPage;
        }
        /// <summary>
        /// False unless the workflow tab exists and is selected, and then the page reports whether
        /// its overview view is active.
        /// </summary>
        public bool IsWorkflowOverviewSelected()
        {
            if (_workflow == null || _mainTabCtrl.GetSelectedTabPageControl() != _workflow.TabPage)
            {
                return false;
            }
            if (!(_workflow is WorkflowPage))
            {
                return false;
            }
            return ((WorkflowPage)_workflow).IsWorkflowOverviewSelected();
        }

        public bool IsJobListTabSelected()
        {
            return _mainTabCtrl.GetSelectedTabPageControl() == _jobs.TabPage;
        }

        public void RefreshNestingTemplateList()
        {
            if (_workflow == null)
            {
                return;
            }
            (_workflow as WorkflowPage).RefreshTemplateList();
        }

        /// <summary>
        /// Expects the database page to exist, which Init guarantees by creating it
        /// unconditionally.
        /// </summary>
        public void RefreshDatabaseTabs(List<string> refreshList)
        {
            (_database as DatabasePage).RefreshTabs(refreshList);
        }

        /// <summary>
        /// Both workflow handlers refresh the action managers first and then move the details pane
        /// to the current workflow category.
        /// </summary>
        void WorkflowPageTabChanged(object sender, EventArgs e)
        {
            UpdateActionManagers();
            FocusWorkflowDetails();
        }

        private void _wfOverviewCellSelection_SelectedChangedUpdateUI(object sender, EventArgs e)
        {
            UpdateActionManagers();
            FocusWorkflowDetails();
        }

        /// <summary>
        /// Maps the workflow category, and for the overview also the selected cell's type, to a
        /// details control. Nothing happens without a workflow page.
        /// </summary>
        private void FocusWorkflowDetails()
        {
            WorkflowPage wfp = _workflow as WorkflowPage;
            if (wfp == null)
            {
                return;
            }

            switch (wfp.CurrentWorkflowCategory)
            {
                case WorkflowCategory.None:
                    _details.FocusDetailsControl(GUIType.None);
                    break;
                case WorkflowCategory.OverView:
                    // With no current cell in the overview, the details pane keeps whatever it
                    // showed before.
                    if (_wfOverviewCellSelection.CurrentCellInfo == null)
                    {
                        break;
                    }
                    switch (_wfOverviewCellSelection.CurrentCellInfo.TheCellType)
                    {
                        case CellType.Printer:
                            _details.FocusDetailsControl(GUIType.PrintersGUI);
                            break;
                        case CellType.ProofHeader:
                            _details.FocusDetailsControl(GUIType.ProofHeaderGUI);
                            break;
                        case CellType.StandardHeader:
                            _details.FocusDetailsControl(GUIType.StandardHeaderGUI);
                            break;
                        case CellType.CaliSetHeader:
                            _details.FocusDetailsControl(GUIType.CaliSetHeaderGUI);
                            break;
                        case CellType.SoftproofingHeader:
                            _details.FocusDetailsControl(GUIType.SoftProofingDetailViewer);
                            break;
                        case CellType.DeviceLinkHeader:
                            _details.FocusDetailsControl(GUIType.DeviceLinkGUI);
                            break;
                        case CellType.SpectroPropertyHeader:
                            _details.FocusDetailsControl(GUIType.SpectroPropertyHeader);
                            break;
                        // Any other cell type shows the thumbnail details.
                        default:
                            _details.FocusDetailsControl(GUIType.ThumbnailGUI);
                            break;

                    }
                    break;
                case WorkflowCategory.Nesting:
                    _details.FocusDetailsControl(GUIType.NestGUI);
                    break;
                // Labels and control strips both show the printer details.
                case WorkflowCategory.Labels:
                    _details.FocusDetailsControl(GUIType.PrintersGUI);
                    break;
                case WorkflowCategory.ControlStrips:
                    _details.FocusDetailsControl(GUIType.PrintersGUI);
                    break;
                default:
                    _details.FocusDetailsControl(GUIType.None);
                    break;
            }
        }
        #endregion
        #region database
        /// <summary>
        /// Attaches the tab and selection handlers before the null checks. Without a tab control,
        /// the page is stored but no tab is added.
        /// </summary>
        private void SetupDatabasePage(DatabasePage databasePage)
        {
            this._database = databasePage;

            databasePage.TabChanged += new EventHandler(DatabasePageTabChanged);
            databasePage.SelectionChanged += new EventHandler(DatabasePageSelectionChanged);

            if (this._database == null || _mainTabCtrl == null)
            {
                return;
            }

            System.Drawing.Bitmap tabImage = QUARORIO.CP.Properties.Resources.tab_main_database;

            this._database.TabPage = new GUIElementTabPage(this._database);
            this._database.TabPage.Dock = DockStyle.Fill;
            (_database.TabPage as GUIElementTabPage).PaintBorder = false;

            this._mainTabCtrl.AddTabPage(new ButtonTabPage("Main_Database_Tab", QUARORIO.Localized.Resources.Properties.Resources.Main_Database_Tab, this._database.TabPage, tabImage, QUARORIO.Localized.Resources.Properties.Resources.MainWindow_DatabaseButton_ToolTip));
        }

        void DatabasePageTabChanged(object sender, EventArgs e)
        {
            FocusDatabasePage();
        }

        void DatabasePageSelectionChanged(object sender, EventArgs e)
        {
            FocusDatabasePage();
        }

        /// <summary>
        /// Throws when the database slot does not hold a DatabasePage. Categories not listed leave
        /// the details pane unchanged.
        /// </summary>
        private void FocusDatabasePage()
        {
            DatabasePage databasePage = _database as DatabasePage;
            if (databasePage == null)
            {
                throw new Exception(INVALID_SYSTEM_WORKING_CONTROL_STR);
            }

            switch (databasePage.DatabaseCategory)
            {
                case DatabaseCategory.PrinterType:
                    _details.FocusDetailsControl(GUIType.PrinterTypesGUI);
                    break;
                case DatabaseCategory.Media:
                    _details.FocusDetailsControl(GUIType.TreeMediaGUI);
                    break;
                case DatabaseCategory.Standards:
                    _details.FocusDetailsControl(GUIType.StandardsGUI);
                    break;
                case DatabaseCategory.CaliSets:
                    _details.FocusDetailsControl(GUIType.CalisetsGUI);
                    break;
                case DatabaseCategory.Strip:
                    _details.FocusDetailsControl(GUIType.StripGUI);
                    break;
                case DatabaseCategory.SpotColor:
                    _details.FocusDetailsControl(GUIType.SpotColorDetailViewer);
                    break;
            }
        }

        /// <summary>
        /// False before the database page exists; otherwise true when its tab is selected.
        /// </summary>
        public bool IsDatabaseTabSelected()
        {
            if (!(_database is DatabasePage))
            {
                return false;
            }
            return _mainTabCtrl.GetSelectedTabPageControl() == _database.TabPage;
        }

        /// <summary>
        /// The database Is*Selected methods return false unless the database tab is selected, and
        /// then ask the page about its current sub-view. Each matching Select* method selects the
        /// tab and switches the page to that sub-view.
        /// </summary>
        public bool IsPapersSelected()
        {
            if (_mainTabCtrl.GetSelectedTabPageControl() != _database.TabPage)
            {
                return false;
            }
            if (!(_database is DatabasePage))
            {
                return false;
            }
            return ((DatabasePage)_database).IsPapersSelected();
        }

        public void SelectPapers()
        {
            if (_mainTabCtrl == null || _database.TabPage == null)
            {
                return;
            }

            _mainTabCtrl.SetSelectedPage(_database.TabPage);
            ((DatabasePage)_database).PapersSelect();
        }

        public bool IsCaliContainerSettingsSelected()
        {
            if (_mainTabCtrl.GetSelectedTabPageControl() != _database.TabPage)
            {
                return false;
            }
            if (!(_database is DatabasePage))
            {
                return false;
            }
            return ((DatabasePage)_database).IsCaliContainersSelected();
        }

        public void SelectCaliContainer()
        {
            if (_mainTabCtrl == null || _database.TabPage == null)
            {
                return;
            }

            _mainTabCtrl.SetSelectedPage(_database.TabPage);
            ((DatabasePage)_database).CaliContainerSelect();
        }

        public bool IsStandardSettingsSelected()
        {
            if (_mainTabCtrl.GetSelectedTabPageControl() != _database.TabPage)
            {
                return false;
            }
            if (!(_database is DatabasePage))
            {
                return false;
            }
            return ((DatabasePage)_database).IsStandardSelected();
        }

        public void SelectStandard()
        {
            if (_mainTabCtrl == null || _database.TabPage == null)
            {
                return;
            }

            _mainTabCtrl.SetSelectedPage(_database.TabPage);
            ((DatabasePage)_database).StandardSelect();
        }

        public bool IsSpotColorSettingsSelected()
        {
            if (_mainTabCtrl.GetSelectedTabPageControl() != _database.TabPage)
            {
                return false;
            }
            if (!(_database is DatabasePage))
            {
                return false;
            }
            return ((DatabasePage)_database).IsSpotColorSelected();
        }

        public void SelectSpotColor()
        {
            if (_mainTabCtrl == null || _database.TabPage == null)
            {
                return;
            }

            _mainTabCtrl.SetSelectedPage(_database.TabPage);
            ((DatabasePage)_database).SpotColorSelect();
        }

        public bool IsStripsSettingsSelected()
        {
            if (_mainTabCtrl.GetSelectedTabPageControl() != _database.TabPage)
            {
                return false;
            }
            if (!(_database is DatabasePage))
            {
                return false;
            }
            return ((DatabasePage)_database).IsStripsSelected();
        }

        public void SelectStrips()
        {
            if (_mainTabCtrl == null || _database.TabPage == null)
            {
                return;
            }

            _mainTabCtrl.SetSelectedPage(_database.TabPage);
            ((DatabasePage)_database).StripsSelect();
        }
        #endregion
        #region system
        /// <summary>
        /// Same shape as the other setups: the handler is attached first, and the tab is added only
        /// when a tab control exists.
        /// </summary>
        private void SetupSystem(SystemPage system)
        {
            this._system = system;

            system.TabChanged += new EventHandler(SystemPageTabChanged);

            if (this._system == null || _mainTabCtrl == null)
            {
                return;
            }

            System.Drawing.Bitmap tabImage = QUARORIO.CP.Properties.Resources.tab_main_system;

            this._system.TabPage = new GUIElementTabPage(this._system);
            this._system.TabPage.Dock = DockStyle.Fill;
            (_system.TabPage as GUIElementTabPage).PaintBorder = false;

            this._mainTabCtrl.AddTabPage(new ButtonTabPage("Main_System_Tab", QUARORIO.Localized.Resources.Properties.Resources.Main_System_Tab, this._system.TabPage, tabImage, QUARORIO.Localized.Resources.Properties.Resources.MainWindow_SystemButton_ToolTip));
        }

        void SystemPageTabChanged(object sender, EventArgs e)
        {
            FocusSystemDetails();
        }

        /// <summary>
        /// Throws when the system slot does not hold a SystemPage. Categories not listed leave the
        /// details pane unchanged.
        /// </summary>
        private void FocusSystemDetails()
        {
            SystemPage systemPage = _system as SystemPage;
            if (systemPage == null)
            {
                throw new Exception(INVALID_SYSTEM_WORKING_CONTROL_STR);
            }

            switch (systemPage.SystemCategory)
            {
                case SystemCategory.Printers:
                    _details.FocusDetailsControl(GUIType.PrintersGUI);
                    break;
                case SystemCategory.ColorConversionPolicy:
                case SystemCategory.None:
                    _details.FocusDetailsControl(GUIType.None);
                    break;
            }
        }

        public void SelectSystemPage()
        {
            if (_mainTabCtrl == null || _system.TabPage == null)
            {
                return;
            }

            _mainTabCtrl.SetSelectedPage(_system.TabPage);
            _system.TabPage.Focus();
        }

        /// <summary>
        /// Selects the system tab, then has the system page switch to its color conversion policies
        /// page.
        /// </summary>
        public void SelectColorConversionPoliciesTabPage()
        {
            if (_mainTabCtrl == null || _system.TabPage == null)
            {
                return;
            }

            _mainTabCtrl.SetSelectedPage(_system.TabPage);
            ((SystemPage) _system).SelectColorConversionPoliciesTabPage();
        }

        public void SelectProofControlInlineTabPage()
        {
            if (_mainTabCtrl == null || _system.TabPage == null)
            {
                return;
            }

            _mainTabCtrl.SetSelectedPage(_system.TabPage);
            ((SystemPage)_system).SelectProofControlInlineTabPage();
        }

        /// <summary>
        /// Has an event handler signature, so it can be attached directly to an event. Both
        /// arguments are unused.
        /// </summary>
        public void SelectWebPortalTabPage(object sender, EventArgs e)
        {
            if (_mainTabCtrl == null || _system.TabPage == null)
            {
                return;
            }

            _mainTabCtrl.SetSelectedPage(_system.TabPage);
            ((SystemPage)_system).SelectTabPage(SystemTabPageType.WebPortal);
        }

        /// <summary>
        /// Selects the system tab only when it is not already selected. Unlike the other Select
        /// methods, it does not check for a missing tab control first.
        /// </summary>
        public void SelectDiverse()
        {
            if (_mainTabCtrl.GetSelectedTabPageControl() != _system.TabPage)
            {
                _mainTabCtrl.SetSelectedPage(_system.TabPage);
            }
            if (!(_system is SystemPage))
            {
                return;
            }
            ((SystemPage)_system).DiverseSelect();
        }

        /// <summary>
        /// Runs once after a restore. A stored flag marks the restore. If both hotfolders and
        /// workflows exist, both pools are revalidated behind a progress dialog, and then the flag
        /// is written back as false. Any exception is swallowed, so startup continues.
        /// </summary>
        private void ValidateSystemAfterRestore()
        {
            try
            {
                bool systemRestored = false;
                string info;

                // The flag is read only when the info entry can be read successfully; otherwise
                // systemRestored stays false.
                if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("Backup/Restore",
                                                                 "SystemRestored",
                                                                 out info).Succeeded)
                {
                    bool value = true;
                    // TryParse sets value to false when the stored text is not a boolean, so the
                    // initial true does not survive a parse failure. Example: "True" gives true,
                    // and "yes" gives false.
                    bool.TryParse(info, out value);
                    systemRestored = value;
                }

                if (systemRestored)
                {
                    // Validation needs both pools to be non-empty; if either is empty, only the
                    // flag is reset.
                    if (_cpSystem.SystemPools.HotfolderPool.GetAllHotfolders().Length > 0
                        && _cpSystem.SystemPools.WorkflowPool.GetAllWorkflows().Length > 0)
                    {
                        ProgressDialog dialog = new ProgressDialog(true);
                        dialog.SetupAndShow(null, QUARORIO.Localized.Resources.Properties.Resources.ProgressDilaog_CP05Startup_CompleteValidationAfterRestore, false);
                        dialog.Activate();
                        dialog.BringToFront();
                        dialog.TopMost = true;

                        bool cancel = false;

                        // The progress value stays at 0 for both steps; only the message text
                        // changes.
                        dialog.ShowProgress(0, QUARORIO.Localized.Resources.Properties.Resources.ProgressDilaog_CP05Startup_CompleteValidationAfterRestore_HFValidation, ref cancel);
                        _cpSystem.SystemPools.HotfolderPool.ValidateCompletePool();

                        dialog.ShowProgress(0, QUARORIO.Localized.Resources.Properties.Resources.ProgressDilaog_CP05Startup_CompleteValidationAfterRestore_WFValidation, ref cancel);
                        _cpSystem.SystemPools.WorkflowPool.ValidateCompletePool();

                        dialog.Finish(1000);
                    }

                    // The flag is cleared even when validation was skipped, so the next start does
                    // not repeat this check.
                    _cpSystem.SystemPools.InfoTablePool.WriteInfo("Backup/Restore",
                                                                  "SystemRestored", bool.FalseString);
                }
            }
            catch (Exception) { }
        }

        #endregion
    }
}
