/*
 * Watches job update events for jobs that reach Finished or Deleted after having been seen in some
 * other state, and passes only those update items to the attached tasks. Matches keeps the last
 * status seen for each job id in _oldJobStates across calls, and stores the selected items in
 * _filteredUpdateItems. NotifyTasks calls Matches and then hands that array to every task. Because
 * Matches changes the tracked states, each event must go through it only once.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes;
using System.Collections.Generic;

namespace QUARORIO.CPTools.Scheduler
{
    [ComVisible(false)]
    public class FinishedJobsRule : SchedulerRule
    {
        private const uint StateUpdateAction = 8;

        private UpdateItem[] _filteredUpdateItems;
        /// <summary>
        /// Holds, per job id, the latest status other than Finished, Deleted and Processing. A
        /// Processing update removes the entry, so a job whose last tracked update was Processing
        /// is not reported when it finishes.
        /// </summary>
        private readonly Dictionary<Guid, PrintStatus> _oldJobStates = new Dictionary<Guid, PrintStatus>();

        #region ISchedulerRule Members

        public FinishedJobsRule()
        {
        }

        public override bool Matches(ISchedulerEventArgs ea)
        {
            // Cleared first so that a non-matching call never leaves the previous event's items
            // behind.
            _filteredUpdateItems = null;
            if (!(ea is JobUpdateEvent))
            {
                return false;
            }

            UpdateItem[] items = ea.UpdateItems;
            if (items == null)
            {
                return false;
            }
            // We can't pass items to the tasks, because it will be run in another thread than the event raiser is.
            // so we have to copy the array. That is why we have to loop twice through the items.
            List<UpdateItem> updateItems = new List<UpdateItem>();
            
            foreach (UpdateItem update in items)
            {
                Guid id = update.ID;
                uint action = update.Action;

                // Only items whose action has the state bit set are examined; for example, an
                // action of 9 passes and an action of 4 is skipped.
                if (StateUpdateAction == (StateUpdateAction & action))
                {
                    UpdateJobStatusItem job = update as UpdateJobStatusItem;

                    if (job != null)
                    {
                       
                        PrintStatus status = job.JobStatus;

                        try
                        {
                            switch (status)
                            {
                                case PrintStatus.Finished:
                                case PrintStatus.Deleted:
                                    {
                                        // Example: a job stored with some other status and then
                                        // reported Finished is added to the output and forgotten.
                                        // A job never stored, or last seen as Processing, is
                                        // ignored. The entry is removed in every case, so a later
                                        // Finished or Deleted for the same id is not reported
                                        // again.
                                        if (_oldJobStates.ContainsKey(id))
                                        {
                                            PrintStatus otherStatus = _oldJobStates[id];
                                            switch (otherStatus)
                                            {
                                                case PrintStatus.Finished:
                                                    break;
                                                case PrintStatus.Deleted:
                                                    break;
                                                case PrintStatus.Processing:
                                                    break;
                                                default:
                                                    if (status != otherStatus)
                                                    {
                                                        updateItems.Add(update);
                                                    }
                                                    break;
                                            }
                                            _oldJobStates.Remove(id);
                                        }
                                        break;
                                    }
                                case PrintStatus.Processing:
                                    {
                                        if (_oldJobStates.ContainsKey(id))
                                        {
                                            _oldJobStates.Remove(id);
                                        }
                                        break;
                                    }
                                default:
                                    {
                                        if (_oldJobStates.ContainsKey(id))
                                        {
                                            _oldJobStates[id] = status;
                                        }
                                        else
                                        {
                                            _oldJobStates.Add(id, status);
                                        }
                                        break;
                                    }
                            }
                        }
                        catch (ArgumentException)
                        {
                            // ignore for the time beeing
                        }
                    }
                }
            }
            // Returns true only when at least one item qualified; the array copy is what
            // NotifyTasks passes on.
            if (updateItems.Count > 0)
            {
                _filteredUpdateItems = new UpdateItem[updateItems.Count];
                updateItems.CopyTo(_filteredUpdateItems, 0);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike the base version, tasks receive a new SchedulerEventArgs holding only the
        /// filtered items, with FullRefresh left at its default of false, instead of the original
        /// event.
        /// </summary>
        public override void NotifyTasks(ISchedulerEventArgs ea)
        {
            if (Matches(ea))
            {
                SchedulerEventArgs args = new SchedulerEventArgs();
                args.UpdateItems = _filteredUpdateItems;
                foreach (ITask task in _tasks)
                {
                    task.Execute(args);
                }
            }
        }
        #endregion
    }
}
