/*
 * Runs one host measurement job on its own thread. Execute starts the hardware job, signals that
 * measurement may begin, then waits for ResumeMeasurement before ending the hardware job. Another
 * thread waits on StartMeasurementHandle, and calls ResumeMeasurement when done or RequestCancel
 * to stop. State reports from the hardware are promoted into a state machine built from
 * allowedTrans. The first Drying report restarts the clock that Progress uses for its time-based
 * estimate.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Uitls;
using System.Threading;

namespace QUARORIO.PrnService.Driver.Common.HostMeasurement
{
  /// <summary>
  /// Runs one measurement job on its own thread and walks the shared state through Prepairing,
  /// Drying/Measuring and MeasuringDone, failing or cancelling from any of them.
  /// </summary>
  internal class HostMeasurementExecutor : ExecutorBase<States>
  {
    /// <summary>
    /// -1 means no progress has been reported yet, which makes Progress fall back to the time
    /// estimate.
    /// </summary>
    protected int _progress = -1;

    public HostMeasurementExecutor(IcpPrintJob action, ExecutionContextDual context, IHwMeasureJob measureJob)
    {
      _actionPrintJob = action;
      _executionContext = context;
      _state = new ChangeableState<States>(allowedTrans);
      // As a manual-reset event it stays signalled once ResumeMeasurement sets it.
      _resumeMeasurementEvent = new ManualResetEvent(false);
      // As an auto-reset event it releases one waiter and then resets, so the start signal is
      // consumed once.
      _startMeasurementEvent = new AutoResetEvent(false);
      _hwMeasure = measureJob;

      ExecutionThread.Name = $"{action.JobName} MSM {ThreadNameClassAlias}";
    }

    protected virtual string ThreadNameClassAlias
    {
      get { return "Base"; }
    }

    public WaitHandle StartMeasurementHandle
    {
      get { return _startMeasurementEvent; }
    }

    public States State
    {
      get { return _state.CurrentState; }
    }

    public ExecutionContextDual ExecutionContext
    {
      get { return _executionContext; }
    }

    protected override ManualResetEvent CancelRequestEvent
    {
      get { return _executionContext.CancelEvent; }
    }

    protected override bool UseThreadPool
    {
      get { return false; }
    }

    protected override States StateCancelled
    {
      get { return States.Cancelled; }
    }

    protected override States StateProcessing
    {
      get { return States.Prepairing; }
    }

    protected override States StateProcessed
    {
      get { return States.MeasuringDone; }
    }

    protected override States StateFailed
    {
      get { return States.Failed; }
    }

    protected override States StateHold
    {
      get { return States.Failed; }
    }

    protected IcpPrintJob ActionPrintJob
    {
      get { return _actionPrintJob; }
    }

    public void ResumeMeasurement()
    {
      _resumeMeasurementEvent.Set();
    }

    public void RequestCancel()
    {
      // Sets the shared cancel event, then passes the request on to the execution context and the
      // print job.
      CancelRequestEvent.Set();
      _executionContext.RequestCancel();
      ActionPrintJob.RequestCancel();
    }

    public int Progress
    {
      get
      {

        // A non-negative value reported by the hardware wins. Otherwise elapsed DateTime ticks
        // divided by 10000 give milliseconds, compared with _duration. For example, _duration
        // 60000 with 15000 ms elapsed gives 25, and anything past _duration is capped at 100.
        if (_progress >= 0)
        {
          return _progress;
        }
        long nTime = (System.DateTime.Now.Ticks - _start) / 10000;
        if (nTime > _duration)
        {
          return 100;
        }
        else
        {
          return (int)(nTime * 100.0 / _duration);
        }
      }
    }

    protected override void Execute()
    {
      try
      {
        _state.Promote(States.Prepairing);

        // StartJob returns false when output goes to a file; then no measurement runs and the job
        // still moves straight to MeasuringDone.
        if (StartJob())
        {
          // Cleared before each measurement so that the first Drying report restarts the progress
          // clock.
          _startDrying = false;
          MeasureJob();
        }

        _state.Promote(States.MeasuringDone);
      }
      catch (System.Exception)
      {
        throw;
      }
    }

    private bool StartJob()
    {
      // File output skips the hardware entirely.
      if (ActionPrintJob.FileOut.Enabled)
        return false;
      bool result = _hwMeasure.StartJob(ActionPrintJob);
      Logger.LogMessage("HostMeasurement: job started. ID = {0}.", ActionPrintJob.Ticket.Current.ID);
      return result;
    }

    private void MeasureJob()
    {
      // The handler is attached only for the measurement and removed in finally, so a timeout or
      // exception leaves no handler attached.
      _hwMeasure.OnMeasureStateChanged += _hwMeasure_OnMeasureStateChanged;
      try
      {
        // Tells a thread waiting on StartMeasurementHandle that the hardware job is running.
        _startMeasurementEvent.Set();

        // If ResumeMeasurement is not called within MeasurementTimeOutConst, the job fails with
        // ProcessingException.
        if (WaitAny(new WaitHandle[] { _resumeMeasurementEvent }, MeasurementTimeOutConst) == WaitHandle.WaitTimeout)
        {
          throw new ProcessingException("Measurement failed.");
        }

        Logger.LogMessage("HostMeasurement: acquire data. ID = {0}.", ActionPrintJob.Ticket.Current.ID);
        if (!ActionPrintJob.FileOut.Enabled)
          _hwMeasure.EndJob();

        // Runs after EndJob so that a cancel requested during measurement is noticed before the
        // job is logged as completed.
        CheckForCancel();

        Logger.LogMessage("HostMeasurement: job completed. ID = {0}.", ActionPrintJob.Ticket.Current.ID);
      }
      finally
      {
        _hwMeasure.OnMeasureStateChanged -= _hwMeasure_OnMeasureStateChanged;
      }
    }

    private void _hwMeasure_OnMeasureStateChanged(object sender, MeasureStateEventArgs e)
    {
      // Only the first Drying report resets the timer. Later drying phases, such as Measuring back
      // to Drying, keep the original clock.
      if (!_startDrying)
      {
        States state = e.MeasureState;

        if (state == States.Drying)
        {
          // Multiplying by 1000 puts _duration on the same millisecond scale that Progress
          // computes.
          ResetTime(_hwMeasure.DryingTime * 1000);
          _startDrying = true;
        }
      }

      // Every report is promoted and its progress stored, and a negative progress value brings
      // back the time estimate.
      _state.Promote(e.MeasureState);
      _progress = e.Progress;
    }

    private void CheckForCancel()
    {
      // Sleep(0) checks whether a cancel was requested
      this.Sleep(0);
    }

    private void ResetTime(long duration)
    {
      System.DateTime dtNow = System.DateTime.Now;
      _start = dtNow.Ticks;
      _duration = duration;
    }

    const int MeasurementTimeOutConst = 7200000;

    #region fields
    private ExecutionContextDual _executionContext;
    private IcpPrintJob _actionPrintJob;
    private IHwMeasureJob _hwMeasure;
    private AutoResetEvent _startMeasurementEvent;
    private ManualResetEvent _resumeMeasurementEvent;
    private long _start;
    private long _duration;
    private bool _startDrying;

    /// <summary>
    /// MeasuringDone, Cancelled and Failed never appear as a source state here, so they have no
    /// outgoing transitions.
    /// </summary>
    private static ChangeableState<States>.StateTransition[] allowedTrans = new ChangeableState<States>.StateTransition[]
    {
    // initial, processing
    new ChangeableState<States>.StateTransition( States.Waiting, States.Prepairing ),
    // processing, drying
    new ChangeableState<States>.StateTransition( States.Prepairing, States.Drying ),
    // processing, measuring
    new ChangeableState<States>.StateTransition( States.Prepairing, States.Measuring ),
    // drying, measuring - driver states
    new ChangeableState<States>.StateTransition(States.Drying, States.Measuring),
    new ChangeableState<States>.StateTransition(States.Measuring, States.Drying),
    // processing, processed
    new ChangeableState<States>.StateTransition( States.Prepairing, States.MeasuringDone ),
    // measuring, processed
    new ChangeableState<States>.StateTransition( States.Measuring, States.MeasuringDone ),
    // initial, cancelled
    new ChangeableState<States>.StateTransition(States.Waiting, States.Cancelled),
    // processing, cancelled
    new ChangeableState<States>.StateTransition(States.Prepairing, States.Cancelled),
    // drying, cancelled
    new ChangeableState<States>.StateTransition(States.Drying, States.Cancelled),
    // measuring, cancelled
    new ChangeableState<States>.StateTransition(States.Measuring, States.Cancelled),

    // initial, failed
    new ChangeableState<States>.StateTransition(States.Waiting, States.Failed),
    // drying, failed
    new ChangeableState<States>.StateTransition(States.Drying, States.Failed),
    // measuring, failed
    new ChangeableState<States>.StateTransition(States.Measuring, States.Failed),
    // processing, failed
    new ChangeableState<States>.StateTransition(States.Prepairing, States.Failed),
    // processing, processed
    new ChangeableState<States>.StateTransition(States.Prepairing, States.MeasuringDone)
    };
    #endregion
  }
}
