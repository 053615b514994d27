/*
 * Runs an automated paper feed search for one printer. Init checks the printer and records its
 * current feed, drying settings and queue state. Start locks and holds the printer, turns drying
 * off and prints a strip job at feed 0. Each finished job is measured and its average ΔE76 stored,
 * and NeedsAnotherIteration then picks the next feed to print or ends the search. Jobs pass one at
 * a time through the JobMonitor, whose events drive the loop. Stop logs the results, puts back the
 * old feed unless the search succeeded, and restores the drying settings, the lock and the queue
 * state; Init must succeed before Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Configuration;
using System.Threading;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CP.Controller.SpotColorIteration.Helper;
using QUARORIO.CP.Wizard.SpotColorIteration;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.Controller;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.Printer.Epson;
using QUARORIO.CP.Printer;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure;
using System.Xml;
using QUARORIO.Shared.Measurement;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CP.ColorEvaluation;
using QUARORIO.Db;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes;
using System.Threading.Tasks;
using QUARORIO.CPTypes.System;
using System.IO;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.Activation;
using QUARORIO.CP.Revulytics;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;

namespace CPTools.Controller.PaperFeedAdjustment
{
    /// <summary>
    /// One instance runs one adjustment session at a time. Its fields carry state from Init through
    /// Start and the job events to Stop.
    /// </summary>
    [Log("PaperFeedAdjustment")]
    public class PaperFeedAdjustmentController : TraceBase<PaperFeedAdjustmentController>, IPaperFeedAdjustmentController, IDisposable
    {
        #region privates

        private ICPSystem _cpSystem;
        private PrinterBase _printer;
        /// <summary>
        /// Queue state found by Init, which is Held, Holding or Starved; Stop sets the printer back
        /// to it.
        /// </summary>
        private QueueStatus _previousPrinterStatus;
        /// <summary>
        /// Feed value read in Init; Stop writes it back when the search did not succeed.
        /// </summary>
        private double _previousPaperFeed;
        /// <summary>
        /// Drying values are read in Init only for papers with unified drying settings. Start
        /// zeroes them and Stop restores these recorded values.
        /// </summary>
        private bool _previousDryingEnabled;
        private int _previousAirDryingTime;
        /// <summary>
        /// Instance paper of the printer's loaded media, opened read-write by Init. SavePaperFeed
        /// and the drying changes write to it and save it.
        /// </summary>
        private IPrinterPaper _printerPaper;
        /// <summary>
        /// Watches the current iteration's job, and its events drive the loop. It is created in the
        /// constructor, so Stop and Dispose can run even before Init.
        /// </summary>
        private JobMonitor _jobMonitor;
        /// <summary>
        /// When set, EvaluateJob uses built-in measurement data and fixed ΔE values instead of the
        /// database.
        /// </summary>
        private bool _dummyMode;
        /// <summary>
        /// Built in Start. Its CurrentIteration counter is raised by CreateIteration and read by
        /// NeedsAnotherIteration.
        /// </summary>
        private PaperFeedAdjustmentParameters _parameters;
        /// <summary>
        /// Every measured job, in the order evaluated. NeedsAnotherIteration indexes back from the
        /// end, while GetBestIteration, GetLastIteration and LogResults read the whole list.
        /// </summary>
        private List<PaperFeedJobItem> _evaluatedJobs = new List<PaperFeedJobItem>();
        /// <summary>
        /// Set only when the search ends with a saved feed; it decides whether Stop restores the
        /// old feed.
        /// </summary>
        private bool _isSuccessful;
        /// <summary>
        /// Created anew by each Init. It keys the exclusive printer lock taken in Start and
        /// released in Stop.
        /// </summary>
        private Guid _sessionId;

        #endregion

        #region PaperFeedJobItem
        /// <summary>
        /// Job entry that also records the feed it was printed with and, after EvaluateJob, its
        /// mean ΔE76.
        /// </summary>
        private class PaperFeedJobItem : JobItem
        {
            public double PaperFeed;
            public double AvgDeltaE;

            public PaperFeedJobItem(Guid jobId, string jobName, List<Guid> frameIds, double paperFeed)
                : base(jobId, jobName, frameIds)
            {
                PaperFeed = paperFeed;
            }
        }
        #endregion

        /// <summary>
        /// Raised through OnProcessChanged for every status, error and final result. Only
        /// OnProcessFinished sets IterationFinished.
        /// </summary>
        public event EventHandler<IterationStatusArgs> ProgressChanged;

        #region IPaperFeedAdjustmentController

        /// <summary>
        /// Disposal runs the full Stop, so it also logs results and restores settings and queue
        /// state.
        /// </summary>
        public void Dispose()
        {
            Stop();
        }

        public bool Init(Guid printerId)
        {
            Trace(TraceLevels.Info, "Init");

            // Every call starts a new session id, so the lock taken by Start belongs to this
            // session.
            _sessionId = Guid.NewGuid();

            // A printer found by an earlier call is kept, so printerId is only used for lookup the
            // first time. It is still passed to the paper lookup below.
            if (_printer == null)
            {
                _printer = (PrinterBase)_cpSystem.SystemPools.PrinterPool.GetPrinter(printerId);

                if (_printer == null)
                {
                    return false;
                }
            }

            // The printer must implement IAutomatedPaperFeedAdjustment and report support;
            // CreateJobParameters later casts to this interface without checking.
            if (!(_printer is IAutomatedPaperFeedAdjustment)
                || !((IAutomatedPaperFeedAdjustment)_printer).SupportAutoPaperFeedAdjustment())
            {
                return false;
            }

            // check printer status
            if (_printer.PrinterStatus == QueueStatus.Held ||
                _printer.PrinterStatus == QueueStatus.Holding ||
                _printer.PrinterStatus == QueueStatus.Starved)
            {
                // Only a held, holding or starved queue is accepted. The state is kept so Stop can
                // put it back.
                _previousPrinterStatus = _printer.PrinterStatus;
            }
            else
            {
                return false;
            }

            // ReadWrite access is set here, before Start, SavePaperFeed and Stop write and save
            // this paper.
            _printerPaper = _cpSystem.SystemPools.PrinterPaperPool.GetPrinterInstancePaper(_printer.Media.PaperType, _printer.PrinterTypeID, printerId);
            _printerPaper.AccessRight = PrinterPaperAccessRight.ReadWrite;

            // check advanced paper settings
            if (!(_printerPaper.AdvancedSettings is IEx900AdvancedPaper) &&
                !(_printerPaper.AdvancedSettings is IEx500AdvancedPaper))
            {
                // Only Ex900 or Ex500 advanced settings carry a PaperFeed; SavePaperFeed relies on
                // one of them being present.
                return false;
            }

            // Ex900 is checked first, so if the settings implement both types, the Ex900 value is
            // used, as in SavePaperFeed.
            if (_printerPaper.AdvancedSettings is IEx900AdvancedPaper)
            {
                _previousPaperFeed = ((IEx900AdvancedPaper)_printerPaper.AdvancedSettings).PaperFeed;

                // Drying values are read only when unified drying settings exist; otherwise the
                // fields keep their earlier values.
                if (_printerPaper.AdvancedSettings is IEx900AdvancedPaperUnifiedDryingSettings)
                {
                    _previousDryingEnabled = ((IEx900AdvancedPaperUnifiedDryingSettings)_printerPaper.AdvancedSettings).ActiveDryingEnabled;
                    _previousAirDryingTime = ((IEx900AdvancedPaperUnifiedDryingSettings)_printerPaper.AdvancedSettings).AirDryingTime;
                }
            }
            else
            {
                _previousPaperFeed = ((IEx500AdvancedPaper)_printerPaper.AdvancedSettings).PaperFeed;

                if (_printerPaper.AdvancedSettings is IEpSCPx500AdvancedPaperUnifiedDryingSettings)
                {
                    _previousDryingEnabled = ((IEpSCPx500AdvancedPaperUnifiedDryingSettings)_printerPaper.AdvancedSettings).ActiveDryingEnabled;
                    _previousAirDryingTime = ((IEpSCPx500AdvancedPaperUnifiedDryingSettings)_printerPaper.AdvancedSettings).AirDryingTime;
                }
            }

            return true;
        }

        public void Start()
        {
            // The printer is locked exclusively under this session's id before anything is
            // changed. Stop releases the lock.
            IQuarorioResult result;
            bool acquired;

            // lock printer for usage
            result =
                _cpSystem.SystemResourceManager.ExclusivelyLockResource(
                    _sessionId,
                    new List<Guid> { _printer.PrinterID },
                    ResourceConsumerID.SoftProof,
                    "Output page locking printer on paper feed adjustment",
                    out acquired);

            // On a failed or refused lock nothing is changed; the default
            // SynchronizationLockException message is reported as the status.
            if ((!result.Succeeded) || (!acquired))
            {
                _jobMonitor_IterationStatus(this, new IterationStatusArgs { Message = new SynchronizationLockException().Message });
                return;
            }

            // A Holding or Starved queue is switched to Held for the run, and Stop restores the
            // recorded state.
            if (_previousPrinterStatus != QueueStatus.Held)
            {
                // set printer on hold
                Trace(TraceLevels.Info, "Set printer state to hold");
                _cpSystem.SystemPools.PrinterPool.SetPrinterStatus(_printer.PrinterID, (int)QueueStatus.Held, string.Empty);
            }

            // disable auto drying
            if (_printerPaper.AdvancedSettings is IEx900AdvancedPaperUnifiedDryingSettings)
            {
                // Drying is turned off inside a Begin/End media configuration pair and saved. The
                // Ex500 unified variant below gets the same treatment.
                _printerPaper.BeginMediaConfiguration();

                ((IEx900AdvancedPaperUnifiedDryingSettings)_printerPaper.AdvancedSettings).ActiveDryingEnabled = false;
                ((IEx900AdvancedPaperUnifiedDryingSettings)_printerPaper.AdvancedSettings).AirDryingTime = 0;

                _printerPaper.EndMediaConfiguration();
                _printerPaper.Save();
            }

            if (_printerPaper.AdvancedSettings is IEpSCPx500AdvancedPaperUnifiedDryingSettings)
            {
                _printerPaper.BeginMediaConfiguration();

                ((IEpSCPx500AdvancedPaperUnifiedDryingSettings)_printerPaper.AdvancedSettings).ActiveDryingEnabled = false;
                ((IEpSCPx500AdvancedPaperUnifiedDryingSettings)_printerPaper.AdvancedSettings).AirDryingTime = 0;

                _printerPaper.EndMediaConfiguration();
                _printerPaper.Save();
            }

            // add delegates for job monitor events
            _jobMonitor.Start();
            // Removing the handlers before adding them keeps them from being attached twice when
            // Start runs again on the same instance.
            _jobMonitor.IterationStatus -= _jobMonitor_IterationStatus;
            _jobMonitor.JobFinish -= _jobMonitor_JobFinish;
            _jobMonitor.JobStart -= _jobMonitor_JobStart;

            _jobMonitor.IterationStatus += _jobMonitor_IterationStatus;
            _jobMonitor.JobFinish += _jobMonitor_JobFinish;
            _jobMonitor.JobStart += _jobMonitor_JobStart;

            // The parameters hold the calibration binding and the strip chart file; a null result
            // means one of them was not found.
            _parameters = CreateJobParameters();

            if (_parameters == null)
            {
                // A missing parameter set is reported with the default NullReferenceException
                // message. The lock, hold and drying changes remain until Stop.
                _jobMonitor_IterationStatus(this, new IterationStatusArgs { Message = new NullReferenceException().Message });
                return;
            }

            // first iteration
            PaperFeedJobItem ji;
            // The first job prints at feed 0. With no evaluated jobs yet, CreateIteration leaves
            // CurrentIteration unchanged.
            result = CreateIteration(0, out ji);

            if (!result.Succeeded)
            {
                _jobMonitor_IterationStatus(this, new IterationStatusArgs { Message = result.UserMessage });
                return;
            }

            // track event
            StringBuilder sb = new StringBuilder();

            // Usage event with the printer type and media name, written as a small XML element.
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                writer.WriteStartElement("PaperFeedAdjustment");
                writer.WriteElementString(EventName.PrinterType.ToString(), _printer.PrinterTypeName);
                writer.WriteElementString(EventName.MediumType.ToString(), _printer.Media.GetPaperTypeName());
                writer.WriteEndElement();
            }

            _cpSystem.Revulytics.TrackEvent(EventGroup.PaperFeedAdjustment, EventName.StartPaperFeed, sb.ToString());

            // The job enters the monitor last, once the handlers and parameters are in place.
            // JobFinish later reads it back as Params[0].
            _jobMonitor.Jobs.Add(ji.ID, ji);
        }

        public void Stop()
        {
            Trace(TraceLevels.Info, "Stop Wizard");

            // Handlers are removed first, so a late job event cannot start another iteration while
            // settings are restored.
            _jobMonitor.IterationStatus -= _jobMonitor_IterationStatus;
            _jobMonitor.JobFinish -= _jobMonitor_JobFinish;
            _jobMonitor.JobStart -= _jobMonitor_JobStart;
            _jobMonitor.Stop();

            // Results are logged before the null check, so an aborted session is still reported;
            // LogResults swallows its own errors.
            LogResults();

            // No paper means Init stopped before it reached the paper, so there is nothing to
            // restore.
            if (_printerPaper == null)
            {
                return;
            }

            // A failed, aborted or unfinished search writes back the feed read in Init. A
            // successful one keeps the feed that ProcessNextStep saved.
            if (!_isSuccessful)
            {
                SavePaperFeed(_previousPaperFeed);
                Trace(TraceLevels.Info, "Wizard was unsuccessful");
            }
            else
            {
                Trace(TraceLevels.Info, "Wizard was successful");
            }

            _cpSystem.SystemResourceManager.UnLockResources(_sessionId);

            // The recorded drying values are written back and saved. Begin is called only when
            // they differ, while End and Save always run.
            if (_printerPaper.AdvancedSettings is IEx900AdvancedPaperUnifiedDryingSettings)
            {
                if (((IEx900AdvancedPaperUnifiedDryingSettings)_printerPaper.AdvancedSettings).ActiveDryingEnabled != _previousDryingEnabled
                    || ((IEx900AdvancedPaperUnifiedDryingSettings)_printerPaper.AdvancedSettings).AirDryingTime != _previousAirDryingTime)
                {
                    _printerPaper.BeginMediaConfiguration();
                }

                ((IEx900AdvancedPaperUnifiedDryingSettings)_printerPaper.AdvancedSettings).ActiveDryingEnabled = _previousDryingEnabled;
                ((IEx900AdvancedPaperUnifiedDryingSettings)_printerPaper.AdvancedSettings).AirDryingTime = _previousAirDryingTime;

                _printerPaper.EndMediaConfiguration();
                _printerPaper.Save();
            }

            // The Ex500 unified variant opens, writes and saves only when a value differs from the
            // recorded one.
            if (_printerPaper.AdvancedSettings is IEpSCPx500AdvancedPaperUnifiedDryingSettings)
            {
                if (((IEpSCPx500AdvancedPaperUnifiedDryingSettings)_printerPaper.AdvancedSettings).ActiveDryingEnabled != _previousDryingEnabled
                    || ((IEpSCPx500AdvancedPaperUnifiedDryingSettings)_printerPaper.AdvancedSettings).AirDryingTime != _previousAirDryingTime)
                {
                    _printerPaper.BeginMediaConfiguration();
                    ((IEpSCPx500AdvancedPaperUnifiedDryingSettings)_printerPaper.AdvancedSettings).ActiveDryingEnabled = _previousDryingEnabled;
                    ((IEpSCPx500AdvancedPaperUnifiedDryingSettings)_printerPaper.AdvancedSettings).AirDryingTime = _previousAirDryingTime;

                    _printerPaper.EndMediaConfiguration();
                    _printerPaper.Save();
                }
            }

            // The queue state is set only when it differs. For example, Holding recorded in Init
            // and Held set by Start lead to a call that restores Holding.
            if (_previousPrinterStatus != _printer.PrinterStatus)
            {
                Trace(TraceLevels.Info, "Set printer state to " + _previousPrinterStatus.ToString());
                _cpSystem.SystemPools.PrinterPool.SetPrinterStatus(_printer.PrinterID, (int)_previousPrinterStatus, string.Empty);
            }
        }

        /// <summary>
        /// Empty until Init has found a printer.
        /// </summary>
        public string MediaName
        {
            get
            {
                if (_printer != null)
                {
                    return _printer.Media.GetPaperTypeName();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Empty until Init has found a printer.
        /// </summary>
        public string PrinterName
        {
            get
            {
                if (_printer != null)
                {
                    return _printer.PrinterName;
                }

                return string.Empty;
            }
        }

        IProductInfo IPaperFeedAdjustmentController.ProductInfo
        {
            get { return _cpSystem.ProductInfo; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the JobMonitor up front. The optional PaperFeedAdjustDummyMode app setting turns
        /// on dummy evaluation.
        /// </summary>
        public PaperFeedAdjustmentController(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            _jobMonitor = new JobMonitor(cpSystem);

            string dummyMode = ConfigurationManager.AppSettings["PaperFeedAdjustDummyMode"];

            if (dummyMode != null)
            {
                // bool.Parse accepts only true or false (in any case, with surrounding spaces
                // allowed) and throws FormatException otherwise, so a bad value stops
                // construction.
                _dummyMode = bool.Parse(dummyMode);
            }
        }

        /// <summary>
        /// Runs the whole Init check with an empty id. Because Init has side effects, this also
        /// starts a new session id and, on success, records the current feed, drying and queue
        /// state.
        /// </summary>
        public bool IsPaperFeedAdjustmentEnabled()
        {
            return Init(Guid.Empty);
        }

        public override string ToString()
        {
            return "PaperFeedAdjustmentController";
        }

        /// <summary>
        /// Last paperfeed and deltaE
        /// </summary>
        public void GetLastIteration(out double paperFeed, out double calc)
        {
            // default value
            paperFeed = -1;
            calc = -1;

            // Both outputs stay -1 until a job has been evaluated. After that they come from the
            // most recently evaluated job, not the best one.
            if (_evaluatedJobs == null || _evaluatedJobs.Count == 0)
            {
                return;
            }

            calc = _evaluatedJobs[_evaluatedJobs.Count - 1].AvgDeltaE;
            paperFeed = _evaluatedJobs[_evaluatedJobs.Count - 1].PaperFeed;
        }

        /// <summary>
        /// Returns the feed with the lowest mean ΔE, or -1 before any evaluation.
        /// </summary>
        public double GetBestIteration()
        {
            // default value
            double bestIteration = -1;

            if (_evaluatedJobs == null || _evaluatedJobs.Count == 0)
            {
                return bestIteration;
            }

            double smallestValue = Double.MaxValue;

            foreach (PaperFeedJobItem pfji in _evaluatedJobs)
            {
                // The strict comparison keeps the earliest job on ties; for example, feeds 0 and
                // 0.1 both at 5.0 give 0.
                if (pfji.AvgDeltaE < smallestValue)
                {
                    bestIteration = pfji.PaperFeed;
                    smallestValue = pfji.AvgDeltaE;
                }
            }

            return bestIteration;
        }

        /// <summary>
        /// Reports the job as printing. The label is used only when the event carries no message
        /// and a job is in the monitor.
        /// </summary>
        private void _jobMonitor_JobStart(object sender, IterationStatusArgs e)
        {
            try
            {
                OnJobChanged(e, QUARORIOLabelAttribute.GetLabelForEnumItem(PrintStatus.Printing));
            }
            catch (Exception oException)
            {
                OnProcessChanged(oException);
            }
        }

        private void _jobMonitor_JobFinish(object sender, LoadSpotColorsStatusArgs e)
        {
            try
            {
                // A failed job ends the loop here: no next job is created, and the session waits
                // for Stop.
                if (!e.Result.Succeeded)
                {
                    OnProcessChanged(e.Result.UserMessage);
                    return;
                }

                // Sent before Clear, so OnJobChanged can still put the job name in front.
                OnJobChanged(new IterationStatusArgs { Message = Resources.Evaluating, ProgressBarType = ProgressBarType.Logarithm }, string.Empty);

                // The monitor holds one job at a time, so the first entry is the finished job. It
                // is taken before Clear drops it.
                PaperFeedJobItem lastJob = _jobMonitor.Jobs.Params[0] as PaperFeedJobItem;
                _jobMonitor.Jobs.Clear();

                // Measuring and creating the next job run on a pool task, so this handler returns
                // without waiting for them.
                Task.Factory.StartNew(() => ProcessNextStep(lastJob));
            }
            catch (Exception exception)
            {
                OnProcessChanged(exception);
            }
        }

        /// <summary>
        /// Start also calls this directly to report its failures. The Processed label is used only
        /// for an empty message while a job is in the monitor.
        /// </summary>
        private void _jobMonitor_IterationStatus(object sender, IterationStatusArgs e)
        {
            try
            {
                OnJobChanged(e, QUARORIOLabelAttribute.GetLabelForEnumItem(PrintStatus.Processed));
            }
            catch (Exception exception)
            {
                OnProcessChanged(exception);
            }
        }

        /// <summary>
        /// While a job is in the monitor, an empty message becomes defaultMessage and the job name
        /// is put in front, so job J with label L gives "J: L". Without a job, a blank message is
        /// dropped and no event is raised.
        /// </summary>
        private void OnJobChanged(IterationStatusArgs e, string defaultMessage)
        {
            string message = e.Message;

            if (_jobMonitor.Jobs.Params.Length > 0)
            {
                message = string.IsNullOrEmpty(message) ? defaultMessage : message;

                message = string.Format("{0}: {1}", _jobMonitor.Jobs.Params[0].Name, message);
            }

            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }

            // The caller's args object is changed in place and then raised.
            e.Message = message;

            OnProcessChanged(e);
        }

        private void OnProcessChanged(string message)
        {
            OnProcessChanged(new IterationStatusArgs() { Message = message, ProgressBarType = ProgressBarType.Logarithm });
        }

        /// <summary>
        /// This is the only path that sets IterationFinished. ProcessNextStep uses it once, when
        /// the search has its final result.
        /// </summary>
        private void OnProcessFinished(string message)
        {
            OnProcessChanged(new IterationStatusArgs() { Message = message, ProgressBarType = ProgressBarType.NoProgress, IterationFinished = true });
        }

        /// <summary>
        /// Exceptions are traced in full but reach listeners only as their message, with no
        /// progress bar.
        /// </summary>
        private void OnProcessChanged(Exception ex)
        {
            Trace(ex, "OnProcessChanged");
            OnProcessChanged(new IterationStatusArgs() { Message = ex.Message, ProgressBarType = ProgressBarType.NoProgress });
        }

        private void OnProcessChanged(IterationStatusArgs e)
        {
            Trace(TraceLevels.Info, "OnProcessChanged: " + e.Message);

            if (ProgressChanged != null)
            {
                ProgressChanged(this, e);
            }
        }

        /// <summary>
        /// Writes a semicolon-separated table of every evaluated job to the log. It sends the same
        /// data, with the success flag, as the end usage event.
        /// </summary>
        private void LogResults()
        {
            // Any failure is swallowed, for example when Stop runs before a printer is known, so
            // Stop can go on.
            try
            {
                // The header holds date and time, then the printer and paper names, then the
                // column names.
                string csvResults = DateTime.Now.ToShortDateString() + ", " + DateTime.Now.ToShortTimeString() + Environment.NewLine;
                csvResults += _printer.PrinterName + "; " + _cpSystem.SystemPools.PaperPool.GetPaperTypeName(_printer.Media.PaperType) + Environment.NewLine;
                csvResults += "Job Name; PaperFeed; DeltaE" + Environment.NewLine;
                string pfPattern = "{0};{1};{2}" + Environment.NewLine;

                // Rows use string.Format with the current culture, so the feed may carry a comma
                // decimal separator there. The XML below uses XmlConvert's culture-independent
                // form instead.
                _evaluatedJobs.ForEach(j =>
                {
                    csvResults += string.Format(pfPattern, j.Name, j.PaperFeed, j.AvgDeltaE);
                });


                BasicTools.Logging.Logging.Log(csvResults);

                StringBuilder sb = new StringBuilder();

                using (XmlWriter writer = XmlWriter.Create(sb))
                {
                    writer.WriteStartElement("PaperFeedAdjustment");
                    writer.WriteElementString(EventName.PrinterType.ToString(), _printer.PrinterTypeName);
                    writer.WriteElementString(EventName.MediumType.ToString(), _printer.Media.GetPaperTypeName());
                    writer.WriteElementString("PaperFeedSuccessful", _isSuccessful.ToString());

                    foreach (PaperFeedJobItem pfji in _evaluatedJobs)
                    {
                        writer.WriteStartElement("Iterations");
                        writer.WriteElementString("Item", pfji.Name);
                        writer.WriteElementString("PaperFeed", XmlConvert.ToString(pfji.PaperFeed));
                        writer.WriteElementString("AvgDeltaE", XmlConvert.ToString(pfji.AvgDeltaE));
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }

                _cpSystem.Revulytics.TrackEvent(EventGroup.PaperFeedAdjustment, EventName.EndPaperFeed, sb.ToString());
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// One loop step on the pool task: measure the finished job, decide, then either finish or
        /// print the next feed.
        /// </summary>
        private void ProcessNextStep(PaperFeedJobItem lastJob)
        {
            try
            {
                EvaluateJob(lastJob);
                double fp;
                bool islastIteration = false;
                PaperFeedJobItem ji = null;
                IQuarorioResult result;

                // is it enough or do we need another iteration
                if (!NeedsAnotherIteration(out fp, out islastIteration))
                {
                    // An isLastIteration of true counts as no usable result: nothing is saved, and
                    // Stop later restores the old feed. False saves the chosen feed and marks
                    // success.
                    string resultText = string.Empty;

                    if (islastIteration)
                        // error handling, no result gotten
                    {
                        resultText = string.Format(Resources.AutomaticPaperFeedAdjustmentFailed, _printer.PrinterName);
                    }
                    else
                        // result gotten, save it
                    {
                        SavePaperFeed(fp);
                        resultText = string.Format(Resources.AutomaticPaperFeedAdjustmentSuccess, _printer.PrinterName, fp);
                        _isSuccessful = true;
                    }

                    // The outcome is stored as an application event and then raised with
                    // IterationFinished.
                    _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.AutomaticPaperFeedAdjustment, resultText);
                    OnProcessFinished(resultText);

                    // nothing to do
                    return;
                }

                // remove all jobs
                _jobMonitor.Jobs.Clear();

                // prepare next iteration, for next job create new paper feed
                result = CreateIteration(fp, out ji);

                // CreateIteration has already saved feed fp to the paper. On failure the loop
                // stops with that message.
                if (!result.Succeeded)
                {
                    OnProcessChanged(result.UserMessage);
                    return;
                }

                // Adding the job lets the monitor watch it, and its finish event runs the next
                // step.
                _jobMonitor.Jobs.Add(ji.ID, ji);
            }
            catch (Exception ex)
            {
                // An exception ends the loop, and only its message is raised.
                OnProcessChanged(ex);
            }
        }

        /// <summary>
        /// Chooses the next feed or the final one. The checks use CurrentIteration, which
        /// CreateIteration raises once for every job it creates after the first. Within the first few steps the
        /// result depends only on the newest three evaluated jobs.
        /// </summary>
        private bool NeedsAnotherIteration(out double paperFeed, out bool isLastIteration)
        {
            // Defaults are the newest job's feed and isLastIteration true. Every false return
            // except the final loop keeps isLastIteration true.
            isLastIteration = true;
            paperFeed = _evaluatedJobs[_evaluatedJobs.Count - 1].PaperFeed;

            // need more job for iteration? 
            if (_parameters.CurrentIteration == 0)
            {
                // After the first job at feed 0, the next job tries -0.1.
                paperFeed = -0.1;
                return true;
            }

            if (_parameters.CurrentIteration == 1)
            {
                // Then +0.1, so the newest three jobs are feeds 0, -0.1 and +0.1.
                paperFeed = 0.1;
                return true;
            }

            if (_parameters.CurrentIteration == 2)
            {
                // With E0, E- and E+ as the ΔE of feeds 0, -0.1 and +0.1: V1 = min(E0, E-) and V2
                // = min(E0, E+). Equality with E0 shows which side beat feed 0.
                double minDeltaE_M2_V1 = Math.Min(_evaluatedJobs[_evaluatedJobs.Count - 3].AvgDeltaE, _evaluatedJobs[_evaluatedJobs.Count - 2].AvgDeltaE);
                double minDeltaE_M2_V2 = Math.Min(_evaluatedJobs[_evaluatedJobs.Count - 3].AvgDeltaE, _evaluatedJobs[_evaluatedJobs.Count - 1].AvgDeltaE);

                // Case A
                if (minDeltaE_M2_V1 == _evaluatedJobs[_evaluatedJobs.Count - 3].AvgDeltaE)
                {
                    if (minDeltaE_M2_V2 == _evaluatedJobs[_evaluatedJobs.Count - 3].AvgDeltaE)
                    {
                        // Feed 0 is no worse than either neighbour, so the search ends with feed
                        // 0. Since isLastIteration is still true, ProcessNextStep reports a
                        // failure and saves nothing.
                        paperFeed = _evaluatedJobs[_evaluatedJobs.Count - 3].PaperFeed;
                        return false;
                    }
                    else
                    {
                        // Only +0.1 beat feed 0, so the next job tries 0.2.
                        paperFeed = (_evaluatedJobs[_evaluatedJobs.Count - 1].PaperFeed + 0.1);
                        return true;
                    }
                }
                else
                {
                    if (minDeltaE_M2_V2 == _evaluatedJobs[_evaluatedJobs.Count - 3].AvgDeltaE)
                    {
                        // Only -0.1 beat feed 0, so the next job tries -0.2.
                        paperFeed = _evaluatedJobs[_evaluatedJobs.Count - 2].PaperFeed - 0.1;
                        return true;
                    }
                    else
                    if (minDeltaE_M2_V1 < minDeltaE_M2_V2)
                    {
                        // Both sides beat feed 0, and the lower one sets the direction. For
                        // example, E- 5.0 and E+ 6.0 give -0.2, while equal values fall through to
                        // +0.2.
                        paperFeed = (_evaluatedJobs[_evaluatedJobs.Count - 2].PaperFeed - 0.1);
                        return true;
                    }
                    else
                    {
                        paperFeed = (_evaluatedJobs[_evaluatedJobs.Count - 1].PaperFeed + 0.1);
                        return true;
                    }
                }
            }

            // Max. iteration loops reached?
            // 1st row & 2nd row iterations - compare the delta E's
            if (_parameters.CurrentIteration <= 6
                && _evaluatedJobs[_evaluatedJobs.Count - 2].AvgDeltaE > _evaluatedJobs[_evaluatedJobs.Count - 1].AvgDeltaE)
            {
                // While the counter is at most 6 and the newest job improved on the one before,
                // step 0.1 further on the newest feed's side (0.3 to 0.4, -0.2 to -0.3). At most
                // eight jobs print: 0, -0.1, 0.1, then up to five steps reaching ±0.6.
                double direction = _evaluatedJobs[_evaluatedJobs.Count - 1].PaperFeed > 0 ? 1 : -1;
                paperFeed = _evaluatedJobs[_evaluatedJobs.Count - 1].PaperFeed + (0.1 * direction);
                return true;
            }

            // Picks the feed with the lowest ΔE. isLastIteration ends true only if the newest job
            // is strictly below all earlier ones, which requires the counter to be past 6. Dummy
            // example: 0→8.12, -0.1→9.60, 0.1→7.00, 0.2→6.25, 0.3→5.92, 0.4→5.84, 0.5→7.38 ends
            // here with 0.4 as a success.
            double smallestValue = Double.MaxValue;

            // look for lowest delta E and use corresponding paper feed
            foreach (PaperFeedJobItem pfji in _evaluatedJobs)
            {
                if (pfji.AvgDeltaE < smallestValue)
                {
                    paperFeed = pfji.PaperFeed;
                    smallestValue = pfji.AvgDeltaE;
                    isLastIteration = true;
                }
                else
                {
                    isLastIteration = false;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the job's measurements, from the first frame's data or the embedded dummy data,
        /// and stores the mean ΔE76 over its measured/reference Lab pairs.
        /// </summary>
        private void EvaluateJob(PaperFeedJobItem job)
        {
            string measurementDataXML = string.Empty;

            if (_dummyMode)
            {
                measurementDataXML = Properties.Resources.PaperFeedDummyData;
            }
            else
            {
                measurementDataXML = _cpSystem.SystemDB.DBGUI.Entities.ProofControlData.GetMeasurementDataXml(job.FrameIds[0], Guid.Empty);
            }

            MeasurementDataConversion converter = new MeasurementDataConversion(measurementDataXML);

            job.AvgDeltaE = 0;
            // Labs come in groups of four, which hold two measured/reference pairs. Example:
            // GetSize 8 gives size 4, so 2 groups read Labs 0–7 and four ΔE values are divided by
            // 4. With GetSize below 2, no loop runs and 0/0 gives NaN.
            int size = converter.GetSize() / 2;

            for (int i = 0; i < size / 2; i++)
            {
                Lab spotColorMeasurement = new Lab(converter.GetLab(i * 4));
                Lab spotColorReference = new Lab(converter.GetLab((i * 4) + 1));
                DeltaLab spotColorDelta = new DeltaLab(spotColorMeasurement, spotColorReference);
                job.AvgDeltaE += spotColorDelta.DeltaE76();

                Lab CieCyanMeasurement = new Lab(converter.GetLab((i * 4) + 2));
                Lab CieCyanReference = new Lab(converter.GetLab((i * 4) + 3));
                DeltaLab CieCyanDelta = new DeltaLab(CieCyanMeasurement, CieCyanReference);
                job.AvgDeltaE += CieCyanDelta.DeltaE76();

                Trace(TraceLevels.Info, String.Format("Cyan: {0},{1},{2}, {3},{4},{5} => {6}  Magenta: {7},{8},{9}, {10},{11},{12} => {13}",
                                                        spotColorMeasurement.L,
                                                        spotColorMeasurement.a,
                                                        spotColorMeasurement.b,
                                                        spotColorReference.L,
                                                        spotColorReference.a,
                                                        spotColorReference.b,
                                                        spotColorDelta.DeltaE76(),

                                                        CieCyanMeasurement.L,
                                                        CieCyanMeasurement.a,
                                                        CieCyanMeasurement.b,
                                                        CieCyanReference.L,
                                                        CieCyanReference.a,
                                                        CieCyanReference.b,
                                                        CieCyanDelta.DeltaE76()));

            }

            job.AvgDeltaE /= size;

            // dummy data
            if (_dummyMode)
            {
                // Dummy mode replaces the computed value with a fixed ΔE, chosen by how many jobs
                // were evaluated before, so the search always takes the same path.
                switch (_evaluatedJobs.Count)
                {
                    case 0:
                        job.AvgDeltaE = 8.11582196716484;
                        break;
                    case 1:
                        job.AvgDeltaE = 9.59647699323466;
                        break;
                    case 2:
                        job.AvgDeltaE = 7.0039054649485;
                        break;
                    case 3:
                        job.AvgDeltaE = 6.24955718961923;
                        break;
                    case 4:
                        job.AvgDeltaE = 5.92133189502352;
                        break;
                    case 5:
                        job.AvgDeltaE = 5.84123806804486;
                        break;
                    default:
                        job.AvgDeltaE = 7.38024650881791;
                        break;
                }
            }

            Trace(TraceLevels.Info, "Delta E: " + job.AvgDeltaE);

            // Added only once the value is final, because NeedsAnotherIteration reads the newest
            // entries right after this call.
            _evaluatedJobs.Add(job);

            // StepFinished marks the end of this job's measurement step for listeners.
            OnJobChanged(new IterationStatusArgs { Message = Resources.Evaluating, ProgressBarType = ProgressBarType.Logarithm, StepFinished = true }, string.Empty);
        }

        /// <summary>
        /// Builds the strip job's parameters: an activated calibration binding the printer accepts,
        /// plus the first page of the named paper feed chart. Returns null whenever a piece is
        /// missing.
        /// </summary>
        private PaperFeedAdjustmentParameters CreateJobParameters()
        {
            PaperFeedAdjustmentParameters parameters = new PaperFeedAdjustmentParameters(_printer.PrinterID);

            parameters.CalibrationSetBindingID = Guid.Empty;
            Guid paperTypeId = _printer.Media.PaperType;
            Guid printerTypeId = _printer.PrinterTypeID;
            Dictionary<Guid, string> caliContainerBinding;

            if (!_cpSystem.SystemDB.DBGUI.GetCaliContainerBindings(printerTypeId, paperTypeId, out caliContainerBinding))
            {
                Trace(TraceLevels.Info, "GetCaliContainerBindings failed");
                return null;
            }

            IQuarorioResult result;

            // The first pass asks IsValidCali with false, and a second pass with true runs only if
            // nothing matched. The first match in dictionary order wins, its parent container is
            // activated, and the activation result is only traced.
            foreach (Guid caliContainerBindingID in caliContainerBinding.Keys)
            {
                string caliContainerBindingColorHandling = caliContainerBinding[caliContainerBindingID];

                if (((IAutomatedPaperFeedAdjustment)_printer).IsValidCali(caliContainerBindingColorHandling, false))
                {
                    CaliContainer caliCont =
                        _cpSystem.SystemPools.CaliContainers.GetCaliContainerBinding(caliContainerBindingID).
                            ParentCaliContainer;

                    List<Guid> IDsToActivate = new List<Guid>();
                    IDsToActivate.Add(caliCont.ID);

                    result = _cpSystem.EntityUpdate.Activation.Activate<CaliContainer>(IDsToActivate);
                    Trace(result);

                    parameters.CalibrationSetBindingID = caliContainerBindingID;
                    break;
                }
            }

            if (parameters.CalibrationSetBindingID == Guid.Empty)
            {
                foreach (Guid caliContainerBindingID in caliContainerBinding.Keys)
                {
                    string caliContainerBindingColorHandling = caliContainerBinding[caliContainerBindingID];

                    if (((IAutomatedPaperFeedAdjustment)_printer).IsValidCali(caliContainerBindingColorHandling, true))
                    {
                        CaliContainer caliCont =
                            _cpSystem.SystemPools.CaliContainers.GetCaliContainerBinding(caliContainerBindingID)
                                .ParentCaliContainer;

                        List<Guid> IDsToActivate = new List<Guid>();
                        IDsToActivate.Add(caliCont.ID);

                        result = _cpSystem.EntityUpdate.Activation.Activate<CaliContainer>(IDsToActivate);
                        Trace(result);

                        parameters.CalibrationSetBindingID = caliContainerBindingID;
                        break;
                    }
                }
            }

            if (parameters.CalibrationSetBindingID == Guid.Empty)
            {
                Trace(TraceLevels.Info, "CaliContainerBindings not found");
                return null;
            }

            // find appropriate chart
            List<ChartDataXMLEntry> chartList = _cpSystem.SystemPools.ChartsRepository.Get(ChartType.PaperFeedAdjust);
            // Only a chart with exactly this name, ignoring case, is used. If several match, the
            // first is taken.
            chartList = chartList.FindAll(c => c.Name.Equals("QUARORIO_Paper_Feed_Adjustment_Strip_V1_Epson-ILS30", StringComparison.InvariantCultureIgnoreCase));

            if (chartList.Count == 0)
            {
                Trace(TraceLevels.Info, "chart not found");
                return null;
            }

            IMeasureableChart chart = null;
            result = _cpSystem.SystemPools.ChartsRepository.GetChart(chartList[0].ID.Value, out chart);

            if (!result.Succeeded)
            {
                Trace(result);
                return null;
            }

            // Only the chart's first page is printed, in one copy.
            string pdfFile = chart.Pages[0].AbsoluteChartFileName;

            PageSelectionInfo info = new PageSelectionInfo();
            info.FileName = pdfFile;
            // The file type is the extension without its dot, upper-cased; for example, strip.pdf
            // gives PDF.
            info.FileType = Path.GetExtension(pdfFile).Trim('.').ToUpper();
            info.NumberOfPages = 1;
            info.Copies = 1;
            parameters.FileList.Add(info.FileName, info);

            return parameters;
        }

        /// <summary>
        /// Saves the feed to the paper, then lets JobManager create the strip job and wraps it as a
        /// PaperFeedJobItem with its image frames.
        /// </summary>
        private QUARORIO.CPTypes.QuarorioResult.IQuarorioResult CreateIteration(double paperFeed, out PaperFeedJobItem job)
        {
            // The counter rises for each job after the first, so by the third job it has risen by
            // 2.
            if (_evaluatedJobs.Count > 0)
                _parameters.CurrentIteration++;
            job = null;

            Trace(TraceLevels.Info, "Create Job Iteration " + _parameters.CurrentIteration);

            // Saved before NewJobs, so the new job prints with this feed.
            SavePaperFeed(paperFeed);

            List<IJob> createdJobs;

            // create job from the parameters
            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result =
                _cpSystem.JobManager.NewJobs(_parameters, out createdJobs);

            if (!result.Succeeded)
            {
                return result;
            }

            // Only frames whose first child is an image are kept, and EvaluateJob reads
            // measurement data for the first of them.
            IList<IFrame> frames = JobTreeFilter<IFrame>.FilterJobTree(createdJobs[0], f => f.ReadOnlyChildsList.Count > 0 &&
                                                           f.ReadOnlyChildsList[0] is IImage);

            // create job item
            job = new PaperFeedJobItem(createdJobs[0].ID, createdJobs[0].Name,
                                        new List<IFrame>(frames).ConvertAll(f => f.ID), paperFeed);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Writes the feed into the Ex900 or Ex500 settings and saves, even when the value is
        /// unchanged; only the trace text differs. It requires one of these types, which Init
        /// checks.
        /// </summary>
        private void SavePaperFeed(double paperFeed)
        {
            IEx900AdvancedPaper advancedPaperEx900 = _printerPaper.AdvancedSettings as IEx900AdvancedPaper;
            IEx500AdvancedPaper advancedPaperEx500 = _printerPaper.AdvancedSettings as IEx500AdvancedPaper;

            if ((advancedPaperEx900 != null
                && advancedPaperEx900.PaperFeed == paperFeed)
                || (advancedPaperEx500 != null
                && advancedPaperEx500.PaperFeed == paperFeed))
            {
                Trace(TraceLevels.Info, "Using paper feed " + paperFeed);
            }
            else
            {
                Trace(TraceLevels.Info, "Saving drying settings and paper feed " + paperFeed);
            }

            _printerPaper.BeginMediaConfiguration();

            if (advancedPaperEx900 != null)
            {
                advancedPaperEx900.PaperFeed = paperFeed;
            }
            else
            {
                advancedPaperEx500.PaperFeed = paperFeed;
            }

            _printerPaper.EndMediaConfiguration();
            _printerPaper.Save();
        }

        #endregion
    }
}
