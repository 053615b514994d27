using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using QUARORIO.Caching.Interfaces;
using QUARORIO.BasicTypes.States;
using QUARORIO.Controls;
using QUARORIO.Controls.WorkflowView.EventArguments;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Types;
using Logging = BasicTools.Logging.Logging;

namespace QUARORIO.CP.GUIElements.WorkflowTab
{
    #region Class UnrecognizedFilesFastArea

    /// <summary>
    /// Control for unregognized files
    /// </summary>
    public class UnrecognizedFilesFastArea : UserControl, IDetailView
    {
        #region Event Handler

        /// <summary>
        /// Called when the HotFolder Report has been completed
        /// </summary>
        /// <param name="theFileProcessingStatusReport"></param>
        private delegate void CallSetFiles(XMLFilesReport.FileProcessingStatusReport theFileProcessingStatusReport);

        #endregion

        #region Private Definitions

        private QuarorioTabPage _unrecognisedFilesTabPage;
        private UnrecognisedFilesFastAreaGeneral _unrecognisedFilesGeneralPage;

        private ICPSystem _cpSystem;

        private IHotfolder _selectedHF;

        private IWorkflowOverViewSelection _cellSelectionMgr; // Used to connect from the OV Selection Mgr

        private int _reportBuildRequests; // Requests since the running background build was queued; 0 while none is queued or running

        private IContainer components = null;

        private QuarorioTabControl tcUnrecognizedFileFastArea;

        #endregion

        #region IDetailView Members
        /// <summary>
        /// Checks if a HotFolder is selected
        /// </summary>
        public bool HasSelection
        {
            get { return true; }
        }
        /// <summary>
        /// Connect to CellSelectionMgr: This is needed to get Change Notifications
        /// </summary>
        public IWorkflowOverViewSelection CellSelectionMgr
        {
            set
            {
                // Unhook from the previous manager first so its selection changes no longer reach
                // this control.
                if (_cellSelectionMgr != null)
                {
                    _cellSelectionMgr.OverviewSelectionChanged -= OnCellSelected;
                }

                _cellSelectionMgr = value;
                _cellSelectionMgr.OverviewSelectionChanged += OnCellSelected;
            }
        }


        #endregion

        #region Initialisation

        /// <summary>
        /// Constructor
        /// </summary>
        public UnrecognizedFilesFastArea()
        {
            InitializeComponent();
            // This runs after InitializeComponent so the product palette overrides the designer's
            // border and disabled-header colours.
            tcUnrecognizedFileFastArea.BorderColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.MainPane_NormalTabHeaderBorder);
            tcUnrecognizedFileFastArea.HeaderDisabledColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.MainPane_DisabledTabHeaderBackground);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cellSelectionMgr">Selects Cells</param>
        /// <param name="cpSystem">Controller interface</param>
        public UnrecognizedFilesFastArea(IWorkflowOverViewSelection cellSelectionMgr, ICPSystem cpSystem)
            : this()
        {
            // _cpSystem and the tab page must exist before subscribing, since OnCellSelected uses
            // both as soon as a selection arrives.
            _cpSystem = cpSystem;
            SetupTabControl();

            _cellSelectionMgr = cellSelectionMgr;
            _cellSelectionMgr.OverviewSelectionChanged += OnCellSelected;
        }

        /// <summary>
        /// Creates the tab and connects it to the tabPage
        /// </summary>
        private void SetupTabControl()
        {
            _unrecognisedFilesGeneralPage = new UnrecognisedFilesFastAreaGeneral();
            _unrecognisedFilesTabPage = new QuarorioTabPage(Localized.Resources.Properties.Resources.Overview, _unrecognisedFilesGeneralPage);
            tcUnrecognizedFileFastArea.AddNewTab(_unrecognisedFilesTabPage);
        }

        #endregion

        #region React on others

        /// <summary>
        /// Called in the event a Cell is selected
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="selArgs">The Args</param>
        private void OnCellSelected(object sender, WFOverviewSelectionChangedEventArgs selArgs)
        {
            // This runs on every selection. It clears the hotfolder, resets the title to the
            // placeholder and unsubscribes from file updates.
            StopPageUpdate();  // Perhpas the newly selected thing is not supported by the detailView

            // Only UnrecognisedFiles cells are shown here. For any other cell the
            // panel stays idle after StopPageUpdate.
            if (selArgs.TheCellType != QUARORIO.Controls.WorkflowView.Enums.CellType.UnrecognisedFiles)
            {
                return;  // We only know about this one
            }

            _selectedHF = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(selArgs.Hotfolder);

            // A failed lookup leaves the field null from StopPageUpdate, so nothing starts.
            if (_selectedHF == null)
            {
                return;  // Nonsense should happen but you never know
            }

            // Okay fine newly selected detailView is fitting, so let'r go ...
            StartPageUpdate();
        }

        /// <summary>
        /// Does the update of the control
        /// </summary>
        /// <param name="updateIDs">the IDs</param>
        /// <param name="fullRefresh">full refresh</param>
        private void OnUpdateFiles(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // A null result makes the update return without refreshing the list.
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            if (!invokeRequired.HasValue)
            {
                return;
            }

            if (invokeRequired == true)
            {
                // This re-posts the same call to the UI thread. The second pass sees no invoke
                // needed and reaches UpdateList, so this list build is started from the UI
                // thread.
                BeginInvoke(new UpdatesDelegate(OnUpdateFiles), updateIDs, fullRefresh);
                return;
            }
            
            UpdateList();
        }

        #endregion

        #region Page Update

        /// <summary>
        /// Starts the Next Page Update
        /// </summary>
        private void StartPageUpdate()
        {
            _unrecognisedFilesGeneralPage.Title = string.Format(Localized.Resources.Properties.Resources.Workflow_FastArea_UnrecognizedFileTitle, _selectedHF.Name);
            UpdateList();
            // This subscribes after the first list build. Every StartPageUpdate follows
            // StopPageUpdate, so at most one handler stays attached.
            _cpSystem.UpdatesCollector.UpdatesFileEvent += OnUpdateFiles;
        }

        /// <summary>
        /// Stops the Page Update
        /// </summary>
        private void StopPageUpdate()
        {
            _selectedHF = null;
            // This placeholder title is shown while no hotfolder with unsupported files is
            // selected.
            _unrecognisedFilesGeneralPage.Title = string.Format(Localized.Resources.Properties.Resources.Workflow_FastArea_UnrecognizedFileTitle, Localized.Resources.Properties.Resources.UnrecognisedUnknownFile);
            _cpSystem.UpdatesCollector.UpdatesFileEvent -= OnUpdateFiles;
        }

        /// <summary>
        /// Stars to Update the List
        /// </summary>
        private void UpdateList()
        {
            if (_selectedHF == null || string.IsNullOrEmpty(_selectedHF.Path))
            {
                // Nothing to do
                return;
            }

           // A request that arrives while a background build is queued or running is counted and
           // returns; that build runs the list once more when it has finished.
           if (Interlocked.Increment(ref _reportBuildRequests) > 1)
            {
                // Allready running
                return;
            }

            IHotfolder selectedHF = _selectedHF;
            XMLFilesReport.FileProcessingStatusReport report = new XMLFilesReport.FileProcessingStatusReport(_cpSystem.SystemDB.DBGUI);

            // The list is built on a thread-pool thread so the database query stays off the UI
            // thread. Only SetFiles is posted back with BeginInvoke.
            ThreadPool.QueueUserWorkItem((data) =>
                {
                    try
                    {
                        // Only files of the selected hotfolder in the Failed state are listed. The
                        // report's ResultList is filled here directly rather than through Create.
                        var items =
                            _cpSystem.SystemDB.DBGUI.GetHotfolderFileByStatus(((IElement)selectedHF).ID, FileProcessState.Failed);

                        IDictionary<Workflow.FileReportEntry, Workflow.FileReportEntry> theFileAndPages = report.ResultList;

                        // With no failed files the report stays empty and is still posted, so
                        // SetFiles clears the list.
                        if (items != null) foreach (var item in items)
                        {
                            // The same entry object is used as both key and value.
                            Workflow.FileReportEntry file = new Workflow.FileReportEntry(item.FilePathName, item.Status, item.CreatedDate);

                            // An entry whose key is already present is skipped, so Add never
                            // throws on a repeated file.
                            if (!theFileAndPages.Keys.Contains(file))
                            {
                                theFileAndPages.Add(file, file);
                            }
                        }

                        // The report goes to SetFiles as an argument.
                        BeginInvoke(new CallSetFiles(_unrecognisedFilesGeneralPage.SetFiles),
                                                                report);
                    }
                    catch (Exception ex)
                    {
                        // A failed build is logged and not rethrown, so SetFiles is not called for
                        // it.
                        Logging.Log(ex);
                    }
                    finally
                    {
                        // The count is cleared on every exit, including a logged exception, so the
                        // next UpdateList can start again.
                        if (Interlocked.Exchange(ref _reportBuildRequests, 0) > 1)
                            UpdateList();
                    }
                });
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UnrecognizedFilesFastArea));
            this.tcUnrecognizedFileFastArea = new QuarorioTabControl();
            this.SuspendLayout();
            // 
            // tcUnrecognizedFileFastArea
            // 
            resources.ApplyResources(this.tcUnrecognizedFileFastArea, "tcUnrecognizedFileFastArea");
            this.tcUnrecognizedFileFastArea.BackColor = Color.Transparent;
            this.tcUnrecognizedFileFastArea.BorderColor = Color.FromArgb(181, 203, 224);
            this.tcUnrecognizedFileFastArea.BorderDisabledColor = Color.FromArgb(219, 219, 219);
            this.tcUnrecognizedFileFastArea.HeaderColor = Color.FromArgb(207, 226, 243);
            this.tcUnrecognizedFileFastArea.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
            this.tcUnrecognizedFileFastArea.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
            this.tcUnrecognizedFileFastArea.HeaderHoverColor = Color.FromArgb(237, 244, 251);
            this.tcUnrecognizedFileFastArea.HeaderItemHeight = 22;
            this.tcUnrecognizedFileFastArea.HeaderSelectedColor = Color.White;
            this.tcUnrecognizedFileFastArea.HeaderSelectedTextColor = Color.FromArgb(0, 70, 185);
            this.tcUnrecognizedFileFastArea.HeaderTextColor = Color.FromArgb(0, 70, 185);
            this.tcUnrecognizedFileFastArea.HeaderTextFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.tcUnrecognizedFileFastArea.Name = "tcUnrecognizedFileFastArea";
            // 
            // UnrecognizedFilesFastArea
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this.tcUnrecognizedFileFastArea);
            resources.ApplyResources(this, "$this");
            this.Name = "UnrecognizedFilesFastArea";
            this.ResumeLayout(false);
        }

        #endregion
    }

    #endregion
}
