/*
 * Keeps per-job trackers that turn successive EssentialJobInfo snapshots into latched signals when
 * a job becomes ready for processing or is cancelled, alongside a trace class that formats verbose
 * log lines for this area. A caller feeds each new snapshot through DbJobTracker.UpdateFrom, or
 * changes the state locally through UpdateStatus. Both then run EvaluateState, which compares the
 * current and previous state and sets WentReady or WentCancel until the caller resets them.
 * DbJobTrackerCatalog maps job GUIDs to trackers and marks removed jobs with a shared sentinel, so
 * later lookups return null instead of building a new tracker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BasicTools.Logging;
using System.Diagnostics;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Common.Db
{
    /// <summary>
    /// Each overload builds a one-line message and logs it at verbose level, either with the
    /// compact format or with the caller's stack trace.
    /// </summary>
    [Log("CpActionClientPool")]
    public class CpActionClientPoolTrace : global::BasicTools.TraceBase<CpActionClientPoolTrace>
    {
        /// <summary>
        /// Composite format that the compact overloads hand to StaticTrace; the stack-trace
        /// overloads pass none.
        /// </summary>
        private static readonly string CompactLogFmt =
            Environment.NewLine +
            "Time: {0} | Thread: {1}" + Environment.NewLine +
            "Message: {3}" + Environment.NewLine;

        public static void StaticTraceVerbose(Guid jobId, QUARORIO.CPTypes.PrintStatus printStatus)
        {
            StaticTrace(TraceLevels.Verbose, $"Got StatusUpdated JobID {jobId} to '{printStatus}'", CompactLogFmt);
        }
        public static void StaticTraceVerbose(Guid jobId, EssentialJobInfo.States from, EssentialJobInfo.States to)
        {
            StaticTrace(TraceLevels.Verbose, $"Update jobID {jobId} state from {from} to {to}", CompactLogFmt);
        }
        public static void StaticTraceVerbose(string message, uint collectorAction, Guid id)
        {
            StaticTrace(TraceLevels.Verbose, $"{message} ActionMask {collectorAction:X} {id}", CompactLogFmt);
        }
        public static void StaticTraceVerbose(string message, EssentialJobInfo info, DbJobTracker tracker)
        {
            // Null-conditional access means a missing info or tracker is logged as empty angle
            // brackets rather than throwing.
            StaticTrace(TraceLevels.Verbose, $"{message} Jobinfo:<{info?.Dump}> Tracker:<{tracker?.Dump}>", CompactLogFmt);
        }

        public static void StaticTraceVerbose(string message, Guid jobId, DbJobTracker tracker)
        {
            StaticTrace(TraceLevels.Verbose, $"{message} JobID {jobId} Tracker:<{tracker?.Dump}>", CompactLogFmt);
        }
        public static void StaticTraceVerbose(string message, DbUpdateEventArgs args)
        {
            StaticTrace(TraceLevels.Verbose, $"{message} {args.Type} JobID {args.ID}", CompactLogFmt);
        }
        public static void StaticTraceVerbose(string message, IcpAction job, Guid jobId)
        {
            StaticTrace(TraceLevels.Verbose, Format(message, job, jobId), CompactLogFmt);
        }
        public static void StaticTraceVerboseWithStack(string message, IcpAction job, Guid jobId)
        {
            // Skipping one frame starts the captured stack at the caller of this helper instead of
            // at the helper itself, and true asks for file and line information where it is
            // available.
            StaticTrace(TraceLevels.Verbose, new StackTrace(1, true), Format(message, job, jobId));
        }
        public static void LogStackAsVerbose(string message)
        {
            StaticTrace(TraceLevels.Verbose, new StackTrace(1, true), message);
        }
        /// <summary>
        /// With a job present, the ticket ID is read through job.Ticket.Current; a null job is
        /// written as ticket=null.
        /// </summary>
        private static string Format(string message, IcpAction job, Guid jobId)
        {
            if (job != null)
            {
                return $"{message} JobID {jobId} ticketID {job.Ticket.Current.ID}";
            }
            return $"{message} JobID {jobId} ticket=null";
        }
    }

    /// <summary>
    /// Holds the latest and the previous snapshot of one job and latches edge flags; a flag stays
    /// set until its reset method is called, so a consumer can poll it.
    /// </summary>
    public class DbJobTracker
    {
        public void UpdateFrom(EssentialJobInfo info)
        {
            // Shifting current into previous before storing the new snapshot is what lets IsEdge
            // see a transition between the two.
            _previous = _current;
            _current = info;
            EvaluateState();
        }

        /// <summary>
        /// Changes the state of the current snapshot in place and returns it; with no snapshot yet
        /// it does nothing and returns null.
        /// </summary>
        public EssentialJobInfo UpdateStatus(EssentialJobInfo.States newState)
        {
            EssentialJobInfo info = _current;
            if (info != null)
            {
                CpActionClientPoolTrace.StaticTraceVerbose(info.JobId, info.State, newState);
                // The first local change has no predecessor, so a clone taken before the state is
                // overwritten becomes the previous snapshot; after that only the previous state is
                // updated. Example: current Processing, UpdateStatus(Cancel) leaves previous at
                // Processing and current at Cancel, so IsEdge(Cancel) is true.
                if (_previous == null)
                {
                    _previous = _current.Clone();
                }
                else
                {
                    _previous.State = info.State;
                }
                info.State = newState;
                EvaluateState();
            }
            return info;
        }
        public bool IsInitialized
        {
            get
            {
                return _current != null;
            }
        }

        /// <summary>
        /// Set when the job enters ReadyForProcessing for the first time since the last cancel or
        /// intervention; cleared only by WentReadyReset.
        /// </summary>
        public bool WentReady
        {
            get;
            private set;
        }
        public void WentReadyReset()
        {
            WentReady = false;
        }
        /// <summary>
        /// Set on each transition into Cancel; cleared only by WentCancelReset.
        /// </summary>
        public bool WentCancel
        {
            get;
            private set;
        }
        public void WentCancelReset()
        {
            WentCancel = false;
        }

        /// <summary>
        /// Within this class the value is only written by callers and shown by Dump.
        /// </summary>
        public Guid AttachedActionId { get; set; }

        /// <summary>
        /// Requires _current to be set. An edge means the current state equals target and the
        /// previous one does not; with no previous snapshot the lifted comparison is false, so a
        /// first snapshot already in target counts as an edge. Example: Processing then Cancel
        /// gives true for Cancel; Cancel then Cancel gives false.
        /// </summary>
        private bool IsEdge(EssentialJobInfo.States target)
        {
            if (_current.State == target)
            {
                // If we have no predecessor, report an edge
                return !(_previous?.State == target);
            }
            return false;
        }

        /// <summary>
        /// The edges are tested in the order ready, cancel, intervention, and since _current holds
        /// one state at most one branch applies. Example: Ready, Processing, Ready sets WentReady
        /// only once, and the second ready edge is just logged.
        /// </summary>
        private void EvaluateState()
        {
            if (IsEdge(EssentialJobInfo.States.ReadyForProcessing))
            {
                if (!_staysReadyOrOther)
                {
                    _staysReadyOrOther = true;
                    WentReady = true;
                    CpActionClientPoolTrace.LogStackAsVerbose($"Job {_current.JobId} went ready");
                }
                else
                {
                    // jittered to ready again, skip it
                    CpActionClientPoolTrace.LogStackAsVerbose($"Job {_current.JobId} jittert to ready again, skip it");
                }
            }
            else if (IsEdge(EssentialJobInfo.States.Cancel))
            {
                // Leaving through cancel re-arms ready detection, so a later ready edge sets
                // WentReady again.
                _staysReadyOrOther = false;
                WentCancel = true;
                CpActionClientPoolTrace.LogStackAsVerbose($"Job {_current.JobId} went cancel");
            }
            else if (IsEdge(EssentialJobInfo.States.RequestInterventionToContinue))
            {
                // Intervention re-arms ready detection as well but sets no flag of its own.
                _staysReadyOrOther = false;
                CpActionClientPoolTrace.LogStackAsVerbose($"Job {_current.JobId} went intervention");
            }
        }

        public string Dump
        {
            get
            {
                return $"WentReady={WentReady}, WentCancel={WentCancel}, staysReadyOrOther={_staysReadyOrOther}, AttachedActionId={AttachedActionId} Current=[{_current?.Dump}], Last=[{_previous?.Dump}]";
            }
        }

        private EssentialJobInfo _current;
        private EssentialJobInfo _previous;
        private bool _staysReadyOrOther;
    }

    /// <summary>
    /// Removal replaces the entry with s_jobDeleted instead of deleting the key, so
    /// GetOrCreateTracker does not build a new tracker for a job that was already removed.
    /// </summary>
    internal class DbJobTrackerCatalog
    {
        public DbJobTracker GetOrCreateTracker(Guid key)
        {
            if (!_trackers.TryGetValue(key, out DbJobTracker tracker))
            {
                tracker = new DbJobTracker();
                _trackers.Add(key, tracker);
            }
            else if (tracker == s_jobDeleted)
            {
                // A removed job yields null rather than the sentinel, so callers of these methods
                // never receive the shared sentinel.
                tracker = null;
            }
            return tracker;
        }
        /// <summary>
        /// Unlike GetOrCreateTracker, an unknown key also yields null and nothing is added.
        /// </summary>
        public DbJobTracker TryGetTracker(Guid key)
        {
            DbJobTracker tracker = null;

            if (_trackers.TryGetValue(key, out tracker))
            {
                if (tracker == s_jobDeleted)
                {
                    tracker = null;
                }
            }

            return tracker;
        }

        public void Remove(Guid key)
        {
            // Indexer assignment works whether or not the key already exists, and the key then
            // stays in the dictionary.
            _trackers[key] = s_jobDeleted;
        }

        private readonly Dictionary<Guid, DbJobTracker> _trackers = new Dictionary<Guid, DbJobTracker>();

        // substitute for removing (just simplifies code)
        private static readonly DbJobTracker s_jobDeleted = new DbJobTracker();
    }
}
