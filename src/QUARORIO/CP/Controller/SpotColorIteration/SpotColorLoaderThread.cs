/*
 * Loads the colours of the selected spot-colour sets on a BackgroundWorker in two phases and hands
 * the sorted result to the loader that started it. Phase one asks the connector for each colour in
 * each spot set and caches the definitions in _colors. That cache is rebuilt only when the set
 * name, the input path or its modification time changes. Phase two opens a spot measure per
 * database and gamut file, computes average differences, statistics and gamut state, and fills
 * _allSpotColors. Start, Cancel and the completion handler coordinate through the _canceled and
 * _restart flags, which the worker polls between colours.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Globalization;
using QUARORIO.CPInterop;
using QUARORIO.MeasureStep;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CP.Controller.SpotColorIteration.Helper;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CP.ColorEvaluation;

namespace QUARORIO.CP.Controller.SpotColorIteration
{
    [Log("SpotColorIteration")]
    class SpotColorLoaderThread : TraceBase<SpotColorLoaderThread>, System.IDisposable
    {
        /// <summary>
        /// Tempory list with ColorDefinitions for secound step of SpotColorLoading.
        /// </summary>
        private List<ColorDefinition> _colors;

        // The loaded SpotColor set Name
        private string _loadedSpotColorSet = string.Empty;

        // The loaded SpotColor path
        private string _loadedSpotColorPath = string.Empty;

        // The modified date/time of loaded SpotColor path
        private DateTime _loadedSpotColorPathModifiedDateTime = DateTime.MinValue;

        /// <summary>
        /// Copies read-only spot colour databases, with the gamut file, to temporary files so they
        /// can be measured; disposed in Dispose.
        /// </summary>
        private SpotColorTempFileCreator _tempFileCreator;

        /// <summary>
        /// Array with all SpotColors found in given SpotColorDb.
        /// </summary>
        private List<SpotColorItem> _allSpotColors = new List<SpotColorItem>();

        /// <summary>
        /// Object with given parameters, to have access to Controller and Message.
        /// </summary>
        private ISpotColorLoaderThreadParams _loader;

        /// <summary>
        /// true when Loading with secound thread canceled
        /// </summary>
        private bool _canceled;

        /// <summary>
        /// true when thread should restart
        /// </summary>
        private bool _restart;
        /// <summary>
        /// Loader passed to Start while a run was busy; the completion handler calls its
        /// StartAsyncLoading once the current run has stopped.
        /// </summary>
        private SpotColorLoader _restartLoader;

        /// <summary>
        /// Current UI culture.
        /// </summary>
        private CultureInfo _cultureInfo;

        /// <summary>
        /// BackgroundWorker instance.
        /// </summary>
        private System.ComponentModel.BackgroundWorker _backgroundWorker;

        /// <summary>
        /// Creates new instance of class <see cref="SpotColorLoaderThread"/>.
        /// </summary>
        public SpotColorLoaderThread() 
            : base()
        {
            // The UI culture is captured here, on the constructing thread, because DoWork runs on
            // a pool thread and copies it there.
            _tempFileCreator = new SpotColorTempFileCreator();
            _cultureInfo = Thread.CurrentThread.CurrentUICulture;

            _backgroundWorker = new System.ComponentModel.BackgroundWorker();

            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.WorkerSupportsCancellation = true;
            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
            _backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(_backgroundWorker_ProgressChanged);
        }


        /// <summary>
        /// Destructor.
        /// </summary>
        ~SpotColorLoaderThread()
        {
            // Calls the same Dispose, so the temp files and the list are released even when
            // Dispose was never called explicitly.
            Dispose();
        }

        /// <summary>
        /// Implementation of IDispose
        /// </summary>
        public void Dispose()
        {
            // Only the list and the temp file creator are released; the BackgroundWorker is left
            // as is.
            Trace(TraceLevels.Verbose, "Dispose");
            //Dispose Managed Ressources
            if (_allSpotColors != null)
            {
                _allSpotColors.Clear();
                _allSpotColors = null;
            }
            if (_tempFileCreator != null)
            {
                _tempFileCreator.Dispose();
                _tempFileCreator = null;
            }
        }

        /// <summary>
        /// All SpotColors found in given SpotColorDb. 
        /// </summary>
        public List<SpotColorItem> AllSpotColors
        {
            // Returns the live list, not a copy; DoWork clears and refills it under
            // lock(_allSpotColors), so readers should take the same lock.
            get { return this._allSpotColors; }
        }


        /// <summary>
        /// Starts the thread.
        /// </summary>
        /// <param name="loader">SpotColorLoader.</param>
        public void Start(SpotColorLoader loader)
        {
            // A second Start during a run does not queue a second worker: it raises _restart,
            // which makes the running DoWork stop at its next check, and remembers the loader for
            // the completion handler.
            if (_backgroundWorker.IsBusy)
            {
                _restart = true;
                _restartLoader = loader;
                return;
            }

            // The loader becomes e.Argument and is read in DoWork as ISpotColorLoaderThreadParams.
            _backgroundWorker.RunWorkerAsync(loader);
        }

        /// <summary>
        /// Stops the thread.
        /// </summary>
        public void Cancel()
        {
            // While busy, only the flag is set; DoWork notices it at its next check between
            // colours, so cancellation is not immediate.
            if (_backgroundWorker.IsBusy == true)
            {
                this._canceled = true;
                return;
            }

            // When idle, the flag is cleared so a stale cancel request cannot abort the next run.
            DoCancel();
        }

        /// <summary>
        /// Canceles the loading sync.
        /// </summary>
        private void DoCancel()
        {
            // Only resets the flag; the actual stop happens by DoWork returning with e.Cancel set.
            _canceled = false;
        }

        /// <summary>
        /// Fahres alle Progress-Events hoch.
        /// </summary>
        /// <param name="sender">Sender Objekt.</param>
        /// <param name="e">Parameter für Progress Event</param>
        private void _backgroundWorker_ProgressChanged(System.Object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // ProgressChanged runs on the thread that started the worker, so the loader callback
            // below can touch the UI. The user state is a ColorDefinition, or null when GetColor
            // failed, in which case the name stays empty.
            string name = string.Empty;
            ColorDefinition color = e.UserState as ColorDefinition;
            if (color != null)
            {
                name = string.Format("{0} - {1}", color.SpotColorDbSetName, color.ColorName);
            }
            else if (e.UserState != null)
            {
                name = e.UserState.ToString();
            }
            _loader.OnLoadingSpotColorsProgressChanged(e.ProgressPercentage, name);
        }

        
        /// <summary>
        /// Sammelt die SpotFarben die geladen werden sollen.
        /// </summary>
        /// <param name="sender">Sender Objekt.</param>
        /// <param name="e">Parameter.</param>
        private void _backgroundWorker_DoWork(System.Object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Culture is copied into both CurrentCulture and CurrentUICulture so formatting
                // and resources on the worker thread match the UI.
                _loader = e.Argument as ISpotColorLoaderThreadParams;
                Thread.CurrentThread.CurrentCulture = _cultureInfo;
                Thread.CurrentThread.CurrentUICulture = _cultureInfo;

                lock(_allSpotColors)
                {
                    // The result list is emptied at the start of every run, so after a cancel or
                    // an early return it holds nothing from the previous run.
                    _allSpotColors.Clear();
                }

                // Without a gamut file the run ends with a success result and an empty list; the
                // message tells the loader why.
                if(string.IsNullOrEmpty(_loader.Controller.GamutFile))
                {
                    Trace(TraceLevels.Warning, "Gamut file not available.");
                    e.Result = QuarorioResultFactory.GetSuccess("Gamut file not available.");
                    return;
                }


                // GetLastModifiedTime returns DateTime.Now for an empty or missing path, so in
                // that case the comparison below always differs and the cache is rebuilt every
                // run.
                DateTime currentSpotColorPathModifiedDateTime = GetLastModifiedTime(_loader.Controller.SpotColorDetail.InputPath);

                // Any change of set name, input path or modification time drops the cached
                // definitions so phase one runs again; otherwise phase one is skipped and only the
                // measurements are redone.
                if(_loadedSpotColorSet != _loader.Controller.SpotColorDetail.SelectedSpotColor ||
                    _loadedSpotColorPath != _loader.Controller.SpotColorDetail.InputPath ||
                    _loadedSpotColorPathModifiedDateTime != currentSpotColorPathModifiedDateTime)
                {
                    this._colors = null;
                    _loadedSpotColorSet = _loader.Controller.SpotColorDetail.SelectedSpotColor;
                    _loadedSpotColorPath = _loader.Controller.SpotColorDetail.InputPath;
                    _loadedSpotColorPathModifiedDateTime = currentSpotColorPathModifiedDateTime;
                }               

                Trace(TraceLevels.Verbose, "Start Loading SpotColors");

                // In this list are all SpotColors stored
                if (_colors == null)
                {
                    // Built in a local list and assigned to _colors only after all sets finished,
                    // so a cancel or restart midway leaves _colors null and the next run starts
                    // phase one from scratch.
                    List<ColorDefinition> colors = new List<ColorDefinition>();

                    // Phase one covers 0 to 50 percent of progress, and the percentage restarts at
                    // 0 for each spot set.
                    foreach (ISpotSetItem spotset in this._loader.SpotSetTool.GetSpotSets(this._loader.Controller.SpotColorDetail))
                    {
                        List<string> colorNames = _loader.Connector.TryGetDb3ColorNames(spotset.SpotDBSource, spotset.InternalSetName);

                        for (int i = 0; i < colorNames.Count; i++)
                        {
                            string color = colorNames[i];

                            // Example: a set with 10 names at i = 3 gives round(50.0 / 10 * 3) =
                            // 15 percent.
                            int percent = (int)Math.Round(50.0 / colorNames.Count * i);

                            // check for cancel or restart
                            if (_canceled || _restart)
                            {
                                // The cancel is checked before fetching the colour, so no progress
                                // is reported for the colour being skipped.
                                e.Cancel = true;
                                DoCancel();
                                return;
                            }

                            //report progress
                            ColorDefinition definition = _loader.Connector.GetColor(color, spotset, _loader.Controller.GamutFile);

                            // Progress is reported even when the definition is null, so the
                            // progress bar keeps moving past colours that failed to load.
                            _backgroundWorker.ReportProgress(percent, definition);

                            // A colour that cannot be loaded is logged and left out; the run
                            // continues with the next name.
                            if(definition == null)
                            {
                                Trace(TraceLevels.Error, "Unable to load SpotColor " + color + ", " + spotset.InternalSetName + ", " + spotset.SpotDBSource);
                                continue;
                            }

                            // SpotColor was loaded, so save
                            colors.Add(definition);
                        }
                    }

                    _colors = colors;
                }
                
                // The lock is held for all of phase two, so readers that lock AllSpotColors wait
                // until the list is complete and sorted.
                lock (_allSpotColors)
                {
                    // Kept across iterations so consecutive colours from the same database, gamut
                    // file and paper tint share one opened measure.
                    IInteropMeasureSpotColor spotMeasure = null;
                    try
                    {
                        // sammeln die zusaetzlichen informationen aus dem db2-Datei
                        for (int i = 0; i < _colors.Count; i++)
                        {
                            ColorDefinition colorDefinition = _colors[i];

                            // Phase two covers 50 to 100 percent. Example: 10 colours at i = 3
                            // gives round(50.0 + 50.0 / 10 * 3) = 65 percent.
                            int percent = (int)Math.Round(50.0 + 50.0/_colors.Count * i);

                            //report progress
                            _backgroundWorker.ReportProgress(percent, colorDefinition);

                            //check for cancel or restart
                            if (_canceled || _restart)
                            {
                                // The finally block below still disposes the open measure when the
                                // loop returns here.
                                e.Cancel = true;
                                DoCancel();
                                return;
                            }

                            SpotColorItem spotItem = new SpotColorItem(colorDefinition, _loader.Controller.GamutLowerTolerance, _loader.Controller.GamutUpperTolerance);

                            // load file 
                            string dbName = null;
                            string gamutFile = null;

                            // A read-only database is measured through temporary copies of the
                            // database and gamut file; a writable one is opened in place.
                            if (new FileInfo(colorDefinition.SpotColorDbPath).IsReadOnly)
                            {
                                _tempFileCreator.TryCreateTempFile(colorDefinition.SpotColorDbPath, _loader.Controller.GamutFile, out dbName, out gamutFile);

                                // The thrown exception is caught by the outer catch and becomes
                                // the error result of the run.
                                if (string.IsNullOrEmpty(gamutFile) || string.IsNullOrEmpty(dbName))
                                    throw new Exception("Unable to create temp spotcolor database");
                            }
                            else
                            {
                                dbName = colorDefinition.SpotColorDbPath;
                                gamutFile = _loader.Controller.GamutFile;
                            }

                            // When the next colour needs a different database, gamut file or paper
                            // tint, the current measure is disposed before a new one is opened.
                            if (spotMeasure != null)
                            {
                                // SpotColorMeasure already opend - check if it is the same with paper tint
                                if (!spotMeasure.Equals(dbName, gamutFile, _loader.Controller.PaperTint))
                                {
                                    spotMeasure.Dispose();
                                    spotMeasure = null;
                                }
                            }
                            
                            // Create or assign the instance variable "SpotColorMeasure"
                            if (spotMeasure == null)
                            {
                                spotMeasure = _loader.Connector.GetSpotMeasure(dbName, gamutFile, _loader.Controller.PaperTint);
                            }
                            
                            // Average difference uses DeltaE 2000; its average E and L, a, b
                            // values fill the entry below.
                            t_AvgStatistic avgstat = spotMeasure.GetAverageDifferences(colorDefinition.ColorName, colorDefinition.SpotColorDbSetName, ColorDifferenceMetric.DeltaE2000, ColorDifferenceCalculationSpace.DeltaE00);

                            var statistics = spotMeasure.GetStatistics(colorDefinition.ColorName, colorDefinition.SpotColorDbSetName);

                            // The gamut check uses the same lower and upper tolerances that were
                            // given to the SpotColorItem above.
                            InGamut inGamut = spotMeasure.IsInGamut(colorDefinition.ColorName, colorDefinition.SpotColorDbSetName, ColorDifferenceMetric.DeltaE2000, _loader.Controller.GamutLowerTolerance,_loader.Controller.GamutUpperTolerance);

                            //Create Spotcolor entry...
                            var entry = new SpotColorEntry()
                            {
                                DbName = colorDefinition.SpotColorDbPath,
                                SpotName = colorDefinition.ColorName,
                                SetName = colorDefinition.SpotColorDbSetName,
                                DeltaE = avgstat.dAverage_E,
                                AverageLab = new BasicTypes.Definitions.Lab(avgstat.dAverage_L, avgstat.dAverage_a, avgstat.dAverage_b),
                                InPrinterGamut = inGamut,
                            };

                            // The entry keeps the original database path, not the temporary copy,
                            // so results refer to the user's file.
                            entry.SetStatistics(statistics, false);

                            spotItem.AddResult(entry);

                            // An item is only added after all its measurements succeeded; an
                            // exception mid-loop leaves the list partly filled.
                            _allSpotColors.Add(spotItem);
                        }
                    }
                    finally
                    {
                        // Disposes the last measure on normal completion, on cancel and on
                        // exceptions alike.
                        if(spotMeasure != null)
                        {
                            spotMeasure.Dispose();
                            spotMeasure = null;
                        }
                    }
                    
                    Trace(TraceLevels.Verbose, "Finish loading SpotColors");

                    // Sorting uses the default comparer of SpotColorItem and is done while the
                    // lock is still held.
                    _allSpotColors.Sort();
                }
            
            
                // check for cancel or restart
                if (_canceled || _restart)
                {
                    // A cancel or restart requested after the last colour still discards the
                    // filtering step below.
                    e.Cancel = true;
                    DoCancel();
                    return;
                }
                
                // The filtered view is rebuilt from the full list only after a complete,
                // uncancelled run.
                _loader.ReloadFilteredSpotColorsIntern(_allSpotColors, true);
            }
            catch (Exception ex)
            {
                Trace(ex, "StartGetSpotColorItems");
                // Any failure in either phase ends up here; e.Result carries it to the completion
                // handler instead of the worker raising it.
                e.Result = QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        /// <summary>
        /// Raises the BackgroundWorker.RunWorkerCompleted event. 
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A RunWorkerCompletedEventArgs that contains event data.</param>
        private void _backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            IQuarorioResult result = null;
            // Clears any cancel request so it does not affect the next run, whichever branch
            // follows.
            DoCancel();
            // A restart takes priority over cancel: no status is reported to the current loader,
            // and the stored loader starts loading again.
            if (_restart)
            {
                _restart = false;                    
                if (this._restartLoader != null)
                {
                    Trace(TraceLevels.Verbose, "Restart");
                    _restartLoader.StartAsyncLoading(); 
                    _restartLoader = null;                        
                }
                return;
            }

            // Checked before e.Result because a cancelled run never sets a result.
            if (e.Cancelled)
            {
                Trace(TraceLevels.Verbose, "Canceled");

                result = QuarorioResultFactory.GetCustomWarning("Loading spotcolor canceld");
            }
            else if (e.Result is IQuarorioResult)
            {
                result = e.Result as IQuarorioResult;

                Trace(TraceLevels.Verbose, "Finish with Result " + e.Result.ToString());
            }
            else
            {
                // A run that finished without setting e.Result counts as success, including a
                // normal full load.
                result = QuarorioResultFactory.GetSuccess();

                Trace(TraceLevels.Verbose, "Finish without result");
            }
            _loader.OnLoadSpotColorsStatusChanged(result);
        }

        /// <summary>
        /// Return the Date and time of the lat file or folder modification
        /// </summary>
        /// <param name="filePathName"></param>
        /// <returns></returns>
        private DateTime GetLastModifiedTime(string filePathName)
        {
            // Because && binds tighter than ||, this means an empty path, or a path that is
            // neither an existing file nor an existing folder.
            if (string.IsNullOrEmpty(filePathName) ||
                !File.Exists(filePathName) &&
                !Directory.Exists(filePathName))
            {
                return DateTime.Now;
            }

            // Used for both files and folders; for a folder the time reflects changes to its
            // direct entries.
            return File.GetLastWriteTime(filePathName);
        }
    }
}
