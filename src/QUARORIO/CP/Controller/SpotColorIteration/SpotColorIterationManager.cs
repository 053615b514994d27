/*
 * Runs one round of the spot color iteration and holds its results. Start locks the spot color
 * resources and hands job creation to a background thread, which points each spot color at temp
 * copies of its database and gamut and then starts the job controller; the printer controller
 * already starts when the manager is built. The job controller calls back into Cancel or
 * EndIteration, and both end in Stop, which halts the dummy timer and both controllers and unlocks
 * the resources. EndIteration then counts spots by delta E before telling the owning controller.
 * Afterwards the measurements decide which spot colors go into the next round.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Controller.SpotColorIteration.Helper;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Wizard.SpotColorIteration;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Controller.SpotColorIteration
{
    [LogAttribute("SpotColorIteration")]
    internal class SpotColorIterationManager : SpotColorIterationBase, IMatchSpotColorIterationItem, IDisposable
    {
        private SpotColorIterationJobController _jobController;
        private SpotColorIterationPrinterController _printerController;
        private SpotColorIterationController _controller;

        private SpotColorIterationParams _param;
        /// <summary>
        /// Serializes Stop, the frame check at the end of StartAsync and FillStatistics around the
        /// job controller.
        /// </summary>
        private object _jobLock = new object();
        private System.Timers.Timer _timer;
        private int _time;
        /// <summary>
        /// These counts are only added to, in FillStatistics, and never reset in this class.
        /// </summary>
        private int _numberOfSpotsWithinTolerance;
        private int _numberOfSpotsLessThan5dE;
        private int _numberOfSpotsLessThan2dE;

        /// <summary>
        /// Makes the temp copies used during the round and maps a temp database back to its
        /// original; disposed with the manager.
        /// </summary>
        private CPTypes.SpotColors.SpotColorTempFileCreator _tempFileCreator = new SpotColorTempFileCreator();

        public SpotColorIterationManager(SpotColorIterationController controller) : base(controller)
        {
            _controller = controller;
            _jobController = new SpotColorIterationJobController(this);
            _printerController = new SpotColorIterationPrinterController(this);
            // The printer controller runs from construction on, before Start is called.
            _printerController.Start();
        }

        #region IMatchSpotColorIterationItem Member

        public bool IsDummyAvailable
        {
            get { return _controller.IsDummyAvailable; }
        }

        public bool IsRunning
        {
            get
            {
                // After Dispose the controllers are null, so IsRunning reports false and IsFinish
                // true.
                if (_jobController == null)
                    return false;
                return _jobController.IsRunning;
            }
        }

        public PrinterBase Printer
        {
            get { return _controller.SelectedPrinter; }
        }
        public double IterationTolerance
        {
            get { return _controller.IterationTolerance; }
        }
        public bool IsFinish
        {
            get
            {
                if (_jobController == null)
                    return true;
                // Also needs IsStarted, so a round whose jobs are still being generated on the
                // background thread is not yet finished.
                return _jobController.IsStarted && _jobController.IsFinish;
            }
        }
        public string GamutFile
        {
            get { return _controller.GamutFile; }
        }
        #endregion

        #region Methods

        internal IQuarorioResult Start(SpotColorIterationParams param)
        {
            _param = param;
            Trace(TraceLevels.Verbose, "Start");
            // Locked before the thread starts and unlocked in Stop, which every cancel or end of
            // the round passes through.
            IQuarorioResult res = _controller.LockSpotColorResources();
            if (!res.Succeeded)
            {
                TraceIf(!res.Succeeded, res);
                Cancel(res.UserMessage);
                return res;
            }

            // The thread copies the caller's cultures so localized status texts and number formats
            // match; Start returns success at once, and later failures arrive only as a cancel
            // status.
            var starter = new Thread(StartAsync)
                              {
                                  Name = "SpotColorIteration Job Creator",
                                  CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                                  CurrentCulture = Thread.CurrentThread.CurrentCulture
                              };
            starter.Start(param);

            return QuarorioResultFactory.GetSuccess();
        }
        internal void Stop()
        {
            // Stop can run more than once, from Cancel, EndIteration and Dispose; the timer is set
            // to null so the next StartDummyTimer builds a new one counting from zero.
            if (_timer != null)
            {
                _timer.Stop();
                _timer = null;
            }

            lock (_jobLock)
            {
                if (_jobController != null)
                    _jobController.Stop();
            }

            if (_printerController != null)
                _printerController.Stop();

            _controller.UnlockSpotColorResources();

        }
        internal void EndIteration()
        {
            // Order: status first, then Stop releases everything, then the statistics are counted,
            // and only then is the owning controller told the round ended.
            OnIterationStatusChanged(string.Format(Localized.Resources.Properties.Resources.SciwIterationFinished, _param.CurrentIteration), -1, ProgressBarType.NoProgress);
            Stop();
            FillStatistics();
            _controller.EndIteration();
        }
        internal void Cancel(string message)
        {
            // Joins the localized canceled text for the current iteration with the given reason.
            string status = string.Format(Localized.Resources.Properties.Resources.SciwIterationCanceled, _param.CurrentIteration);
            status += " " + message;
            OnIterationStatusChanged(status, -1, ProgressBarType.NoProgress);
            Stop();
        }
        internal List<IColorDefinitionAdmin> GetNextIterationSpotColorItems()
        {
            if (_jobController == null)
                return null;
            if (_jobController.MeasurementCollection.Count == 0)
                return null;

            // Spots already in tolerance have their measurement reset in the spot database,
            // passing the original database that the temp file creator maps from the temp copy;
            // the CMYK argument is a default value.
            foreach (SpotColorMeasurementItem measurement in _jobController.MeasurementCollection.SpotColorMeasurementsInTolerance)
            {
                string dbPath = measurement.SpotColorDB;
                string dbOrig = _tempFileCreator.GetDbOrigFile(dbPath);
                using (IInteropMeasureSpotColor cs = Pools.SpotDb3Connector.GetSpotMeasure(dbPath, new CMYK()))
                {
                    cs.ResetMeasurement(measurement.SpotColorName, measurement.SpotColorSet, dbOrig);
                }
            }

            List<IColorDefinitionAdmin> ret = new List<IColorDefinitionAdmin>();
            // Only spots still out of tolerance go to the next round; an empty list means all met
            // the tolerance, null means no job controller or no measurements.
            foreach (SpotColorMeasurementItem measurement in _jobController.MeasurementCollection.SpotColorMeasurementsNotInTolerance)
            {
                ret.Add(measurement.SpotColor);
            }

            return ret;
        }
        internal bool HasUnfinishedItems
        {
            get
            {
                if (_jobController == null)
                    return false;
                return _jobController.MeasurementCollection.HasSpotColorMeasurementsNotInTolerance;
            }
        }
        internal List<SpotColorMeasurementItem> GetAllSpotColorItems()
        {
            if (_jobController == null)
                return null;
            return _jobController.MeasurementCollection.SpotColorMeasurements;
        }

        #endregion

        public void Dispose()
        {
            Stop();
            _tempFileCreator.Dispose();
            // Nulling the controllers makes the guarded members fall back to their empty results.
            _jobController = null;
            _printerController = null;
        }

        public override string ToString()
        {
            return "Iteration " + _param.CurrentIteration;
        }

        /// <summary>
        /// Creates the timer once per round and restarts it when stopped; each tick adds a step, and
        /// every tenth tick finishes one simulated job.
        /// </summary>
        public void StartDummyTimer()
        {
            if (_timer != null)
            {
                _timer.Start();
                return;
            }
            _time = 0;
            _timer = new System.Timers.Timer();
            // One tick per second and ten ticks per job, so a simulated job takes about ten
            // seconds; Elapsed runs on a thread-pool thread.
            _timer.Interval = 1000;
            _timer.Elapsed += _timer_Elapsed;
            _timer.Start();
        }

        /// <summary>
        /// Stopping and restarting the timer keeps ticks from overlapping. After a job finishes the
        /// timer stays stopped until the next job start calls StartDummyTimer, which restarts it.
        /// </summary>
        void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _time++;
            _timer.Stop();
            // The first job reports progress 10 to 90 and finishes on tick 10; _time is then set
            // to 10, so each later job reports 110 to 190 and finishes when _time reaches 20.
            if (_time % 10 == 0)
            {
                _time = 10;
                _jobController.FinishNextJob();
            }
            else
            {
                OnIterationStatusChanged("Printing Job Auto Update", _time * 10, ProgressBarType.PrintingProgress);
                _timer.Start();
            }
        }

        public int Cycle
        {
            // One-based: CurrentIteration 0 gives cycle 1.
            get { return _param.CurrentIteration + 1; }
        }
        public int NumerOfSpots
        {
            get { return _jobController.MeasurementCollection.SpotColorMeasurements.Count; }
        }
        public int NumberOfSpotsWithinTolerance
        {
            get { return _numberOfSpotsWithinTolerance; }
        }
        public int NumberOfSpotsLessThan5dE
        {
            get { return _numberOfSpotsLessThan5dE; }
        }
        public int NumberOfSpotsLessThan2dE
        {
            get { return _numberOfSpotsLessThan2dE; }
        }
        private void StartAsync(object paramObj)
        {
            SpotColorIterationParams param = paramObj as SpotColorIterationParams;
            try
            {
                // Dispose may already have cleared the job controller before this thread runs;
                // then nothing is created.
                if (_jobController == null)
                {
                    Trace(TraceLevels.Warning, "Job Creation Failed: Job controller has been canceled while starting to print");
                    return;
                }

                // Done first so param carries the copied spot colors when it reaches the job
                // controller.
                CreateTempfiles(param);

                IQuarorioResult res = _jobController.Start(param);
                if (!res.Succeeded)
                {
                    TraceIf(!res.Succeeded, res);
                    Cancel(string.Format(Localized.Resources.Properties.Resources.SciwJobCreatorError, res.UserMessage));
                    return;
                }

                lock (_jobLock)
                {
                    // Checked again under the lock because Dispose can clear the controller
                    // meanwhile; a round with no frames is canceled.
                    if (_jobController == null)
                    {
                        Trace(TraceLevels.Warning, "Job Creation Failed: Job controller has been canceled while starting to print");
                        return;
                    }
                    if (_jobController.NumberOfFrames == 0)
                    {
                        Trace(TraceLevels.Error, "Job Creation Failed: No frames created.");
                        Cancel(string.Format(Localized.Resources.Properties.Resources.SciwJobCreatorError, Localized.Resources.Properties.Resources.SciwJobCreatorFrameError));
                        return;
                    }
                     
                }

            }
            catch (Exception ex)
            {
                // Any exception from temp file creation or job generation is logged and turned
                // into a cancel with its message, so it does not escape the thread.
                Logging.Log(ex);
                Cancel(string.Format(Localized.Resources.Properties.Resources.SciwJobCreatorError, ex.Message));
            }
        }

        private void CreateTempfiles(SpotColorIterationParams param)
        {
            List<IColorDefinitionAdmin> list = new List<IColorDefinitionAdmin>();
            if (param == null || param.SpotColorItems == null)
                return;

            foreach (IColorDefinitionAdmin spotColor in param.SpotColorItems)
            {
                // Each spot color is cloned and the clone points to temp copies of its database
                // and the controller's gamut file; replacing param.SpotColorItems leaves the
                // caller's definitions with their original paths.
                IColorDefinitionAdmin newSpotColor = spotColor.Clone() as IColorDefinitionAdmin;
                string dbPath, gamutFile;
                _tempFileCreator.TryCreateTempFile(spotColor.SpotColorDbPath, _controller.GamutFile, out dbPath, out gamutFile);
                newSpotColor.SpotColorDbPath = dbPath;
                newSpotColor.SpotColorGamut = gamutFile;

                list.Add(newSpotColor);
            }
            param.SpotColorItems = list;
        }

        private void FillStatistics()
        {
            lock (_jobLock)
            {
                // Within tolerance is counted apart from the exclusive delta E buckets: 1.5 counts
                // under 2 dE only, 3.0 under 5 dE only, 5.0 in neither, and a negative value means
                // no data and is logged.
                foreach (SpotColorMeasurementItem measurement in _jobController.MeasurementCollection.SpotColorMeasurements)
                {
                    double deltaE = measurement.MaxDeltaE;
                    if (measurement.IsInTolerance)
                        _numberOfSpotsWithinTolerance++;
                    if (deltaE < 0)
                        Trace(TraceLevels.Warning, "No data for spot color: " + measurement.SpotColorName + " " + measurement.SpotColorSet);
                    else if (deltaE < 2)
                        _numberOfSpotsLessThan2dE++;
                    else if (deltaE < 5)
                        _numberOfSpotsLessThan5dE++;
                }
            }
        }
    }
}
