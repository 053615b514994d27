/*
 * Keeps the workflow overview grid in step with the system's hotfolders, workflows and printers,
 * and with their file and image counts. A full refresh rebuilds an in-memory model of hotfolder,
 * workflow and printer containers from the system pools and hands a snapshot of it to the view.
 * Change notifications from the updates collector then patch that model and the view one row at a
 * time. Hotfolder, workflow and printer changes are applied on the thread that raises the
 * collector event. File, image and job changes are only queued under a lock; a background thread
 * started in Init drains the queue and recounts the affected hotfolders, and Exit stops that
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.GUIElements.WorkflowTab.ExpandPersistor;
using QUARORIO.CP.Printer;
using QUARORIO.Controls.WorkflowView.DataModel;
using QUARORIO.Controls.WorkflowView.EventArguments;
using QUARORIO.Controls.WorkflowView.Interfaces;
using QUARORIO.Controls.WorkflowView.Enums;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using QUARORIO.CPTypes.System;
using QUARORIO.Controls;
using QUARORIO.Localized.Resources.Properties;
using static QUARORIO.CP.UserActionScheduler;
using QUARORIO.Db;
using QUARORIO.CPTypes;
using QUARORIO.FilterEngine;
using QUARORIO.Types;
using QUARORIO.BasicTypes.States;
using Logging = BasicTools.Logging;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Sits between the overview view and the system: it owns the row model shown in the view,
    /// turns collector notifications into model and view updates, and relays the view's selection
    /// changes to its own listeners.
    /// </summary>
    public class WorkflowOverViewController : IWorkflowOverViewSelection
    {
        #region Variables

        /// <summary>
        /// Raised with the view's own event args each time the user changes the selection;
        /// selections set from code through the Select and Deselect methods do not raise it.
        /// </summary>
        public event EventHandler<WFOverviewSelectionChangedEventArgs> OverviewSelectionChanged;
        /// <summary>
        /// Raised right after OverviewSelectionChanged, with empty event args, so listeners can
        /// refresh dependent UI.
        /// </summary>
        public event EventHandler SelectedChangedUpdateUI;
        /// <summary>
        /// Source of the pools, the database access and the updates collector that every lookup in
        /// this class goes through.
        /// </summary>
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        /// <summary>
        /// The grid that receives every model change; it is also the source of selection and expand
        /// events.
        /// </summary>
        private IWorkflowView _workflowView;//wf ovreview GUI
        /// <summary>
        /// Loop condition of the background worker; Init sets it before starting the thread, and
        /// Exit clears it so the next wake-up ends the loop.
        /// </summary>
        private bool _initialized = false;
        /// <summary>
        /// Remembers which hotfolder rows are expanded; it is loaded in Init, saved in Exit and
        /// read back on every full refresh.
        /// </summary>
        private readonly WorkflowTab.ExpandPersistor.ExpandPersistor _expandPersistor = new WorkflowTab.ExpandPersistor.ExpandPersistor();
        /// <summary>
        /// Background thread running DataUpdateHandler, which drains the queued file, image and job
        /// changes.
        /// </summary>
        private Thread _dataUpdateHandler;
        
        /// <summary>
        /// Current row model; each full refresh disposes it and replaces it with a new instance, so
        /// hold no reference to it across a refresh.
        /// </summary>
        private IHfWfUpdateContainer _hfWfUpdateContainer = new HfWfUpdateContainer();
        /// <summary>
        /// Guards the five pending-change fields below; the collector handlers write them and
        /// DataUpdateHandler copies and clears them under this lock.
        /// </summary>
        private readonly object _syncLock = new object();
        /// <summary>
        /// Wakes the worker when a handler has queued work. It starts signaled, so the worker's
        /// first WaitOne returns at once; that first pass finds empty queues and changes nothing.
        /// </summary>
        private readonly AutoResetEvent _event = new AutoResetEvent(true);
        /// <summary>
        /// Set when a file or image notification asks for a full refresh; on the next pass it
        /// supersedes every other queued item.
        /// </summary>
        private bool _fullRefresh;
        /// <summary>
        /// Set when files were inserted or deleted; on the next pass all hotfolder file reports are
        /// recounted instead of only the changed files.
        /// </summary>
        private bool _filesToAddRemove;
        /// <summary>
        /// IDs of files whose parameters or state changed, without duplicates; they are compared
        /// against _cachedFiles to find the hotfolders to recount.
        /// </summary>
        private List<Guid> _filesToUpdate = new List<Guid>();
        /// <summary>
        /// IDs of frames that were inserted or changed, without duplicates; a later delete of the
        /// same frame removes it from this list.
        /// </summary>
        private List<Guid> _framesToUpdate = new List<Guid>();
        /// <summary>
        /// IDs of deleted frames, without duplicates; they are looked up in _cachedFrameWfRelation
        /// to find the workflow that lost an image.
        /// </summary>
        private List<Guid> _framesToDelete = new List<Guid>();
        /// <summary>
        /// Latest overview qualification per job ID. A later state for the same job overwrites the
        /// earlier one, so only the newest status counts.
        /// </summary>
        private Dictionary<Guid, bool> _jobsToUpdate = new Dictionary<Guid, bool>();

        /// <summary>
        /// Last seen database row per file ID, used to skip files whose row did not change. It is
        /// locked on itself because both a collector handler and the worker touch it.
        /// </summary>
        private readonly Dictionary<Guid, DbHotfolderFile> _cachedFiles = new Dictionary<Guid, DbHotfolderFile>();
        /// <summary>
        /// Last seen workflow, printer and job link per frame ID, locked on itself. Deleted frames
        /// can only be traced back to a hotfolder while their entry is still here.
        /// </summary>
        private readonly Dictionary<Guid, WorkflowPrinterForFrame> _cachedFrameWfRelation = new Dictionary<Guid, WorkflowPrinterForFrame>();
        /// <summary>
        /// Cell that was last selected, either reported by the view or set by the Select and
        /// Deselect methods. It stays null until one of them runs.
        /// </summary>
        private WFOverviewSelectionChangedEventArgs _currentCellInfo = null;
        public WFOverviewSelectionChangedEventArgs CurrentCellInfo
        {
            get
            {
                return _currentCellInfo;
            }
        }
        #endregion Variables
        
        #region WorkflowTab GUI

        /// <summary>
        /// Stores the view and the system only; nothing is subscribed and no data is loaded until
        /// Init runs.
        /// </summary>
        public WorkflowOverViewController(
            QUARORIO.Controls.WorkflowView.Interfaces.IWorkflowView iWorkflowView,
            QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            _workflowView = iWorkflowView;
            _cpSystem = cpSystem;
        }
        /// <summary>
        /// Initializes the overview with all persisted preferences and fill the overview with data.    
        /// </summary>
        public void Init()
        {
            // Collector subscriptions come first, so changes made while the rest of Init runs are
            // already caught.
            ConnectToDbUpdates();

            // Handler for selections the user makes in the view; the Select methods detach it
            // temporarily.
            _workflowView.OnSelectionChanged += WorkflowViewOnSelectionChanged;

            // Expand states must be loaded before the first full refresh, which applies them to
            // the hotfolder rows.
            _expandPersistor.Load();
            _workflowView.OnExpandedHotfolder += WorkflowViewOnExpandedHotfolder;

            // Must be true before the thread starts, or DataUpdateHandler's while condition fails
            // and the thread ends at once.
            _initialized = true;

            // The worker copies the caller's culture, so any text it formats matches the UI
            // thread.
            _dataUpdateHandler = new Thread(DataUpdateHandler)
                                 {
                                     Name = "WorkflowOverviewControllerDataUpdateHandler",
                                     CurrentCulture = Thread.CurrentThread.CurrentCulture
                                 };
            _dataUpdateHandler.Start();
        }

        /// <summary>
        /// Cleaning up ressources
        /// </summary>
        public void Exit()
        {
            // Clearing the flag and then signaling lets the worker wake, finish that one pass and
            // leave its loop.
            _initialized = false;
            // Forcing _dataUpdateHandler to terminate
            _event.Set();

            // Expand states are saved after the handler is detached, so no expand event can change
            // them while they are being written.
            _workflowView.OnExpandedHotfolder -= WorkflowViewOnExpandedHotfolder;
            _expandPersistor.Save();

            ((IDisposable)_hfWfUpdateContainer).Dispose();
        }

        /// <summary>
        /// Runs the rebuild on the caller's thread; queued file and image work is still handled
        /// separately by the worker.
        /// </summary>
        public void FullRefresh()
        {
            FullRefreshInternal();
        }

        /// <summary>
        /// Rebuilds the model keeping only hotfolders and workflows that match filterText. The text
        /// is compared as a case-insensitive substring against names, or against the hotfolder type
        /// when filterType asks for that. Only file reports are loaded here; per-workflow image
        /// counts are not reloaded.
        /// </summary>
        public void FullFilteredRefresh(string filterText, FilterType filterType)
        {
            // The toolbar's placeholder text means no filter was typed, so the current rows stay
            // as they are.
            if (filterText == Resources.WorkflowsOverviewToolbar_WorkflowFilterText_ComboButtonText)
            {
                return;
            }

            // Printers are fetched once and passed to every CreateWorkflowContainer call, so the
            // pool is not queried once per workflow.
            QUARORIO.CP.Printer.PrinterBase[] allPrinters = _cpSystem.SystemPools.PrinterPool.GetAllPrinters();

            if (_hfWfUpdateContainer != null)
            {
                ((IDisposable) _hfWfUpdateContainer).Dispose();
            }

            // Built from scratch, so hotfolders and workflows that fail the filter simply never
            // enter the model.
            _hfWfUpdateContainer = new HfWfUpdateContainer();
            // Detached while the model is rebuilt so the view cannot report selections on
            // half-built rows; it is reattached before UpdateUI.
            _workflowView.OnSelectionChanged -= WorkflowViewOnSelectionChanged;
            // load all hotfolders
            QUARORIO.Types.IHotfolder[] allHotfolders = _cpSystem.SystemPools.HotfolderPool.GetAllHotfolders();
            // A hotfolder is processed by either the type branch or the name and workflow branch,
            // and is added to the model at most once per pass.
            foreach (var hotfolder in allHotfolders)
            {
                // A container is built for every hotfolder but is only added to the model if the
                // hotfolder or one of its workflows matches.
                IHotfolderContainer lHotfolderContainer = CreateHotfolderContainer(hotfolder);
                List<IWorkflow> allWorkflows = _cpSystem.SystemPools.WorkflowPool.GetAllWorkflowsForHotfolder(lHotfolderContainer.ID);

                bool workFlowContainsHotFolder = false;
                bool hotFolderContainsFilterText = true;
                // A type filter that does not match this hotfolder's type falls through to the
                // name matching below.
                if (filterType == FilterType.HotfolderType)
                {
                    // The enum name must equal the filter text exactly; this comparison is
                    // case-sensitive, unlike the name matches.
                    if (hotfolder.HotfolderType.ToString() == filterText)
                    {
                        //if the hotfolder type is the as the filter
                        //will add to the view all the associated wfs 
                        _hfWfUpdateContainer.Hotfolders.Add(lHotfolderContainer);
                        foreach (var lWorkflow in allWorkflows)
                        {
                            // Only workflows whose Hotfolder is this hotfolder are added, even
                            // though the list was already fetched for this hotfolder.
                            if (lWorkflow.Hotfolder == hotfolder.ID)
                            {
                                IWorkflowContainer lWorkflowContainer = CreateWorkflowContainer(lWorkflow, allPrinters);
                                lHotfolderContainer.Workflows.Add(lWorkflowContainer);
                            }
                        }

                        // Skips the name matching and the workflow sort; type-matched rows keep
                        // the order the pool returned them in.
                        continue;
                    }
                }


                // A name hit adds the hotfolder right away and marks every one of its workflows as
                // shown. For example, filter "proof" on a hotfolder named "Proofing" shows all of
                // its workflows.
                if (hotfolder.Name.ToLowerInvariant().Contains(filterText.ToLowerInvariant()))
                {
                    // Despite its name, false here means the hotfolder name matched; that makes
                    // the workflow test below pass for every workflow, and it stops the second Add
                    // further down.
                    hotFolderContainsFilterText = false;
                    _hfWfUpdateContainer.Hotfolders.Add(lHotfolderContainer);
                }               

                // When the hotfolder name did not match, a workflow is kept if its name or its
                // colour process standard name contains the text. For example, filter "gloss" on
                // hotfolder "In" keeps "Gloss A" and drops "Matte".
                foreach (var lWorkflow in allWorkflows)
                {                    
                    if (!hotFolderContainsFilterText || lWorkflow.Name.ToLowerInvariant().Contains(filterText.ToLowerInvariant()) ||
                        lWorkflow.ColorManagementSettings.ColorProcess.StandardName.ToLowerInvariant().Contains(filterText.ToLowerInvariant()))
                    {
                        IWorkflowContainer lWorkflowContainer = CreateWorkflowContainer(lWorkflow, allPrinters);
                        lHotfolderContainer.Workflows.Add(lWorkflowContainer);
                        workFlowContainsHotFolder = true;
                    }
                }

                // Sorted even when the hotfolder ends up filtered out, because the sort happens
                // before the inclusion check.
                lHotfolderContainer.Workflows.Sort(_hfWfUpdateContainer.WorkflowComparer);

                // Adds a hotfolder whose name did not match, but only when at least one of its
                // workflows did. A hotfolder with no matches is left out entirely.
                if (workFlowContainsHotFolder && hotFolderContainsFilterText)
                {
                    _hfWfUpdateContainer.Hotfolders.Add(lHotfolderContainer);
                }
            }


            // Sort the hotfolder list once, after all matches are in, rather than on each insert.
            _hfWfUpdateContainer.Hotfolders.Sort(_hfWfUpdateContainer.HotfoldersComparer);


            // load my printers
            foreach (var printer in allPrinters)
            {
                // Every printer is listed whatever the filter. Note that creating a printer
                // container also subscribes to that printer's calibration event.
                IPrinterContainer lPrinter = CreatePrinterContainer(printer);
                _hfWfUpdateContainer.Printers.Add(lPrinter);
            }
            _hfWfUpdateContainer.Printers.Sort(_hfWfUpdateContainer.PrinterComparer);


            // Runs after the hotfolder list is final, because it only fills the hotfolders that
            // are in the model.
            UpdateAllFileReports();


            // Restores the persisted expand state. A hotfolder with no stored state keeps the
            // container's default collapse flag.
            foreach (var hfContainer in _hfWfUpdateContainer.Hotfolders)
            {
                // null means no state was ever stored for this hotfolder, as opposed to a stored
                // "collapsed".
                bool? expanded = _expandPersistor.GetExpandState(hfContainer.ID);
                if (expanded != null)
                {
                    hfContainer.IsCollapsed = !expanded.Value;
                }
            }

            // enable selectioin changes again
            _workflowView.OnSelectionChanged += WorkflowViewOnSelectionChanged;

            // The view receives a snapshot built from the container rather than the live container
            // itself.
            IHfWfUpdateData new_data = new HfWfUpdateDataSnapshot(_hfWfUpdateContainer);
            _workflowView.UpdateUI(new_data);
        }

        /// <summary>
        /// Selects a hotfolder row from code without raising OverviewSelectionChanged. Nothing is
        /// done when that hotfolder is already the current cell.
        /// </summary>
        public void SelectHotFolder(Guid iHotFolderId)
        {
            try
            {
                // Detached so the view's reaction to SelectCell does not come back through
                // WorkflowViewOnSelectionChanged as if the user had clicked. The finally block
                // reattaches it.
                _workflowView.OnSelectionChanged -= WorkflowViewOnSelectionChanged;
                // Reads _currentCellInfo without a null check, so some selection must already have
                // been recorded before this is called.
                if (_currentCellInfo.Hotfolder != iHotFolderId || _currentCellInfo.TheCellType != CellType.HotFolder)
                {
                    // The row index returned by the view is stored only for hotfolder selections;
                    // the other Select methods leave it unset.
                    int index = _workflowView.SelectCell(iHotFolderId, Guid.Empty);
                    _currentCellInfo = new WFOverviewSelectionChangedEventArgs(iHotFolderId, Guid.Empty, "0", CellType.HotFolder, Guid.Empty, index);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "SelectHotFolder", ex.Message));
                throw;
            }
            finally
            {
                // Reattached even when selection threw, so later user selections are still seen;
                // the exception is still rethrown after tracing.
                if (_workflowView != null)
                {
                    _workflowView.OnSelectionChanged += WorkflowViewOnSelectionChanged;
                }
            }
        }
  
        /// <summary>
        /// Works the same way as SelectHotFolder, but for a workflow row. Here the current cell is
        /// recorded before the view is asked to select it.
        /// </summary>
        public void SelectWorkflow(Guid iWorkflowId)
        {
            try
            {
                _workflowView.OnSelectionChanged -= WorkflowViewOnSelectionChanged;
                // Reselects only when a different workflow, or a cell of a different type, is
                // current.
                if (_currentCellInfo.Workflow != iWorkflowId || _currentCellInfo.TheCellType != CellType.WorkFlow)
                {
                    _currentCellInfo = new WFOverviewSelectionChangedEventArgs(Guid.Empty, iWorkflowId, "0", CellType.WorkFlow, Guid.Empty);
                    _workflowView.SelectCell(iWorkflowId, Guid.Empty);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "SelectWorkflow", ex.Message));
                throw;
            }
            finally
            {
                if (_workflowView != null)
                {
                    _workflowView.OnSelectionChanged += WorkflowViewOnSelectionChanged;
                }
            }
        }

        /// <summary>
        /// Selects a printer column from code. The printer ID is passed in the view's second key
        /// slot, with Guid.Empty as the row key.
        /// </summary>
        public void SelectPrinter(Guid iPrinterId)
        {
            try
            {
                _workflowView.OnSelectionChanged -= WorkflowViewOnSelectionChanged;                
                if (_currentCellInfo.PrinterID != iPrinterId || _currentCellInfo.TheCellType != CellType.Printer)
                {
                    _currentCellInfo = new WFOverviewSelectionChangedEventArgs(Guid.Empty, Guid.Empty, "0", CellType.Printer, iPrinterId);
                    _workflowView.SelectCell(Guid.Empty, iPrinterId);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "SelectPrinter", ex.Message));
                throw;
            }
            finally
            {
                if (_workflowView != null)
                {
                    _workflowView.OnSelectionChanged += WorkflowViewOnSelectionChanged;
                }
            }
        }
        /// <summary>
        /// Clears the current cell to type Unknown and tells the view to deselect the printer.
        /// Unlike the Select methods, this always runs and does not compare against the current
        /// cell first.
        /// </summary>
        public void DeselectPrinter(Guid iPrinterId)
        {
            try
            {
                _workflowView.OnSelectionChanged -= WorkflowViewOnSelectionChanged;                
                // Recorded before the view call, so the cell is already cleared in the model even
                // if DeselectCell throws.
                _currentCellInfo = new WFOverviewSelectionChangedEventArgs(Guid.Empty, Guid.Empty, "0", CellType.Unknown, Guid.Empty);
                _workflowView.DeselectCell(Guid.Empty, iPrinterId);
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "DeselectPrinter", ex.Message));
                throw;
            }
            finally
            {
                if (_workflowView != null)
                {
                    _workflowView.OnSelectionChanged += WorkflowViewOnSelectionChanged;
                }
            }
        }
        /// <summary>
        /// Changes only the recorded current cell and never calls the view. When another cell was
        /// current, the recorded cell becomes this hotfolder.
        /// </summary>
        public void DeselectHotfolder(Guid iHotFolderId)
        {
            try
            {
                _workflowView.OnSelectionChanged -= WorkflowViewOnSelectionChanged;
                if (_currentCellInfo.Hotfolder != iHotFolderId || _currentCellInfo.TheCellType != CellType.HotFolder)
                {
                    _currentCellInfo = new WFOverviewSelectionChangedEventArgs(iHotFolderId, Guid.Empty, "0", CellType.HotFolder, Guid.Empty);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "DeselectHotfolder", ex.Message));
                throw;
            }
            finally
            {
                if (_workflowView != null)
                {
                    _workflowView.OnSelectionChanged += WorkflowViewOnSelectionChanged;
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Also handles print status notifications (see ConnectToDbUpdates). Each item in the batch
        /// is applied one at a time; an exception is traced and ends the rest of the batch.
        /// </summary>
        private void UpdatesCollector_UpdatesPrinterEvent(QUARORIO.CPTypes.System.UpdateItem[] updateIDs, bool fullRefresh)
        {
            try
            {
                foreach (var updateItem in updateIDs)
                {
                    // Parameters and State changes are treated the same way: the printer's state
                    // and name are re-read from the pool.
                    switch (GetDataBaseUpdateAction(updateItem.Action, fullRefresh))
                    {
                        case DataBaseUpdateAction.Full:
                            FullRefresh();
                            break;
                        case DataBaseUpdateAction.Insert:
                            AddPrinterUI(updateItem.ID);
                            break;
                        case DataBaseUpdateAction.Parameters:
                        case DataBaseUpdateAction.State:
                            UpdatePrinterUI(updateItem.ID);
                            break;
                        case DataBaseUpdateAction.Delete:
                            RemovePrinterUI(updateItem.ID);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "UpdatesCollectorUpdatesPrinterEvent", ex.Message));
            }            
        }

        /// <summary>
        /// Applies hotfolder changes in batch order on the raising thread. An exception is traced
        /// and skips the remaining items.
        /// </summary>
        private void UpdatesCollector_UpdatesHotfolderEvent(QUARORIO.CPTypes.System.UpdateItem[] updateIDs, bool fullRefresh)
        {
            try
            {
                foreach (var updateItem in updateIDs)
                {
                    switch (GetDataBaseUpdateAction(updateItem.Action, fullRefresh))
                    {
                        case DataBaseUpdateAction.Full:
                            FullRefresh();
                            break;
                        case DataBaseUpdateAction.Insert:
                            AddHotfolderUI(updateItem.ID);
                            break;
                        case DataBaseUpdateAction.Parameters:
                        case DataBaseUpdateAction.State:
                            UpdateHotFolderUI(updateItem.ID);
                            break;

                        case DataBaseUpdateAction.Delete:
                            RemoveHotfolderUI(updateItem.ID);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "UpdatesCollectorUpdatesHotfolderEvent", ex.Message));
            }         
        }
        /// <summary>
        /// Applies workflow changes in place. Items are reordered first so deletes run before
        /// inserts and updates, and inserts land in sequence-number order.
        /// </summary>
        private void UpdatesCollector_UpdatesWorkflowEvent(QUARORIO.CPTypes.System.UpdateItem[] updateIDs, bool fullRefresh)
        {
            try
            {
                // Reorders updateIDs in place, so the caller's array is rearranged too.
                SortUpdates(updateIDs);
                foreach (UpdateItem updateItem in updateIDs)
                {
                    switch (GetDataBaseUpdateAction(updateItem.Action, fullRefresh))
                    {
                        case DataBaseUpdateAction.Full:
                             FullRefreshInternal();
                             break;
                         case DataBaseUpdateAction.Insert:
                             AddWorkflowUI(updateItem.ID);
                             break;
                         case DataBaseUpdateAction.Parameters:
                         case DataBaseUpdateAction.State:
                            // A workflow that moved to another hotfolder is removed from its old
                            // row, given the next free sequence number in its new hotfolder, and
                            // added there. The state refresh below then runs as for any other
                            // update.
                            if (HasHotfolderChanged(updateItem.ID))
                             {
                                 RemoveWorkflowUI(updateItem.ID);
                                 UpdateWorkflow(updateItem.ID);
                                 AddWorkflowUI(updateItem.ID);
                             }

                             // Runs for every Parameters or State change. It re-reads the status
                             // from the database and the name, status, outputs and order from the
                             // pool.
                             UpdateWorkflowModelAndUI(updateItem.ID);

                             break;

                         case DataBaseUpdateAction.Delete:
                             RemoveWorkflowUI(updateItem.ID);
                             break;
                    }
                 }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "UpdatesCollectorUpdatesWorkflowEvent", ex.Message));
            }
        }

        /// <summary>
        /// Does not touch the view: it only records what changed and wakes the worker. Full and
        /// Insert set flags, Delete also drops the file from the cache, and Parameters or State
        /// queue the file ID once.
        /// </summary>
        private void UpdatesCollector_UpdatesFileEvent(QUARORIO.CPTypes.System.UpdateItem[] updateIDs, bool fullRefresh)
        {
            bool updated = false;
            try
            {
                foreach (UpdateItem updateItem in updateIDs)
                {
                    var action = GetDataBaseUpdateAction(updateItem.Action, fullRefresh);
                    switch (action)
                    {
                        case DataBaseUpdateAction.Full:
                            // _fullRefresh stays set until the worker copies it, so several full
                            // requests before the next pass collapse into one rebuild.
                            lock (_syncLock)
                            {
                                _fullRefresh = true;
                                updated = true;
                            }
                            break;
                        case DataBaseUpdateAction.Insert:
                            lock (_syncLock)
                            {
                                _filesToAddRemove = true;
                                updated = true;
                            }
                            break;
                        case DataBaseUpdateAction.Delete:
                            // The cache is updated straight away so a re-created file with the
                            // same ID is compared against nothing and counted as changed.
                            lock (_cachedFiles)
                            {
                                _cachedFiles.Remove(updateItem.ID);
                            }
                            lock (_syncLock)
                            {
                                _filesToAddRemove = true;
                                updated = true;
                            }
                            break;
                        // Only these actions queue a specific file. Any file already queued since
                        // the last pass is not added again and does not wake the worker a second
                        // time.
                        case DataBaseUpdateAction.Parameters:
                        case DataBaseUpdateAction.State:
                            lock (_syncLock)
                            {
                                if (!_filesToUpdate.Contains(updateItem.ID))
                                {
                                    _filesToUpdate.Add(updateItem.ID);
                                    updated = true;
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "UpdatesFile", ex.Message));
            }

            // The worker is signaled once per batch, and only if something was actually queued. A
            // batch of duplicates alone leaves it asleep.
            if (updated)
            {
                _event.Set();
            }
        }

        /// <summary>
        /// Queues frame changes for the worker. Insert, Parameters and State are all treated as
        /// updates. Delete moves the ID from the update list to the delete list, so a frame deleted
        /// in the same window is not looked up again.
        /// </summary>
        private void UpdatesCollector_UpdatesImageEvent(QUARORIO.CPTypes.System.UpdateItem[] updateIDs, bool fullRefresh)
        {
            bool updated = false;
            try
            {
                foreach (UpdateItem updateItem in updateIDs)
                {
                    var action = GetDataBaseUpdateAction(updateItem.Action, fullRefresh);
                    switch (action)
                    {
                        case DataBaseUpdateAction.Full:
                            lock (_syncLock)
                            {
                                _fullRefresh = true;
                                updated = true;
                            }
                            break;
                        // Removing from _framesToUpdate first means the worker never asks the
                        // database for a frame that is being deleted.
                        case DataBaseUpdateAction.Delete:
                            lock (_syncLock)
                            {
                                _framesToUpdate.Remove(updateItem.ID);
                                if (!_framesToDelete.Contains(updateItem.ID))
                                {
                                    _framesToDelete.Add(updateItem.ID);
                                    updated = true;
                                }
                            }
                            break;
                        case DataBaseUpdateAction.Insert:
                        case DataBaseUpdateAction.Parameters:
                        case DataBaseUpdateAction.State:
                            lock (_syncLock)
                            {
                                if (!_framesToUpdate.Contains(updateItem.ID))
                                {
                                    _framesToUpdate.Add(updateItem.ID);
                                    updated = true;
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "UpdatesImage", ex.Message));
            }

            if (updated)
            {
                _event.Set();
            }
        }

        /// <summary>
        /// The workflow overview shows jobs with certain states only
        /// </summary>
        private bool IsJobQualifiedForOverview(PrintStatus status)
        {
            switch (status)
            {
                case PrintStatus.Rip_Data_Queued:
                case PrintStatus.Sending_File_To_Printer_For_RIPing:
                case PrintStatus.Sending_File_To_Printer_DIP:
                case PrintStatus.RIPed_Data_Received:
                case PrintStatus.Printing:
                case PrintStatus.Print_Complete_Verification_Pending:
                case PrintStatus.Print_Complete_Verification_Successful:
                case PrintStatus.Print_Complete_Verification_Failed:
                case PrintStatus.Failed_To_Process:
                case PrintStatus.Waiting_For_Paper:
                case PrintStatus.Holding:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only State items that carry a job status count; all other actions and item types are
        /// ignored. For each job the newest qualification is kept and the worker is woken.
        /// </summary>
        private void UpdatesCollector_UpdatesJobEvent(QUARORIO.CPTypes.System.UpdateItem[] updateIDs, bool fullRefresh)
        {
            bool updated = false;
            try
            {
                foreach (UpdateItem updateItem in updateIDs)
                {
                    var action = GetDataBaseUpdateAction(updateItem.Action, fullRefresh);
                    switch (action)
                    {
                        case DataBaseUpdateAction.State:
                            var jsu = updateItem as UpdateJobStatusItem;
                            if (jsu != null)
                            {
                                lock (_syncLock)
                                {
                                    updated = true;
                                    // The indexer overwrites any earlier value for the job. For
                                    // example, Printing followed by another status in the same
                                    // window leaves only the second result.
                                    _jobsToUpdate[updateItem.ID] = IsJobQualifiedForOverview(jsu.JobStatus);
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "UpdatesImage", ex.Message));
            }

            if (updated)
            {
                _event.Set();
            }
        }
        /// <summary>
        /// Mirrors the user's expand or collapse into the model and the persistor. A hotfolder that
        /// is no longer in the model is still persisted.
        /// </summary>
        private void WorkflowViewOnExpandedHotfolder(Guid hotfolderId, bool expanded)
        {
            // The flag is kept in the model so the next snapshot sent to the view carries it.
            if (_hfWfUpdateContainer != null)
            {
                foreach (var hf in _hfWfUpdateContainer.Hotfolders)
                {
                    if (hf.ID == hotfolderId)
                    {
                        hf.IsCollapsed = !expanded;
                        break;
                    }
                }
            }

            // Only marks the state; it is written out when Exit calls Save.
            _expandPersistor.MarkHotfolder(hotfolderId, expanded);
        }
        /// <summary>
        /// Relays a user selection. The handler is detached while listeners run, so a listener that
        /// selects a cell from code cannot re-enter it.
        /// </summary>
        private void WorkflowViewOnSelectionChanged(object sender, WFOverviewSelectionChangedEventArgs e)
        {
            // A null argument is dropped before anything changes, so the current cell and both
            // events stay untouched.
            if (e == null)
            {
                return;
            }
            // Detached before _currentCellInfo changes, so listeners see the new cell and cannot
            // cause this handler to recurse.
            _workflowView.OnSelectionChanged -= WorkflowViewOnSelectionChanged;
            _currentCellInfo = e;
            if (OverviewSelectionChanged != null)
            {
                OverviewSelectionChanged(this, e);
            }
            if (SelectedChangedUpdateUI != null)
            {
                SelectedChangedUpdateUI(this, new EventArgs());
            }
            _workflowView.OnSelectionChanged += WorkflowViewOnSelectionChanged;
        }

        /// <summary>
        /// Adds a printer column when the pool knows the printer and the model does not list it
        /// yet. Every workflow is then refreshed, so the new printer shows as an inactive output
        /// wherever a workflow has no settings for it.
        /// </summary>
        private void AddPrinterUI(Guid iPrinterId)
        {
            PrinterBase tempPrinter = _cpSystem.SystemPools.PrinterPool.GetPrinter(iPrinterId);
            if (tempPrinter == null)
            {
                return;
            }
            // not expecting to add already existinng printers, but its better to check it
            foreach (IPrinterContainer printer in _hfWfUpdateContainer.Printers)
            {
                if (printer.PrinterID == iPrinterId)
                {
                    return;
                }
            }

            // Creating the container subscribes to the printer's calibration event, which
            // RemovePrinterUI undoes.
            IPrinterContainer lPrinter = CreatePrinterContainer(tempPrinter);
            _hfWfUpdateContainer.Printers.Add(lPrinter);
            _hfWfUpdateContainer.Printers.Sort(_hfWfUpdateContainer.PrinterComparer);

            _workflowView.AddPrinter(_hfWfUpdateContainer, lPrinter);

            // Refreshes all workflows, not only those of one hotfolder, because every workflow row
            // has a cell for every printer.
            IWorkflow[] allWorkflows = _cpSystem.SystemPools.WorkflowPool.GetAllWorkflows();
            for (int indexWf = 0; indexWf < allWorkflows.Length; indexWf++)
            {
                UpdateWorkflowModelAndUI(allWorkflows[indexWf].ID);
            }
        }
        /// <summary>
        /// Unsubscribes the calibration event, drops and disposes the printer's container,
        /// refreshes all workflows, and finally removes the column from the view.
        /// </summary>
        private void RemovePrinterUI(Guid iPrinterId)
        {
            PrinterBase tempPrinter = _cpSystem.SystemPools.PrinterPool.GetPrinter(iPrinterId);
            if (tempPrinter != null)
            {
                // Can only run while the pool still returns the printer. If it is already gone,
                // the subscription made in CreatePrinterContainer stays in place.
                tempPrinter.CurrentPrintmodeConfigurationForCaliset.NeedsCalibrationChanged -=
                    OnPrinterNeedsCaliChanged;
            }

            IPrinterContainer lPrinter = null;

            foreach (IPrinterContainer printer in _hfWfUpdateContainer.Printers)
            {
                if (printer.PrinterID == iPrinterId)
                {
                    lPrinter = printer;
                    break;
                }
            }

            if (lPrinter != null)
            {
                _hfWfUpdateContainer.Printers.Remove(lPrinter);
                ((IDisposable)lPrinter).Dispose();
            }

            // The workflows are refreshed before the view loses the column, so their inactive
            // output lists no longer refer to a printer being removed.
            IWorkflow[] allWorkflows = _cpSystem.SystemPools.WorkflowPool.GetAllWorkflows();
            for (int indexWf = 0; indexWf < allWorkflows.Length; indexWf++)
            {
                UpdateWorkflowModelAndUI(allWorkflows[indexWf].ID);
            }

            _workflowView.RemovePrinter(iPrinterId);
        }

        /// <summary>
        /// Recomputes the printer's overview state and name from the pool. A printer missing from
        /// either the pool or the model is ignored.
        /// </summary>
        private void UpdatePrinterUI(Guid iPrinterId)
        {
            PrinterBase tempPrinter = _cpSystem.SystemPools.PrinterPool.GetPrinter(iPrinterId);
            if (tempPrinter != null)
            {
                IPrinterContainer lPrinter = null;
                foreach (IPrinterContainer printer in _hfWfUpdateContainer.Printers)
                {
                    if (printer.PrinterID == iPrinterId)
                    {
                        lPrinter = printer;
                        break;
                    }
                }

                if (lPrinter != null)
                {
                    // State always comes from GetOverviewWorkFlowState, so a missing calibration
                    // is shown as NotCalibrated before the queue status is looked at.
                    lPrinter.State = GetOverviewWorkFlowState(tempPrinter);

                    // Re-sorts only when the name actually changed, since the comparer orders
                    // columns by the printer data it is given.
                    if (!lPrinter.PrinterName.Equals(tempPrinter.PrinterName))
                    {
                        lPrinter.PrinterName = tempPrinter.PrinterName;
                        _hfWfUpdateContainer.Printers.Sort(_hfWfUpdateContainer.PrinterComparer);
                    }

                    _workflowView.UpdatePrinter(_hfWfUpdateContainer, lPrinter);
                }
            }
        }
        /// <summary>
        /// Adds a hotfolder row unless it is already listed, the pool does not know it, or the
        /// container cannot be built; each of those cases is logged. The new row is then selected
        /// in the view.
        /// </summary>
        private void AddHotfolderUI(Guid hotFolderId)
        {
            foreach (IHotfolderContainer hf in _hfWfUpdateContainer.Hotfolders)
            {
                if (hf.ID == hotFolderId)
                {
                    global::BasicTools.Logging.Logging.LogMessage(string.Format("WorkflowOverViewController - Hotfolder allready added. HF name: {0}, HF ID: {1}, HF type: {2}", hf.Name, hf.ID, hf.HotfolderType));
                    return;
                }
            }

            // Checked after the duplicate test, so a duplicate is reported with the name held in
            // the model.
            IHotfolder lHotfolder = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(hotFolderId);
            if (lHotfolder == null)
            {
                global::BasicTools.Logging.Logging.LogMessage(string.Format("WorkflowOverViewController - Hotfolder not found in pool. HF ID: {0}", hotFolderId));
                return;
            }

            IHotfolderContainer lHotfolderContainer = CreateHotfolderContainer(lHotfolder);
            if (lHotfolderContainer == null)
            {
                global::BasicTools.Logging.Logging.LogMessage(string.Format("WorkflowOverViewController - Failed to create HF container. HF name: {0}, HF ID: {1}, HF type: {2}", lHotfolder.Name, lHotfolder.ID, lHotfolder.HotfolderType));
                return;
            }


            // Added and sorted before the view call, because the view receives the whole container
            // to position the new row.
            _hfWfUpdateContainer.Hotfolders.Add(lHotfolderContainer);
            _hfWfUpdateContainer.Hotfolders.Sort(_hfWfUpdateContainer.HotfoldersComparer);
            _workflowView.AddHotfolder(_hfWfUpdateContainer, lHotfolderContainer);

            // Selection here goes straight to the view with the handler still attached, so
            // WorkflowViewOnSelectionChanged may relay it like a user selection.
            _workflowView.SelectCell(hotFolderId, Guid.Empty);
        }
        /// <summary>
        /// Removes the hotfolder row from the model and the view. When the ID is not in the model,
        /// nothing is done.
        /// </summary>
        private void RemoveHotfolderUI(Guid iHotFolderId)
        {
            IHotfolderContainer lHotfolderContainer = null;

            foreach (IHotfolderContainer hotfolder in _hfWfUpdateContainer.Hotfolders)
            {
                if (hotfolder.ID == iHotFolderId)
                {
                    lHotfolderContainer = hotfolder;
                    break;
                }
            }

            if (lHotfolderContainer != null)
            {
                _hfWfUpdateContainer.Hotfolders.Remove(lHotfolderContainer);
                _workflowView.RemoveHotfolder(iHotFolderId);
            }
        }

        /// <summary>
        /// Copies name, status and path from the pool into the existing row and pushes it to the
        /// view. The list is re-sorted only when the name changed.
        /// </summary>
        private void UpdateHotFolderUI(Guid iHotFolderId)
        {
            IHotfolder lHotfolder = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(iHotFolderId);
            if (lHotfolder != null)
            {
                IHotfolderContainer lHotfolderContainer = _hfWfUpdateContainer.Hotfolders.Find(h => h.ID == iHotFolderId);

                if (lHotfolderContainer != null)
                {
                    if (lHotfolderContainer.Name != lHotfolder.Name)
                    {
                       lHotfolderContainer.Name = lHotfolder.Name;
                       _hfWfUpdateContainer.Hotfolders.Sort(_hfWfUpdateContainer.HotfoldersComparer);
                    }

                    // The state is converted twice; it is only assigned when the converted value
                    // differs from the current one.
                    if (lHotfolderContainer.Status != ConvertHotFolderStateToOverviewWorkFlowState(lHotfolder.CurrentState))
                    {
                        lHotfolderContainer.Status = ConvertHotFolderStateToOverviewWorkFlowState(lHotfolder.CurrentState);
                    }

                    if (lHotfolderContainer.Path != lHotfolder.Path)
                    {
                        lHotfolderContainer.Path = lHotfolder.Path;
                    }

                    _workflowView.UpdateHotfolder(_hfWfUpdateContainer, lHotfolderContainer);
                }
            }
        }
        /// <summary>
        /// Adds one workflow under its hotfolder row and selects it. Returns false and logs when
        /// the workflow is unknown, its hotfolder is not in the model, or the workflow is already
        /// listed there.
        /// </summary>
        private bool AddWorkflowUI(Guid workflowID)
        {
            IWorkflow lWorkflow = _cpSystem.SystemPools.WorkflowPool.GetWorkflow(workflowID);

            if (lWorkflow == null)
            {
                global::BasicTools.Logging.Logging.LogMessage("WorkflowOverViewController - WF not found in pool");
                return false;
            }

            // Called without a printer array, so it fetches all printers from the pool itself.
            IWorkflowContainer lWorkflowContainer = CreateWorkflowContainer(lWorkflow);

            if (lWorkflow == null)
            {
                global::BasicTools.Logging.Logging.LogMessage("WorkflowOverViewController - Failed to create WF container.");
                return false;
            }

            // The workflow is placed under the hotfolder the pool assigns it to, which is the new
            // hotfolder when it was just moved.
            IHotfolderContainer lHotfolderContainer = null;

            foreach (IHotfolderContainer hotfolder in _hfWfUpdateContainer.Hotfolders)
            {
                if (hotfolder.ID == lWorkflow.Hotfolder)
                {
                    lHotfolderContainer = hotfolder;
                    break;
                }
            }

            if (lHotfolderContainer == null)
            {
                global::BasicTools.Logging.Logging.LogMessage(string.Format("WorkflowOverViewController - Hotfolder for this Workflow is not added to UI yet. Name: {0}, WFID: {1}, HFIF: {2}", lWorkflow.Name, lWorkflow.ID, lWorkflow.Hotfolder));
                return false;
            }

            // Only this hotfolder is searched for duplicates; a copy left under another hotfolder
            // is not detected here.
            foreach (var wf in lHotfolderContainer.Workflows)
            {
                if (wf.ID == workflowID)
                {
                    global::BasicTools.Logging.Logging.LogMessage(string.Format("WorkflowOverViewController - This Workflow allready exists on UI. Name: {0}, WFID: {1}, HFIF: {2}", lWorkflow.Name, lWorkflow.ID, lWorkflow.Hotfolder));
                    return false;
                }
            }

            // The hotfolder row is refreshed after the workflow row, so it reflects the new child.
            lHotfolderContainer.Workflows.Add(lWorkflowContainer);
            lHotfolderContainer.Workflows.Sort(_hfWfUpdateContainer.WorkflowComparer);
            _workflowView.AddWorkflow(_hfWfUpdateContainer, lWorkflowContainer);
            _workflowView.UpdateHotfolder(_hfWfUpdateContainer, lHotfolderContainer);

            // Selected with the handler attached, so the view may report this selection to
            // listeners.
            _workflowView.SelectCell(workflowID, Guid.Empty);

            return true;
        }

        /// <summary>
        /// Removes the first container found with this ID from its hotfolder and refreshes that
        /// hotfolder row. When the ID is not in the model, nothing is done.
        /// </summary>
        private void RemoveWorkflowUI(Guid iWorkflowId)
        {
            foreach (IHotfolderContainer hotfolder in _hfWfUpdateContainer.Hotfolders)
            {
                IWorkflowContainer lWorkflowContainer = null;
                foreach (IWorkflowContainer wf in hotfolder.Workflows)
                {
                    if (wf.ID == iWorkflowId)
                    {
                        lWorkflowContainer = wf;
                        break;
                    }
                }

                if (lWorkflowContainer != null)
                {
                    hotfolder.Workflows.Remove(lWorkflowContainer);
                    _workflowView.RemoveWorkflow(iWorkflowId);
                    _workflowView.UpdateHotfolder(_hfWfUpdateContainer, hotfolder);
                    return;
                }
            }
        }
        /// <summary>
        /// Brings one workflow row up to date with the pool and the database. It first syncs the
        /// held state from the database flag, then refreshes name, status, inactive outputs, the
        /// proof standard text and the sort order.
        /// </summary>
        private void UpdateWorkflowModelAndUI(Guid iWorkflowId)
        {
            IWorkflow lWorkflow = _cpSystem.SystemPools.WorkflowPool.GetWorkflow(iWorkflowId);
            if (lWorkflow == null)
            {
                return;
            }

            int wfState = 0;
            string wfName = string.Empty;

            // When the status query fails, the row is left unchanged, including its name and
            // outputs.
            if (!_cpSystem.SystemDB.DBCommon.GetWorkflowStatus(iWorkflowId, ref wfState, ref wfName))
            {
                return;
            }

            // Database status 1 forces Hold; status 3 releases a held workflow to Process; any
            // other value leaves the pool state unchanged. The change is written to the pool
            // object before the row status is computed from it.
            if (wfState == 1 && lWorkflow.CurrentWorkflowState != WorkflowState.Hold)
            {
                lWorkflow.CurrentWorkflowState = WorkflowState.Hold;
            }
            else if (wfState == 3 && lWorkflow.CurrentWorkflowState == WorkflowState.Hold)
            {
                lWorkflow.CurrentWorkflowState = WorkflowState.Process;
            }

            IHotfolder lHotfolder = null;
            IHotfolderContainer lHotfolderContainer = null;

            // The row is located by looking up the hotfolder the pool assigns to the workflow. A
            // workflow that moved but was not re-added is therefore not found and is not updated.
            lHotfolder = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(lWorkflow.Hotfolder);
            if (lHotfolder != null)
            {
                foreach (IHotfolderContainer hotfolder in _hfWfUpdateContainer.Hotfolders)
                {
                    if (hotfolder.ID == lHotfolder.ID)
                    {
                        lHotfolderContainer = hotfolder;
                        break;
                    }
                }

                if (lHotfolderContainer != null)
                {
                    IWorkflowContainer lWorkflowContainer = null;
                    foreach (IWorkflowContainer wf in lHotfolderContainer.Workflows)
                    {
                        if (wf.ID == iWorkflowId)
                        {
                            lWorkflowContainer = wf;
                        }
                    }

                    if (lWorkflowContainer != null)
                    {
                        lWorkflowContainer.Name = lWorkflow.Name;
                        lWorkflowContainer.Status =
                            ConvertWorkflowStateToOverviewWorkFlowState(lWorkflow.CurrentWorkflowState, lWorkflow.IsActive);
                        // Rebuilt from scratch: every printer in the pool that has no entry in
                        // WFPrinterSettings is inactive. With printers P1, P2, P3 and settings for
                        // P2 only, the list is P1 and P3.
                        lWorkflowContainer.InactiveOutputIDs.Clear();
                        // Smart and imposition hotfolders keep the fixed label set in
                        // CreateWorkflowContainer; only other types recompute the standard name.
                        if (lHotfolderContainer.HotfolderType != HotfolderType.SmartHotfolder &&
                            lHotfolderContainer.HotfolderType != HotfolderType.Imposition)
                        {
                            lWorkflowContainer.StandardName = GetStandardName(lWorkflow);
                        }

                        var allPritners = _cpSystem.SystemPools.PrinterPool.GetAllPrinters();
                        for (int index = 0; index < allPritners.Length; index++)
                        {
                            if (!lWorkflow.WFPrinterSettings.ContainsKey(allPritners[index].PrinterID))
                            {
                                lWorkflowContainer.InactiveOutputIDs.Add(allPritners[index].PrinterID);
                            }
                        }

                        // Re-sorts only on a sequence change, since the comparer is assumed to
                        // order workflows by sequence number.
                        if (lWorkflowContainer.SequenceNumber != lWorkflow.SequenceOrderIndex)
                        {
                            lWorkflowContainer.SequenceNumber = lWorkflow.SequenceOrderIndex;
                            lHotfolderContainer.Workflows.Sort(_hfWfUpdateContainer.WorkflowComparer);
                        }
                        _workflowView.UpdateWorkflow(_hfWfUpdateContainer, lWorkflowContainer);
                        _workflowView.UpdateHotfolder(_hfWfUpdateContainer, lHotfolderContainer);
                    }
                }
            }
        }
        /// <summary>
        /// Moves the workflow to the end of its hotfolder's order: its SequenceOrderIndex becomes
        /// one more than the highest index among the other workflows there. With others at 0, 3 and
        /// 7 it becomes 8; with no others, it becomes 1.
        /// </summary>
        private void UpdateWorkflow(Guid workflowID)
        {
            IWorkflow lWorkflow = _cpSystem.SystemPools.WorkflowPool.GetWorkflow(workflowID);

            if (lWorkflow == null)
            {
                return;
            }

            Guid lHFID;

            // The hotfolder comes from the database rather than the pool, and the call's result is
            // not checked, so lHFID is used as returned.
            _cpSystem.SystemDB.DBGUI.GetHotfolderForWorkflow(lWorkflow.ID, out lHFID);
            var allWorkflows = _cpSystem.SystemPools.WorkflowPool.GetAllWorkflows();

            IList<int> seqOrders = new List<int>();
            int highestSeqNumber;

            // The workflow itself is skipped so its old index cannot raise the maximum.
            for (int i = 0; i < allWorkflows.GetLength(0); i++)
            {
                if (allWorkflows[i].Hotfolder == lHFID && allWorkflows[i].ID != lWorkflow.ID)
                {
                    seqOrders.Add(allWorkflows[i].SequenceOrderIndex);
                }
            }

            // Starting at 0 makes 1 the lowest index that can be assigned.
            highestSeqNumber = 0;
            foreach (int seqNumber in seqOrders)
            {
                if (seqNumber >= highestSeqNumber)
                {
                    highestSeqNumber = seqNumber;
                }
            }

            // Written back through UpdateWorkflowPool so later pool reads and sorts see the new
            // index.
            lWorkflow.SequenceOrderIndex = highestSeqNumber + 1;
            _cpSystem.SystemPools.WorkflowPool.UpdateWorkflowPool(lWorkflow);
        }
        /// <summary>
        /// True only when the workflow is listed under one hotfolder in the model but the pool now
        /// assigns it to another. An unknown workflow, or one not yet in the model, gives false.
        /// </summary>
        private bool HasHotfolderChanged(Guid iWorkflowId)
        {
            IWorkflow lWorkflow = _cpSystem.SystemPools.WorkflowPool.GetWorkflow(iWorkflowId);
            if (lWorkflow == null)
            {
                return false;
            }
            Guid lCurrentHFID = Guid.Empty;

            foreach (IHotfolderContainer hotfolder in _hfWfUpdateContainer.Hotfolders)
            {
                foreach (IWorkflowContainer wf in hotfolder.Workflows)
                {
                    if (wf.ID == iWorkflowId)
                    {
                        lCurrentHFID = wf.HFID;
                        break;
                    }
                }

                if (lCurrentHFID != Guid.Empty)
                {
                    break;
                }
            }

            // No row found means there is nothing to move; the insert path is responsible for
            // adding it.
            if (lCurrentHFID == Guid.Empty)
            {
                return false;
            }

            if (lWorkflow.Hotfolder != lCurrentHFID)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sorts the input updateIDs array by moving deleted items and existing workflows to separate arrays then puts them back together
        /// </summary>
        private void SortUpdates(QUARORIO.CPTypes.System.UpdateItem[] updateIDs)
        {
            List<UpdateItem> deletedItems = new List<UpdateItem>();
            // Keyed by sequence number, so the values come out in ascending order. A second item
            // with the same number cannot be added here and falls into the unordered list.
            SortedList<int, UpdateItem> stableUpdatesListByWorkflowSequentialNumbers = new SortedList<int, UpdateItem>();
            List<UpdateItem> unstableUpdateList = new List<UpdateItem>();

            foreach (UpdateItem update2Sort in updateIDs)
            {
                if (update2Sort.IsActionDelete)
                {
                    deletedItems.Add(update2Sort);
                    continue;
                }

                IWorkflow iwf = _cpSystem.SystemPools.WorkflowPool.GetWorkflow(update2Sort.ID);

                // An item whose workflow is not in the pool is kept but sent to the end, in its
                // original relative order.
                if (iwf != null && !stableUpdatesListByWorkflowSequentialNumbers.ContainsKey(iwf.SequenceOrderIndex))
                {
                    stableUpdatesListByWorkflowSequentialNumbers.Add(iwf.SequenceOrderIndex, update2Sort);
                }
                else
                {
                    unstableUpdateList.Add(update2Sort);
                }
            }

            // fill updateIDs array again with the sorted values
            // the order should be: deleted items, existing items, nulled updateitems (because of server error)

            for (int i = 0; i < deletedItems.Count; i++)
            {
                updateIDs[i] = deletedItems[i];
            }
            // The three lists together hold exactly the original items, so every slot of updateIDs
            // is overwritten. For example, delete A, B(5), C(2), D(2) and an unknown E become A,
            // C, B, D, E.
            for (int i = deletedItems.Count; i < deletedItems.Count + stableUpdatesListByWorkflowSequentialNumbers.Count; i++)
            {
                updateIDs[i] = stableUpdatesListByWorkflowSequentialNumbers.Values[i - deletedItems.Count];
            }

            for (int i = deletedItems.Count + stableUpdatesListByWorkflowSequentialNumbers.Count; i <
                             deletedItems.Count + stableUpdatesListByWorkflowSequentialNumbers.Count + unstableUpdateList.Count; i++)
            {
                updateIDs[i] = unstableUpdateList[i - deletedItems.Count - stableUpdatesListByWorkflowSequentialNumbers.Count];
            }
        }

        /// <summary>
        /// Text shown as the proof standard: the standard's name when one is set, else the file
        /// name of the profile in use. Returns empty when nothing fits or any lookup throws. For
        /// an Mxn profile a contone profile file that does not exist gives empty text, and the dot
        /// proof profile is not tried in that case.
        /// </summary>
        private string GetStandardName(IWorkflow lWorkflow)
        {
            string standardName = string.Empty;

            try
            {
                // A linked proof standard wins over the profile; only without one is the profile's
                // file name used.
                if (lWorkflow.ColorManagementSettings.ProofStandardID != Guid.Empty)
                {
                    standardName = lWorkflow.ColorManagementSettings.ColorProcess.StandardName;
                }
                else
                {
                    var usedProfileType = lWorkflow.ColorManagementSettings.ColorProcess.TypeOfProfile;
                    switch (usedProfileType)
                    {
                        case ProfileType.MxProfile:
                            var imx = lWorkflow.ColorManagementSettings.ColorProcess.UsedProfile as IMX;
                            if (imx != null)
                            {
                                if (imx.ContoneProfile != String.Empty)
                                {
                                    standardName = Path.GetFileName(imx.ContoneProfile);
                                }
                                else if (imx.DotProofProfile != String.Empty)
                                {
                                    standardName = Path.GetFileName(imx.DotProofProfile);
                                }
                            }
                            break;
                        case ProfileType.ICCProfile:
                            var icc = lWorkflow.ColorManagementSettings.ColorProcess.UsedProfile as IICC;
                            if (icc != null)
                            {
                                standardName = Path.GetFileName(icc.InputProfile);
                            }
                            break;
                       case ProfileType.MxnProfile:
                           var imx_n = lWorkflow.ColorManagementSettings.ColorProcess.UsedProfile as IMXN;
                            if (imx_n != null)
                            {
                                if (!string.IsNullOrEmpty(imx_n.ContoneProfile))
                                {
                                    if (File.Exists(imx_n.ContoneProfile))
                                    {
                                        standardName = Path.GetFileName(imx_n.ContoneProfile);
                                    }
                                }
                                else if (!string.IsNullOrEmpty(imx_n.DotProofProfile))
                                {
                                    standardName = Path.GetFileName(imx_n.DotProofProfile);
                                }
                            }
                            break;
                       default:
                           break;

                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "GetStandardName", ex.Message));
            }

            return standardName;
        }
        /// <summary>
        /// An inactive workflow shows Deactivated whatever its state; unknown states show Held.
        /// </summary>
        private QuarorioControlConstants.OverviewWorkFlowState ConvertWorkflowStateToOverviewWorkFlowState(QUARORIO.Types.WorkflowState iWorkflowStatus, bool isWorkflowActive)
        {
            QuarorioControlConstants.OverviewWorkFlowState newState = QuarorioControlConstants.OverviewWorkFlowState.Held;

            if (!isWorkflowActive)
            {
                return QuarorioControlConstants.OverviewWorkFlowState.Deactivated;
            }

            switch (iWorkflowStatus)
            {
                case QUARORIO.Types.WorkflowState.Hold:
                    newState = QuarorioControlConstants.OverviewWorkFlowState.Held;
                    break;
                case QUARORIO.Types.WorkflowState.ProofsArrived:
                    newState = QuarorioControlConstants.OverviewWorkFlowState.InProces;
                    break;
                case (QUARORIO.Types.WorkflowState.Waiting):
                case (QUARORIO.Types.WorkflowState.Process):
                    newState = QuarorioControlConstants.OverviewWorkFlowState.InProces;
                    break;
                case (QUARORIO.Types.WorkflowState.Error):
                    newState = QuarorioControlConstants.OverviewWorkFlowState.Error;
                    break;
                default:
                    break;
            }
            return newState;
        }

        /// <summary>
        /// Idle and any state not listed show Held; Active and Paused both show InProces; Error
        /// shows Error.
        /// </summary>
        private QuarorioControlConstants.OverviewWorkFlowState ConvertHotFolderStateToOverviewWorkFlowState(HotFolderState iHotFolderStatus)
        {
            QuarorioControlConstants.OverviewWorkFlowState newState = QuarorioControlConstants.OverviewWorkFlowState.Held;
            switch (iHotFolderStatus)
            {
                case HotFolderState.Idle:
                    newState = QuarorioControlConstants.OverviewWorkFlowState.Held;
                    break;
                case HotFolderState.Active:
                    newState = QuarorioControlConstants.OverviewWorkFlowState.InProces;
                    break;
                case HotFolderState.Error:
                    newState = QuarorioControlConstants.OverviewWorkFlowState.Error;
                    break;
                case HotFolderState.Paused:
                    newState = QuarorioControlConstants.OverviewWorkFlowState.InProces;
                    break;
            }
            return newState;
        }

        /// <summary>
        /// A printer that is not an imposition proofer and has no calibration shows NotCalibrated
        /// before its queue state is checked. Queue states not listed show Held.
        /// </summary>
        private QuarorioControlConstants.OverviewWorkFlowState GetOverviewWorkFlowState(PrinterBase iPrinter)
        {
            QuarorioControlConstants.OverviewWorkFlowState overViewState = QuarorioControlConstants.OverviewWorkFlowState.Held;

            if (iPrinter.PrinterTypeID != ImpositionProoferConstants.ImpositionProoferTypeId &&
                !_cpSystem.SystemPools.PrinterPool.HasCalibration(iPrinter))
            {
                overViewState = QuarorioControlConstants.OverviewWorkFlowState.NotCalibrated;
            }
            else
            {
                switch (iPrinter.PrinterStatus)
                {
                    case QueueStatus.RestartAfterError:
                    case QueueStatus.WaitingForPaper:
                        overViewState = QuarorioControlConstants.OverviewWorkFlowState.InProces;
                        break;
                    case QueueStatus.Stopped:
                    case QueueStatus.LeadsheetError:
                        overViewState = QuarorioControlConstants.OverviewWorkFlowState.Held;
                        break;
                    case QueueStatus.Operational:
                        overViewState = QuarorioControlConstants.OverviewWorkFlowState.InProces;
                        break;
                }
            }

            return overViewState;
        }

        /// <summary>
        /// Copies the hotfolder's ID, state, name, path and type. The workflow list and counts
        /// start empty and are filled by the callers.
        /// </summary>
        private IHotfolderContainer CreateHotfolderContainer(IHotfolder iHotFolder)
        {
            IHotfolderContainer lfolderContainer = new HotfolderContainer(iHotFolder.ID);
            lfolderContainer.Status = ConvertHotFolderStateToOverviewWorkFlowState(iHotFolder.CurrentState);
            lfolderContainer.Name = iHotFolder.Name;
            lfolderContainer.Path = iHotFolder.Path;
            lfolderContainer.HotfolderType = iHotFolder.HotfolderType;

            return lfolderContainer;
        }
        /// <summary>
        /// Builds a workflow row from the pool object. allPritners can be passed in to avoid
        /// fetching printers for each workflow during bulk loads.
        /// </summary>
        private IWorkflowContainer CreateWorkflowContainer(IWorkflow iWorkflow, QUARORIO.CP.Printer.PrinterBase[] allPritners = null)
        {
            IWorkflowContainer lWorkflowContainer = new WorkflowContainer();
            IHotfolder lHotfolder = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(iWorkflow.Hotfolder);
            lWorkflowContainer.ID = iWorkflow.ID;
            lWorkflowContainer.HFID = iWorkflow.Hotfolder;
            lWorkflowContainer.Name = iWorkflow.Name;
            lWorkflowContainer.Status = ConvertWorkflowStateToOverviewWorkFlowState(iWorkflow.CurrentWorkflowState, iWorkflow.IsActive);
            lWorkflowContainer.SequenceNumber = iWorkflow.SequenceOrderIndex;
            lWorkflowContainer.InactiveOutputIDs.Clear();
            // Smart and imposition hotfolders show a fixed localized label instead of a profile
            // name; all other types use GetStandardName.
            switch (lHotfolder.HotfolderType)
            {
                case HotfolderType.SmartHotfolder:
                    lWorkflowContainer.StandardName = Resources.WorkflowOverview_ProofStandard_SmartHf_ShowRuleSet;
                    break;
                case HotfolderType.Imposition:
                    lWorkflowContainer.StandardName = Resources.WorkflowOverview_ProofStandard_ImpositionWf_BasicColorManagement;
                    break;
                default:
                    lWorkflowContainer.StandardName = GetStandardName(iWorkflow);
                    break;
            }

            // Only single adds pass null here; full and filtered refreshes pass the array they
            // already fetched.
            if (allPritners == null)
            {
                allPritners = _cpSystem.SystemPools.PrinterPool.GetAllPrinters();
            }

            // workflow status check
            // getting a list with IDs of disabled printers from the current workflow
            for (int index = 0; index < allPritners.Length; index++)
            {
                if (!iWorkflow.WFPrinterSettings.ContainsKey(allPritners[index].PrinterID))
                {
                    lWorkflowContainer.InactiveOutputIDs.Add(allPritners[index].PrinterID);
                }
            }

            return lWorkflowContainer;
        }
        /// <summary>
        /// Builds a printer column model from the pool printer, including its image and overview
        /// state.
        /// </summary>
        private IPrinterContainer CreatePrinterContainer(PrinterBase iPrinter)
        {
            IPrinterContainer lPrinter = new PrinterContainer();
            lPrinter.PrinterName = iPrinter.PrinterName;
            lPrinter.PrinterImage = PrinterUtil.GetImageForPrinter(iPrinter);
            lPrinter.PrinterID = iPrinter.PrinterID;
            lPrinter.State = GetOverviewWorkFlowState(iPrinter);
            // Each container created adds one subscription on the printer's current print mode
            // configuration; RemovePrinterUI removes one.
            iPrinter.CurrentPrintmodeConfigurationForCaliset.NeedsCalibrationChanged += OnPrinterNeedsCaliChanged;
            return lPrinter;
        }

        /// <summary>
        /// Maps the configuration that raised the event back to its printer by reference and
        /// refreshes that printer's column. Senders that match no printer are ignored.
        /// </summary>
        private void OnPrinterNeedsCaliChanged(object sender, EventArgs eventArgs)
        {
            PrinterBase[] printers = _cpSystem.SystemPools.PrinterPool.GetAllPrinters();
            if (printers != null)
            {
                // Reference comparison against the configuration that raised the event; it works
                // only while the printer still holds that same configuration object.
                PrinterBase x = Array.Find(printers, (y) => y.CurrentPrintmodeConfigurationForCaliset == sender);
                if (x != null)
                {
                    UpdatePrinterUI(x.PrinterID);
                }
            }
        }
        #endregion WorkflowTab GUI
        /// <summary>
        /// Wires every collector event this class handles. Print status notifications go to the
        /// printer handler, so a printer's state is re-read whenever one of its jobs changes
        /// status.
        /// </summary>
        private void ConnectToDbUpdates()
        {
            _cpSystem.UpdatesCollector.UpdatesHotfolderEvent += UpdatesCollector_UpdatesHotfolderEvent;
            _cpSystem.UpdatesCollector.UpdatesWorkflowEvent += UpdatesCollector_UpdatesWorkflowEvent;
            _cpSystem.UpdatesCollector.UpdatesPrinterEvent += UpdatesCollector_UpdatesPrinterEvent;
            // print status changes are listened in order to update the printer state
            _cpSystem.UpdatesCollector.UpdatesPrintStatusEvent += UpdatesCollector_UpdatesPrinterEvent;
            _cpSystem.UpdatesCollector.UpdatesFileEvent += UpdatesCollector_UpdatesFileEvent;
            _cpSystem.UpdatesCollector.UpdatesImageEvent += UpdatesCollector_UpdatesImageEvent;
            _cpSystem.UpdatesCollector.UpdatesJobsEvent += UpdatesCollector_UpdatesJobEvent;
        }
        /// <summary>
        /// Worker loop: each wake-up takes a copy of all pending queues under the lock, then works
        /// on the copies outside it, so handlers can queue more work meanwhile.
        /// </summary>
        private void DataUpdateHandler()
        {
            bool fullRefresh = false;
            bool filesToAddRemove = false;
            Guid[] filesToUpdate = null;
            Guid[] framesToUpdate = null;
            Guid[] framesToDelete = null;
            Dictionary<Guid, bool> jobQuali = null;
            // Checked only after a pass completes, so one last pass still runs after Exit signals
            // the event.
            while (_initialized)
            {
                // AutoResetEvent: several Set calls before this wait are merged into a single
                // pass, which then handles everything queued.
                _event.WaitOne();

                // Copy and clear happen under one lock, so nothing queued in between is lost or
                // handled twice.
                lock (_syncLock)
                {
                    fullRefresh = _fullRefresh;
                    filesToAddRemove = _filesToAddRemove;
                    filesToUpdate = new Guid[_filesToUpdate.Count];
                    framesToUpdate = new Guid[_framesToUpdate.Count];
                    framesToDelete = new Guid[_framesToDelete.Count];
                    jobQuali = new Dictionary<Guid, bool>();
                    _filesToUpdate.CopyTo(filesToUpdate);
                    _framesToUpdate.CopyTo(framesToUpdate);
                    _framesToDelete.CopyTo(framesToDelete);
                    foreach (var kvp in _jobsToUpdate)
                    {
                        jobQuali.Add(kvp.Key, kvp.Value);
                    }
                    // Cleared right after copying: anything queued from here on waits for the next
                    // signal.
                    _fullRefresh = false;
                    _filesToAddRemove = false;
                    _filesToUpdate.Clear();
                    _framesToUpdate.Clear();
                    _framesToDelete.Clear();
                    _jobsToUpdate.Clear();
                }

                // A full refresh rebuilds everything, so the file, frame and job items copied in
                // the same pass are dropped.
                if (fullRefresh)
                {
                    FullRefreshInternal();
                }
                else
                {
                    try
                    {
                        // An insert or delete means the set of files changed, so every hotfolder
                        // is recounted and individual file updates are skipped.
                        if (filesToAddRemove)
                        {
                            UpdateAllFileReports();
                        }
                        else if (filesToUpdate.Length > 0)
                        {
                            UpdateFileRelatedHfParameters(filesToUpdate);
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "UpdatesFile", ex.Message));
                    }

                    // Frame and job changes are turned into the set of hotfolders whose image
                    // counts must be reloaded, or into a request to reload all of them.
                    IEnumerable<Guid> frameIDsUpdateHf = null;
                    bool updateAllHotfolder = false;
                    try
                    {
                        UpdateFrameRelatedHfParameters(framesToUpdate, framesToDelete, jobQuali, out frameIDsUpdateHf, out updateAllHotfolder);
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "UpdatesFrame", ex.Message));
                    }

                    // A failed frame lookup or an uncached deleted frame means the affected
                    // hotfolders are unknown, so every hotfolder is recounted.
                    if (updateAllHotfolder)
                    {
                        try
                        {
                            ResetAllImageCount();
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "ResetAllImageCount", ex.Message));
                        }
                    }
                    else if (frameIDsUpdateHf != null)
                    {
                        foreach (Guid hfID in frameIDsUpdateHf)
                        {
                            try
                            {
                                ResetImageCount(hfID);
                            }
                            catch (Exception ex)
                            {
                                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "ResetImageCount", ex.Message));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole model from the pools: hotfolders, their workflows, printers, image
        /// counts, file reports and expand states. It then hands a snapshot to the view. It runs on
        /// either the caller's thread or the worker thread.
        /// </summary>
        private void FullRefreshInternal()
        {
            // Detached until the snapshot is ready, so the view cannot report selections on rows
            // being replaced.
            _workflowView.OnSelectionChanged -= WorkflowViewOnSelectionChanged;

            if (_hfWfUpdateContainer != null)
            {
                ((IDisposable) _hfWfUpdateContainer).Dispose();
            }

            // Disposed and replaced rather than cleared, so any reference to the old container no
            // longer reflects the model.
            _hfWfUpdateContainer = new HfWfUpdateContainer();
            // load all hotfolders
            QUARORIO.Types.IHotfolder[] allHotfolders = _cpSystem.SystemPools.HotfolderPool.GetAllHotfolders();
            foreach (var hotfolder in allHotfolders)
            {
                IHotfolderContainer lHotfolderContainer = CreateHotfolderContainer(hotfolder);
                _hfWfUpdateContainer.Hotfolders.Add(lHotfolderContainer);
            }

            _hfWfUpdateContainer.Hotfolders.Sort(_hfWfUpdateContainer.HotfoldersComparer);


            // load my printers
            var allPrinters = _cpSystem.SystemPools.PrinterPool.GetAllPrinters();

            // Workflows are loaded after the hotfolder sort, then each hotfolder's list is sorted
            // on its own.
            foreach (var lHotfolderContainer in _hfWfUpdateContainer.Hotfolders)
            {
                List<IWorkflow> allWorkflows = _cpSystem.SystemPools.WorkflowPool.GetAllWorkflowsForHotfolder(lHotfolderContainer.ID);
                foreach (var lWorkflow in allWorkflows)
                {
                    IWorkflowContainer lWorkflowContainer = CreateWorkflowContainer(lWorkflow, allPrinters);
                    lHotfolderContainer.Workflows.Add(lWorkflowContainer);
                }
                lHotfolderContainer.Workflows.Sort(_hfWfUpdateContainer.WorkflowComparer);
            }

            foreach (var printer in allPrinters)
            {
                IPrinterContainer lPrinter = CreatePrinterContainer(printer);
                _hfWfUpdateContainer.Printers.Add(lPrinter);
            }
            _hfWfUpdateContainer.Printers.Sort(_hfWfUpdateContainer.PrinterComparer);

            // Counts are filled after all rows exist, because ResetImageCountUI and
            // UpdateAllFileReports only update hotfolders found in the model.
            ResetAllImageCount();
            UpdateAllFileReports();


            foreach (var hfContainer in _hfWfUpdateContainer.Hotfolders)
            {
                bool? expanded = _expandPersistor.GetExpandState(hfContainer.ID);
                if (expanded != null)
                {
                    hfContainer.IsCollapsed = !expanded.Value;
                }
            }

            // enable selectioin changes again
            _workflowView.OnSelectionChanged += WorkflowViewOnSelectionChanged;

            IHfWfUpdateData new_data = new HfWfUpdateDataSnapshot(_hfWfUpdateContainer);
            _workflowView.UpdateUI(new_data);
        }
        #region File / Image counter logic
        /// <summary>
        /// Reads the file counts for all hotfolders in one database call and applies them to each
        /// hotfolder row. When that call fails, nothing changes.
        /// </summary>
        private void UpdateAllFileReports()
        {
            IEnumerable<HotfolderFileCount> hotfolderFileCountAll;
            // On failure, every row keeps its previous counts.
            if (!_cpSystem.SystemDB.DBGUI.GetAllHotfolderFileCounts(out hotfolderFileCountAll))
            {
                return;
            }

            // Hotfolders with no entry in the bulk result still get a report, through the Empty
            // fallback in GetHotfolderFileCounts.
            foreach (var hf in _hfWfUpdateContainer.Hotfolders)
            {
                var lHotfolderFileCount = GetHotfolderFileCounts(hf, hotfolderFileCountAll);
                if (lHotfolderFileCount != null)
                {
                    ResetHotfolderFileReportUI(hf, lHotfolderFileCount);
                }
            }
        }

        /// <summary>
        /// Recounts the given hotfolders with one database query each. IDs not in the model and
        /// failed queries are skipped.
        /// </summary>
        private void UpdateSpecificFileReports(IEnumerable<Guid> hotfolderID)
        {
            foreach (Guid hf in hotfolderID)
            {
                var lHotfolderContainer = _hfWfUpdateContainer.Hotfolders.Find(hc => hc.ID == hf);
                if (lHotfolderContainer != null)
                {
                    var lHotfolderFileCount = GetHotfolderFileCounts(lHotfolderContainer);
                    if (lHotfolderFileCount != null)
                    {
                        ResetHotfolderFileReportUI(lHotfolderContainer, lHotfolderFileCount);
                    }
                }
            }
        }

        /// <summary>
        /// Finds which of the given files really changed since they were last seen, updates the
        /// cache, and recounts only the hotfolders those files belong to.
        /// </summary>
        private void UpdateFileRelatedHfParameters(Guid[] filesToUpdate)
        {
            //float with the new file values
            var files = _cpSystem.SystemDB.Entities.File.Get(filesToUpdate).ToList();

            IList<DbHotfolderFile> filesWithChanges;
            IEnumerable<Guid> hfIDCollection;

            // The compare and the cache update happen under one lock so a concurrent delete cannot
            // be undone by this pass.
            lock (_cachedFiles)
            {
                // _cachedFiles will be populated with missing key/value pairs and outdated keys will be updated.
                // filesWithChanges will contain only the changed entries.
                filesWithChanges = files.Where(f =>
                {
                    DbHotfolderFile oldFile;
                    // A file counts as changed when it is not cached yet or its row differs by
                    // Equals from the cached one.
                    return !_cachedFiles.TryGetValue(f.Id, out oldFile) || !oldFile.Equals(f);
                }).ToList();

                if (filesWithChanges.Count == 0)
                {
                    return;
                }

                foreach (DbHotfolderFile file in filesWithChanges)
                {
                    _cachedFiles[file.Id] = file;
                }
            }
            // hotfolders which has to be updated on the GUI
            hfIDCollection = filesWithChanges.Select(f => f.HotfolderID).Distinct().Where(p => p != Guid.Empty);
            // Files with no hotfolder (Guid.Empty) are dropped, and each hotfolder is recounted
            // once, however many of its files changed.
            if (hfIDCollection.Any())
            {
                UpdateSpecificFileReports(hfIDCollection);
            }
        }

        /// <summary>
        /// Compares everything but FrameID, which is the cache key, so a fresh row that matches its
        /// cached entry causes no recount.
        /// </summary>
        private bool EqualPayload(WorkflowPrinterForFrame x, WorkflowPrinterForFrame y)
        {
            return x.WorkflowID == y.WorkflowID
                   && x.PrinterID == y.PrinterID
                   && x.JobID == y.JobID
                   && x.ShowInOverview == y.ShowInOverview;
        }

        /// <summary>
        /// Collects the workflows touched by job qualification changes, new or changed frames and
        /// deleted frames, and maps them to distinct hotfolder IDs. When the frame lookup fails or
        /// a deleted frame is not cached, it sets updateAllHotfolder and returns null instead.
        /// </summary>
        private void UpdateFrameRelatedHfParameters(Guid[] frameIDs, Guid[] frameIDsDeleted, Dictionary<Guid, bool> jobQuali, out IEnumerable<Guid> hfIDCollection, out bool updateAllHotfolder)
        {
            updateAllHotfolder = false;

            List<Guid> wfIDCollection = new List<Guid>();

            // Flips ShowInOverview in place on cached entries whose job qualification changed. For
            // example, a job moving from Printing to a status not in the list turns its frames'
            // flag to false and marks their workflows.
            if (jobQuali.Count > 0)
            {
                lock (_cachedFrameWfRelation)
                {
                    foreach (var x in _cachedFrameWfRelation.Values)
                    {
                        bool qualified;
                        if (jobQuali.TryGetValue(x.JobID, out qualified))
                        {
                            if (qualified != x.ShowInOverview)
                            {
                                // Changing the cached entry means a later row with the same
                                // payload compares equal and is not counted twice.
                                x.ShowInOverview = qualified;

                                if (x.WorkflowID != Guid.Empty)
                                {
                                    wfIDCollection.Add(x.WorkflowID);
                                }
                            }
                        }
                    }
                }
            }

            // Empty input skips the database round trip entirely.
            if (frameIDs.Length > 0)
            {
                IEnumerable<WorkflowPrinterForFrame> frameIDAndWorkflowPrinterIDArray;
                // Only frames that are new or whose workflow, printer, job or overview flag
                // changed mark their workflow.
                if (_cpSystem.SystemDB.DBGUI.GetWorkflowPrinterIDFromFrames(frameIDs, out frameIDAndWorkflowPrinterIDArray))
                {
                    lock (_cachedFrameWfRelation)
                    {
                        foreach (var x in frameIDAndWorkflowPrinterIDArray)
                        {
                            WorkflowPrinterForFrame cached;
                            if (!_cachedFrameWfRelation.TryGetValue(x.FrameID, out cached)
                                || !EqualPayload(cached, x)
                                )
                             {
                                _cachedFrameWfRelation[x.FrameID] = x;
                                if (x.WorkflowID != Guid.Empty)
                                {
                                    wfIDCollection.Add(x.WorkflowID);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The affected hotfolders cannot be determined without the lookup, so the
                    // worker falls back to recounting everything.
                    updateAllHotfolder = true;
                }
            }

            // The workflow of a deleted frame is known only from the cache, so the entry is read
            // before it is removed.
            lock (_cachedFrameWfRelation)
            {
                foreach (Guid frameID in frameIDsDeleted)
                {
                    WorkflowPrinterForFrame wfp;
                    if (_cachedFrameWfRelation.TryGetValue(frameID, out wfp))
                    {
                        if (wfp.WorkflowID != Guid.Empty)
                        {
                            wfIDCollection.Add(wfp.WorkflowID);
                        }
                        _cachedFrameWfRelation.Remove(frameID);
                    }
                    else
                    {
                        // Stops at the first unknown frame; frames after it in the list stay
                        // cached, and a full recount follows anyway.
                        updateAllHotfolder = true;
                        break;
                    }
                }
            }

            // Workflows no longer in the pool are skipped, and each hotfolder appears once even
            // when several of its workflows changed.
            if (!updateAllHotfolder)
            {
                List<Guid> hotfolderArray = new List<Guid>();
                hfIDCollection = hotfolderArray;
                foreach (Guid workflowID in wfIDCollection.Distinct())
                {
                    IWorkflow workflow = _cpSystem.SystemPools.WorkflowPool.GetWorkflow(workflowID);
                    if (workflow != null)
                    {
                        if (!hotfolderArray.Contains(workflow.Hotfolder))
                        {
                            hotfolderArray.Add(workflow.Hotfolder);
                        }
                    }
                }
            }
            else
            {
                hfIDCollection = null;
            }
        }
        /// <summary>
        /// Updates all Image Counters
        /// </summary>
        private bool ResetAllImageCount()
        {
            IEnumerable<WorkflowPrinterFileCount> hotfolderFileCountForWorkflowPrinterAry;
            
            // On failure, nothing is cleared or changed.
            if (!_cpSystem.SystemDB.DBGUI.GetAllHotfolderWorkflowFileCounts(out hotfolderFileCountForWorkflowPrinterAry))
            {
                return false;
            }

            // One ResetImageCountUI call per hotfolder present in the result. Hotfolders with no
            // rows keep their current cell values.
            IEnumerable<IGrouping<Guid, WorkflowPrinterFileCount>> hotfolders = hotfolderFileCountForWorkflowPrinterAry.GroupBy(x => x.HotfolderID);
            bool success = true;
            foreach (var g in hotfolders)
            {
                if (!ResetImageCountUI(g.Key, g))
                {
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Updates the job count of the cells.
        /// </summary>
        private bool ResetImageCount(Guid hotfolderID)
        {
            IEnumerable<WorkflowPrinterFileCount> hotfolderFileCountForWorkflowPrinterAry;

            // Same as one group of ResetAllImageCount, but for a single hotfolder queried
            // directly.
            if (!_cpSystem.SystemDB.DBGUI.GetHotfolderWorkflowFileCounts(hotfolderID, out hotfolderFileCountForWorkflowPrinterAry))
            {
                return false;
            }
            return ResetImageCountUI(hotfolderID, hotfolderFileCountForWorkflowPrinterAry);

        }

        /// <summary>
        /// Updates the job count of the cells.
        /// </summary>
        private bool ResetImageCountUI(Guid hotfolderID, IEnumerable<WorkflowPrinterFileCount> fileCounts)
        {
            // A hotfolder that is not in the model returns false before any cell is cleared.
            IHotfolderContainer lHotfolderContainer = _hfWfUpdateContainer.Hotfolders.Find(
                    delegate(IHotfolderContainer x)
                    {
                        return x.ID == hotfolderID;
                    }
                );

            if (lHotfolderContainer == null)
            {
                return false;
            }
            // All cells are cleared first, so a printer without a count row ends up with no value
            // rather than an old one.
            lHotfolderContainer.CellValues.Clear();
            foreach (IWorkflowContainer wf in lHotfolderContainer.Workflows)
            {
                wf.CellValues.Clear();
            }
            foreach (var entry in fileCounts)
            {
                try
                {
                IWorkflowContainer lWorkflow = lHotfolderContainer.Workflows.Find(
                    delegate(IWorkflowContainer x)
                    {
                        return x.ID == entry.WorkflowID;
                    }
                   );
                // A count for a workflow not in this folder's rows is skipped, so the other rows
                // are still filled, pushed to the view and totalled.
                if (lWorkflow == null)
                {
                    continue;
                }
                // Stored as text keyed by printer; ResetWorkflowTotalCount parses it back to add
                // up totals. An exception on one entry is swallowed so the remaining entries are
                // still filled.
                lWorkflow.CellValues[entry.PrinterID] = entry.FileCount.ToString();
                    }
                catch (Exception)
                    {
                    }
                }

            // Every workflow row is pushed to the view, including rows that got no counts and were
            // only cleared.
            foreach (IWorkflowContainer wf in lHotfolderContainer.Workflows)
            {
                _workflowView.UpdateWorkflow(_hfWfUpdateContainer, wf);
            }

            // The hotfolder totals are rebuilt from the workflow cells just filled, so this must
            // run after the loop above.
            if (!ResetWorkflowTotalCount(lHotfolderContainer))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sums the workflow cells per workflow and per printer and writes the printer totals into
        /// the hotfolder's cells. For example, A {P1:"2", P2:"3"} and B {P1:"4"} give A.Total 5,
        /// B.Total 4 and hotfolder cells P1 "6", P2 "3".
        /// </summary>
        private bool ResetWorkflowTotalCount(IHotfolderContainer lHotfolderContainer)
        {
            if (lHotfolderContainer == null)
            {
                return false;
            }

            // Only printers with a positive count get an entry, so a printer whose cells are all
            // zero adds no hotfolder cell.
            Dictionary<Guid, int> hotfolderPrinterTotals = new Dictionary<Guid, int>();

            foreach (IWorkflowContainer lWorkflow in lHotfolderContainer.Workflows)
            {
                lWorkflow.Total = 0;

                foreach (var printerEntry in lWorkflow.CellValues)
                {
                    int value;
                    if (!hotfolderPrinterTotals.TryGetValue(printerEntry.Key, out value))
                    {
                        value = 0;
                    }

                    int number;
                    // Text that fails to parse, and values of zero or less, are skipped for both
                    // the printer sum and the workflow total.
                    if (int.TryParse(printerEntry.Value, out number) && number > 0)
                    {
                        hotfolderPrinterTotals[printerEntry.Key] = value + number;
                        lWorkflow.Total += number;
                    }
                }
            }

            // Existing hotfolder cells are overwritten but never removed here; clearing is done in
            // ResetImageCountUI.
            foreach (var pair in hotfolderPrinterTotals)
            {
                lHotfolderContainer.CellValues[pair.Key] = pair.Value.ToString();
            }

            _workflowView.UpdateHotfolder(_hfWfUpdateContainer, lHotfolderContainer);

            return true;
        }

        /// <summary>
        /// Queries one hotfolder's overall, recognized and unrecognized file counts and returns
        /// null when the query fails. Smart hotfolders use the query without proof files.
        /// </summary>
        private HotfolderFileCount GetHotfolderFileCounts(IHotfolderContainer lHotfolderContainer)
        {
            HotfolderFileCount lFileCounts = new HotfolderFileCount();

            bool success;
            if (lHotfolderContainer.HotfolderType == HotfolderType.SmartHotfolder || lHotfolderContainer.HotfolderType == HotfolderType.SmartHotfolder)
            {
                success = _cpSystem.SystemDB.DBGUI.GetHotfolderFileCountWithoutProofFiles(lHotfolderContainer.ID,
                    out lFileCounts.OverallFileCount, out lFileCounts.RecognizedFileCount, out lFileCounts.NotRecognisedFileCount);
            }
            else
            {
                success = _cpSystem.SystemDB.DBGUI.GetHotfolderFileCounts(lHotfolderContainer.ID,
                    out lFileCounts.OverallFileCount, out lFileCounts.RecognizedFileCount, out lFileCounts.NotRecognisedFileCount);
            }
            if (success)
            {
                return lFileCounts;
            }
            return null;
        }

        /// <summary>
        /// For smart hotfolders it runs a separate query, because they need counts without proof
        /// files. Other types pick their entry from the bulk result, falling back to
        /// HotfolderFileCount.Empty so the row is still reset. Only the smart query can return
        /// null.
        /// </summary>
        private HotfolderFileCount GetHotfolderFileCounts(IHotfolderContainer lHotfolderContainer, IEnumerable<HotfolderFileCount> allCounters)
        {
            HotfolderFileCount lFileCounts;
            if (lHotfolderContainer.HotfolderType == HotfolderType.SmartHotfolder || lHotfolderContainer.HotfolderType == HotfolderType.SmartHotfolder)
            {
                lFileCounts = new HotfolderFileCount{HotfolderID = lHotfolderContainer.ID};
                bool success = _cpSystem.SystemDB.DBGUI.GetHotfolderFileCountWithoutProofFiles(lHotfolderContainer.ID,
                    out lFileCounts.OverallFileCount, out lFileCounts.RecognizedFileCount, out lFileCounts.NotRecognisedFileCount);

                if (!success)
                {
                    lFileCounts = null;
                }
            }
            else
            {
                // The first entry with a matching HotfolderID is used if several exist.
                lFileCounts = allCounters.FirstOrDefault(x => x.HotfolderID == lHotfolderContainer.ID);
                if (lFileCounts == null)
                {
                    lFileCounts = HotfolderFileCount.Empty;
                }
            }
            return lFileCounts;

        }

        /// <summary>
        /// Copies the three counters into the hotfolder row and pushes the row to the view only
        /// when at least one value, or the derived total, changed.
        /// </summary>
        private void ResetHotfolderFileReportUI(IHotfolderContainer lHotfolderContainer, HotfolderFileCount counters)
        {
            bool updated = false;
            if (lHotfolderContainer.OverallTotal != counters.OverallFileCount)
            {
                lHotfolderContainer.OverallTotal = counters.OverallFileCount;
                updated = true;
            }
            if (lHotfolderContainer.RecognizedFiles != counters.RecognizedFileCount)
            {
                lHotfolderContainer.RecognizedFiles = counters.RecognizedFileCount;
                updated = true;
            }
            if (lHotfolderContainer.UnrecognizedFiles != counters.NotRecognisedFileCount)
            {
                lHotfolderContainer.UnrecognizedFiles = counters.NotRecognisedFileCount;
                updated = true;
            }
            // Total is recognized plus unrecognized and does not come from OverallFileCount. For
            // example, 7 recognized and 2 unrecognized give 9 whatever the overall count is.
            int total = counters.RecognizedFileCount + counters.NotRecognisedFileCount;
            if (lHotfolderContainer.Total != total)
            {
                lHotfolderContainer.Total = total;
                updated = true;
            }
            if (updated)
            {
                _workflowView.UpdateHotfolder(_hfWfUpdateContainer, lHotfolderContainer);
            }
        }
        #endregion


    }
}
