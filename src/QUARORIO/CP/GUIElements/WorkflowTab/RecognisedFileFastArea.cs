using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls;
using QUARORIO.Controls.WorkflowView.EventArguments;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools;
using QUARORIO.Types;
using Logging = BasicTools.Logging.Logging;

namespace QUARORIO.CP.GUIElements.WorkflowTab
{
    #region Class RecognisedFileFastArea
    /// <summary>
    /// Control for Recognised Files  FastArea
    /// </summary>
    public class RecognisedFileFastArea : UserControl, IDetailView
    {
        #region Event Handler

        /// <summary>
        /// Called when the HotFolder Report has been completed
        /// </summary>
        /// <param name="theFileProcessingStatusReport"></param>
        private delegate void CallSetFiles(XMLFilesReport.FileProcessingStatusReport theFileProcessingStatusReport);

        #endregion

        #region Private Definitions

        private QuarorioTabPage _recognisedFilesTabPage;
        private RecognisedFilesFastAreaGeneral _recognisedFilesGeneralPage;

        private ICPSystem _cpSystem;

        private IHotfolder _selectedHF;

        private IWorkflowOverViewSelection _cellSelectionMgr; // Used to connect from the OV Selection Mgr

        private bool _withUnrecognizedAndFoundFiles;
  
        private int _reportBuildRequests; // Requests since the running background build was queued; 0 while none is queued or running

        private IContainer components = null;

        private QuarorioTabControl tcRecognizedFileFastArea;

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
        public RecognisedFileFastArea()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Initialize the tab control
        /// </summary>
        private void Init()
        {
            // This runs after InitializeComponent so the product palette overrides the designer's
            // border and disabled-header colours.
            tcRecognizedFileFastArea.BorderColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.MainPane_NormalTabHeaderBorder);
            tcRecognizedFileFastArea.HeaderDisabledColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.MainPane_DisabledTabHeaderBackground);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cellSelectionMgr">Selects Cells</param>
        /// <param name="cpSystem">Controller interface</param>
        public RecognisedFileFastArea(IWorkflowOverViewSelection cellSelectionMgr, ICPSystem cpSystem)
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
            _recognisedFilesGeneralPage = new RecognisedFilesFastAreaGeneral();
            _recognisedFilesTabPage = new QuarorioTabPage(Localized.Resources.Properties.Resources.Overview, _recognisedFilesGeneralPage);
            
            tcRecognizedFileFastArea.AddNewTab(_recognisedFilesTabPage);
        }

        #endregion

        #region React on others

        /// <summary>
        /// Called in the event a Cell is selected
        /// </summary>
        /// <param name="sender">The Sender</param>
        /// <param name="selArgs">The Args</param>
        private void OnCellSelected(object sender, WFOverviewSelectionChangedEventArgs selArgs)
        {
            // This runs on every selection, supported or not. It clears the hotfolder, resets the
            // title to the placeholder and unsubscribes, so an unsupported cell leaves the panel
            // idle.
            StopPageUpdate();  // Perhpas the newly selected thing is not supported by the detailView
            
            if (selArgs.TheCellType != QUARORIO.Controls.WorkflowView.Enums.CellType.RecognisedFiles &&
                selArgs.TheCellType != QUARORIO.Controls.WorkflowView.Enums.CellType.AllFiles)
            {
                return;  // We only know about this two
            }

            // Only AllFiles cells ask Create for unrecognised and found files
            // as well. The same flag picks the title above.
            _withUnrecognizedAndFoundFiles = selArgs.TheCellType == QUARORIO.Controls.WorkflowView.Enums.CellType.AllFiles;
            _selectedHF = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(selArgs.Hotfolder);
            
            // StopPageUpdate has already nulled the field, so a failed lookup leaves the panel
            // idle.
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
            // The update IDs and the fullRefresh flag are not used. Every file update rebuilds the
            // whole list.
            UpdateList();
        }

        #endregion

        #region Page Update

        /// <summary>
        /// Starts the Next Page Update
        /// </summary>
        private void StartPageUpdate()
        {
            if (_withUnrecognizedAndFoundFiles)
            {
                _recognisedFilesGeneralPage.Title = string.Format(Localized.Resources.Properties.Resources.Workflow_FastArea_CellTitleWithoutPrinter, _selectedHF.Name);
            }
            else
            {
                _recognisedFilesGeneralPage.Title = string.Format(Localized.Resources.Properties.Resources.Workflow_FastArea_RecognizedFileTitle, _selectedHF.Name);
            }

            UpdateList();
            // This subscribes after the first list build. Every StartPageUpdate is preceded by
            // StopPageUpdate, so at most one handler stays attached.
            _cpSystem.UpdatesCollector.UpdatesFileEvent += OnUpdateFiles;
        }

        /// <summary>
        /// Stops the Page Update
        /// </summary>
        private void StopPageUpdate()
        {
            _selectedHF = null;
            // This placeholder title is shown while nothing supported is selected.
            _recognisedFilesGeneralPage.Title = string.Format(Localized.Resources.Properties.Resources.Workflow_FastArea_RecognizedFileTitle, Localized.Resources.Properties.Resources.UnrecognisedUnknownFile);
            
            _cpSystem.UpdatesCollector.UpdatesFileEvent -= OnUpdateFiles;
        }

        /// <summary>
        /// Stars to Update the List
        /// </summary>
        private void UpdateList()
        {
            // With no hotfolder selected, or one without a path, no build is started.
            if (_selectedHF == null || string.IsNullOrEmpty(_selectedHF.Path))
            {
                // Nothing to do
                return;
            }

            // A request that arrives while a background build is queued or running is counted and
            // returns at once; that build runs the list once more when it has finished.
            if (Interlocked.Increment(ref _reportBuildRequests) > 1)
            {
                // Allready running
                return;
            }
            IElement selectedElement = (IElement)_selectedHF;
            bool withUnrecognizedAndFoundFiles = _withUnrecognizedAndFoundFiles;

            // The report is built on a thread-pool thread so the database query does not block the
            // UI. Only the hand-over to the page goes back through BeginInvoke, because the page
            // is a control owned by the UI thread.
            ThreadPool.QueueUserWorkItem((data) =>
                {
                    try
                    {
                        XMLFilesReport.FileProcessingStatusReport report = new XMLFilesReport.FileProcessingStatusReport(_cpSystem.SystemDB.DBGUI);
                        report.Create(selectedElement.ID, withUnrecognizedAndFoundFiles, false);
                        // BeginInvoke posts without waiting. The report is passed to SetFiles as
                        // an argument.
                        BeginInvoke(new CallSetFiles(_recognisedFilesGeneralPage.SetFiles),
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
                        // Clearing the count here is what lets the next UpdateList start a new
                        // build. This happens whether Create succeeded or threw.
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
            if (disposing)
            {
                if (_cellSelectionMgr != null)
                {
                    _cellSelectionMgr.OverviewSelectionChanged -= OnCellSelected;
                }
                if (_cpSystem != null)
                {
                    _cpSystem.UpdatesCollector.UpdatesFileEvent -= OnUpdateFiles;
                }
            }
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RecognisedFileFastArea));
            this.tcRecognizedFileFastArea = new QuarorioTabControl();
            this.SuspendLayout();
            // 
            // tcRecognizedFileFastArea
            // 
            resources.ApplyResources(this.tcRecognizedFileFastArea, "tcRecognizedFileFastArea");
            this.tcRecognizedFileFastArea.BackColor = Color.Transparent;
            this.tcRecognizedFileFastArea.BorderColor = Color.FromArgb(181, 203, 224);
            this.tcRecognizedFileFastArea.BorderDisabledColor = Color.FromArgb(219, 219, 219);
            this.tcRecognizedFileFastArea.HeaderColor = Color.FromArgb(207, 226, 243);
            this.tcRecognizedFileFastArea.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
            this.tcRecognizedFileFastArea.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
            this.tcRecognizedFileFastArea.HeaderHoverColor = Color.FromArgb(237, 244, 251);
            this.tcRecognizedFileFastArea.HeaderItemHeight = 22;
            this.tcRecognizedFileFastArea.HeaderSelectedColor = Color.White;
            this.tcRecognizedFileFastArea.HeaderSelectedTextColor = Color.FromArgb(0, 70, 185);
            this.tcRecognizedFileFastArea.HeaderTextColor = Color.FromArgb(0, 70, 185);
            this.tcRecognizedFileFastArea.HeaderTextFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.tcRecognizedFileFastArea.Name = "tcRecognizedFileFastArea";
            // 
            // RecognisedFileFastArea
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this.tcRecognizedFileFastArea);
            this.Name = "RecognisedFileFastArea";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #endregion
    }

    #endregion
}
