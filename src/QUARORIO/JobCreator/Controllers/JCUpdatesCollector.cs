using System;
using DbUpdatesLib;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.System;
using QUARORIO.JobCreator.Interfaces;

namespace QUARORIO.JobCreator.Controllers
{
    /// <summary>
    /// Implements <see cref="IJCUpdatesCollector"/>
    /// 
    /// Provides db table change notifications to JC.
    /// </summary>
    internal class JCUpdatesCollector : IJCUpdatesCollector, ISpotUpdatesCollector
    {
        /// <summary>
        /// Built once in the constructor and shared by Start and Stop, so both work on the same
        /// engine.
        /// </summary>
        private UpdatesEngine _updatesEngine;
        public event UpdatesDelegate UpdatesPrinterEvent;
        public event UpdatesDelegate UpdatesStandardEvent;
        public event UpdatesDelegate UpdatesStandardDetailsEvent;
        public event UpdatesDelegate UpdatesStripEvent;
        public event UpdatesDelegate UpdatesPrinterCaliEvent;
        public event UpdatesDelegate UpdatesWorkflowEvent;
        public event UpdatesDelegate UpdatesFileEvent;
        public event UpdatesDelegate UpdatesFrameEvent;
        public event UpdateDelegate<UpdateJobStatusItem> UpdatesJobStateEvent;
        public event UpdatesDelegate UpdatesLabelTemplateEvent;
        public event UpdatesDelegate UpdatesInfoDetailsEvent;
        public event UpdatesDelegate UpdatesRemoteSiteEvent;
        public event UpdatesDelegate UpdatesSpotColorEvent;
        public event UpdatesDelegate UpdatesSpotColorDetailEvent;
        public event UpdatesDelegate UpdatesRemoteJobEvent;

        /// <summary>
        /// Creates an instance
        /// </summary>
        public JCUpdatesCollector()
        {
            _updatesEngine = new UpdatesEngine();
            // Specific-updates mode means the engine reports only tables registered through
            // LogInForUpdates, so Start has to register each table before the engine runs.
            _updatesEngine.Configure(new QUARORIOConnectString(), EngineMode.LogInForSpecificUpdates);
            // Subscribed before Start so that no change reported after the engine starts can be
            // missed.
            _updatesEngine.OnChange += _updatesEngine_OnChange;
        }

        /// <summary>
        /// Implements <see cref="IJCUpdatesCollector.Start"/>
        /// </summary>
        public bool Start()
        {
            // Each registration is checked in turn and the first failure returns false at once, so
            // the tables after it stay unregistered and the engine is not started.
            if (!_updatesEngine.LogInForUpdates(TableName.Printer))
            {
                return false;
            }

            if (!_updatesEngine.LogInForUpdates(TableName.PrinterCali))
            {
                return false;
            }

            if (!_updatesEngine.LogInForUpdates(TableName.Standard))
            {
                return false;
            }

            if (!_updatesEngine.LogInForUpdates(TableName.StandardDetails))
            {
                return false;
            }

            if (!_updatesEngine.LogInForUpdates(TableName.Strip))
            {
                return false;
            }

            if (!_updatesEngine.LogInForUpdates(TableName.Workflow))
            {
                return false;
            }

            if (!_updatesEngine.LogInForUpdates(TableName.File))
            {
                return false;
            }
            
            // Frame is registered with the Padding column.
            if (!_updatesEngine.LogInForUpdates(TableName.Frame, ColumnName.Padding))
            {
                return false;
            }

            // JobState tracks Job and State because HandleJobStateTableChanges reads exactly those
            // two columns from each entry.
            if (!_updatesEngine.LogInForUpdates(TableName.JobState, ColumnName.Job, ColumnName.State))
            {
                return false;
            }

            if (!_updatesEngine.LogInForUpdates(TableName.LabelTemplate))
            {
                return false;
            }

            if (!_updatesEngine.LogInForUpdates(TableName.RemoteSite))
            {
                return false;
            }

            if (!_updatesEngine.LogInForUpdates(TableName.SpotColor))
            {
                return false;
            }

            if (!_updatesEngine.LogInForUpdates(TableName.SpotColorDetails))
            {
                return false;
            }

            if (!_updatesEngine.LogInForUpdates(TableName.RemoteJob))
            {
                return false;
            }

           // Reached only when every table above registered, so a true result means all tables are
           // watched.
           return _updatesEngine.Start();
        }

        /// <summary>
        /// Implements <see cref="IJCUpdatesCollector.Stop"/>
        /// </summary>
        public bool Stop()
        {
            // Stop logs out every table that Start registered, and a failure here returns false
            // before the engine's own Stop is called.
            if (!_updatesEngine.LogOutFromUpdates(TableName.Printer))
            {
                return false;
            }

            if (!_updatesEngine.LogOutFromUpdates(TableName.PrinterCali))
            {
                return false;
            }

            if (!_updatesEngine.LogOutFromUpdates(TableName.Standard))
            {
                return false;
            }

            if (!_updatesEngine.LogOutFromUpdates(TableName.StandardDetails))
            {
                return false;
            }

            if (!_updatesEngine.LogOutFromUpdates(TableName.Strip))
            {
                return false;
            }

            if (!_updatesEngine.LogOutFromUpdates(TableName.Workflow))
            {
                return false;
            }

            if (!_updatesEngine.LogOutFromUpdates(TableName.File))
            {
                return false;
            }

            if (!_updatesEngine.LogOutFromUpdates(TableName.Frame))
            {
                return false;
            }

            if (!_updatesEngine.LogOutFromUpdates(TableName.JobState))
            {
                return false;
            }

            if (!_updatesEngine.LogOutFromUpdates(TableName.LabelTemplate))
            {
                return false;
            }

            if (!_updatesEngine.LogOutFromUpdates(TableName.RemoteSite))
            {
                return false;
            }

            if (!_updatesEngine.LogOutFromUpdates(TableName.SpotColor))
            {
                return false;
            }

            if (!_updatesEngine.LogOutFromUpdates(TableName.SpotColorDetails))
            {
                return false;
            }

            if (!_updatesEngine.LogOutFromUpdates(TableName.RemoteJob))
            {
                return false;
            }

            // Reached only when every call above returned true.
            return _updatesEngine.Stop(); 
        }

        /// <summary>
        /// Handler for update events from the <see cref="UpdatesEngine"/> instance. 
        /// </summary>
        private void _updatesEngine_OnChange(object sender, EngineResultsChangedEventArgs e)
        {
            // The checks up to Frame are separate ifs, while the later ones form one else-if chain
            // that starts at JobState; each table matches at most one branch.
            if (e.TableName == TableName.Printer)
            {
                HandleChanges(e.ChangedResultEntries, UpdatesPrinterEvent);
            }
            if (e.TableName == TableName.PrinterCali)
            {
                HandleChanges(e.ChangedResultEntries, UpdatesPrinterCaliEvent);
            }
            if (e.TableName == TableName.Standard)
            {
                HandleChanges(e.ChangedResultEntries, UpdatesStandardEvent);
            }
            if (e.TableName == TableName.StandardDetails)
            {
                HandleChanges(e.ChangedResultEntries, UpdatesStandardDetailsEvent);
            }
            if (e.TableName == TableName.Strip)
            {
                HandleChanges(e.ChangedResultEntries, UpdatesStripEvent);
            }
            if (e.TableName == TableName.Workflow)
            {
                HandleChanges(e.ChangedResultEntries, UpdatesWorkflowEvent);
            }
            if (e.TableName == TableName.File)
            {
                HandleChanges(e.ChangedResultEntries, UpdatesFileEvent);
            }
            if (e.TableName == TableName.Frame)
            {
                HandleChanges(e.ChangedResultEntries, UpdatesFrameEvent);
            }
            if (e.TableName == TableName.JobState)
            {
                // JobState entries carry job status rather than plain row ids, so they go through
                // their own handler and their own item type.
                HandleJobStateTableChanges(e.ChangedResultEntries);
            }
            else if (e.TableName == TableName.InfoDetails)
            {
                // InfoDetails is routed here although Start never registers it, so this branch
                // fires only if the engine reports that table some other way.
                HandleChanges(e.ChangedResultEntries, UpdatesInfoDetailsEvent);
            }
            else if (e.TableName == TableName.LabelTemplate)
            {
                HandleChanges(e.ChangedResultEntries, UpdatesLabelTemplateEvent);
            }
            else if (e.TableName == TableName.RemoteSite)
            {
                HandleChanges(e.ChangedResultEntries, UpdatesRemoteSiteEvent);
            }
            else if (e.TableName == TableName.SpotColor)
            {
                HandleChanges(e.ChangedResultEntries, UpdatesSpotColorEvent);
            }
            else if (e.TableName == TableName.SpotColorDetails)
            {
                HandleChanges(e.ChangedResultEntries, UpdatesSpotColorDetailEvent);
            }
            else if (e.TableName == TableName.RemoteJob)
            {
                HandleChanges(e.ChangedResultEntries, UpdatesRemoteJobEvent);
            }
        }

        /// <summary>
        /// Helper for update events, which blind fires the pass in events, handles all passed in db update entries against the event table.
        /// </summary>
        /// <param name="changeResults">The <see cref="IChangeResultEntry"/> collection containing result row values, convert these to DirtyCoreObject instances.</param>
        /// <param name="updatesEvent">The event to fire once all passed in db update row changes, have been converted to the form expected by events.</param>
        private void HandleChanges(System.Collections.Generic.List<IChangeResultEntry> changeResults, UpdatesDelegate updatesEvent)
        {
            // One UpdateItem per entry, in the order the engine reported them.
            var allUpdates = new UpdateItem[changeResults.Count];
            for (int i = 0; i < changeResults.Count; i++)
            {
                // The cast throws if the ID column is missing or is not a Guid, and that exception
                // propagates out of the OnChange handler.
                var newId = (Guid)changeResults[i].GetResultEntryValue(ColumnName.ID).DataValue;
                uint action = RowChangeTypeToActionUint(changeResults[i].ResultChangeType);
                allUpdates[i] = new UpdateItem(newId, action);
            }

            // An empty change list raises no event.
            if (allUpdates.Length > 0)
            {
                Update(allUpdates, updatesEvent);
            }
        }

        /// <summary>
        /// Handles only the JobState table updates.
        /// </summary>
        /// <param name="changeResults"></param>
        private void HandleJobStateTableChanges(System.Collections.Generic.List<IChangeResultEntry> changeResults)
        {
            var allUpdates = new System.Collections.Generic.List<UpdateJobStatusItem>();

            for (int i = 0; i < changeResults.Count; i++)
            {
                IChangeResultEntry result = changeResults[i];

                // ignore deletes, JobState is only altered, never deleted :p
                if (result.ResultChangeType != RowChageType.Delete)
                {
                    // The Job column is the job's Guid; this handler never reads the row's own ID.
                    var jobId = (Guid) result.GetResultEntryValue(ColumnName.Job).DataValue;
                    uint action = RowChangeTypeToStatusActionUint(result.ResultChangeType); 

                    // The State column holds the enum member name as text, and Enum.Parse throws
                    // on any name PrintStatus does not define.
                    var state = (PrintStatus)Enum.Parse(typeof(PrintStatus), (string)result.GetResultEntryValue(ColumnName.State).DataValue);

                    allUpdates.Add(new UpdateJobStatusItem(jobId, action, state));
                }
            }

            // A batch that held only deletes leaves the list empty, so no event is raised.
            if (allUpdates.Count > 0)
            {
                Update(allUpdates.ToArray(), UpdatesJobStateEvent);
            }
        }

        /// <summary>
        /// Convert a row change type to an uint action to receiving / non native code parties
        /// </summary>
        /// <param name="changeType">Row change type</param>
        /// <returns>Uint Action</returns>
        private uint RowChangeTypeToActionUint(RowChageType changeType)
        {
            // Insert maps to 1, Delete to 2 and Update to 4; receivers get these raw numbers, so the
            // values must not change.
            if (changeType == RowChageType.Insert)
            {
                return 1;
            }            
            else if (changeType == RowChageType.Update)
            {
                return 4;
            }                
            else if (changeType == RowChageType.Delete)
            {
                return 2;
            }

            // Any other change type gives 0x8000FFFF, which passes on to receivers as the action.
            return 0x8000FFFF;
        }

        /// <summary>
        /// Converts a row change type to an uint action to receiving / non native code regarding JobState table updates.
        /// </summary>
        private uint RowChangeTypeToStatusActionUint(RowChageType changeType)
        {
            // For JobState, Insert maps to 9 and Update to 8; COMDbUpdatesEngine uses the same
            // numbers in its XML.
            if (changeType == RowChageType.Insert)
            {
                return 9;
            }
            else if (changeType == RowChageType.Update)
            {
                return 8;
            }
            else if (changeType == RowChageType.Delete)
            {
                return 2;
            }

            return 0x8000FFFF;
        }

        /// <summary>
        /// testEnv is a fixed false, so the event fires only for a non-empty array and always gets
        /// false as its second argument.
        /// </summary>
        private void Update(UpdateItem[] allUpdates, UpdatesDelegate eventToFire)
        {
            bool testEnv = false;  // normally false
            if (testEnv ||
                (allUpdates != null && allUpdates.GetLength(0) > 0))
            {
                // The null-conditional invoke makes a batch with no subscribers a no-op.
                eventToFire?.Invoke(allUpdates, testEnv);
            }
        }

        /// <summary>
        /// Same gate as the non-generic overload, kept separate so typed items such as
        /// UpdateJobStatusItem reach a typed delegate.
        /// </summary>
        private void Update<T>(T[] allUpdates, UpdateDelegate<T> eventToFire) where T : UpdateItem
        {
            bool testEnv = false;  // normally false
            if (testEnv ||
                (allUpdates != null && allUpdates.GetLength(0) > 0))
            {
                eventToFire?.Invoke(allUpdates, testEnv);
            }
        }
    }
}
