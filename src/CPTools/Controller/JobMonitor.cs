/*
 * Tracks print jobs held in a shared JobsCollection and turns the system's status and progress
 * notifications into three wizard events: JobStart, JobFinish and IterationStatus. Start creates a
 * Synchronizer and subscribes to the updates collector and the progress tracker. Both handlers
 * re-post themselves through that Synchronizer when called from another thread, so the collection
 * and the events are always touched on one context. A status update asks the job factory for the
 * job's PrintStatus and PrintMessage and stores them on the job; the progress handler later reads
 * that stored status to decide what to report. Stop unsubscribes, cancels unfinished jobs and
 * empties the collection.
 */
using System.Collections.Generic;

using QUARORIO.CP.Controller.SpotColorIteration.Helper;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;

using CPTypes = QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using CPC = QUARORIO.CP.Controller;

using BasicTools;
using BasicTools.Logging;
using Syncr = QUARORIO.Synchronizer;
using Wizard = QUARORIO.CP.Wizard.SpotColorIteration;

namespace CPTools.Controller
{
  internal class JobMonitor : TraceBase<JobMonitor>
  {
    #region Variables

    QUARORIO.CPTypes.System.ICPSystem _cpSystem;
    Dictionary<System.Guid, string> _jobMessages = new Dictionary<System.Guid, string>();

    /// <summary>
    /// Null until Start runs, and both handlers read InvokeRequired on it, so Start must come
    /// before any notification can be delivered.
    /// </summary>
    Syncr.Synchronizer _jobSync;
    JobsCollection _jobs = new JobsCollection();
    #endregion

    /// <summary>
    /// Replacing the collection changes which job IDs the handlers accept; updates for IDs not in
    /// it are logged and dropped.
    /// </summary>
    internal JobsCollection Jobs { get => _jobs; set => _jobs = value; }

    #region Constructor

    public JobMonitor(ICPSystem cpSystem)
    {
      _cpSystem = cpSystem;
    }
    #endregion

    #region Public Methods

    public void Start()
    {
      _jobSync = new Syncr.Synchronizer();
      // Removing before adding keeps a repeated Start from subscribing twice, which would deliver
      // every update twice.
      _cpSystem.UpdatesCollector.UpdatesJobsEvent -= UpdatesCollector_UpdatesJobsEvent;
      _cpSystem.JobProgressTracker.UpdateJobProgressEvent -= JobProgressTracker_UpdateJobProgressEvent;

      _cpSystem.UpdatesCollector.UpdatesJobsEvent += UpdatesCollector_UpdatesJobsEvent;
      _cpSystem.JobProgressTracker.UpdateJobProgressEvent += JobProgressTracker_UpdateJobProgressEvent;
    }

    public void Stop()
    {
      _cpSystem.UpdatesCollector.UpdatesJobsEvent -= UpdatesCollector_UpdatesJobsEvent;
      _cpSystem.JobProgressTracker.UpdateJobProgressEvent -= JobProgressTracker_UpdateJobProgressEvent;

      //cancel all running jobs.
      foreach (var itm in _jobs.Params)
      {
        // Jobs with a non-null but empty FrameIds list are skipped; a null list still goes on to
        // the status check.
        if ((itm.FrameIds != null) && (itm.FrameIds.Count == 0))
          continue;

        // Jobs already in one of these five statuses are left alone; any other status gets
        // CancelJob in the database.
        if (itm.PrintStatus != CPTypes.PrintStatus.Canceled &&
          itm.PrintStatus != CPTypes.PrintStatus.Aborted &&
          itm.PrintStatus != CPTypes.PrintStatus.Failed &&
          itm.PrintStatus != CPTypes.PrintStatus.NoResults &&
          itm.PrintStatus != CPTypes.PrintStatus.DeletedOnProcessController)
        {
          this.Trace(TraceLevels.Verbose, "Cancel Job: " + itm.Name);
          _cpSystem.SystemDB.DBGUI.CancelJob(itm.ID);
        }
      }

      // The collection is cleared after the loop whatever was cancelled, so later updates for
      // these IDs take the unknown-job path.
      _jobs.Clear();
    }
    #endregion

    #region Internal Methods

    #region Analyse Plugin interface commands
    void UpdatesCollector_UpdatesJobsEvent(UpdateItem[] updateIDs, bool fullRefresh)
    {
      Trace(TraceLevels.Verbose, "UpdatesCollector_UpdatesJobsEvent: " + updateIDs.Length);

      // From another thread the call is queued with the same arguments and returns at once; the
      // re-entered call sees InvokeRequired false and runs the loop.
      if (_jobSync.InvokeRequired)
      {
        _jobSync.BeginInvoke(new UpdatesDelegate(UpdatesCollector_UpdatesJobsEvent), new object[] { updateIDs, fullRefresh });
        return;
      }

      foreach (CPTypes.System.UpdateItem item in updateIDs)
      {
        if (!_jobs.Contains(item.ID))
        {
          this.Trace(TraceLevels.Error, "Update for unknown job");
          continue;
        }

        // A delete is checked before a status update on the same item and reports the job finished
        // with an error result; the job stays in _jobs.
        if (item.IsActionDelete)
        {
          SendJobFinish(item.ID, true, "Job was deleted");
          continue;
        }

        if (item.IsActionUpdateStatus)
        {
          UpdateJobStatus(item.ID);
        }
      }
    }

    /// <summary>
    /// Status and message are written to the job before success is checked, so a failed lookup
    /// still overwrites them with whatever the factory returned.
    /// </summary>
    void UpdateJobStatus(System.Guid jobID)
    {
      Trace(TraceLevels.Verbose, "UpdateJobStatus: " + jobID);

      PrintStatus result;
      string jobMessage;
      bool success = _cpSystem.JobFactory.GetPrintStatus(jobID, out result, out jobMessage);

      _jobs[jobID].PrintStatus = result;
      _jobs[jobID].PrintMessage = jobMessage;

      if (success == false)
      {
        SendJobFinish(jobID, true, "Failed to get job status");
        return;
      }

      this.Trace(TraceLevels.Verbose, string.Format("Current: {1} - Got status update: {0}", result.ToString(), jobID));

      // Init, InProgress and WaitForServerUpdate raise JobStart; NoResults finishes with an error
      // result; Completed finishes with a success result; the next group finishes with an empty
      // success and then posts the message as a status.
      switch (result)
      {
        case PrintStatus.Init:
        case PrintStatus.InProgress:
        case PrintStatus.WaitForServerUpdate:
          {
            SendJobStart(jobMessage);
            return;
          }
        case PrintStatus.NoResults:
          {
            SendJobFinish(jobID, true, jobMessage);
            return;
          }
        case PrintStatus.Completed:
          {
            SendJobFinish(jobID, false, jobMessage);
            return;
          }

        case PrintStatus.Canceled:
        case PrintStatus.Failed:
        case PrintStatus.DeletedOnProcessController:
          {
            SendJobFinish(jobID, false, string.Empty);
            SendJobStatus(jobMessage, -1, Wizard.ProgressBarType._Unknown);
            return;
          }
        // These four phases raise nothing here; the progress handler reports them using the status
        // stored above.
        case PrintStatus.Analysing:
          break;
        case PrintStatus.GettingCurves:
          break;
        case PrintStatus.CreatingTonalDepthLUT:
          break;
        case PrintStatus.ColourEnhancing:
          break;
        default:
          {
            // Any status not listed gets an IterationStatus with progress -1 and the _Unknown bar
            // type.
            SendJobStatus(jobMessage, -1, Wizard.ProgressBarType._Unknown);
            this.Trace(TraceLevels.Info, "Got UNHANDLED status update: " + result.ToString());
          }
          break;
      }
    }

    void JobProgressTracker_UpdateJobProgressEvent(UpdateJobProgressItem[] updateIDs, bool fullRefresh)
    {
      Trace(TraceLevels.Verbose, "JobProgressTracker_UpdateJobProgressEvent: " + updateIDs.Length);

      if (_jobSync.InvokeRequired)
      {
        _jobSync.BeginInvoke(new UpdateDelegate<UpdateJobProgressItem>(JobProgressTracker_UpdateJobProgressEvent), new object[] { updateIDs, fullRefresh });
        return;
      }

      foreach (CPTypes.System.UpdateJobProgressItem item in updateIDs)
      {
        if (!_jobs.Contains(item.ID))
        {
          this.Trace(TraceLevels.Error, "Update for unknown job");
          continue;
        }

        string printMessage = string.Empty;

        // Switches on the status cached by the last UpdateJobStatus, not on anything in the
        // progress item.
        switch (_jobs[item.ID].PrintStatus)
        {
          case PrintStatus.Init:
          case PrintStatus.InProgress:
          case PrintStatus.NoResults:
          case PrintStatus.Completed:
          case PrintStatus.Canceled:
          case PrintStatus.Failed:
          case PrintStatus.WaitForServerUpdate:
          case PrintStatus.DeletedOnProcessController:
            continue;
          case PrintStatus.Analysing:
          case PrintStatus.GettingCurves:
          case PrintStatus.ColourEnhancing:
          case PrintStatus.CreatingTonalDepthLUT:
            // An empty message falls back to the status name; for example, Analysing with progress
            // 40 sends "Analysing", 40, ProgressCounter, and progress 0 sends a marquee instead.
            printMessage = _jobs[item.ID].PrintMessage;

            if (string.IsNullOrEmpty(printMessage))
            {
              printMessage = _jobs[item.ID].PrintStatus.ToString();
            }

            SendJobStatus(printMessage, item.JobProgress,
              (item.JobProgress > 0) ? Wizard.ProgressBarType.ProgressCounter : Wizard.ProgressBarType.ProgressMarquee);
            continue;
          default:
            SendJobStatus(_jobs[item.ID].PrintMessage, -1, Wizard.ProgressBarType._Unknown);
            this.Trace(TraceLevels.Info, "Got UNHANDLED status update: " + _jobs[item.ID].PrintStatus.ToString());
            break;
        }
      }
    }
    #endregion
    #endregion

    #region Plugin Events

    #region Job Start
    public event System.EventHandler<Wizard.IterationStatusArgs> JobStart;
    
    /// <summary>
    /// Every start notice carries progress 0 and a marquee bar.
    /// </summary>
    void SendJobStart(string message)
    {
      this.Trace(TraceLevels.Verbose, "Job Start : " + message);

      if (JobStart != null)
      {
        Wizard.IterationStatusArgs e = new Wizard.IterationStatusArgs();
        e.Message = message;
        e.Progress = 0;
        e.ProgressBarType = Wizard.ProgressBarType.ProgressMarquee;
        JobStart(this, e);
      }
    }
    #endregion

    #region Job Finish
    public event System.EventHandler<Wizard.LoadSpotColorsStatusArgs> JobFinish;
    
    /// <summary>
    /// isCanceled true builds a custom error result carrying the message, false a success result;
    /// Tag holds the job ID so subscribers can tell which job ended.
    /// </summary>
    void SendJobFinish(System.Guid id, bool isCanceled, string message)
    {
      this.Trace(TraceLevels.Verbose, " Send Job Status " + message);

      if (JobFinish != null)
      {
        Wizard.LoadSpotColorsStatusArgs e = new Wizard.LoadSpotColorsStatusArgs();
        e.Result = isCanceled ? QuarorioResultFactory.GetCustomError(message) : QuarorioResultFactory.GetSuccess(message);
        e.Result.Tag = id;
        JobFinish(this, e);
      }
    }
    #endregion

    #region SendJobStatus
    public event System.EventHandler<Wizard.IterationStatusArgs> IterationStatus;
    
    /// <summary>
    /// Callers pass progress -1 with _Unknown for messages that have no progress value.
    /// </summary>
    void SendJobStatus(string message, int progress, Wizard.ProgressBarType progressBarType)
    {
      this.Trace(TraceLevels.Verbose, "Iteration Status " + progress + ": " + message);

      if (IterationStatus != null)
      {
        Wizard.IterationStatusArgs e = new Wizard.IterationStatusArgs();
        e.Message = message;
        e.Progress = progress;
        e.ProgressBarType = progressBarType;
        IterationStatus(this, e);
      }
    }
    #endregion
    #endregion
  }
}
