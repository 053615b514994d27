/*
 * Turns row changes reported by a database change-notification engine into arrays of UpdateItem
 * objects and raises them through per-entity events. The constructor configures an UpdatesEngine
 * and subscribes to its OnChange event; Start and Stop control the engine, and ChangeUpdatesPeriod
 * sets its polling interval. OnChange routes each batch by table name to a handler. The handler
 * maps every row to an id and an action code, then passes the array to Update, which calls
 * subscribers one at a time and marshals each call to its target's thread when that target
 * requires it. Job-state changes are also compared against a per-job record of the last seen
 * PrintStatus, which yields insert or delete notices for the live, queue and history job lists.
 * CheckForUpdates is a separate polled path that fires the timer event and a cache refresh on the
 * jobs event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Linq;

using DbUpdatesLib;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.DB;
using BasicTools.Logging;

namespace QUARORIO.CPInterop
{
    /// <summary>
    /// Implements three collector interfaces over one UpdatesEngine instance. Every event below is
    /// raised either from the engine's OnChange callback or from CheckForUpdates. Subscribers are
    /// invoked with two arguments: the UpdateItem array and a full-update flag.
    /// </summary>
    internal class PrnServiceUpdatesCollector : IUpdatesCollector, ISpotUpdatesCollector, IUpdatesCollectorManager
    {
        /// <summary>
        /// Action codes stored in UpdateItem.Action. Plain row changes use 1 for insert, 2 for
        /// delete and 4 for update. Status-table changes use 8 for update and 9 for insert, where 9
        /// is 8 combined with the insert value 1 (8 | 1 = 9). Deletes use 2 in both mappings.
        /// </summary>
        private const uint ACTION_INSERTED = 1;
        private const uint ACTION_DELETED = 2;
        private const uint ACTION_UPDATED = 4;
        private const uint ACTION_UPDATED_STATUS = 8;
        private const uint ACTION_INSERTED_STATUS = 9;

        /// <summary>
        /// Created and configured in the constructor, so it exists before Start, Stop or
        /// ChangeUpdatesPeriod can act on it.
        /// </summary>
        private UpdatesEngine _updatesEngine;
        /// <summary>
        /// Last PrintStatus seen for each job id; only HandleJobStateTableChanges reads or writes
        /// it. It supplies the "before" state used to compute list membership changes. A job not
        /// yet in it counts as Undefined, which belongs to none of the live, queue or history sets.
        /// </summary>
        private Dictionary<Guid, PrintStatus> _printStatusHistory = new Dictionary<Guid, PrintStatus>();

        #region Update Events
        /// <summary>
        /// Each event carries the changed rows of one table, or a list view derived from job
        /// states, as UpdateItem[] with fullUpdate false. Raising an event with no subscribers does
        /// nothing.
        /// </summary>
        public event UpdatesDelegate UpdatesWorkflowEvent;
        public event UpdatesDelegate UpdatesPrinterEvent;
        public event UpdatesDelegate UpdatesPrintStatusEvent;
        public event UpdatesDelegate UpdatesJobsEvent;
        public event UpdatesDelegate UpdatesImageEvent;
        public event UpdatesDelegate UpdatesCaliContainerEvent;
        public event UpdatesDelegate UpdatesInfoDetailsEvent;
        public event UpdatesDelegate UpdatesCpActionsEvent;
        public event UpdatesDelegate UpdatesFileEvent;
        public event UpdatesDelegate UpdatesFileMovedToEvent;
        public event UpdatesDelegate UpdatesHistoryJobsEvent;
        public event UpdatesDelegate UpdatesHotfolderEvent;
        public event UpdatesDelegate UpdatesJobProtocolEvent;
        public event UpdatesDelegate UpdatesLiveJobsEvent;
        public event UpdatesDelegate UpdatesMeasureResultEvent;
        public event UpdatesDelegate UpdatesPaperTypeEvent;
        public event UpdatesDelegate UpdatesPrinterTypeEvent;
        public event UpdatesDelegate UpdatesPrinterCaliEvent;
        public event UpdatesDelegate UpdatesProofControlEvaluationEvent;
        public event UpdatesDelegate UpdatesQueueJobsEvent;
        public event UpdatesDelegate UpdatesSpotColorEvent;
        public event UpdatesDelegate UpdatesSpotColorDetailEvent;
        public event UpdatesDelegate UpdatesStandardEvent;
        public event UpdatesDelegate UpdatesStandardDetailsEvent;
        public event UpdatesDelegate UpdatesStripEvent;
        public event UpdatesDelegate UpdatesTimerEvent;
        public event UpdatesDelegate UpdatesWorkflowProtocolEvent;
        public event UpdatesDelegate UpdatesLabelTemplateEvent;
        public event UpdatesDelegate UpdatesEntityUpdateItemEvent;
        public event UpdatesDelegate UpdatesAppEventEvent;
        public event UpdatesDelegate UpdatesGalvaFenTicketEvent;
        #endregion

        #region Interface Implementation

        /// <summary>
        /// Polled entry point. It overwrites the caller's waiting time with 500 ms and hands it
        /// back through the ref parameter, so the value the caller passed in is not used.
        /// </summary>
        public void CheckForUpdates(ref int defaultWaitingTime)
        {
            defaultWaitingTime = 500;

            // The timer event fires with a single UpdateTimeItem on every call, whether or not any
            // table changed, so subscribers get a periodic tick.
            UpdateItem[] times = { new UpdateTimeItem() };
            InvokeEachDelegate(times, UpdatesTimerEvent, false);

            if (defaultWaitingTime > 0)
            {
                // A synthetic job update with an empty id whose Action field carries the waiting
                // time in milliseconds. After the assignment above, for example, the item is
                // (Guid.Empty, 500).
                UpdateItem[] jobUpdates = { new UpdateItem(Guid.Empty, (uint)defaultWaitingTime) };

                if (jobUpdates != null && jobUpdates.GetLength(0) > 0)
                {
                    // Only subscribers whose method name contains RefreshFromDatabase receive this
                    // synthetic item. The other UpdatesJobsEvent subscribers, which are fed real
                    // row changes by the table handlers, are not called here.
                    InvokeCacheServiceRefreshDelegate(jobUpdates, UpdatesJobsEvent, false);
                }
            }
            
            if (defaultWaitingTime != 500)
            {
                LogUpdateXml("***************new sleep time (ms): " + defaultWaitingTime);
                LogUpdateXml("***************CheckForUpdates call******************");
            }
        }
        #endregion

        /// <summary>
        /// Forwards the value unchanged to the engine's PoolingInterval; no range check is done in
        /// this method.
        /// </summary>
        public void ChangeUpdatesPeriod(int updatesPeriod)
        {
            _updatesEngine.PoolingInterval = updatesPeriod;
        }

        /// <summary>
        /// The engine is configured with EngineMode.LogInForSpecificUpdates and the OnChange
        /// handler is attached before the LogInForUpdates calls. Those calls name the tables to
        /// watch: Printer, CpActions and PrintStatus.
        /// </summary>
        public PrnServiceUpdatesCollector()
        {
            _updatesEngine = new UpdatesEngine();
            _updatesEngine.Configure(new QUARORIOConnectString(), EngineMode.LogInForSpecificUpdates);
            _updatesEngine.OnChange += _updatesEngine_OnChange;

            _updatesEngine.LogInForUpdates(TableName.Printer);
            _updatesEngine.LogInForUpdates(TableName.CpActions);
            // PrintStatus is registered together with the Printer column, and
            // HandlePrintStatusTableChanges reads that column as the id of each notice.
            _updatesEngine.LogInForUpdates(TableName.PrintStatus, ColumnName.Printer);
        }
        public void Stop()
        {
            _updatesEngine.Stop();
        }
        public void Start()
        {
            _updatesEngine.Start();
        }
        /// <summary>
        /// Compares the batch's table name against each known table in turn and hands the batch's
        /// ChangedResultEntries list to the matching handler. A name with no matching check raises
        /// nothing. The checks are independent ifs, so their order does not change which handler
        /// runs for a given name.
        /// </summary>
        void _updatesEngine_OnChange(object sender, EngineResultsChangedEventArgs e)
        {
            if (e.TableName == TableName.JobState)
            {
                HandleJobStateTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.Job)
            {
                HandleJobTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.JobProtocol)
            {
                HandleJobPrtocolTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.Printer)
            {
                HandlePrinterTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.PrinterType)
            {
                HandlePrinterTypeTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.PaperType)
            {
                HandlePaperTypeTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.PrinterTypePaper)
            {
                HandlePrinterTypePaperTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.Frame)
            {
                HandleFrameTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.Hotfolder)
            {
                HandleHotfolderTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.Workflow)
            {
                HandleWorkflowTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.File)
            {
                HandleFileTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.PrinterCali)
            {
                HandlePrinterCaliTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.Standard)
            {
                HandleStandardTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.StandardDetails)
            {
                HandleStandardDetailsTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.Strip)
            {
                HandleStripTableChanges(e.ChangedResultEntries);
            }

            if (e.TableName == TableName.MeasureResult)
            {
                HandleMeasureResultTableChanges(e.ChangedResultEntries);
            }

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
        }

        /// <summary>
        /// Builds one UpdateItem per changed job row, keyed by the row's ID column. Every row goes
        /// to both the jobs and live-jobs events. Rows whose action is ACTION_DELETED are also sent
        /// to the history and queue events, so those lists get the removal as well.
        /// </summary>
        void HandleJobTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] jobUpdates = new UpdateItem[changeResults.Count];
            // Collects only deleted rows. For example, a batch holding one insert and one delete
            // yields two items for the jobs and live-jobs events and one item for the history and
            // queue events.
            List<UpdateItem> removeFromLiveJobs = new List<UpdateItem>();

            for (int i = 0; i < changeResults.Count; i++)
            {
                // The unboxing cast requires the ID value to be a Guid. A null DataValue throws
                // NullReferenceException and a value of another type throws InvalidCastException;
                // either exception leaves the OnChange callback before any event for this batch is
                // raised.
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                jobUpdates[i] = new UpdateItem(id, action);

                if (jobUpdates[i].Action == ACTION_DELETED)
                {
                    removeFromLiveJobs.Add(jobUpdates[i]);
                }
            }

            // The array length equals the batch size, so this test only skips an empty batch.
            if (jobUpdates.Length != 0)
            {
                Update(jobUpdates, UpdatesJobsEvent, false);
                Update(jobUpdates, UpdatesLiveJobsEvent, false);
            }

            if (removeFromLiveJobs.Count > 0)
            {
                // Each ToArray call builds a new array, so history and queue subscribers get
                // separate array instances.
                Update(removeFromLiveJobs.ToArray(), UpdatesHistoryJobsEvent, false);
                Update(removeFromLiveJobs.ToArray(), UpdatesQueueJobsEvent, false);
            }
        }

        /// <summary>
        /// Same one-item-per-row mapping as the other plain handlers, keyed by ID, raised on the
        /// job protocol event.
        /// </summary>
        void HandleJobPrtocolTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] jobUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                jobUpdates[i] = new UpdateItem(id, action);
            }

            if (jobUpdates.Length != 0)
            {
                Update(jobUpdates, UpdatesJobProtocolEvent, false);
            }
        }


        /// <summary>
        /// Derives four kinds of notice from one batch of job-state rows. Deleted rows are skipped.
        /// For every other row, the job id comes from the Job column, the new status is parsed from
        /// the State text, and the old status comes from _printStatusHistory. Every such row yields
        /// a jobs-event item with a status action (9 or 8). A live, queue or history item is added
        /// only when the job's membership in that list changed: ACTION_DELETED if it left the list,
        /// ACTION_INSERTED if it entered.
        /// </summary>
        void HandleJobStateTableChanges(List<IChangeResultEntry> changeResults)
        {
            List<UpdateItem> jobUpdates = new List<UpdateItem>();
            List<UpdateItem> liveJobUpdates = new List<UpdateItem>();
            List<UpdateItem> queueUpdates = new List<UpdateItem>();
            List<UpdateItem> historyUpdates = new List<UpdateItem>();

            for (int i = 0; i < changeResults.Count; i++)
            {
                if (changeResults[i].ResultChangeType != RowChageType.Delete)
                {
                    Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.Job).DataValue);
                    // Status mapping: insert gives 9 and update gives 8, so jobs subscribers can
                    // tell a state-table change from a job-row change (1 or 4).
                    uint action = RowChangeTypeToStatusActionUint(changeResults[i].ResultChangeType);

                    // Enum.Parse matches the State text against PrintStatus member names and
                    // throws ArgumentException when nothing matches. Events are raised only after
                    // the loop, so such a row stops the batch with nothing raised, though history
                    // entries for rows processed before it are already updated.
                    PrintStatus printState = (PrintStatus)Enum.Parse(typeof(PrintStatus), (string)changeResults[i].GetResultEntryValue(ColumnName.State).DataValue);
                    PrintStatus previousState = PrintStatus.Undefined;
                    PrintStatus previousStatePrintStatusHistory = PrintStatus.Undefined;

                    // On a miss, TryGetValue writes default(PrintStatus) into the out variable,
                    // but previousState is assigned only on a hit, so a first-seen job keeps
                    // Undefined. The new state is stored at once, so a later row for the same job
                    // in the same batch is compared against this row's state.
                    if (_printStatusHistory.TryGetValue(id, out previousStatePrintStatusHistory))
                    {
                        previousState = previousStatePrintStatusHistory;
                        _printStatusHistory[id] = printState;
                    }
                    else
                    {
                        _printStatusHistory.Add(id, printState);
                    }

                    UpdateItem up = new UpdateItem(id, action);
                    jobUpdates.Add(up);

                    // Because membership differs, exactly one of the two checks below is true, and
                    // it always overwrites the status action given to up2. Example: Printing to
                    // Done leaves the live set, so the live item gets ACTION_DELETED.
                    if (IsLiveJobsStatus(previousState) != IsLiveJobsStatus(printState))
                    {
                        UpdateItem up2 = new UpdateItem(id, action);

                        if (ItemLeavedLiveJobs(previousState, printState))
                        {
                            up2.Action = ACTION_DELETED;
                        }
                        else if (ItemEnteredLiveJobs(previousState, printState))
                        {
                            up2.Action = ACTION_INSERTED;
                        }
                        liveJobUpdates.Add(up2);
                    }

                    // Example: WaitingForPrint to Done leaves the queue (ACTION_DELETED) and
                    // enters history (ACTION_INSERTED). Printing to Printed leaves the queue but
                    // stays live, so only a queue item is added.
                    if (IsQueueStatus(previousState) != IsQueueStatus(printState))
                    {
                        UpdateItem up2 = new UpdateItem(id, action);

                        if (ItemLeavedQueue(previousState, printState))
                        {
                            up2.Action = ACTION_DELETED;
                        }
                        else if (ItemEnteredQueue(previousState, printState))
                        {
                            up2.Action = ACTION_INSERTED;
                        }

                        queueUpdates.Add(up2);
                    }

                    // A first-seen job whose state is already Done, Rejected, Deleted or Canceled
                    // counts as entering history from Undefined, so it is sent with
                    // ACTION_INSERTED.
                    if (IsHistoryStatus(previousState) != IsHistoryStatus(printState))
                    {
                        UpdateItem up2 = new UpdateItem(id, action);

                        if (ItemLeavedHistory(previousState, printState))
                        {
                            up2.Action = ACTION_DELETED;
                        }
                        else if (ItemEnteredHistory(previousState, printState))
                        {
                            up2.Action = ACTION_INSERTED;
                        }

                        historyUpdates.Add(up2);
                    }
                }
            }
            
            // Events fire only after the whole batch is processed, in a fixed order: jobs, live
            // jobs, queue, history. A list that stayed empty raises nothing.
            if (jobUpdates.Count > 0)
            {
                Update(jobUpdates.ToArray(), UpdatesJobsEvent, false);
            }

            if (liveJobUpdates.Count > 0)
            {
                Update(liveJobUpdates.ToArray(), UpdatesLiveJobsEvent, false);
            }

            if (queueUpdates.Count > 0)
            {
                Update(queueUpdates.ToArray(), UpdatesQueueJobsEvent, false);
            }

            if (historyUpdates.Count > 0)
            {
                Update(historyUpdates.ToArray(), UpdatesHistoryJobsEvent, false);
            }
        }

        /// <summary>
        /// Maps each printer row to its ID and row action. Printer is one of the tables the
        /// constructor registers.
        /// </summary>
        void HandlePrinterTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] printerUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                printerUpdates[i] = new UpdateItem(id, action);
            }
            
            if (printerUpdates.Length != 0)
            {
                Update(printerUpdates, UpdatesPrinterEvent, false);
            }
        }

        /// <summary>
        /// Printer type rows, one item each with ID and row action, raised on the printer type
        /// event.
        /// </summary>
        void HandlePrinterTypeTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] printerUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                printerUpdates[i] = new UpdateItem(id, action);
            }
            
            if (printerUpdates.Length != 0)
            {
                Update(printerUpdates, UpdatesPrinterTypeEvent, false);
            }
        }

        /// <summary>
        /// Paper type rows, one item each with ID and row action.
        /// </summary>
        void HandlePaperTypeTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] paperTypeUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                paperTypeUpdates[i] = new UpdateItem(id, action);
            }
            
            if (paperTypeUpdates.Length != 0)
            {
                Update(paperTypeUpdates, UpdatesPaperTypeEvent, false);
            }
        }

        /// <summary>
        /// Rows linking printer types to paper types are raised on the paper type event as updates
        /// of the referenced paper type. Deleted link rows are skipped, and every remaining row
        /// becomes ACTION_UPDATED whether it was inserted or updated. The id comes from the
        /// PaperType column rather than ID. Two rows for the same paper type give two items with
        /// the same id.
        /// </summary>
        void HandlePrinterTypePaperTableChanges(List<IChangeResultEntry> changeResults)
        {
            List<UpdateItem> paperTypeUpdates = new List<UpdateItem>();

            for (int i = 0; i < changeResults.Count; i++)
            {
                if (changeResults[i].ResultChangeType != RowChageType.Delete)
                {
                    Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.PaperType).DataValue);
                    uint action = ACTION_UPDATED;

                    paperTypeUpdates.Add(new UpdateItem(id, action));
                }
            }
            
            if (paperTypeUpdates.Count != 0)
            {
                Update(paperTypeUpdates.ToArray(), UpdatesPaperTypeEvent, false);
            }
        }

        /// <summary>
        /// Frame rows are raised on the image event, with each frame's ID and row action.
        /// </summary>
        void HandleFrameTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] imageUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                imageUpdates[i] = new UpdateItem(id, action);
            }
            
            if (imageUpdates.Length != 0)
            {
                Update(imageUpdates, UpdatesImageEvent, false);
            }
        }

        /// <summary>
        /// Hotfolder rows, one item per row, including deletes, which carry ACTION_DELETED.
        /// </summary>
        void HandleHotfolderTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] hotfolderUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                hotfolderUpdates[i] = new UpdateItem(id, action);
            }
            
            if (hotfolderUpdates.Length != 0)
            {
                Update(hotfolderUpdates, UpdatesHotfolderEvent, false);
            }
        }


        /// <summary>
        /// Workflow rows, mapped one to one by ID onto the workflow event.
        /// </summary>
        void HandleWorkflowTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] worklowUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                worklowUpdates[i] = new UpdateItem(id, action);
            }

            if (worklowUpdates.Length != 0)
            {
                Update(worklowUpdates, UpdatesWorkflowEvent, false);
            }
        }


        /// <summary>
        /// File rows, mapped one to one by ID onto the file event.
        /// </summary>
        void HandleFileTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] fileUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                fileUpdates[i] = new UpdateItem(id, action);
            }
            
            if (fileUpdates.Length != 0)
            {
                Update(fileUpdates, UpdatesFileEvent, false);
            }
        }


        /// <summary>
        /// Printer cali rows, mapped one to one by ID onto the printer cali event.
        /// </summary>
        void HandlePrinterCaliTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] printerCaliUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                printerCaliUpdates[i] = new UpdateItem(id, action);
            }
            
            if (printerCaliUpdates.Length != 0)
            {
                Update(printerCaliUpdates, UpdatesPrinterCaliEvent, false);
            }
        }


        /// <summary>
        /// Standard rows, mapped one to one by ID onto the standard event.
        /// </summary>
        void HandleStandardTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] standardUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                standardUpdates[i] = new UpdateItem(id, action);
            }
            
            if (standardUpdates.Length != 0)
            {
                Update(standardUpdates, UpdatesStandardEvent, false);
            }
        }

        /// <summary>
        /// Standard details rows; each item carries the detail row's own ID.
        /// </summary>
        void HandleStandardDetailsTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] standardDetailsUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                standardDetailsUpdates[i] = new UpdateItem(id, action);
            }
            
            if (standardDetailsUpdates.Length != 0)
            {
                Update(standardDetailsUpdates, UpdatesStandardDetailsEvent, false);
            }
        }

        /// <summary>
        /// Strip rows, mapped one to one by ID onto the strip event.
        /// </summary>
        void HandleStripTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] stripUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                stripUpdates[i] = new UpdateItem(id, action);
            }
            
            if (stripUpdates.Length != 0)
            {
                Update(stripUpdates, UpdatesStripEvent, false);
            }
        }

        /// <summary>
        /// Measure result rows, mapped one to one by ID onto the measure result event.
        /// </summary>
        void HandleMeasureResultTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] measureResultUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                measureResultUpdates[i] = new UpdateItem(id, action);
            }
            
            if (measureResultUpdates.Length != 0)
            {
                Update(measureResultUpdates, UpdatesMeasureResultEvent, false);
            }
        }

        /// <summary>
        /// Workflow protocol rows, mapped one to one by ID onto the workflow protocol event.
        /// </summary>
        void HandleWorkflowProtocolTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] workflowProtocolUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                workflowProtocolUpdates[i] = new UpdateItem(id, action);
            }
            
            if (workflowProtocolUpdates.Length != 0)
            {
                Update(workflowProtocolUpdates, UpdatesWorkflowProtocolEvent, false);
            }
        }


        /// <summary>
        /// Printer cali container rows are raised on UpdatesCaliContainerEvent.
        /// </summary>
        void HandlePrinterCaliContainerTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] printerCaliContainerUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                printerCaliContainerUpdates[i] = new UpdateItem(id, action);
            }
            
            if (printerCaliContainerUpdates.Length != 0)
            {
                Update(printerCaliContainerUpdates, UpdatesCaliContainerEvent, false);
            }
        }

        /// <summary>
        /// CpActions rows, one item per row. CpActions is one of the tables the constructor
        /// registers.
        /// </summary>
        void HandleCpActionsTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] cpActionsUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                cpActionsUpdates[i] = new UpdateItem(id, action);
            }
            
            if (cpActionsUpdates.Length != 0)
            {
                Update(cpActionsUpdates, UpdatesCpActionsEvent, false);
            }
        }

        /// <summary>
        /// File moved-to rows, mapped one to one by ID onto the file moved-to event.
        /// </summary>
        void HandleFileMovedToTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] fileMovedToUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                fileMovedToUpdates[i] = new UpdateItem(id, action);
            }
            
            if (fileMovedToUpdates.Length != 0)
            {
                Update(fileMovedToUpdates, UpdatesFileMovedToEvent, false);
            }
        }


        /// <summary>
        /// Print status rows. Deleted rows are skipped, the id is taken from the Printer column,
        /// and the action uses the status mapping (9 or 8), so subscribers receive printer ids
        /// rather than status-row ids. Several rows for one printer produce several items with the
        /// same id.
        /// </summary>
        void HandlePrintStatusTableChanges(List<IChangeResultEntry> changeResults)
        {
            List<UpdateItem> printStatusUpdates = new List<UpdateItem>();

            for (int i = 0; i < changeResults.Count; i++)
            {
                if (changeResults[i].ResultChangeType != RowChageType.Delete)
                {
                    Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.Printer).DataValue);
                    uint action = RowChangeTypeToStatusActionUint(changeResults[i].ResultChangeType);

                    UpdateItem up = new UpdateItem(id, action);
                    printStatusUpdates.Add(up);
                }
            }

            if (printStatusUpdates.Count > 0)
            {
                Update(printStatusUpdates.ToArray(), UpdatesPrintStatusEvent, false);
            }
        }


        /// <summary>
        /// Spot color rows, mapped one to one by ID onto the spot color event.
        /// </summary>
        void HandleSpotColorTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] spotColorUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                spotColorUpdates[i] = new UpdateItem(id, action);
            }
            
            if (spotColorUpdates.Length != 0)
            {
                Update(spotColorUpdates, UpdatesSpotColorEvent, false);
            }
        }

        /// <summary>
        /// Spot color details rows are raised on UpdatesSpotColorDetailEvent.
        /// </summary>
        void HandleSpotColorDetailsTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] spotColorDetailUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                spotColorDetailUpdates[i] = new UpdateItem(id, action);
            }
            
            if (spotColorDetailUpdates.Length != 0)
            {
                Update(spotColorDetailUpdates, UpdatesSpotColorDetailEvent, false);
            }
        }

        /// <summary>
        /// Proof control evaluation rows, mapped one to one by ID.
        /// </summary>
        void HandleProofControlEvaluationTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] proofControlUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                proofControlUpdates[i] = new UpdateItem(id, action);
            }
            
            if (proofControlUpdates.Length != 0)
            {
                Update(proofControlUpdates, UpdatesProofControlEvaluationEvent, false);
            }
        }

        /// <summary>
        /// InfoDetails rows are raised on UpdatesInfoDetailsEvent.
        /// </summary>
        void HandleInfoDetailsTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] proofConditionUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                proofConditionUpdates[i] = new UpdateItem(id, action);
            }
            
            if (proofConditionUpdates.Length != 0)
            {
                Update(proofConditionUpdates, UpdatesInfoDetailsEvent, false);
            }
        }

        /// <summary>
        /// Label template rows, mapped one to one by ID onto the label template event.
        /// </summary>
        void HandleLabelTemplateTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] labelTemplateConditionUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                labelTemplateConditionUpdates[i] = new UpdateItem(id, action);
            }
            
            if (labelTemplateConditionUpdates.Length != 0)
            {
                Update(labelTemplateConditionUpdates, UpdatesLabelTemplateEvent, false);
            }
        }

        /// <summary>
        /// EntityUpdateItems rows are raised on UpdatesEntityUpdateItemEvent.
        /// </summary>
        void HandleEntityUpdateItemTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] cpUpdatesConditionUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                cpUpdatesConditionUpdates[i] = new UpdateItem(id, action);
            }
            
            if (cpUpdatesConditionUpdates.Length != 0)
            {
                Update(cpUpdatesConditionUpdates, UpdatesEntityUpdateItemEvent, false);
            }
        }

        /// <summary>
        /// AppEvent rows are raised on UpdatesAppEventEvent.
        /// </summary>
        void HandleAppEventTableChanges(List<IChangeResultEntry> changeResults)
        {
            UpdateItem[] cpUpdatesConditionUpdates = new UpdateItem[changeResults.Count];

            for (int i = 0; i < changeResults.Count; i++)
            {
                Guid id = (Guid)(changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue);
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);

                cpUpdatesConditionUpdates[i] = new UpdateItem(id, action);
            }
            
            if (cpUpdatesConditionUpdates.Length != 0)
            {
                Update(cpUpdatesConditionUpdates, UpdatesAppEventEvent, false);
            }
        }

        /// <summary>
        /// Maps a row change type to the plain action codes: Insert gives 1, Update gives 4 and
        /// Delete gives 2. Any other value returns 0x8000FFFF, which equals none of the action
        /// constants, so it is never counted as a delete in HandleJobTableChanges.
        /// </summary>
        uint RowChangeTypeToActionUint(RowChageType changeType)
        {
            if (changeType == RowChageType.Insert)
            {
                return ACTION_INSERTED;
            }
            else if (changeType == RowChageType.Update)
            {
                return ACTION_UPDATED;
            }
            else if (changeType == RowChageType.Delete)
            {
                return ACTION_DELETED;
            }

            //invalid action
            return 0x8000FFFF;
        }

        /// <summary>
        /// Status variant of the mapping: Insert gives 9, Update gives 8 and Delete gives 2. Any
        /// other change type gets the same 0x8000FFFF fallback as the plain mapping.
        /// </summary>
        uint RowChangeTypeToStatusActionUint(RowChageType changeType)
        {
            if (changeType == RowChageType.Insert)
            {
                return ACTION_INSERTED_STATUS;
            }
            else if (changeType == RowChageType.Update)
            {
                return ACTION_UPDATED_STATUS;
            }
            else if (changeType == RowChageType.Delete)
            {
                return ACTION_DELETED;
            }

            //invalid action
            return 0x8000FFFF;
        }

        /// <summary>
        /// Queue membership covers the twelve listed states. Printed, ExportFinished,
        /// WaitingForPrintConfirmation, WaitingForMeasurement and Measuring are live but not in the
        /// queue. Undefined and any unlisted state return false.
        /// </summary>
        static bool IsQueueStatus(PrintStatus printStatus)
        {
            bool isQueueStatus = false;

            switch (printStatus)
            {
                case PrintStatus.WaitingForPrint :
                case PrintStatus.ReadyForStartRip :
                case PrintStatus.WaitingForConfirmation :
                case PrintStatus.InRip :
                case PrintStatus.Printing :
                case PrintStatus.PreparingForOutput : 
                case PrintStatus.WaitingForExport : 
                case PrintStatus.Exporting : 
                case PrintStatus.FiringOnlinePrintpres :
                case PrintStatus.WaitingForCalibration :
                case PrintStatus.WaitingForConfirmationFromQUARORIOGalvaFen :
                case PrintStatus.ExecuteCustomAction:
                    isQueueStatus = true;
                    break;
            }

            return isQueueStatus;
        }

        /// <summary>
        /// History membership is exactly Rejected, Done, Deleted and Canceled. None of these is in
        /// the live or queue sets, so history never overlaps them.
        /// </summary>
        static bool IsHistoryStatus(PrintStatus printStatus)
        {
            bool historyStatus = false;

            if (printStatus == PrintStatus.Rejected ||
                printStatus == PrintStatus.Done ||
                printStatus == PrintStatus.Deleted ||
                printStatus == PrintStatus.Canceled)
            {
                historyStatus = true;
            }

            return historyStatus;
        }

        /// <summary>
        /// Live membership is the twelve queue states plus Printed, ExportFinished,
        /// WaitingForPrintConfirmation, WaitingForMeasurement and Measuring, seventeen in all. A
        /// job that moves from the queue into one of those five stays live.
        /// </summary>
        static bool IsLiveJobsStatus(PrintStatus printStatus)
        {
            bool isLiveJobsStatus = false;

            switch (printStatus)
            {
                case PrintStatus.WaitingForPrint:
                case PrintStatus.ReadyForStartRip:
                case PrintStatus.WaitingForConfirmation:
                case PrintStatus.InRip:
                case PrintStatus.Printing:
                case PrintStatus.Printed:
                case PrintStatus.PreparingForOutput:
                case PrintStatus.WaitingForExport:
                case PrintStatus.Exporting:
                case PrintStatus.ExportFinished:
                case PrintStatus.WaitingForCalibration:
                case PrintStatus.FiringOnlinePrintpres:
                case PrintStatus.WaitingForPrintConfirmation:
                case PrintStatus.WaitingForMeasurement:
                case PrintStatus.Measuring:
                case PrintStatus.WaitingForConfirmationFromQUARORIOGalvaFen:
                case PrintStatus.ExecuteCustomAction:
                    isLiveJobsStatus = true;
                    break;
            }

            return isLiveJobsStatus;
        }

        /// <summary>
        /// True only for a move out of history. Callers test it after a membership difference is
        /// found, and it decides whether the item becomes ACTION_DELETED.
        /// </summary>
        static bool ItemLeavedHistory(PrintStatus oldStatus, PrintStatus newStatus)
        {
            if (IsHistoryStatus(oldStatus) == true && IsHistoryStatus(newStatus) == false)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only for a move into history, such as Undefined or Printing to Done.
        /// </summary>
        static bool ItemEnteredHistory(PrintStatus oldStatus, PrintStatus newStatus)
        {
            if (IsHistoryStatus(oldStatus) == false && IsHistoryStatus(newStatus) == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when the old state is a queue state and the new one is not, for example
        /// Printing to Printed.
        /// </summary>
        static bool ItemLeavedQueue(PrintStatus oldStatus, PrintStatus newStatus)
        {
            if (IsQueueStatus(oldStatus) == true && IsQueueStatus(newStatus) == false)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only for a move into the queue, for example Undefined to WaitingForPrint for a
        /// first-seen job.
        /// </summary>
        static bool ItemEnteredQueue(PrintStatus oldStatus, PrintStatus newStatus)
        {
            if (IsQueueStatus(oldStatus) == false && IsQueueStatus(newStatus) == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when the old state is live and the new one is not, for example Measuring to
        /// Done.
        /// </summary>
        static bool ItemLeavedLiveJobs(PrintStatus oldStatus, PrintStatus newStatus)
        {
            if (IsLiveJobsStatus(oldStatus) == true && IsLiveJobsStatus(newStatus) == false)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only for a move into the live set from Undefined or from a history or other
        /// non-live state.
        /// </summary>
        static bool ItemEnteredLiveJobs(PrintStatus oldStatus, PrintStatus newStatus)
        {
            if (IsLiveJobsStatus(oldStatus) == false && IsLiveJobsStatus(newStatus) == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// If the subscriber's target implements ISynchronizeInvoke and reports InvokeRequired, the
        /// call is marshaled synchronously to the target's thread. Otherwise DynamicInvoke runs it
        /// on the current thread and wraps any exception from the subscriber in
        /// TargetInvocationException. A static subscriber has a null Target and always takes the
        /// direct path.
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
                del.DynamicInvoke(args);
            }
        }

        /// <summary>
        /// Gate used by every table handler. With fullUpdate false, a null or empty array raises
        /// nothing; with fullUpdate true, the event would fire even for an empty or null array.
        /// </summary>
        private void Update(UpdateItem[] allUpdates, UpdatesDelegate eventToFire, bool fullUpdate)
        {
            if (fullUpdate || ((allUpdates != null) && allUpdates.GetLength(0) > 0))
            {
                InvokeEachDelegate(allUpdates, eventToFire, fullUpdate);
            }
        }

        /// <summary>
        /// Calls subscribers one at a time, so each can be marshaled to its own thread and a
        /// failure in one can be contained. NullReferenceException, TargetInvocationException and
        /// ObjectDisposedException are logged and the loop continues with the next subscriber. Any
        /// other exception is wrapped in EventLogException and rethrown, so later subscribers are
        /// not called. All subscribers share one parameters array and therefore the same UpdateItem
        /// array.
        /// </summary>
        private void InvokeEachDelegate(UpdateItem[] allUpdates, UpdatesDelegate eventToFire, bool fullUpdate)
        {
            if (eventToFire != null)
            {
                // Delegates are immutable, so this invocation list is fixed for the loop;
                // subscribing or unsubscribing during delivery does not change who is called in
                // this pass.
                Delegate[] delegateList = eventToFire.GetInvocationList();

                object[] parameters = { allUpdates, fullUpdate };

                foreach (Delegate currentDelegate in delegateList)
                {
                    try
                    {
                        InvokeDelegate(currentDelegate, parameters);
                    }
                    catch (System.NullReferenceException nre)
                    {
                        Logging.Log(new EventLogException(currentDelegate, nre));
                    }
                    catch (TargetInvocationException tie)
                    {
                        Logging.Log(new EventLogException(currentDelegate, tie));
                    }
                    catch (ObjectDisposedException od)
                    {
                        Logging.Log(new EventLogException(currentDelegate, od));
                    }
                    catch (System.Exception exc)
                    {
                        // The rethrow leaves the table handler and the OnChange callback, so any
                        // events that handler would have raised after this one are also skipped.
                        throw new EventLogException(currentDelegate, exc);
                    }
                }
            }
        }

        /// <summary>
        /// Calls only the subscribed "RefreshFromDatabase" handlers, so that cached data is refreshed
        /// even when no other subscriber is registered for the event.
        /// </summary>
        private void InvokeCacheServiceRefreshDelegate(UpdateItem[] allUpdates, UpdatesDelegate eventToFire, bool fullUpdate)
        {
            if (eventToFire != null)
            {
                Delegate[] delegateList = eventToFire.GetInvocationList();

                object[] parameters = { allUpdates, fullUpdate };

                foreach (Delegate currentDelegate in delegateList)
                {
                    try
                    {
                        // Subscribers are selected by a substring of the handler method's name, so
                        // renaming such a method removes it from the cache refresh. Unlike
                        // InvokeEachDelegate, every exception here, including
                        // TargetInvocationException, is wrapped and rethrown. That stops the
                        // remaining subscribers and propagates out of CheckForUpdates.
                        if (currentDelegate.Method.Name.Contains("RefreshFromDatabase"))
                        {
                            InvokeDelegate(currentDelegate, parameters);                            
                        }
                    }
                    catch (System.Exception exc)
                    {
                        throw new EventLogException(currentDelegate, exc);
                    }
                }
            }
        }

        private void LogUpdateXml(string xml)
        {
        }
    }
}
