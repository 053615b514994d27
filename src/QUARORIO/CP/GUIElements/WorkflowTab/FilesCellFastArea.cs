/*
 * Shows, in a single "Overview" tab, the names of the files that belong to the cell selected in a
 * workflow overview. The cell can be a plain hotfolder, a hotfolder with a workflow, a printer, or
 * an unrecognized-file cell. Each selection change drops the previous selection and its update
 * subscriptions, looks up the hotfolder, workflow and printer in the system pools, sets the page
 * title and starts a rebuild of the list. The nested FilesCellFastAreaDbUpdate does each rebuild
 * on a thread-pool thread: it reads hotfolder file-info XML from the database, filters the entries
 * by workflow and printer ID and strips their paths. File and image events from the updates
 * collector start further rebuilds; requests that arrive while a rebuild runs collapse into one
 * follow-up run.
 */
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.BasicTypes.States;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls;
using QUARORIO.Controls.WorkflowView.Enums;
using QUARORIO.Controls.WorkflowView.EventArguments;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Tools.XML;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Types;
using System.Xml;
using System.Collections.Generic;
using System;

namespace QUARORIO.CP.GUIElements.WorkflowTab
{
    /// <summary>
    /// UserControl for wf/hs overview FastArea
    /// </summary>
    public partial class FilesCellFastArea : UserControl, IDetailView
    {
        #region Fields

        /// <summary>
        /// The current selection. StopPageUpdate clears all four fields and OnCellSelected fills
        /// them before StartPageUpdate reads them; a null _selectedHF means there is nothing to
        /// list.
        /// </summary>
        private IHotfolder _selectedHF;
        private IWorkflow _selectedWF;
        private PrinterBase _selectedPrinter;
        /// <summary>
        /// Set when the cell names a workflow ID that the workflow pool cannot resolve. Create then
        /// skips the hotfolder XML, so only unrecognized files can appear, and no image updates are
        /// subscribed.
        /// </summary>
        private bool _isUnrecFileCell;
        private ICPSystem _cpSystem;
        private IWorkflowOverViewSelection _cellSelectionMgr;

        private QuarorioTabPage _filesCellTabPage;
        private FilesCellFastAreaGeneral _filesCellGeneralPage;
        /// <summary>
        /// The rebuild currently running on a worker thread, or null. UpdateList sets it and
        /// FinishUpdate clears it; _updatePending records that another rebuild was requested in the
        /// meantime.
        /// </summary>
        private FilesCellFastAreaDbUpdate _update;
        private bool _updatePending;

        /// <summary>
        /// Element names in the file-info XML: each "Combo" child of the root carries "URL",
        /// "WorkflowID" and "PrinterID" elements.
        /// </summary>
        private const string FILE_STR = "File";
        private const string URL_STR = "URL";
        private const string COMBO_STR = "Combo";
        private const string WF_ID_STR = "WorkflowID";
        private const string PRINTER_ID_STR = "PrinterID";
        private const string BACK_SLASH_STR = @"\";

        #endregion

        /// <summary>
        /// Signature used to hand the rebuilt list back to FinishUpdate on the UI thread.
        /// </summary>
        private delegate void CallSetFiles(List<string> fileNames);

        #region Properties

        // uses internally from enclosing form
        public IWorkflowOverViewSelection CellSelectionMgr
        {
            // Unhooks OnCellSelected from the previous source first, so the old source can no
            // longer drive this control. The property has no getter.
            set
            {
                // deregister event
                if (_cellSelectionMgr != null)
                    _cellSelectionMgr.OverviewSelectionChanged -= OnCellSelected;

                _cellSelectionMgr = value;  // set new value

                // register event
                _cellSelectionMgr.OverviewSelectionChanged += OnCellSelected;
            }
        }

        /// <summary>
        /// Indicates whether there is a default selection in the cells page. If there is no selection
        /// then this tab should be disabled
        /// </summary>
        public bool HasSelection
        {
            // Always true, so this tab is never disabled for lack of a selection.
            get { return true; }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must create tcFilesCellFastArea before Init recolors it and
        /// SetupTabControl adds the page. The page must exist before its controls are hooked below.
        /// No list is built until the first selection event.
        /// </summary>
        public FilesCellFastArea(ICPSystem system, IWorkflowOverViewSelection cellSelectionMgr)
        {
            InitializeComponent();
            Init();
            SetupTabControl();

            _cpSystem = system;
            _cellSelectionMgr = cellSelectionMgr;
            _cellSelectionMgr.OverviewSelectionChanged += OnCellSelected;
            

            // Only the page's direct child controls are hooked here, together with the page
            // itself.
            for (int count = 0; count < _filesCellGeneralPage.Controls.Count; count++)
            {
                _filesCellGeneralPage.Controls[count].MouseEnter += FastAreaMouseEnter;
            }

            _filesCellGeneralPage.MouseEnter += FastAreaMouseEnter;            
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Replaces the designer's fixed border and disabled-header colors with colors from the
        /// current product palette.
        /// </summary>
        private void Init()
        {
            tcFilesCellFastArea.BorderColor = ProductPalette.Current.GetColor(ProductColors.Color23);
            tcFilesCellFastArea.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.Color27);
        }

        private void SetupTabControl()
        {
            _filesCellGeneralPage = new FilesCellFastAreaGeneral();
            _filesCellTabPage = new QuarorioTabPage(Resources.Overview, _filesCellGeneralPage);

            tcFilesCellFastArea.AddNewTab(_filesCellTabPage);
        }

        /// <summary>
        /// Moves keyboard focus to the general page when the pointer enters it, but only while its
        /// form already holds focus.
        /// </summary>
        private void FastAreaMouseEnter(object sender, EventArgs e)
        {
            if (_filesCellGeneralPage.ParentForm.ContainsFocus)
            {
                _filesCellGeneralPage.Focus();
            }
        }

        /// <summary>
        /// StopPageUpdate runs before the cell-type check, so selecting a non-hotfolder cell leaves
        /// no selection and no update subscriptions, while the page keeps its last title and files.
        /// </summary>
        private void OnCellSelected(object sender, WFOverviewSelectionChangedEventArgs selArgs)
        {
            StopPageUpdate();

            if (selArgs.TheCellType != CellType.HotFolder)
                return;

            _selectedHF = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(selArgs.Hotfolder);

            // Equal hotfolder and workflow IDs mark a plain hotfolder cell, and _selectedWF stays
            // null. Otherwise a workflow the pool cannot resolve marks an unrecognized-file cell;
            // a resolved workflow replaces the hotfolder with the workflow's own.
            if (selArgs.Hotfolder != selArgs.Workflow)
            {
                _selectedWF = _cpSystem.SystemPools.WorkflowPool.GetWorkflow(selArgs.Workflow);

                if (_selectedWF == null)
                {
                    // Unrec file, special selection
                    _isUnrecFileCell = true;
                    _selectedHF = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(selArgs.Hotfolder);
                }
                else
                {
                    _selectedHF = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(_selectedWF.Hotfolder);
                }
            }

            // May be null when the cell has no printer; StartPageUpdate picks the title format
            // from this.
            _selectedPrinter = _cpSystem.SystemPools.PrinterPool.GetPrinter(selArgs.PrinterID);

            StartPageUpdate();
        }

        /// <summary>
        /// The collector may raise this on another thread; BeginInvoke reposts the call to the UI
        /// thread without blocking the caller. The arguments are ignored, so any change triggers a
        /// full rebuild.
        /// </summary>
        private void OnUpdateFiles(UpdateItem[] updateIDs, bool fullRefresh)
        {
            if (InvokeCheck.InvokeRequiredShort(this) == true)
            {
                BeginInvoke(new UpdatesDelegate(OnUpdateFiles), updateIDs, fullRefresh);
                return;
            }

            UpdateList();
        }

        private void OnUpdateImages(UpdateItem[] updateIDs, bool fullRefresh)
        {
            if (InvokeCheck.InvokeRequiredShort(this) == true)
            {
                BeginInvoke(new UpdatesDelegate(OnUpdateImages), updateIDs, fullRefresh);
                return;
            }

            UpdateList();
        }

        /// <summary>
        /// Example: no printer and workflow "A" gives the without-printer format filled with "A".
        /// File events are subscribed only in the branch with no printer and no workflow, and image
        /// events for every cell except unrecognized ones. StopPageUpdate removes both.
        /// </summary>
        private void StartPageUpdate()
        {
            if (_selectedPrinter == null)
            {
                if (_selectedWF != null)     // no printer, but WF => title with WF name
                {
                    _filesCellGeneralPage.Title = string.Format(Resources.Workflow_FastArea_CellTitleWithoutPrinter, _selectedWF.Name);
                }
                else
                {
                    if (_isUnrecFileCell)
                    {
                        // Unrec file, special selection
                        _filesCellGeneralPage.Title = string.Format(Resources.Workflow_FastArea_UnrecognizedFileTitle, _selectedHF.Name);
                    }
                    else
                    {
                        // no printer, no WF => title with HF name
                        _filesCellGeneralPage.Title = string.Format(Resources.Workflow_FastArea_CellTitleWithoutPrinter, _selectedHF.Name);
                    }   

                    _cpSystem.UpdatesCollector.UpdatesFileEvent += OnUpdateFiles;
                }
            }
            else if (_selectedWF != null) // printer and WF => title with both names
            {
                _filesCellGeneralPage.Title = String.Format(Resources.Workflow_FastArea_CellTitleWithPrinter, _selectedWF.Name, _selectedPrinter.PrinterName);
            }
            else // printer and no WF => title with HF and printer name
            {
                _filesCellGeneralPage.Title = string.Format(Resources.Workflow_FastArea_CellTitleWithPrinter, _selectedHF.Name, _selectedPrinter.PrinterName);
            }
            // The first rebuild is queued before the image subscription is made.
            UpdateList();   // start first update

            if (!_isUnrecFileCell)
            {
                _cpSystem.UpdatesCollector.UpdatesImageEvent += OnUpdateImages;
            }
        }

        private void StopPageUpdate()
        {
            _selectedHF = null;
            _selectedWF = null;
            _selectedPrinter = null;
            _isUnrecFileCell = false;

            _cpSystem.UpdatesCollector.UpdatesFileEvent -= OnUpdateFiles;
            _cpSystem.UpdatesCollector.UpdatesImageEvent -= OnUpdateImages;
        }

        private void UpdateList()
        {
            if (_selectedHF == null)
                return;

            // Only one rebuild runs while _update is set; a call that arrives during a running
            // rebuild is remembered and run once that rebuild has finished.
            if (_update != null)   // already another Update running
            {
                _updatePending = true;
                return;
            }

            // The list is built on a thread-pool thread so database reads and XML parsing run off
            // the UI thread. Each run creates its own FilesCellFastAreaDbUpdate on the UI thread
            // from the selection fields as they are at that moment, and FinishUpdate is called
            // back through BeginInvoke because it touches controls.
            FilesCellFastAreaDbUpdate update = new FilesCellFastAreaDbUpdate(_cpSystem, _selectedHF, _selectedWF, _selectedPrinter);
            // Copied so that the worker uses the value from queue time, even if StopPageUpdate
            // resets the field while the work item runs.
            bool isUnrecFileCell = _isUnrecFileCell;
            _update = update;
            System.Threading.ThreadPool.QueueUserWorkItem((data) =>
            {
                // Stays null when Create throws. FinishUpdate then keeps the files already shown
                // but still clears _update.
                List<string> fileNames = null;
                try
                {
                    update.Create(isUnrecFileCell);
                    fileNames = update.FileNames;
                }
                catch (Exception ex)
                {
                    Logging.Log(ex);
                }
                finally
                {
                    // Cleared by FinishUpdate so that the next UpdateList can start even when
                    // Create or the XML parsing threw.
                    try
                    {
                        // BeginInvoke throws InvalidOperationException when the control has no
                        // window handle; that case is only logged.
                        BeginInvoke(new CallSetFiles(FinishUpdate), fileNames);
                    }
                    catch (InvalidOperationException ex)
                    {
                        Logging.Log(ex);
                    }
                }
            });
        }

        /// <summary>
        /// Runs on the UI thread. Example: three update events that arrive during one rebuild set
        /// _updatePending once, so exactly one more rebuild follows this one.
        /// </summary>
        private void FinishUpdate(List<string> fileNames)
        {
            if (fileNames != null)
                _filesCellGeneralPage.SetFiles(fileNames);

            _update = null;
            if (_updatePending)
            {
                _updatePending = false;
                UpdateList();
            }
        }

        #endregion
        
        #region FilesCellFastAreaDbUpdate

        /// <summary>
        /// DB interaction for FilesCellFastArea
        /// </summary>
        private class FilesCellFastAreaDbUpdate
        {
            /// <summary>
            /// The selection as it was when the rebuild was created on the UI thread; the worker
            /// thread only reads it.
            /// </summary>
            readonly ICPSystem _cpSystem;
            readonly IHotfolder _selectedHF;
            readonly IWorkflow _selectedWF;
            readonly PrinterBase _selectedPrinter;

            /// <summary>
            /// If the hotfolder file-info read fails, FileNames stays empty. Otherwise matching
            /// hotfolder entries come first, then unrecognized files. Unrecognized names are added
            /// as stored, without path stripping or duplicate checks.
            /// </summary>
            public void Create(bool isUnrecFileCell)
            {
                string hotfolderfileInfos = String.Empty;
                string holdWorkflowfileInfos = String.Empty;

                //Get all hotfolder files
                if (!_cpSystem.SystemDB.DBGUI.GetHotfolderFileInfos(_selectedHF.ID, ref hotfolderfileInfos))
                    return;

                // don't extract any info for HF
                if (!isUnrecFileCell)
                {
                    if (!String.IsNullOrEmpty(hotfolderfileInfos))
                        FileNames.AddRange(ReadFileInfoXml(hotfolderfileInfos));
                }

                // Only if no WF and printer selected then we also want to see the "Unrecognized files"
                if (_selectedWF == null && _selectedPrinter == null)
                {
                    // The new list is replaced at once by the database result; a null or empty
                    // result adds nothing.
                    List<FileReportEntryBase> unrecognizedFilesList = new List<FileReportEntryBase>();
                    unrecognizedFilesList = _cpSystem.SystemDB.DBGUI.GetHotfolderFileByStatus(_selectedHF.ID, FileProcessState.UnrecognizedByUserWF);
                    if (unrecognizedFilesList != null && unrecognizedFilesList.Count > 0)
                    {
                        foreach (FileReportEntryBase file in unrecognizedFilesList)
                        {
                            FileNames.Add(file.FileName);
                        }
                    }
                }
            }

            /// <summary>
            /// Filter, for example: printer P and workflow W selected means PrinterID must equal P
            /// and WorkflowID must equal W; P alone accepts any workflow; W alone needs WorkflowID
            /// W; neither accepts every entry. Names are stripped of their path, duplicates are
            /// dropped and first-seen order is kept. A missing element or a malformed GUID throws
            /// to the worker's catch.
            /// </summary>
            private List<string> ReadFileInfoXml(string fileInfoXml)
            {
                List<string> resultFileNames = new List<string>();

                // workflow file Infos
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external resources such as DTDs are not fetched while the
                // database text is parsed.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(fileInfoXml);

                XmlNode rootNode = xmlDoc.DocumentElement;
                XmlNode node = rootNode.FirstChild;

                Guid workflowID = Guid.Empty;
                Guid printerID = Guid.Empty;
                string fileName = String.Empty;
                XmlNode innerNode = null;

                // Only the root's direct children named "Combo" are used; other siblings are
                // skipped.
                while (node != null)
                {
                    if (node.Name == COMBO_STR)
                    {
                        innerNode = XmlTool.GetXmlNode(node, URL_STR);
                        fileName = innerNode.InnerText;

                        innerNode = XmlTool.GetXmlNode(node, WF_ID_STR);
                        workflowID = new Guid(innerNode.InnerText);
                        
                        innerNode = XmlTool.GetXmlNode(node, PRINTER_ID_STR);
                        printerID = new Guid(innerNode.InnerText);
                        
                        // File passed all immutables (Hotfolder/WF close/open) and not unrecognized
                        bool juckerCardPass = false;

                        // append Printer, WF and Filename
                        if (_selectedWF == null && _selectedPrinter == null)
                        {
                            juckerCardPass = true;
                        }
                        else if (_selectedPrinter != null && printerID == _selectedPrinter.PrinterID)
                        {
                            if (_selectedWF != null && workflowID == _selectedWF.ID)
                            {
                                juckerCardPass = true;
                            }
                            else if (_selectedWF == null)
                            {
                                juckerCardPass = true;
                            }
                        }
                        else if (_selectedWF != null && workflowID == _selectedWF.ID && _selectedPrinter == null)
                        {
                            juckerCardPass = true;
                        }

                        if (juckerCardPass && !resultFileNames.Contains(CutPathFromFileName(fileName)))
                        {
                            resultFileNames.Add(CutPathFromFileName(fileName));
                        }
                    }

                    node = node.NextSibling;
                }

                // Read on-hold workflow files
                string holdWorkflowfileInfos = string.Empty;
                // Held-workflow entries are read only here, so only when the hotfolder XML was
                // non-empty and the cell is not an unrecognized-file cell. A failed read counts as
                // no held files.
                if(_cpSystem.SystemDB.DBGUI.GetHotfolderFileInfosOfHeldWorkflow(_selectedHF.ID, ref holdWorkflowfileInfos) == false)
                    holdWorkflowfileInfos = string.Empty;

                if (!String.IsNullOrEmpty(holdWorkflowfileInfos))
                {
                    xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(holdWorkflowfileInfos);

                    rootNode = xmlDoc.DocumentElement;
                    node = rootNode.FirstChild;
   
                    workflowID = Guid.Empty;
                    fileName = string.Empty;
                    innerNode = null;               

                    // Held entries pass when nothing is selected or when only a workflow is
                    // selected and its ID matches. With a printer selected, no held entry is
                    // added. They share the duplicate check with the entries above.
                    while (node != null)
                    {
                        if (node.Name == COMBO_STR)
                        {
                            innerNode = XmlTool.GetXmlNode(node, URL_STR);
                            fileName = innerNode.InnerText;

                            innerNode = XmlTool.GetXmlNode(node, WF_ID_STR);
                            workflowID = new Guid(innerNode.InnerText);

                            // File passed all immutables (Hotfolder/WF close/open) and not unrecognized
                            bool juckerCardPass = false;

                            // append Printer, WF and Filename
                            if (_selectedWF == null && _selectedPrinter == null)
                            {
                                juckerCardPass = true;
                            }
                            else if (_selectedPrinter != null && printerID == _selectedPrinter.PrinterID)
                            {
                                // This cannot happen for on-hold jobs
                            }
                            else if (_selectedWF != null && workflowID == _selectedWF.ID && _selectedPrinter == null)
                            {
                                juckerCardPass = true;
                            }

                            if (juckerCardPass && !resultFileNames.Contains(CutPathFromFileName(fileName)))
                            {
                                resultFileNames.Add(CutPathFromFileName(fileName));
                            }
                        }

                        node = node.NextSibling;
                    }
                }

                return resultFileNames;
            }

            /// <summary>
            /// Example: "C:\in\a.pdf" gives "a.pdf". Only backslashes count, and a backslash at
            /// index 0 is kept because the test is greater than zero.
            /// </summary>
            private string CutPathFromFileName(string filePathName)
            {
                int iLastBackSlash = filePathName.LastIndexOf(BACK_SLASH_STR);
                string fileName = filePathName;

                if (iLastBackSlash > 0)
                {
                    //Strip the path of the file
                    fileName = filePathName.Substring(iLastBackSlash + 1, filePathName.Length - (iLastBackSlash + 1));
                }
                return fileName;
            }

            /// <summary>
            /// Filled by Create; the worker reads it after Create returns.
            /// </summary>
            public List<String> FileNames = new List<string>();

            public FilesCellFastAreaDbUpdate(ICPSystem cpSystem, IHotfolder hf, IWorkflow wf, PrinterBase printer)
            {
                _cpSystem = cpSystem;
                _selectedHF = hf;
                _selectedWF = wf;
                _selectedPrinter = printer;
            }
        }
        #endregion
    }
}
