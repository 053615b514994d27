/*
 * Runs one copy of a print action from start to finish and reports its progress. DoPrintSingleCopy
 * builds the hardware job list, starts host processing and creates a control job. It then polls
 * three wait handles: a job held on start runs the pre-print cleaning, a job held on end queues
 * nozzle checks, and the end of host processing leaves the loop. After that it waits until the
 * control job and every queued after-print maintenance report completion, refreshing the response
 * progress on each pass. Dispose cancels and drains host processing and, unless the copy finished
 * or was already cancelled, cancels the control job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CpAction = QUARORIO.PrnShared.Api.CpAction;
using Uitls = QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Common
{
    /// <summary>
    /// Derived executors override the virtual steps: state reporting, control job handling and the
    /// maintenance hooks that run before and after printing.
    /// </summary>
    internal class ExecutorForSinglePrintBase : QUARORIO.PrnShared.Common.CancelableWaits, IDisposable
    {
        /// <summary>
        /// Set by PrepareLinkedMaintenance when the persistent job counter reaches a multiple of
        /// the head-cleaning frequency, and read by PrintStarting.
        /// </summary>
        protected bool NeedsCleaningBefore;
        /// <summary>
        /// Set when the counter reaches a multiple of the nozzle-check frequency, and PrintEnding
        /// then queues a nozzle check.
        /// </summary>
        protected bool NeedsNozzleCheckAfter;
        /// <summary>
        /// Maintenance operations started before printing. IsJobCompleted does not wait for these.
        /// </summary>
        protected List<PrnShared.Api.IHwMaintenance> TrackBefore = new List<PrnShared.Api.IHwMaintenance>();

        /// <summary>
        /// Maintenance operations started after printing. IsJobCompleted keeps waiting until each
        /// one reports completion.
        /// </summary>
        protected List<PrnShared.Api.IHwMaintenance> TrackAfter = new List<PrnShared.Api.IHwMaintenance>();

        /// <summary>
        /// Copied from the action's NozzleCheckAfter setting for every regular, maintenance-capable
        /// job, whatever the counter value.
        /// </summary>
        protected bool NeedsNozzleCheckInJob;

        /// <summary>
        /// Created in DoPrintSingleCopy. Dispose cancels it, waits for it and sets it back to null.
        /// </summary>
        protected HostRip.HostProcessingExecutor _hostProcessing;

        /// <summary>
        /// Created at most once by CreateHwControlJob, and it may stay null if the device returns
        /// none.
        /// </summary>
        protected PrnShared.Api.IHwControlJob _hwControlJob;

        private CpAction.IcpPrintJob _action;

        private PrnShared.Api.ExecutionContextDual _context;

        /// <summary>
        /// Stays true unless the copy completes or the cancellation path has already cancelled the
        /// print job. While it is true, Dispose cancels the control job.
        /// </summary>
        private bool _cancelPrintJobInDispose = true;

        /// <summary>
        /// Total number of hardware jobs in the list, used as the divisor in PrintingProcentage.
        /// </summary>
        private int _jobCount;

        private HostRip.HwLayerJobList _jobList;

        /// <summary>
        /// Walks the hardware jobs. Its current item is CurrentHwPrintJob, and its index and
        /// Terminated flag drive PrintingProcentage.
        /// </summary>
        private Api.ICountEnumerator<PrnShared.Api.IHwPrintJob> _jobEnumerator;

        public ExecutorForSinglePrintBase(CpAction.IcpPrintJob action, PrnShared.Api.ExecutionContextDual context)
        {
            _action = action;
            _context = context;
        }

        public virtual void PrintSingleCopy(bool dequeueContextAfterPrint)
        {
            DoPrintSingleCopy(dequeueContextAfterPrint);
        }

        protected CpAction.IcpPrintJob Action { get { return _action; } }

        /// <summary>
        /// Supplies the action's own CancelEvent as the cancel event declared by the
        /// CancelableWaits base.
        /// </summary>
        protected override System.Threading.ManualResetEvent CancelRequestEvent { get { return Action.CancelEvent; } }

        protected PrnShared.Api.ExecutionContextDual ExecutionContext { get { return _context; } }

        /// <summary>
        /// Null until DoPrintSingleCopy has created the enumerator.
        /// </summary>
        protected virtual PrnShared.Api.IHwPrintJob CurrentHwPrintJob
        {
            get
            {
                if (_jobEnumerator != null)
                {
                    return _jobEnumerator.Current;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Called on every poll. A paused control job overrides whatever phase the host processing
        /// would report.
        /// </summary>
        protected virtual void ConsolidateStates()
        {
            SetProgressState(IsJobPaused() ? PausedState : ProcessingState);
        }

        /// <summary>
        /// Runs only once per executor. The new control job is tied to this action and watches
        /// every hardware job in the list.
        /// </summary>
        protected virtual void CreateHwControlJob(IEnumerable<PrnShared.Api.IHwPrintJob> hwPrintJobs)
        {
            if (_hwControlJob == null)
            {
                _hwControlJob = Action.Printer.ConnectedTo.CreateHwControlJob(ExecutionContext);
                if (_hwControlJob != null)
                {
                    _hwControlJob.AffectedPrintJob = Action;
                    _hwControlJob.WatchPrintJobs(hwPrintJobs);
                }
            }
        }

        /// <summary>
        /// Gives the control job a fresh context whose event is not set before cancelling it, so
        /// the request does not run under the original execution context.
        /// </summary>
        protected virtual void CancelJob()
        {
            if (_hwControlJob != null)
            {
                _hwControlJob.ExecutionContext = new PrnShared.Api.ExecutionContextDual(new System.Threading.ManualResetEvent(false));
                _hwControlJob.CancelJob();
            }
        }

        /// <summary>
        /// Nothing is checked for file output. Otherwise the control job's completion check is
        /// called on every poll, and its return value is not used here.
        /// </summary>
        protected virtual void CheckForPrinterFailure()
        {
            if (Action.FileOut.Enabled) return;
            if (_hwControlJob != null)
            {
                _hwControlJob.IsCompleted();
            }
        }

        protected virtual bool IsJobPaused()
        {
            if ((_hwControlJob != null) && _hwControlJob.IsPaused())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// File output counts as done at once. Otherwise the result is true only if the control
        /// job, when present, is complete and every entry in TrackAfter is complete. An empty
        /// TrackAfter adds no condition.
        /// </summary>
        protected virtual bool IsJobCompleted()
        {
            if (Action.FileOut.Enabled) return true;
            bool result = true;
            if (_hwControlJob != null)
            {
                result = result && (_hwControlJob.IsCompleted());
            }

            foreach (PrnShared.Api.IHwMaintenance trackAfter in TrackAfter)
            {
                var val = (trackAfter.IsCompleted);
                result &= val;
            }

            return result;
        }

        /// <summary>
        /// Only regular-purpose actions that implement IcpPrintJobMaintenance advance the
        /// persistent job counter. File output and other purposes leave the counter and all flags
        /// untouched, and the hwPrint argument is not read.
        /// </summary>
        protected virtual void PrepareLinkedMaintenance(PrnShared.Api.IHwPrintJob hwPrint)
        {
            if (Action.FileOut.Enabled) return;
            var printJob = Action as CpAction.IcpPrintJobMaintenance;
            if (printJob != null && Action.Purpose == global::QUARORIO.CPTypes.PrintJobPurpose.Regular)
            {
                // Incremented before the checks, so the first job sees 1.
                var counter = ++Action.Printer.PersistentState.JobCounter;

                // Example: with a frequency of 5, counters 5, 10 and 15 set the flag while 4 or 6
                // do not. A frequency of 0 or less disables the check.
                if ((printJob.NozzleCheckFrequency > 0) && counter >= printJob.NozzleCheckFrequency && counter % printJob.NozzleCheckFrequency == 0)
                {
                    this.NeedsNozzleCheckAfter = true;
                }

                this.NeedsNozzleCheckInJob = printJob.NozzleCheckAfter;

                // Same rule as the nozzle check, with its own frequency. For example, a frequency
                // of 3 cleans on counters 3, 6 and 9.
                if ((printJob.CleanHeadsFreqency > 0) && counter >= printJob.CleanHeadsFreqency && counter % printJob.CleanHeadsFreqency == 0)
                {
                    this.NeedsCleaningBefore = true;
                }
            }
        }

        /// <summary>
        /// Runs while the hardware job is held on start, before it is resumed. The cleaning is kept
        /// in TrackBefore but never waited on.
        /// </summary>
        protected virtual void PrintStarting()
        {
            if (this.NeedsCleaningBefore)
            {
                PrnShared.Api.IHwMaintenance cleanHead = Action.Printer.ConnectedTo.CreateHwMaintenance(ExecutionContext);
                cleanHead.HeadClean();
                TrackBefore.Add(cleanHead);
            }
        }

        /// <summary>
        /// Queues nozzle checks only when the connected device is a CnHwDevice. With both flags
        /// set, two checks are queued, and each goes into TrackAfter so IsJobCompleted waits for
        /// it.
        /// </summary>
        protected virtual void PrintEnding()
        {
            if (Action.Printer.ConnectedTo is Driver.Canon.Ipf.CnHwDevice)
            {
                if (this.NeedsNozzleCheckInJob)
                {
                    var nozzleCheckHw = Action.Printer.ConnectedTo.CreateHwMaintenance(ExecutionContext);
                    nozzleCheckHw.NozzleCheck();
                    TrackAfter.Add(nozzleCheckHw);
                }

                if (this.NeedsNozzleCheckAfter)
                {
                    // Add a NozzleCheck at the end of the Print job
                    var nozzleCheckHw = Action.Printer.ConnectedTo.CreateHwMaintenance(ExecutionContext);
                    nozzleCheckHw.NozzleCheck();
                    TrackAfter.Add(nozzleCheckHw);
                }
            }
        }

        /// <summary>
        /// dequeueContextAfterPrint decides whether the execution context is removed from the
        /// device queue once host processing finishes. A CancellationException cancels host
        /// processing and the print job and is then rethrown. Other exceptions pass straight out
        /// and leave the control job to Dispose.
        /// </summary>
        protected virtual void DoPrintSingleCopy(bool dequeueContextAfterPrint)
        {
            try
            {
                Uitls.Logger.LogMessage("Print started. Action ID = {0}.", this.Action.Ticket.Current.ID);
                _jobList = new HostRip.HwLayerJobList(this.Action, ExecutionContext);
                _jobEnumerator = _jobList.GetEnumerator() as Api.ICountEnumerator<PrnShared.Api.IHwPrintJob>;
                // Positions the enumerator on the first hardware job, so CurrentHwPrintJob is set
                // before the maintenance flags and wait handles use it.
                _jobEnumerator.MoveNext();
                _jobCount = _jobList.Count;

                _hostProcessing = new HostRip.HostProcessingExecutor(this.Action, ExecutionContext);
                _hostProcessing.Start();
                PrepareLinkedMaintenance(_jobEnumerator.Current);
                _hostProcessing.MeetOutput(_jobEnumerator);

                CreateHwControlJob(_jobList);
                Uitls.Logger.LogDetail("CreateHwControlJob called. Action ID = {0}.", this.Action.Ticket.Current.ID);

                // The index order matters: 0 is the job held on start, 1 is the job held on end
                // and 2 is host processing finished. The handles are taken from the job that is
                // current at this point.
                var waitHandlesRaw = new System.Threading.WaitHandle[] { CurrentHwPrintJob.HeldOnStart, CurrentHwPrintJob.HeldOnEnd, _hostProcessing.AsyncWaitHandle };

                while (true)
                {
                    CheckForPrinterFailure();

                    ConsolidateStates();

                    // Waits up to 100 ms per pass. Any result other than 0, 1 or 2 simply repeats
                    // the check and refresh.
                    var waitResult = WaitAny(waitHandlesRaw, 100);
                    if (waitResult == 2)
                    {
                        // Both branches leave the loop once host processing has signalled; only
                        // the dequeue differs.
                        if (!dequeueContextAfterPrint) break;
                        Action.Printer.ConnectedTo.DequeueExecution(ExecutionContext, Action);
                        break;
                    }
                    else if (waitResult == 0)
                    {
                        Uitls.Logger.LogDetail("Calling PrintStarting. Action ID = {0}.", this.Action.Ticket.Current.ID);
                        // PrintStarting must run before ResumePrintJob, because the hardware job
                        // stays blocked in HoldOnStart until it is resumed.
                        PrintStarting();
                        ResumePrintJob();
                    }
                    else if (waitResult == 1)
                    {
                        Uitls.Logger.LogDetail("Calling PrintEnding. Action ID = {0}.", this.Action.Ticket.Current.ID);
                        // Likewise, the after-print maintenance is queued while the job is still
                        // held in HoldOnEnd.
                        PrintEnding();
                        ResumePrintJob();
                    }
                }

                // Host processing that finished in any state other than RipDone is a failure. This
                // exception leaves _cancelPrintJobInDispose true, so Dispose cancels the control
                // job.
                if (_hostProcessing.State != HostRip.HostProcessingExecutor.States.RipDone)
                {
                    throw new Api.HostProcessingFailedException();
                }

                Uitls.Logger.LogMessage("Print wait for end. Action ID = {0}.", this.Action.Ticket.Current.ID);
                // Polls once a second until the control job and every after-print maintenance are
                // done.
                while (!IsJobCompleted())
                {
                    ConsolidateStates();
                    Sleep(1000);
                }

                // One last refresh so the response shows the final state.
                ConsolidateStates();

                _cancelPrintJobInDispose = false; // disable cancellation within Dispose -> the job is completed
                Uitls.Logger.LogMessage("Print ended. Action ID = {0}.", this.Action.Ticket.Current.ID);

            }
            catch (PrnShared.Api.CancellationException ce)
            {
                Uitls.Logger.LogMessage("Print was canceled. Action ID = {0}.", this.Action.Ticket.Current.ID);
                Uitls.Logger.LogExceptionAsVerbose(ce, "@ExecutorForSinglePrintBase");
                // Host processing is stopped and drained first. Then the context's cancel state is
                // cleared before the hardware job is cancelled and awaited. Failures here are only
                // logged, so the original cancellation is what gets rethrown.
                try
                {
                    CancelHostProcessing();
                    WaitForHostProcessing();
                    
                    ExecutionContext.ResetCancel();
                    CancelPrintJob();
                    // Cleared before waiting so that Dispose does not cancel the job a second
                    // time.
                    _cancelPrintJobInDispose = false;
                    WaitForCancelation();
                }
                catch (Exception ex)
                {
                    Uitls.Logger.LogException(ex, "Exception during cancellation process.");
                }
                throw;
            }
        }

        /// <summary>
        /// Valid only after DoPrintSingleCopy has created the host processing executor.
        /// </summary>
        protected virtual PrnShared.Api.IProgress<HostRip.HostProcessingExecutor.States> ProcessingProgress
        {
            get
            {
                return _hostProcessing.Progress;
            }
        }

        /// <summary>
        /// Virtual so a derived executor can report its own phase while the stream is actively
        /// printing.
        /// </summary>
        protected virtual PrnShared.Api.CpAction.CpResponsePhases ResponsePhasePrinting
        {
            get
            {
                return PrnShared.Api.CpAction.CpResponsePhases.Printing;
            }
        }

        /// <summary>
        /// Maps the host processing state to a response phase, built fresh on every read. While
        /// ripping, the current hardware job's stream phase chooses between pending, preparing,
        /// waiting for device, transmitting and printing.
        /// </summary>
        private PrnShared.Api.ProgressManaged<PrnShared.Api.CpAction.CpResponsePhases> ProcessingState
        {
            get
            {
                var result = new PrnShared.Api.ProgressManaged<CpAction.CpResponsePhases>();
                switch (ProcessingProgress.Phase)
                {
                    case HostRip.HostProcessingExecutor.States.Waiting:
                        result.Set(PrnShared.Api.CpAction.CpResponsePhases.Initialising);
                        break;

                    case HostRip.HostProcessingExecutor.States.Prepairing:
                    case HostRip.HostProcessingExecutor.States.Planning:
                        result.Set(CpAction.CpResponsePhases.PrepairingRip, ProcessingProgress);
                        break;

                    case HostRip.HostProcessingExecutor.States.AdHocRotating:
                    case HostRip.HostProcessingExecutor.States.Rotating:
                        result.Set(CpAction.CpResponsePhases.RotatingImage, ProcessingProgress);
                        break;

                    case HostRip.HostProcessingExecutor.States.RipInitializing:
                    case HostRip.HostProcessingExecutor.States.RipReady:
                        result.Set(CpAction.CpResponsePhases.PrepairingToPrint, PrintingProcentage, ProcessingProgress);
                        break;

                    case HostRip.HostProcessingExecutor.States.RipWorking:
                        // Having no current hardware job yet counts as pending.
                        if (CurrentHwPrintJob == null)
                        {
                            result.Set(CpAction.CpResponsePhases.Pending, PrintingProcentage, ProcessingProgress);
                        }
                        else if (CurrentHwPrintJob?.ProgressOfStream == null)
                        {
                            result.Set(CpAction.CpResponsePhases.PrepairingToPrint, PrintingProcentage, ProcessingProgress);
                        }
                        else
                        {
                            switch (CurrentHwPrintJob.ProgressOfStream.Phase)
                            {
                                case PrnShared.Api.IDualStream.ProgressPhases.Buffering:
                                        result.Set(CpAction.CpResponsePhases.PrepairingToPrint, PrintingProcentage, ProcessingProgress);
                                        break;
                            
                                case PrnShared.Api.IDualStream.ProgressPhases.WaitingForSharedStream:
                                    result.Set(CpAction.CpResponsePhases.WaitingForDevice, PrintingProcentage, ProcessingProgress);
                                    break;

                                case PrnShared.Api.IDualStream.ProgressPhases.WaitingForWrite:
                                    result.Set(CpAction.CpResponsePhases.Transmitting, PrintingProcentage, ProcessingProgress);
                                    break;

                                case PrnShared.Api.IDualStream.ProgressPhases.WaitingForRead:
                                    result.Set(CpAction.CpResponsePhases.WaitingForDevice, PrintingProcentage, ProcessingProgress);
                                    break;

                                default:
                                    result.Set(this.ResponsePhasePrinting, PrintingProcentage, ProcessingProgress);
                                    break;

                            }
                        }
                        break;

                    case HostRip.HostProcessingExecutor.States.RipDone:
                    case HostRip.HostProcessingExecutor.States.Cancelled:
                        result.Set(CpAction.CpResponsePhases.Pending);
                        break;
                }

                return result;
            }
        }

        private PrnShared.Api.ProgressManaged<PrnShared.Api.CpAction.CpResponsePhases> PausedState
        {
            get
            {
                return new PrnShared.Api.ProgressManaged<CpAction.CpResponsePhases>(CpAction.CpResponsePhases.Paused);
            }
        }

        /// <summary>
        /// Overall percentage across all hardware jobs: each finished job counts as 100, the
        /// current job adds the host progress, and the sum is divided by the job count. Example:
        /// job index 1 of 4 with inner 50 gives (100 + 50) / 4 = 37 after truncation. A terminated
        /// enumerator gives 100, and without an enumerator the inner percentage is returned
        /// unchanged.
        /// </summary>
        protected virtual int PrintingProcentage
        {
            get
            {
                var jobIndex = 0;
                var numJobs = 1;
                if (_jobEnumerator != null)
                {
                    if (_jobEnumerator.Terminated)
                    {
                        return 100;
                    }
                    else
                    {
                        jobIndex = _jobEnumerator.CurrentIndex;
                        numJobs = _jobCount;
                    }
                }

                var innerPercentage = ProcessingProgress.Percentage;
                return (int)(((jobIndex * 100.0f) + innerPercentage) / numJobs);
            }
        }

        /// <summary>
        /// Assigns only when the new state differs, so repeated polls do not reassign an equal
        /// progress value.
        /// </summary>
        private void SetProgressState(PrnShared.Api.ProgressManaged<PrnShared.Api.CpAction.CpResponsePhases> state)
        {
            if (!state.Equals(Action.Response.Current.Progress))
            {
                Action.Response.Current.Progress = state;
            }
        }

        /// <summary>
        /// Requests cancellation only when host processing exists and is not already complete.
        /// </summary>
        protected void CancelHostProcessing()
        {
            if ((_hostProcessing != null) && !_hostProcessing.IsCompleted)
            {
                _hostProcessing.RequestCancel();
            }
        }

        /// <summary>
        /// Blocks until host processing signals. A hardware job held on start or end meanwhile is
        /// resumed each time, so it does not stay blocked during this wait. Null handles are
        /// dropped when there is no current job.
        /// </summary>
        protected void WaitForHostProcessing()
        {
            if (_hostProcessing != null)
            {
                System.Threading.WaitHandle[] waits =
                    new System.Threading.WaitHandle[] { _hostProcessing.AsyncWaitHandle, CurrentHwPrintJob?.HeldOnStart, CurrentHwPrintJob?.HeldOnEnd }
                    .Where(h => h != null)
                    .ToArray();
                // WaitAny returns the lowest signalled index, and the host handle stays first
                // after filtering, so 0 means host processing is done.
                while (System.Threading.WaitHandle.WaitAny(waits) != 0)
                {
                    this.ResumePrintJob();
                }
            }
        }

        /// <summary>
        /// Expects a control job to exist.
        /// </summary>
        protected void WaitForCancelation()
        {
            _hwControlJob.WaitUntilCancellationFinished();
        }

        protected void ResumePrintJob()
        {
            if (CurrentHwPrintJob != null)
                CurrentHwPrintJob.ResumeExecution();
        }

        protected void CancelPrintJob()
        {
            if (CurrentHwPrintJob != null)
                CurrentHwPrintJob.CancelJob();
        }

        /// <summary>
        /// Disposal order: host processing is cancelled, drained and disposed first. Next, the
        /// control job is cancelled if the copy ended abnormally. Then the job list and finally the
        /// control job are disposed, with null fields skipped by the using statements. A
        /// CancellationException raised anywhere in here is swallowed.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                using (_hwControlJob)
                {
                    using (_jobList)
                    {
                        using (_hostProcessing as IDisposable)
                        {
                            CancelHostProcessing();
                            WaitForHostProcessing();
                        }
                        _hostProcessing = null;

                        if (_cancelPrintJobInDispose)
                        {
                            Uitls.Logger.LogWarning("ExecutorForSinglePrintBase: trying to cancel print job in dispose because of abnormal job termination");
                            
                            // Clears the cancel state before cancelling the control job, in the
                            // same order as the cancellation path.
                            ExecutionContext.ResetCancel();
                            CancelJob();
                        }

                        // Reset so that a second Dispose does not cancel again.
                        _cancelPrintJobInDispose = false;
                    }

                    _jobList = null;
                }

                _hwControlJob = null;
            }
            catch (PrnShared.Api.CancellationException)
            {
            }
        }
    }
}
