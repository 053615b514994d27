/*
 * Tracks test chart print jobs and turns job updates from the CP system into progress and result
 * events for the measure step. StartPrintMonitoring records a session per job ID. The two system
 * callbacks look incoming update IDs up in that table. They raise PrintProgressEventHandler for
 * printing and percentage updates, and raise PrintResultEventHandler and drop the session once a
 * job is deleted, canceled, errored or finished. One lock guards the session dictionary, which is
 * shared by the public methods and the callbacks; cancellation walks a snapshot and asks the
 * database to cancel every frame of each chosen session.
 */
using System;
using System.Collections.Generic;

using QUARORIO.Shared.Measurement;
using BasicTools;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;
using BasicTypes;
using QUARORIO.Shared.Measurement.Events;
using QUARORIO.Tools;

namespace QUARORIO.MeasureStep
{
    using System;
    using System.Collections.Generic;
    using global::BasicTools;
    using global::BasicTools.Logging;
    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.System;
    using QUARORIO.Shared.Measurement;
    using QUARORIO.Shared.Measurement.Events;
    using QUARORIO.Tools;

    /// <summary>
    /// The constructor attaches handlers to the ICPSystem update sources, which then hold a
    /// reference to this instance until Dispose detaches them.
    /// </summary>
    [Log("CaliWizard")]
    internal class PrintHelper : TraceBase<PrintHelper>, IDisposable
    {
        #region Private Structures
        /// <summary>
        /// Value type, so each lookup or snapshot hands out a copy; the frame ID list inside is
        /// still the list the caller passed in.
        /// </summary>
        private struct PrintSessionProperties
        {
            public IChartPage ChartPage;
            /// <summary>
            /// Frame IDs that CancelPrint passes one by one to the database cancel call.
            /// </summary>
            public IList<Guid> FrameIDCollection;
            /// <summary>
            /// Key of the session in _printSessions and the ID that incoming job status and
            /// progress updates are matched against.
            /// </summary>
            public Guid JobID;
            /// <summary>
            /// Used only to look up the printer status message included in progress events.
            /// </summary>
            public Guid PrinterID;

            public PrintSessionProperties(IChartPage page, IList<Guid> frameIDCollection, Guid jobID, Guid printerID)
            {
                this.ChartPage = page;
                this.FrameIDCollection = frameIDCollection;
                this.JobID = jobID;
                this.PrinterID = printerID;
            }
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// Active sessions keyed by job ID; an entry lives from StartPrintMonitoring until a
        /// terminal update removes it.
        /// </summary>
        private Dictionary<Guid, PrintSessionProperties> _printSessions = new Dictionary<Guid, PrintSessionProperties>();
        /// <summary>
        /// Guards every access to _printSessions; public methods and handlers all go through the
        /// helper methods that take it.
        /// </summary>
        private object _lockPrintSessions = new object();

        /// <summary>
        /// Backing delegates behind the public events, handed to EventsHelper when raising.
        /// </summary>
        private EventHandler<MeasureStepPrintingEventArgs> m_PrintProgressEventHandler;
        private EventHandler<MeasureStepPrintedEventArgs> m_PrintResultEventHandler;
        private ICPSystem m_CPSystem;
        /// <summary>
        /// Set by Dispose(bool) so that any later call returns at once.
        /// </summary>
        private bool _disposed;
        #endregion

        #region Constructors
        /// <summary>
        /// Removing each handler before adding it keeps this instance from being attached twice,
        /// because delegate removal matches on target and method and does nothing when the handler
        /// is not attached.
        /// </summary>
        public PrintHelper(ICPSystem CPSystem)
        {
            this.m_CPSystem = CPSystem;
            this.m_CPSystem.UpdatesCollector.UpdatesJobsEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesJobsEvent);
            this.m_CPSystem.UpdatesCollector.UpdatesJobsEvent += new UpdatesDelegate(UpdatesCollector_UpdatesJobsEvent);

            this.m_CPSystem.JobProgressTracker.UpdateJobProgressEvent -= JobProgressTracker_UpdateJobProgressEvent;
            this.m_CPSystem.JobProgressTracker.UpdateJobProgressEvent += JobProgressTracker_UpdateJobProgressEvent;
        }
        #endregion

        #region Public Events
        /// <summary>
        /// Raised with a percentage of 0 when a job reports Printing status, and with the tracker's
        /// percentage on progress updates.
        /// </summary>
        public event EventHandler<MeasureStepPrintingEventArgs> PrintProgressEventHandler
        {
            add { this.m_PrintProgressEventHandler += value; }
            remove { this.m_PrintProgressEventHandler -= value; }
        }

        /// <summary>
        /// Raised once when a session ends: deleted, canceled, error or finished.
        /// </summary>
        public event EventHandler<MeasureStepPrintedEventArgs> PrintResultEventHandler
        {
            add { this.m_PrintResultEventHandler += value; }
            remove { this.m_PrintResultEventHandler -= value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// register for testchart print monitoring
        /// </summary>
        public void StartPrintMonitoring(IChartPage page, IList<Guid> frameIDCollection, Guid jobID, Guid printerID)
        {
            // Dictionary.Add throws ArgumentException if the job ID is already monitored, so a job
            // can be registered only once until its session ends.
            PrintSessionProperties props = new PrintSessionProperties(page, frameIDCollection, jobID, printerID);
            lock (_lockPrintSessions)
            {
                _printSessions.Add(jobID, props);
            }
        }

        public void CancelPrint()
        {
            // Iterates a snapshot so no lock is held during the database calls; a failed frame is
            // only traced here.
            foreach (var sess in this.GetAllSessions())
            {
                foreach (Guid curImageID in sess.FrameIDCollection)
                {
                    this.CancelImage(curImageID);
                }
            }
        }

        public bool CancelPrint(IChartPage chartPage)
        {
            // Sessions are matched by chart file name, so every session for that file is
            // cancelled. ret is overwritten per frame, so the result is that of the last frame. It
            // is false when no session matches or the matching sessions list no frames.
            bool ret = false;
            foreach (var sess in this.GetAllSessions())
            {
                if (sess.ChartPage.ChartFileName == chartPage.ChartFileName)
                {
                    foreach (Guid curImageID in sess.FrameIDCollection)
                    {
                        ret = this.CancelImage(curImageID);
                    }
                }
            }

            return ret;
        }

        private bool CancelImage(Guid curFrameID)
        {
            // A false result from the database is traced as an error and handed back to the
            // caller.
            bool ret = this.m_CPSystem.SystemDB.DBGUI.CancelImage(curFrameID);
            this.TraceIf(!ret, TraceLevels.Error, "Failed to abort test chart print: " + curFrameID.ToString());
            return ret;
        }

        #endregion

        #region Event Handler
        private void UpdatesCollector_UpdatesJobsEvent(UpdateItem[] updates, bool fullRefresh)
        {
            // An empty or missing batch has nothing to match; fullRefresh is not consulted.
            if (updates == null || updates.Length == 0)
                return;

            // Exceptions are traced here rather than passed back to the update source that invoked
            // this handler.
            try
            {
                foreach (var update in updates)
                {
                    PrintSessionProperties curSession;
                    // Update IDs are matched against job IDs; updates for jobs not monitored here
                    // are skipped.
                    if (this.TryGetSession(update.ID, out curSession))
                    {
                        if (update.IsActionDelete)
                        {
                            this.Trace(TraceLevels.Verbose, "MeasureStep ProcUpdateXml(): image DELETED");
                            // A deleted job reports neither success nor cancellation, with an
                            // empty message.
                            this.SignalPrintResult(false, false, string.Empty, curSession);
                            this.RemoveSession(curSession.JobID);
                        }
                        else if (update.IsActionUpdateStatus)
                        {
                            // The as-cast gives null for any other update type, and reading
                            // JobStatus then throws NullReferenceException, which the catch below
                            // traces.
                            UpdateJobStatusItem updateItem = update as UpdateJobStatusItem;

                            switch (updateItem.JobStatus)
                            {
#pragma warning disable 0162
                                // Printing carries only the printer message, with progress
                                // reported as 0; real percentages arrive through
                                // JobProgressTracker.
                                case PrintStatus.Printing:
                                    string msg = this.GetPrinterMessage(curSession.PrinterID);
                                    EventsHelper.FireAsync(this.m_PrintProgressEventHandler, this, new MeasureStepPrintingEventArgs(curSession.ChartPage, 0, msg));
                                    break;
                                case PrintStatus.Canceled:
                                    this.Trace(TraceLevels.Verbose, "MeasureStep PrintingWorker: image state: CANCELED");
                                    this.SignalPrintResult(false, true, string.Empty, curSession);
                                    this.RemoveSession(curSession.JobID);
                                    break;
                                case PrintStatus.Error:
                                    this.Trace(TraceLevels.Verbose, "MeasureStep PrintingWorker: image state: ERROR");
                                    PrintStatus printState = PrintStatus.Error;
                                    string calibId = string.Empty;

                                    // printState and calibId are seeded before GetJobState fills
                                    // them by ref; only calibId is used, and it becomes the result
                                    // message.
                                    this.m_CPSystem.SystemDB.DBCommon.GetJobState(curSession.JobID, ref printState, ref calibId);

                                    this.SignalPrintResult(false, false, calibId, curSession);
                                    this.RemoveSession(curSession.JobID);
                                    break;
                                // RIPFinished and RIPError end the session the same way as
                                // Finished and are reported as succeeded.
                                case PrintStatus.Finished:
                                case PrintStatus.RIPFinished:
                                case PrintStatus.RIPError:
                                    this.Trace(TraceLevels.Verbose, "MeasureStep PrintingWorker: image state FINISH");
                                    this.SignalPrintResult(true, false, string.Empty, curSession);
                                    this.RemoveSession(curSession.JobID);
                                    break;

                                // Non-terminal states are only traced, and the session stays
                                // active.
                                case PrintStatus.RIP:
                                case PrintStatus.RIPStarted:
                                default:
                                    this.Trace(TraceLevels.Verbose, "MeasureStep PrintingWorker: image state: " + updateItem.JobStatus.ToString());
                                    break;
#pragma warning restore 0162
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                this.Trace(ex, "UpdatesCollector_UpdatesJobsEvent");
            }
        }

        /// <summary>
        /// Raises one progress event per monitored job, carrying the tracker's JobProgress value
        /// and the current printer message. Unknown IDs are ignored, and no session is removed
        /// here.
        /// </summary>
        private void JobProgressTracker_UpdateJobProgressEvent(UpdateJobProgressItem[] updateIDs, bool fullRefresh)
        {
            foreach (UpdateJobProgressItem progressUpdate in updateIDs)
            {
                PrintSessionProperties curSession;
                if (this.TryGetSession(progressUpdate.ID, out curSession))
                {
                    string msg = this.GetPrinterMessage(curSession.PrinterID);
                    int printPercentage = progressUpdate.JobProgress;

                    EventsHelper.FireAsync(this.m_PrintProgressEventHandler, this, new MeasureStepPrintingEventArgs(curSession.ChartPage, printPercentage, msg));
                }
            }
        }
        #endregion

        #region Private Methods
        private List<PrintSessionProperties> GetAllSessions()
        {
            lock (_lockPrintSessions)
            {
                // Copies the values under the lock so callers can loop and call the database
                // without holding it; sessions added or removed afterwards do not affect the copy.
                return new List<PrintSessionProperties>(_printSessions.Values);
            }
        }

        /// <summary>
        /// When the ID is unknown, p is left at its default with null references, so callers must
        /// check the return value before using it.
        /// </summary>
        private bool TryGetSession(Guid id, out PrintSessionProperties p)
        {
            lock (_lockPrintSessions)
            {
                if (_printSessions.TryGetValue(id, out p))
                {
                    return true;
                }
            }
            return false;
        }

        private string GetPrinterMessage(Guid printerID)
        {
            // Stays empty when the database returns no printer status.
            string msg = string.Empty;

            PrinterProperties props = this.m_CPSystem.SystemDB.DBGUI.GetPrinterStatus(printerID);
            if (props != null)
                msg = props.message;

            return msg;
        }


        private void RemoveSession(Guid jobID)
        {
            lock (_lockPrintSessions)
            {
                // Removing an absent ID does nothing; once removed, later updates for that job no
                // longer match a session and raise no further events.
                _printSessions.Remove(jobID);
            }
        }

        private void SignalPrintResult(bool succeeded, bool cancelled, string message, PrintSessionProperties sess)
        {
            // The event arguments take cancelled before succeeded, the reverse of this method's
            // parameter order. The job ID lets handlers tell sessions apart.
            EventsHelper.FireAsync(this.m_PrintResultEventHandler, this, new MeasureStepPrintedEventArgs(sess.ChartPage, cancelled, succeeded, message, sess.JobID));
        }
        #endregion

        #region IDisposable impl
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Synchronized locks on the instance, so concurrent Dispose calls run one at a time and
        /// the second sees _disposed set by the first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                try
                {
                    // New delegate instances still remove the handlers added in the constructor,
                    // because delegate equality compares target and method.
                    m_CPSystem.UpdatesCollector.UpdatesJobsEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesJobsEvent);
                    m_CPSystem.JobProgressTracker.UpdateJobProgressEvent -= new UpdateDelegate<UpdateJobProgressItem>(JobProgressTracker_UpdateJobProgressEvent);

                    // Reached only on the explicit path after both handlers are detached; if
                    // detaching throws, the finalizer still runs later but returns at once because
                    // _disposed is already set.
                    GC.SuppressFinalize(this);
                }
                catch (Exception ex)
                {
                    this.Trace(ex, "Dispose");
                }
            }
            // Set even when detaching threw, so a failed Dispose is not retried.
            _disposed = true;
        }

        /// <summary>
        /// The finalizer path leaves m_CPSystem untouched, since managed objects it references may
        /// already be finalized; it only marks the instance disposed.
        /// </summary>
        ~PrintHelper()
        {
            Dispose(false);
        }
        #endregion
    }
}
