/*
 * Turns database change notifications into typed update events for subscribers. The constructor
 * configures an UpdatesEngine and registers each watched table, some limited to listed columns.
 * The engine's OnChange callback dispatches on table name to one handler per table, which turns
 * each changed row into an UpdateItem carrying a row or related ID and an action code, then fires
 * the matching event. Job state rows get extra treatment: a per-job cache of the last seen
 * PrintStatus shows when a job moves into or out of the live, queue and history lists, and the
 * handler raises insert or delete items for those lists. Every event goes through a per-subscriber
 * invoke loop that marshals to a synchronizing target's thread when needed and logs or rethrows
 * subscriber failures. CheckForUpdates offers a pull path that fires the timer event and a cache
 * refresh to matching subscribers; Start, Stop and ChangeUpdatesPeriod pass straight through to
 * the engine.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes;
using BasicTools.Logging;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.DB;
using System.ComponentModel;
using DbUpdatesLib;


namespace QUARORIO.CPInterop
{
    /// <summary>
    /// This class keep track of the job and print status updates 
    /// </summary>
    class UpdatesCollector : IUpdatesCollector, ISpotUpdatesCollector, IUpdatesCollectorManager, ICPUpdatesCollector
    {
        /// <summary>
        /// The polling engine, created and configured in the constructor; Start, Stop and
        /// ChangeUpdatesPeriod all forward to this one instance, so it must exist before any of
        /// them is called.
        /// </summary>
        private UpdatesEngine _updatesEngine;

        /// <summary>
        /// Each event below is invoked per subscriber with two arguments, the update array and the
        /// fullUpdate flag, as built in InvokeEachDelegate. An event with no subscribers is null,
        /// and firing it does nothing.
        /// </summary>
        public event UpdatesDelegate UpdatesWorkflowEvent;
        public event UpdatesDelegate UpdatesPrinterEvent;
        /// <summary>
        /// Carries printer IDs taken from the Printer column of changed PrintStatus rows, not the
        /// status rows' own IDs.
        /// </summary>
        public event UpdatesDelegate UpdatesPrintStatusEvent;
        /// <summary>
        /// Fed by Job table changes, by JobState changes as UpdateJobStatusItem instances, and by
        /// CheckForUpdates, which reaches only subscribers whose method name contains
        /// RefreshFromDatabase.
        /// </summary>
        public event UpdatesDelegate UpdatesJobsEvent;
        /// <summary>
        /// Receives UpdateFrameItem instances built from Frame table rows.
        /// </summary>
        public event UpdatesDelegate UpdatesImageEvent; 
        public event UpdatesDelegate UpdatesCaliContainerEvent;
        public event UpdatesDelegate UpdatesInfoDetailsEvent;
        public event UpdatesDelegate UpdatesCpActionsEvent;
        public event UpdatesDelegate UpdatesFileEvent;
        public event UpdatesDelegate UpdatesFileMovedToEvent;
        /// <summary>
        /// Gets deleted Job rows and items for jobs whose state moves into or out of a history
        /// state.
        /// </summary>
        public event UpdatesDelegate UpdatesHistoryJobsEvent;
        public event UpdatesDelegate UpdatesHotfolderEvent;
        public event UpdatesDelegate UpdatesJobProtocolEvent;
        /// <summary>
        /// Gets every Job table change, plus insert or delete items when a job's state crosses the
        /// live boundary.
        /// </summary>
        public event UpdatesDelegate UpdatesLiveJobsEvent;
        public event UpdatesDelegate UpdatesMeasureResultEvent;
        /// <summary>
        /// Shared by two tables: PaperType row changes and changed PrinterTypePaper link rows both
        /// land here.
        /// </summary>
        public event UpdatesDelegate UpdatesPaperTypeEvent;
        public event UpdatesDelegate UpdatesPrinterTypeEvent;
        public event UpdatesDelegate UpdatesPrinterCaliEvent;
        public event UpdatesDelegate UpdatesProofControlEvaluationEvent;
        /// <summary>
        /// Gets deleted Job rows and items for jobs entering or leaving a queue state.
        /// </summary>
        public event UpdatesDelegate UpdatesQueueJobsEvent;
        public event UpdatesDelegate UpdatesSpotColorEvent;
        public event UpdatesDelegate UpdatesSpotColorDetailEvent;
        public event UpdatesDelegate UpdatesStandardEvent;
        public event UpdatesDelegate UpdatesStandardDetailsEvent;
        public event UpdatesDelegate UpdatesStripEvent;
        /// <summary>
        /// Fired only from CheckForUpdates, never from a table change.
        /// </summary>
        public event UpdatesDelegate UpdatesTimerEvent;
        public event UpdatesDelegate UpdatesWorkflowProtocolEvent;
        public event UpdatesDelegate UpdatesLabelTemplateEvent;
        public event UpdatesDelegate UpdatesEntityUpdateItemEvent;
        public event UpdatesDelegate UpdatesAppEventEvent;
        public event UpdatesDelegate UpdatesRemoteJobEvent;
        public event UpdatesDelegate UpdatesGalvaFenTicketEvent;
        
        /// <summary>
        /// Last seen PrintStatus per job ID, read and written only in HandleJobStateTableChanges.
        /// Entries are added or overwritten but never removed, so it holds one entry for each job
        /// whose state has changed since construction.
        /// </summary>
        private Dictionary<Guid, PrintStatus> _printStatusHistory = new Dictionary<Guid, PrintStatus>(); 

        /// <summary>
        /// Allows checking for updates directly instead of relying on 
        /// them being pushed out
        /// </summary>
        /// <param name="defaultWaitingTime">Suggested interval for next
        /// call of this method in ms. This value might get changed
        /// inside the method to any other value</param>
        public void CheckForUpdates(ref int defaultWaitingTime)
        {
            // Each call starts from a 500 ms suggestion, whatever value the caller passed in.
            defaultWaitingTime = 500;

            //Update Timer first the see if for any reason the caching should be disabled
            UpdateItem[] updatedTimer = new UpdateItem[] { new UpdateTimeItem() };
            // Goes through InvokeEachDelegate directly, so every timer subscriber gets a
            // one-element array holding a fresh UpdateTimeItem with fullUpdate false. A subscriber
            // exception other than NullReferenceException or TargetInvocationException propagates
            // out of CheckForUpdates.
            InvokeEachDelegate(updatedTimer, this.UpdatesTimerEvent, false);

            //Update if the interval recalculated
            if (defaultWaitingTime > 0)
            {
                // One item with an empty Guid stands for no particular job, and the waiting time,
                // 500 here, goes into its action value. It is routed through
                // InvokeCacheServiceRefreshDelegate, so ordinary jobs-event subscribers never see
                // it.
                UpdateItem[] updatedJobStatuses = new UpdateItem[]{new UpdateItem(Guid.Empty, (uint)defaultWaitingTime)};
                if (updatedJobStatuses != null && updatedJobStatuses.GetLength(0) > 0)
                {
                    //Force UpdatesJobsEvent to be fired even if there are no updated jobs found. The update will be
                    //executed only for the cache service refresh handler.
                    InvokeCacheServiceRefreshDelegate(updatedJobStatuses, this.UpdatesJobsEvent, false);
                }
            }

            if(defaultWaitingTime != 500)
            {
                LogUpdateXml("***************new sleep time (ms): " + defaultWaitingTime.ToString());
                LogUpdateXml("***************CheckForUpdates call******************");
            }
        }

        /// <summary>
        /// Sets the engine up but does not start it; the owner must call Start. OnChange is
        /// attached before the tables are registered, and the registration order does not matter
        /// for dispatch, which goes by table name.
        /// </summary>
        public UpdatesCollector()
        {
            _updatesEngine = new UpdatesEngine();
            // QUARORIOConnectString supplies the connection, and LogInForSpecificUpdates sets the
            // mode; the LogInForUpdates calls below then name each table to watch.
            _updatesEngine.Configure(new QUARORIOConnectString(), EngineMode.LogInForSpecificUpdates);
            _updatesEngine.OnChange += new EventHandler<EngineResultsChangedEventArgs>(_updatesEngine_OnChange);
            
            // Tables registered without a column list have handlers that read only their ID
            // column.
            _updatesEngine.LogInForUpdates(TableName.Job);
            // The column lists name exactly the columns the matching handler reads: Job and State
            // for JobState, ID and JobID for Frame, Printer for PrintStatus, and PaperType for
            // PrinterTypePaper. If a handler reads a new column, check it against these lists.
            _updatesEngine.LogInForUpdates(TableName.JobState, new ColumnName[] { ColumnName.Job, ColumnName.State });
            _updatesEngine.LogInForUpdates(TableName.JobProtocol);
            _updatesEngine.LogInForUpdates(TableName.Printer);
            _updatesEngine.LogInForUpdates(TableName.PrinterType);
            _updatesEngine.LogInForUpdates(TableName.PaperType);
            // Only PaperType is read from these link rows, and it becomes the ID reported on the
            // paper type event.
            _updatesEngine.LogInForUpdates(TableName.PrinterTypePaper, new ColumnName[] { ColumnName.PaperType });
            _updatesEngine.LogInForUpdates(TableName.Frame, new ColumnName[] { ColumnName.ID, ColumnName.JobID });
            _updatesEngine.LogInForUpdates(TableName.Hotfolder);
            _updatesEngine.LogInForUpdates(TableName.Workflow);
            _updatesEngine.LogInForUpdates(TableName.File);
            _updatesEngine.LogInForUpdates(TableName.PrinterCali);
            _updatesEngine.LogInForUpdates(TableName.Standard);
            _updatesEngine.LogInForUpdates(TableName.StandardDetails);
            _updatesEngine.LogInForUpdates(TableName.Strip);
            _updatesEngine.LogInForUpdates(TableName.MeasureResult);
            _updatesEngine.LogInForUpdates(TableName.WorkflowProtocol);
            _updatesEngine.LogInForUpdates(TableName.PrinterCaliContainer);
            _updatesEngine.LogInForUpdates(TableName.CpActions);
            _updatesEngine.LogInForUpdates(TableName.FileMovedTo);
            // Print status changes are reported per printer, so only the Printer column is listed.
            _updatesEngine.LogInForUpdates(TableName.PrintStatus, new ColumnName[] { ColumnName.Printer });
            _updatesEngine.LogInForUpdates(TableName.SpotColor);
            _updatesEngine.LogInForUpdates(TableName.SpotColorDetails);
            _updatesEngine.LogInForUpdates(TableName.ProofControlEvaluation);
            _updatesEngine.LogInForUpdates(TableName.LabelTemplate);
            _updatesEngine.LogInForUpdates(TableName.EntityUpdateItems);
            _updatesEngine.LogInForUpdates(TableName.AppEvent);
            _updatesEngine.LogInForUpdates(TableName.RemoteJob);
            _updatesEngine.LogInForUpdates(TableName.InfoDetails);
            // Every table registered here needs a branch in _updatesEngine_OnChange; changes for a
            // registered table without one are dropped there silently.
            _updatesEngine.LogInForUpdates(TableName.GalvaFenTicket);
        }

        /// <summary>
        /// Forwards to the engine; events already being fired are not interrupted here.
        /// </summary>
        public void Stop()
        {
            _updatesEngine.Stop();
        }
        
        /// <summary>
        /// Required after construction before the engine reports any changes through OnChange.
        /// </summary>
        public void Start()
        {
            _updatesEngine.Start();
        }

        public void ChangeUpdatesPeriod(int updatesPeriod)
        {
            // Sets the engine's PoolingInterval directly; the waiting time suggested by
            // CheckForUpdates is separate and does not change this value.
            _updatesEngine.PoolingInterval = updatesPeriod;
        }

        /// <summary>
        /// Each notification carries one table's changed rows, and the independent if statements
        /// pick the handler whose table matches. A table with no branch falls through and is
        /// ignored. An exception from a handler, or a subscriber exception rethrown by
        /// InvokeEachDelegate, leaves this method and goes back into the engine.
        /// </summary>
        private void _updatesEngine_OnChange(object sender, EngineResultsChangedEventArgs e)
        {
            //Job State table has changed
            if (e.TableName == TableName.JobState)
            {
                // JobState is tested before Job, but one notification names one table, so only one
                // of these branches runs per call.
                HandleJobStateTableChanges(e.ChangedResultEntries);
            }


            if (e.TableName == TableName.Job)
            {
                // Job deletions reach the history and queue lists only through this handler,
                // because the JobState handler ignores deleted rows.
                HandleJobTableChanges(e.ChangedResultEntries);
            }

            //Job Protocol table has changed
            if (e.TableName == TableName.JobProtocol)
            {
                HandleJobPrtocolTableChanges(e.ChangedResultEntries);
            }

            //Printer table has changed
            if (e.TableName == TableName.Printer)
            {
                HandlePrinterTableChanges(e.ChangedResultEntries);
            }

            //PrinterType table has changed
            if (e.TableName == TableName.PrinterType)
            {
                HandlePrinterTypeTableChanges(e.ChangedResultEntries);
            }

            //Paper table has changed
            if (e.TableName == TableName.PaperType)
            {
                HandlePaperTypeTableChanges(e.ChangedResultEntries);
            }

            //PrinterTypePaper table has changed
            if (e.TableName == TableName.PrinterTypePaper)
            {
                // Feeds the paper type event rather than an event of its own.
                HandlePrinterTypePaperTableChanges(e.ChangedResultEntries);
            }

            //Frame table has changed
            if (e.TableName == TableName.Frame)
            {
                // Frame changes surface to subscribers as image updates.
                HandleFrameTableChanges(e.ChangedResultEntries);
            }

            //Hotfolder table has changed
            if (e.TableName == TableName.Hotfolder)
            {
                HandleHotfolderTableChanges(e.ChangedResultEntries);
            }

            //Workflow table has changed
            if (e.TableName == TableName.Workflow)
            {
                HandleWorkflowTableChanges(e.ChangedResultEntries);
            }

            //File table has changed
            if (e.TableName == TableName.File)
            {
                HandleFileTableChanges(e.ChangedResultEntries);
            }

            //PrinterCali table has changed
            if (e.TableName == TableName.PrinterCali)
            {
                HandlePrinterCaliTableChanges(e.ChangedResultEntries);
            }

            //Standard table has changed
            if (e.TableName == TableName.Standard)
            {
                HandleStandardTableChanges(e.ChangedResultEntries);
            }

            //StandardDetails table has changed
            if (e.TableName == TableName.StandardDetails)
            {
                HandleStandardDetailsTableChanges(e.ChangedResultEntries);
            }

            //Strip table has changed
            if (e.TableName == TableName.Strip)
            {
                HandleStripTableChanges(e.ChangedResultEntries);
            }

            //MeasureResult table has changed
            if (e.TableName == TableName.MeasureResult)
            {
                HandleMeasureResultTableChanges(e.ChangedResultEntries);
            }

            //WorkflowProtocol table has changed
            if (e.TableName == TableName.WorkflowProtocol)
            {
                HandleWorkflowProtocolTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.PrinterCaliContainer)
            {
                HandlePrinterCaliContainerTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.CpActions)
            {
                HandleCpActionsTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.FileMovedTo)
            {
                HandleFileMovedToTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.PrintStatus)
            {
                // Reports printers, not print status rows.
                HandlePrintStatusTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.SpotColor)
            {
                HandleSpotColorTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.SpotColorDetails)
            {
                HandleSpotColorDetailsTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.ProofControlEvaluation)
            {
                HandleProofControlEvaluationTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.InfoDetails)
            {
                HandleInfoDetailsTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.LabelTemplate)
            {
                HandleLabelTemplateTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.EntityUpdateItems)
            {
                HandleEntityUpdateItemTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.AppEvent)
            {
                HandleAppEventTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.RemoteJob)
            {
                HandleRemoteJobTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.GalvaFenTicket)
            {
                HandleGalvaFenTicketTableChanges(e.ChangedResultEntries);
            }
        }
        
        /// <summary>
        /// Builds one item per changed Job row, keyed by its ID and kept in engine order, and sends
        /// the whole batch to both the jobs and live jobs events. Deleted rows are also gathered
        /// for the history and queue events. For example, rows (insert A, update B, delete C) give
        /// jobs and live jobs [A insert, B update, C delete], and history and queue [C delete].
        /// </summary>
        private void HandleJobTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdatesJobs = new UpdateItem[changeResults.Count];
            List<UpdateItem> deletedItems = new List<UpdateItem>();

            for (int i = 0; i < changeResults.Count; i++)
            {
                // Unboxing DataValue to Guid throws if the value is null or not a Guid. That
                // aborts the whole batch before any event fires; the same holds in every handler
                // below.
                Guid jobID = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdatesJobs[i] = new UpdateItem(jobID, action);

                // Tests the mapped action, so only a RowChageType.Delete row ends up in
                // deletedItems.
                if (allUpdatesJobs[i].Action == (uint)eUpdateAction.Update_Delete)
                {
                    deletedItems.Add(allUpdatesJobs[i]);
                }
            }

            // The array is empty only when the engine reports no rows; Update would skip an empty
            // array anyway.
            if (allUpdatesJobs.Length != 0)
            {
                Update(allUpdatesJobs, this.UpdatesJobsEvent, false);
                Update(allUpdatesJobs, this.UpdatesLiveJobsEvent, false);
            }

            // The same deleted items go to both events, and each call gets its own array from
            // ToArray.
            if (deletedItems.Count > 0)
            {
                Update(deletedItems.ToArray(), this.UpdatesHistoryJobsEvent, false);
                Update(deletedItems.ToArray(), this.UpdatesQueueJobsEvent, false);
            }
        }

        /// <summary>
        /// Same per-row pattern as the generic table handlers: one item per JobProtocol row, keyed
        /// by that row's ID column even though the variable is called jobID, sent to the job
        /// protocol event.
        /// </summary>
        private void HandleJobPrtocolTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdatesJobs = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid jobID = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdatesJobs[i] = new UpdateItem(jobID, action);
            }

            if (allUpdatesJobs.Length != 0)
            {
                Update(allUpdatesJobs, this.UpdatesJobProtocolEvent, false);
            }
        }

        /// <summary>
        /// Turns job state changes into four outputs: a status item for each inserted or updated
        /// row and, per list, an insert or delete item when the job's membership in live, queue or
        /// history changes. Membership is judged by comparing the new state with the state cached
        /// for that job. Rows are processed in engine order, so two rows for one job in a batch are
        /// compared with each other: Ready then Approved gives a queue insert, then a queue delete.
        /// </summary>
        private void HandleJobStateTableChanges(List<IChangeResultEntry> changeResults)
        {
            List<UpdateJobStatusItem> jobStatuses = new List<UpdateJobStatusItem>();

            List<UpdateItem> liveJobs = new List<UpdateItem>();

            List<UpdateItem> queueJobs = new List<UpdateItem>();

            List<UpdateItem> historyJobs = new List<UpdateItem>();

            foreach (IChangeResultEntry changeResultEntry in changeResults)
            {
                //Report only inserts & updates, the deletes are already handled
                if (changeResultEntry.ResultChangeType != RowChageType.Delete)
                {
                    // The job is identified by the Job column, not by the row ID, so the cache is
                    // per job however many state rows it has.
                    Guid jobID = (Guid)changeResultEntry.GetResultEntryValue(ColumnName.Job).DataValue;
                    // Status codes (print status insert or update) rather than plain row actions
                    // go to the jobs event. The list items below start with this value, but it is
                    // always replaced.
                    uint action = RowChangeTypeToStatusActionUint(changeResultEntry.ResultChangeType);
                    // This Enum.Parse overload is case-sensitive and needs the State text to be a
                    // PrintStatus name. Otherwise it throws, no event for the batch fires, and the
                    // cache keeps the states already stored for earlier rows.
                    PrintStatus status = (PrintStatus)Enum.Parse(typeof(PrintStatus), (string)changeResultEntry.GetResultEntryValue(ColumnName.State).DataValue);

                    //Search in the cache for the print status
                    PrintStatus oldStatus = PrintStatus.Purged;
                    // Purged is the assumed previous state for a job seen for the first time.
                    // Purged is in none of the three lists, so a first sighting in a list state
                    // counts as entering that list. TryGetValue writes the cached previous state
                    // into newStatus, which is then copied to oldStatus.
                    PrintStatus newStatus = PrintStatus.Purged;
                    if(_printStatusHistory.TryGetValue(jobID, out newStatus))
                    {
                        oldStatus = newStatus;
                        // The cache is updated before the transitions are computed, so the next
                        // row for this job in the same batch compares against this row's state.
                        _printStatusHistory[jobID] = status;
                    }
                    else
                    {
                        _printStatusHistory.Add(jobID, status);
                    }

                    //Create new job status
                    UpdateJobStatusItem newjobStatus = new UpdateJobStatusItem(jobID, action, status);

                    //Add job status to the list of status updates
                    jobStatuses.Add(newjobStatus);

                    // The block runs only when membership differs, so exactly one of
                    // ItemLeavedLiveJobs and ItemEnteredLiveJobs is true, and the action is always
                    // overwritten with a delete or an insert. Ready to PrintingFinished stays live
                    // and adds nothing; PrintingFinished to Approved yields a live delete.
                    if (IsLiveJobsStatus(oldStatus) != IsLiveJobsStatus(status)) 
                    {
                        //Create the new List Updates  job object and add to the collection
                        UpdateItem updateItem = new UpdateItem(jobID, action);

                        if (ItemLeavedLiveJobs(oldStatus, status))
                        {
                            updateItem.Action = (uint)eUpdateAction.Update_Delete;
                        }
                        else if (ItemEnteredLiveJobs(oldStatus, status))
                        {
                            updateItem.Action = (uint)eUpdateAction.Update_Insert;
                        }

                        liveJobs.Add(updateItem);
                    }

                    // Every queue state is also a live state, but not the reverse.
                    // PrintingFinished to Ready gives a queue insert and no live item, while
                    // Purged to Ready gives both.
                    if (IsQueueStatus(oldStatus) != IsQueueStatus(status))
                    {
                        UpdateItem updateItem = new UpdateItem(jobID, action);

                        if (ItemLeavedQueue(oldStatus, status))
                        {
                            updateItem.Action = (uint)eUpdateAction.Update_Delete;
                        }
                        else if (ItemEnteredQueue(oldStatus, status))
                        {
                            updateItem.Action = (uint)eUpdateAction.Update_Insert;
                        }

                        queueJobs.Add(updateItem);
                    }

                    // No history state is a live state, so moving from a live state into history
                    // yields a live delete and a history insert in the same pass.
                    if (IsHistoryStatus(oldStatus) != IsHistoryStatus(status))
                    {
                        UpdateItem updateItem = new UpdateItem(jobID, action);

                        if (ItemLeavedHistory(oldStatus, status))
                        {
                            updateItem.Action = (uint)eUpdateAction.Update_Delete;
                        }
                        else if (ItemEnteredHistory(oldStatus, status))
                        {
                            updateItem.Action = (uint)eUpdateAction.Update_Insert;
                        }

                        historyJobs.Add(updateItem);
                    }
                }
            }

            //Update the List of job Events
            if (jobStatuses.Count > 0)
            {
                // ToArray gives an UpdateJobStatusItem[], which array covariance lets the
                // UpdateItem[] parameter accept; subscribers can downcast items to read the
                // status.
                UpdateItem[] updateJobsEventCollection = jobStatuses.ToArray();

                // Fired before the live, queue and history events, so jobs subscribers are called
                // first for this batch.
                Update(updateJobsEventCollection, this.UpdatesJobsEvent, false);
            }

            if (liveJobs.Count > 0)
            {
                Update(liveJobs.ToArray(), this.UpdatesLiveJobsEvent, false);
            }
            if (queueJobs.Count > 0)
            {
                Update(queueJobs.ToArray(), this.UpdatesQueueJobsEvent, false);
            }
            if (historyJobs.Count > 0)
            {
                Update(historyJobs.ToArray(), this.UpdatesHistoryJobsEvent, false);
            }
        }
        
        /// <summary>
        /// Template shared by most handlers below: one UpdateItem per changed row, keyed by the
        /// row's ID column, with the action from RowChangeTypeToActionUint, in engine order, all
        /// fired in a single call on the table's event. Deleted rows are included, since their ID
        /// is still read.
        /// </summary>
        private void HandlePrinterTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesPrinterEvent, false);
            }
        }

        /// <summary>
        /// Same per-row pattern as HandlePrinterTableChanges, feeding the printer type event.
        /// </summary>
        private void HandlePrinterTypeTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesPrinterTypeEvent, false);
            }
        }

        /// <summary>
        /// Direct paper type row changes; the same event also receives link-row updates from
        /// HandlePrinterTypePaperTableChanges.
        /// </summary>
        private void HandlePaperTypeTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesPaperTypeEvent, false);
            }
        }

        /// <summary>
        /// Unlike the ID-based handlers, reports the referenced paper type with a fixed plain
        /// Update action whatever the row change was, and drops deletions. Inserting a link row for
        /// paper P shows up as "P updated". Several changed rows for P give duplicate items, and if
        /// all rows are deletions nothing fires.
        /// </summary>
        private void HandlePrinterTypePaperTableChanges(List<IChangeResultEntry> changeResults)
        {
            List<UpdateItem> allUpdates = new List<UpdateItem>();
            
            for (int i = 0; i < changeResults.Count; i++)
            {
                if (changeResults[i].ResultChangeType != RowChageType.Delete)
                {
                    // PaperType must be present on non-deleted rows, or the unboxing throws and
                    // the batch is lost.
                    Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.PaperType).DataValue;

                    uint action = (uint)eUpdateAction.Update;

                    allUpdates.Add(new UpdateItem(id, action));
                }
            }

            if (allUpdates.Count != 0)
            {
                Update(allUpdates.ToArray(), this.UpdatesPaperTypeEvent, false);
            }
        }

        /// <summary>
        /// Each frame item also carries the owning job's ID, so image subscribers can relate it to
        /// a job. For a deleted frame JobID is not read, and Guid.Empty is sent instead.
        /// </summary>
        private void HandleFrameTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateFrameItem[] allUpdates = new UpdateFrameItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                RowChageType changeType = changeResults[i].ResultChangeType;
                uint action = RowChangeTypeToActionUint(changeType);

                Guid jobID = Guid.Empty;
                if (changeType != RowChageType.Delete)
                {
                    //Get dependent object data
                    jobID = (Guid)changeResults[i].GetResultEntryValue(ColumnName.JobID).DataValue;
                }

                allUpdates[i] = new UpdateFrameItem(id, action, jobID);
            }

            if (allUpdates.Length != 0)
            {
                // UpdateFrameItem[] is passed as UpdateItem[] through array covariance;
                // subscribers can downcast to reach the job ID.
                UpdateItem[] updateImageEventCollection = allUpdates;

                Update(updateImageEventCollection, this.UpdatesImageEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for hotfolder rows, including deletions.
        /// </summary>
        private void HandleHotfolderTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesHotfolderEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for workflow rows, fired on the workflow event.
        /// </summary>
        private void HandleWorkflowTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesWorkflowEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for file rows; moves recorded in FileMovedTo have their own handler
        /// and event.
        /// </summary>
        private void HandleFileTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];
                                
            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesFileEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for printer calibration rows.
        /// </summary>
        private void HandlePrinterCaliTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesPrinterCaliEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for standard rows; their detail rows go to a separate event.
        /// </summary>
        private void HandleStandardTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesStandardEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for standard detail rows.
        /// </summary>
        private void HandleStandardDetailsTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesStandardDetailsEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for strip rows.
        /// </summary>
        private void HandleStripTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesStripEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for measure result rows.
        /// </summary>
        private void HandleMeasureResultTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesMeasureResultEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for workflow protocol rows.
        /// </summary>
        private void HandleWorkflowProtocolTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesWorkflowProtocolEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for calibration container rows, fired on UpdatesCaliContainerEvent.
        /// </summary>
        private void HandlePrinterCaliContainerTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesCaliContainerEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for CpActions rows.
        /// </summary>
        private void HandleCpActionsTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesCpActionsEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for FileMovedTo rows, keyed by their own ID rather than the file's.
        /// </summary>
        private void HandleFileMovedToTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesFileMovedToEvent, false);
            }
        }

        /// <summary>
        /// Items are keyed by the printer the status row belongs to and carry status action codes;
        /// deleted rows are skipped. Two changed rows for one printer give two items with the same
        /// ID, and nothing merges them.
        /// </summary>
        private void HandlePrintStatusTableChanges(List<IChangeResultEntry> changeResults)
        {
            List<UpdateItem> allUpdates = new List<UpdateItem>();

            for (int i = 0; i < changeResults.Count; i++)
            {
                //Deleted print status records are not reported
                if (changeResults[i].ResultChangeType != RowChageType.Delete)
                {
                    Guid printerID = (Guid)changeResults[i].GetResultEntryValue(ColumnName.Printer).DataValue;

                    uint action = RowChangeTypeToStatusActionUint(changeResults[i].ResultChangeType);
                    
                    //Create the new List Updates  job object and add to the collection
                    UpdateItem updateItem = new UpdateItem(printerID, action);
                    allUpdates.Add(updateItem);
                }
            }

            if (allUpdates.Count > 0)
            {
                Update(allUpdates.ToArray(), this.UpdatesPrintStatusEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for spot color rows.
        /// </summary>
        private void HandleSpotColorTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesSpotColorEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for spot color detail rows, fired on UpdatesSpotColorDetailEvent.
        /// </summary>
        private void HandleSpotColorDetailsTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesSpotColorDetailEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for proof control evaluation rows.
        /// </summary>
        private void HandleProofControlEvaluationTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesProofControlEvaluationEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for InfoDetails rows.
        /// </summary>
        private void HandleInfoDetailsTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesInfoDetailsEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for label template rows.
        /// </summary>
        private void HandleLabelTemplateTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesLabelTemplateEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for EntityUpdateItems rows.
        /// </summary>
        private void HandleEntityUpdateItemTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesEntityUpdateItemEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for AppEvent rows.
        /// </summary>
        private void HandleAppEventTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;

                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesAppEventEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for RemoteJob rows.
        /// </summary>
        private void HandleRemoteJobTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesRemoteJobEvent, false);
            }
        }

        /// <summary>
        /// Per-row ID pattern for GalvaFenTicket rows.
        /// </summary>
        private void HandleGalvaFenTicketTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] allUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                allUpdates[i] = new UpdateItem(id, action);
            }

            if (allUpdates.Length != 0)
            {
                Update(allUpdates, this.UpdatesGalvaFenTicketEvent, false);
            }
        }

        /// <summary>
        /// Maps engine change kinds to update action codes: Insert to Update_Insert, Update to
        /// Update, Delete to Update_Delete. Any other value falls back to
        /// DBCommand.UpdateIllegalRecord cast to uint, which subscribers then see in the action
        /// field.
        /// </summary>
        private uint RowChangeTypeToActionUint(RowChageType changeType)
        {
            if (changeType == RowChageType.Insert)
            {
                return (uint)eUpdateAction.Update_Insert;
            }
            else if (changeType == RowChageType.Update)
            {
                return (uint)eUpdateAction.Update;
            }
            else if (changeType == RowChageType.Delete)
            {
                return (uint)eUpdateAction.Update_Delete;
            }
            else
            {
                return (uint)DBCommand.UpdateIllegalRecord;
            }
        }

        /// <summary>
        /// Differs from RowChangeTypeToActionUint only for inserts and updates, which get the print
        /// status codes; deletions and unknown values map the same way. Used for JobState and
        /// PrintStatus rows.
        /// </summary>
        private uint RowChangeTypeToStatusActionUint(RowChageType changeType)
        {
            if (changeType == RowChageType.Insert)
            {
                return (uint)eUpdateAction.Update_Print_Status_Insert;
            }
            else if (changeType == RowChageType.Update)
            {
                return (uint)eUpdateAction.Update_Print_Status_Update;
            }
            else if (changeType == RowChageType.Delete)
            {
                return (uint)eUpdateAction.Update_Delete;
            }
            else
            {
                return (uint)DBCommand.UpdateIllegalRecord;
            }
        }

        /// <summary>
        /// States that put a job on the queue list. Any other value, including Purged, returns
        /// false, and every state listed here also appears in IsLiveJobsStatus.
        /// </summary>
        static bool IsQueueStatus(PrintStatus printStatus)
        {
            bool returnMe = false;

            switch (printStatus)
            {
                case PrintStatus.Ready:
                case PrintStatus.Error:
				case PrintStatus.Waiting:
                case PrintStatus.WaitingWFUp:
                case PrintStatus.WaitingForMeasureApproval:
				case PrintStatus.GentleErrorPausePrinting: 
                case PrintStatus.HandoverToPrinter:
                case PrintStatus.ErrorPausePrinting:
                case PrintStatus.DelayedPrinting:
                case PrintStatus.PreparingForApproval:
                case PrintStatus.ManualCalibration:
                case PrintStatus.WaitingForFillUp:
                    returnMe = true;
                    break;
            }
            return returnMe;
        }

        /// <summary>
        /// History states; none of them is a live or queue state, and a state such as Purged
        /// belongs to none of the three lists.
        /// </summary>
        static bool IsHistoryStatus(PrintStatus printStatus)
        {
            bool returnMe = false;

            switch (printStatus)
            {
                case PrintStatus.PrintedManualyCalibrated:
                case PrintStatus.PrintedColorVerified:
                case PrintStatus.Evaluated:
                case PrintStatus.Approved:
                    returnMe = true;
                    break;
            }
            return returnMe;
        }

        /// <summary>
        /// All queue states plus five more: PrintingFinished, ManualCalibrationFinished,
        /// ManualCalibrationFinishedFileCorrupted, High_ColorVerificationFinished and
        /// ManualCalibrationPrintingFinished. A job in those five is live but off the queue.
        /// </summary>
        static bool IsLiveJobsStatus(PrintStatus printStatus)
        {
            bool returnMe = false;

            switch (printStatus)
            {
                case PrintStatus.Ready:
                case PrintStatus.Error:
                case PrintStatus.Waiting:
                case PrintStatus.WaitingWFUp:
				case PrintStatus.WaitingForMeasureApproval:
				case PrintStatus.GentleErrorPausePrinting:
				case PrintStatus.HandoverToPrinter:
                case PrintStatus.ErrorPausePrinting:
                case PrintStatus.PrintingFinished:
                case PrintStatus.DelayedPrinting:
                case PrintStatus.PreparingForApproval:
                case PrintStatus.ManualCalibrationFinished:
                case PrintStatus.ManualCalibrationFinishedFileCorrupted:
                case PrintStatus.ManualCalibration:
                case PrintStatus.WaitingForFillUp:
                case PrintStatus.High_ColorVerificationFinished:
                case PrintStatus.ManualCalibrationPrintingFinished:
                    returnMe = true;
                    break;
            }

            return returnMe;
        }

        /// <summary>
        /// True only for a move from a history state to a non-history one. Approved to Ready
        /// returns true; Approved to Evaluated returns false, because both are history states.
        /// </summary>
        static bool ItemLeavedHistory(PrintStatus oldStatus, PrintStatus newStatus)
        {
            if (IsHistoryStatus(oldStatus) && !IsHistoryStatus(newStatus))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirror of ItemLeavedHistory: Ready to Evaluated returns true.
        /// </summary>
        static bool ItemEnteredHistory(PrintStatus oldStatus, PrintStatus newStatus)
        {
            if (!IsHistoryStatus(oldStatus) && IsHistoryStatus(newStatus))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Error to PrintingFinished returns true, because PrintingFinished is live but not queue.
        /// </summary>
        static bool ItemLeavedQueue(PrintStatus oldStatus, PrintStatus newStatus)
        {
            if (IsQueueStatus(oldStatus) && !IsQueueStatus(newStatus))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// PrintingFinished to Ready returns true; Purged to Ready also returns true, which is how
        /// first sightings enter the queue.
        /// </summary>
        static bool ItemEnteredQueue(PrintStatus oldStatus, PrintStatus newStatus)
        {
            if (!IsQueueStatus(oldStatus) && IsQueueStatus(newStatus))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ready to Approved returns true; Ready to PrintingFinished returns false, since both are
        /// live.
        /// </summary>
        static bool ItemLeavedLiveJobs(PrintStatus oldStatus, PrintStatus newStatus)
        {
            if (IsLiveJobsStatus(oldStatus) && !IsLiveJobsStatus(newStatus))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Purged to Ready returns true, so a job first seen in a live state is inserted into the
        /// live list.
        /// </summary>
        static bool ItemEnteredLiveJobs(PrintStatus oldStatus, PrintStatus newStatus)
        {
            if (!IsLiveJobsStatus(oldStatus) && IsLiveJobsStatus(newStatus))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Calls one subscriber. If its target implements ISynchronizeInvoke and reports
        /// InvokeRequired, as a Windows Forms control touched from another thread would, Invoke
        /// marshals the call and blocks until the target's thread has run it. Static methods have a
        /// null Target and, like other objects, are called on the current thread with
        /// DynamicInvoke, which wraps any subscriber exception in TargetInvocationException.
        /// </summary>
        static void InvokeDelegate(Delegate del, object[] args)
        {
            ISynchronizeInvoke syncInvoke = del.Target as ISynchronizeInvoke;
            if (syncInvoke != null && syncInvoke.InvokeRequired)
            {
                syncInvoke.Invoke(del, args);
            }
            else
            {
                //Invoke the method via reflection
                del.DynamicInvoke(args);
            }
        }

        /// <summary>
        /// Update Generic The responder will use the allUpdates List to compare with the update done in
        /// the interface, and accept only the updates of greater ID
        /// </summary>
        private void Update<T>(T[] allUpdates, UpdateDelegate<T> eventToFire, bool fullUpdate)
            where T : UpdateItem
        {
            // Skips the call when the array is null or empty, unless fullUpdate is set; with
            // fullUpdate, subscribers are called even with a null or empty array.
            if (fullUpdate || (allUpdates != null && allUpdates.GetLength(0) > 0))
            {
                this.InvokeEachDelegate(allUpdates, eventToFire, fullUpdate);
            }
        }

        /// <summary>
        /// Generic twin of the UpdatesDelegate overload below, with the same loop and error policy
        /// for UpdateDelegate&lt;T&gt; events.
        /// </summary>
        private void InvokeEachDelegate<T>(T[] allUpdates, UpdateDelegate<T> eventToFire, bool fullUpdate)
            where T : UpdateItem
        {
            // Walking GetInvocationList calls subscribers one by one, so a failing subscriber can
            // be logged without skipping the rest.
            if (eventToFire != null)
                foreach (Delegate del in eventToFire.GetInvocationList())
                {
                    try
                    {
                        InvokeDelegate(del,
                                       new object[]
                        {
                            allUpdates,
                            fullUpdate
                        });
                    }
                    catch (NullReferenceException ex)
                    {
                        // NullReferenceException and TargetInvocationException are logged, and the
                        // loop moves on to the next subscriber. DynamicInvoke wraps subscriber
                        // exceptions in TargetInvocationException, so failures of directly called
                        // subscribers are handled here.
                        Logging.Log(new EventLogException(del, ex));
                    }
                    catch (System.Reflection.TargetInvocationException ex)
                    {
                        Logging.Log(new EventLogException(del, ex));
                    }
                    catch (Exception ex)
                    {
                        Logging.Log(new EventLogException(del, ex));
                        // Any other exception is logged, then rethrown wrapped. The remaining
                        // subscribers are not called, and the exception propagates to the caller,
                        // for example out of _updatesEngine_OnChange.
                        throw new EventLogException(del, ex);
                    }
                }
        }

        //Update Generic The responder will use the allUpdates List to compare with the update done in
        //the interface, and accept only the updates of greater ID
        private void Update(UpdateItem[] allUpdates, UpdatesDelegate eventToFire, bool fullUpdate)
        {
            // Entry point for every table handler; the handlers also check for empty input, so
            // with fullUpdate false an empty batch never reaches subscribers.
            if (fullUpdate || (allUpdates != null && allUpdates.GetLength(0) > 0))
            {
                InvokeEachDelegate(allUpdates, eventToFire, fullUpdate);
            }
        }

        /// <summary>
        /// Per-subscriber loop for UpdatesDelegate events; a subscriber added or removed while the
        /// loop runs does not affect this pass, since the invocation list is taken once.
        /// </summary>
        private void InvokeEachDelegate(UpdateItem[] allUpdates, UpdatesDelegate eventToFire, bool fullUpdate)
        {
            if (eventToFire != null)
                foreach (Delegate del in eventToFire.GetInvocationList())
                {
                    try
                    {
                        InvokeDelegate(del,
                                       new object[]
                        {
                            allUpdates,
                            fullUpdate
                        });
                    }
                    catch (NullReferenceException ex)
                    {
                        // Logged and skipped like the generic overload, so one broken subscriber
                        // does not stop the rest of the batch.
                        Logging.Log(new EventLogException(del, ex));
                    }
                    catch (System.Reflection.TargetInvocationException ex)
                    {
                        Logging.Log(new EventLogException(del, ex));
                    }
                    catch (Exception ex)
                    {
                        Logging.Log(new EventLogException(del, ex));
                        throw new EventLogException(del, ex);
                    }
                }
        }

        /// <summary>
        /// Calls only subscribers whose method name contains RefreshFromDatabase and skips the
        /// others on the same event. This lets CheckForUpdates reach a cache refresh through the
        /// jobs event without other jobs subscribers seeing the placeholder item.
        /// </summary>
        private void InvokeCacheServiceRefreshDelegate(UpdateItem[] allUpdates, UpdatesDelegate eventToFire, bool fullUpdate)
        {
            if (eventToFire != null)
            {
                foreach (Delegate del in eventToFire.GetInvocationList())
                {
                    try
                    {
                        //Check if the delegate is "CPCacheService.RefreshFromDatabase" and update the cache
                        if (del.Method.Name.Contains("RefreshFromDatabase"))
                        {
                            // Matching is by method name alone, so renaming that subscriber method
                            // silently stops it from being called here.
                            InvokeDelegate(del, new object[] { allUpdates, fullUpdate });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Unlike InvokeEachDelegate, every exception, TargetInvocationException
                        // included, is rethrown wrapped without being logged, and the loop stops.
                        throw new EventLogException(del, ex);
                    }
                }
            }
        }

        private void LogUpdateXml(string xml)
        {
        }
    }
}
