/*
 * Drives the pre-linearisation loop through the system's job manager and its update events. A
 * derived class must call Init, which loads the chart and the calibration binding, before
 * StartLinearization, because the printing steps dereference _chart. StartLinearization subscribes
 * to job and measurement updates and prints the first page. The job handler only turns error,
 * cancel and delete statuses into a failure, while the measurement handler matches results to the
 * current frame and hands them to UpdateMeasurement, which prints further pages or steps. _running
 * gates the handlers, Fail and Cancel, so a run that has ended reports no further outcome through
 * them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Measurement;
using QUARORIO.MeasureStep;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Pre-linearisation of the automatic calibration for printers that need one before the
    /// calibration chart (see PreLinearizationStepFactory): prints the printer's pre-linearisation
    /// chart with the pre-linearisation profile, reads the measurement the printer's internal
    /// device reports, calculates the linearisation into that profile and repeats until the result
    /// meets the profile's thresholds or MaxSteps charts were printed. PreLinearizationFinished
    /// reports the outcome; Cancel stops the job and reports a cancellation.
    /// </summary>
    internal abstract class PreLinearisationStep : IAutoCaliPreLinearizationStep
    {
        /// <summary>
        /// Charts printed at most before the step gives up.
        /// </summary>
        private const int MaxSteps = 3;

        private readonly PrinterBase _printer;
        private readonly PrinterCalisetBinding _printerCS;
        private readonly Guid _caliContID;
        private readonly IProfileAccess _preLinProfile;
        private readonly IProfileAccess _caliProfile;
        private readonly ICPSystem _system;
        /// <summary>
        /// Makes Cancel's check of _running and _currentJob wait for the printing steps that move
        /// the chart page and replace the job.
        /// </summary>
        private readonly object _jobLock = new object();

        private PreLinType _preLinType;
        private IMeasureableChart _chart;
        private CaliContainer.Binding _caliContainerBinding;
        private AutoCaliWizardData _stateData;
        /// <summary>
        /// Thread that the update handlers move onto; set by StartLinearization.
        /// </summary>
        private QUARORIO.Synchronizer.Synchronizer _jobSync;
        private IJob _currentJob;
        /// <summary>
        /// Replaced with every printed page, together with _currentJob; only measurements for the
        /// latest frame are accepted.
        /// </summary>
        private Guid _currentFrameID;
        /// <summary>
        /// Counts printed charts, not pages: PrintNextStep raises it, while further pages of the
        /// same chart keep the same count.
        /// </summary>
        private int _stepCount;
        /// <summary>
        /// Set by StartLinearization and cleared by Stop; the update handlers, Fail and Cancel
        /// return early when it is false.
        /// </summary>
        private bool _running;

        public event EventHandler<EventArgs> OnCanceled;
        public event EventHandler<PreLinearizationFinishedEventArgs> PreLinearizationFinished;

        protected PreLinearisationStep(PrinterBase printer, PrinterCalisetBinding printerCS, Guid caliContID, IProfileAccess preLinProfile, IProfileAccess caliProfile, ICPSystem system)
        {
            _printer = printer;
            _printerCS = printerCS;
            _caliContID = caliContID;
            _preLinProfile = preLinProfile;
            _caliProfile = caliProfile;
            _system = system;
        }

        public IProfile PreLinearizationProfile
        {
            get { return _preLinProfile as IProfile; }
        }

        /// <summary>
        /// Finds the calibration binding and the pre-linearisation chart for the printer's
        /// measuring device and paper width.
        /// </summary>
        protected IQuarorioResult Init()
        {
            // Returns an error result as soon as any of these dependencies is null.
            if (_printer == null || _printerCS == null || _preLinProfile == null || _system == null)
            {
                return QuarorioResultFactory.GetCustomError("Internal Error: pre linearization step created without printer, binding or profile.");
            }

            _preLinType = _printerCS.Model.PrinterTypeNeedsPreLinForCalibration;
            _caliContainerBinding = _system.SystemPools.CaliContainers.GetCaliContainerBinding(_caliContID);

            PaperSizeSettings paperSize = _system.SystemPools.PaperPool.GetPaperSizeSettings(_printerCS.Media.PaperSize);
            if (paperSize == null)
            {
                return QuarorioResultFactory.GetCustomError(String.Format("Internal error: Failed to retrieve paper settings from DB for size: {0}", _printerCS.Media.PaperSize));
            }

            // The paper width is converted from the paper's own unit into millimetres before the
            // chart repository picks a chart for the measuring device.
            double chartWidth = _system.SystemPools.Units.ConvertLength(paperSize.Unit, _system.SystemPools.Units.GetLengthUnitID(LengthUnit.mm), paperSize.Width);
            IQuarorioResult result = _system.SystemPools.ChartsRepository.GetChart(_printer.PrinterInstanceMeasDev, _preLinType, chartWidth, out _chart);
            // A lookup that succeeds but returns no chart is also reported as chart-not-found,
            // naming the model's measuring device.
            if (!result.Succeeded || _chart == null)
            {
                return QuarorioResultFactory.GetCustomError(
                    String.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardPrintStepChartFileNotFound, _printerCS.Model.PrinterTypeMeasDev));
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Lets a printer change the job's printer settings for the given step (1 for the first
        /// chart).
        /// </summary>
        protected virtual void ModifyPrinterSettings(int StepCount, PrinterBase printer)
        {
        }

        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult StartLinearization(AutoCaliWizardData stateData, QUARORIO.Synchronizer.Synchronizer jobSync, QUARORIO.Synchronizer.Synchronizer printerSync)
        {
            _stateData = stateData;
            _jobSync = jobSync;
            // Each start begins again at 0, so the first PrintNextStep prints step 1.
            _stepCount = 0;
            _running = true;

            // Handlers are removed before they are added, so starting again leaves one
            // subscription of each.
            _system.UpdatesCollector.UpdatesJobsEvent -= UpdatesCollector_UpdatesJobsEvent;
            _system.UpdatesCollector.UpdatesMeasureResultEvent -= UpdatesCollector_UpdatesMeasureResultEvent;
            _system.UpdatesCollector.UpdatesJobsEvent += UpdatesCollector_UpdatesJobsEvent;
            _system.UpdatesCollector.UpdatesMeasureResultEvent += UpdatesCollector_UpdatesMeasureResultEvent;

            IQuarorioResult result = PrintNextStep();
            // When the first print fails, the handlers are detached but PreLinearizationFinished
            // is not raised; the caller learns of the failure from the returned result.
            if (!result.Succeeded)
            {
                Stop();
            }
            return result;
        }

        public void Cancel()
        {
            lock (_jobLock)
            {
                // After the run has ended, Cancel does nothing and raises no events.
                if (!_running)
                {
                    return;
                }

                if (_currentJob != null)
                {
                    // The job is cancelled under the lock, so no step can swap in a new job
                    // between the check and the cancel.
                    _system.SystemDB.DBGUI.CancelJob(_currentJob.ID);
                }
            }

            // Stop runs before the events are raised, so no later job or measurement update is
            // handled after the cancellation is reported.
            Stop();

            if (OnCanceled != null)
            {
                OnCanceled(this, EventArgs.Empty);
            }
            // Reports canceled as true and succeeded as false, with the user-cancel message.
            Finish(true, false, QUARORIO.Localized.Resources.Properties.Resources.AutoCalibrationCanceledByUser);
        }

        /// <summary>
        /// Prints the chart anew (all its pages start unmeasured) as the next step.
        /// </summary>
        private IQuarorioResult PrintNextStep()
        {
            lock (_jobLock)
            {
                // Example: the first call raises _stepCount from 0 to 1, and the job label reads
                // 1/3.
                _stepCount++;
                // Reset clears the page measurements and NextPage moves to the first page, so each
                // new step measures the whole chart again.
                _chart.Reset();
                _chart.NextPage();
                return PrintCurrentPage();
            }
        }

        private IQuarorioResult PrintCurrentPage()
        {
            if (_chart.CurrentPage == null || string.IsNullOrEmpty(_chart.CurrentPage.AbsoluteChartFileName))
            {
                return QuarorioResultFactory.GetCustomError("Chart Page File not found.");
            }

            IProfile preLinProfile = _preLinProfile as IProfile;
            if (preLinProfile == null || string.IsNullOrEmpty(preLinProfile.FileName))
            {
                return QuarorioResultFactory.GetCustomError("Pre linearization profile not found.");
            }

            if (_stateData != null)
            {
                // Progress is reset to a marquee for every page printed.
                _stateData.CurrentProgress = 0;
                _stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;
            }

            ICaliWizardJobCreator jobCreator = _system.JobManager.CreateCaliWizardJobCreator();
            jobCreator.PrelinJobType = _preLinType;
            // The step is copied into a local, so the callback passes the step this page was
            // printed for, even if _stepCount changes before the job creator invokes it.
            int stepCount = _stepCount;
            jobCreator.OnModifyDefaultPrinterSettings += printer => ModifyPrinterSettings(stepCount, printer);

            // The job prints the page file with the pre-linearisation profile's file name; the out
            // parameters replace the frame and job that the update handlers compare against.
            return jobCreator.NewAutoCaliWizardJob(
                _chart.CurrentPage.AbsoluteChartFileName,
                preLinProfile.FileName,
                _printer.PrinterID,
                Guid.Empty,
                _caliContainerBinding,
                new string[] { _printer.PrinterName, _chart.Name ?? string.Empty, String.Format("{0}/{1}", _stepCount, MaxSteps) },
                _stateData != null ? _stateData.CaliSWFilter : QUARORIO.CPTypes.Types.StandardProofControlFilter.Other,
                out _currentFrameID,
                out _currentJob);
        }

        private void UpdatesCollector_UpdatesJobsEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // When called from another thread, the handler re-posts itself with the same arguments
            // through the synchronizer and returns.
            if (_jobSync != null && _jobSync.InvokeRequired)
            {
                _jobSync.BeginInvoke(new UpdatesDelegate(UpdatesCollector_UpdatesJobsEvent), new object[] { updateIDs, fullRefresh });
                return;
            }

            // _currentJob is read once, and every update item is compared against that job.
            IJob job = _currentJob;
            if (!_running || job == null)
            {
                return;
            }

            foreach (UpdateItem updateItem in updateIDs)
            {
                if (updateItem.ID != job.ID)
                {
                    continue;
                }

                if (updateItem.IsActionDelete)
                {
                    Fail(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardPrintError_JobDeleted);
                    return;
                }

                if (updateItem.IsActionUpdateStatus)
                {
                    int status = -1;
                    string errMsg = string.Empty;
                    // A failed status query or a negative status fails the run with whatever
                    // message the query returned, which may be empty.
                    if (!_system.SystemDB.DBCommon.GetPrintStatus(job.ID, ref status, ref errMsg) || status < 0)
                    {
                        Fail(errMsg);
                        return;
                    }

                    // Only these error, cancel and delete statuses are acted on; every other
                    // status is ignored here, because the next page or step follows measurement
                    // results instead.
                    switch ((PrintStatus)status)
                    {
                        case PrintStatus.Error:
                        case PrintStatus.CANCELED:
                        case PrintStatus.Canceled:
                        case PrintStatus.DELETED:
                        case PrintStatus.FOLDERDELETED:
                        case PrintStatus.ERROR_DELETED:
                            Fail(string.IsNullOrEmpty(errMsg) ? ((PrintStatus)status).ToString() : errMsg);
                            return;
                    }
                }
            }
        }

        private void UpdatesCollector_UpdatesMeasureResultEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            if (_jobSync != null && _jobSync.InvokeRequired)
            {
                _jobSync.BeginInvoke(new UpdatesDelegate(UpdatesCollector_UpdatesMeasureResultEvent), new object[] { updateIDs, fullRefresh });
                return;
            }

            if (!_running)
            {
                return;
            }

            foreach (UpdateItem updateItem in updateIDs)
            {
                try
                {
                    Guid frameID;
                    Guid jobID;
                    byte[] xmlData;

                    // Results for any other frame, such as that of an earlier page, are ignored;
                    // the bytes of a matching result are decoded as text with Encoding.Default and
                    // become the page XML.
                    if (_system.SystemDB.DBProcessing.GetMeasurementResult(updateItem.ID, out frameID, out jobID, out xmlData) && frameID == _currentFrameID)
                    {
                        UpdateMeasurement(System.Text.Encoding.Default.GetString(xmlData));
                    }
                }
                catch (Exception ex)
                {
                    // An exception while reading or handling one result is traced and passed to
                    // Fail, which ends the run if it is still active.
                    Trace.TraceError("{0}: {1}: {2}", GetType().Name, "UpdatesMeasureResultEvent", ex.Message);
                    Fail(ex.Message);
                }
            }
        }

        /// <summary>
        /// Stores the page's measurement; with every page measured, calculates the
        /// linearisation and either finishes or prints the next step.
        /// </summary>
        private void UpdateMeasurement(string xml)
        {
            // An empty result is ignored and the page stays unmeasured.
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            IQuarorioResult result;
            lock (_jobLock)
            {
                _chart.CurrentPage.MeasureXml = xml;
                _chart.CurrentPage.Measured = true;

                // While any page is still unmeasured, the next page of the same chart is printed
                // and the step count stays the same.
                if (!_chart.Measured)
                {
                    _chart.NextPage();
                    result = PrintCurrentPage();
                    if (!result.Succeeded)
                    {
                        Fail(result.UserMessage);
                    }
                    return;
                }
            }

            // With all pages measured, the lock is released and the patches of every page go to
            // the linearisation in a single array.
            t_labResult[] results = GetLabResults();
            IProfileLinearizationAccess linearization = (IProfileLinearizationAccess)_preLinProfile;
            result = linearization.CalcLinAndSetMeasurementResult(_preLinType, results.Length, results);
            if (!result.Succeeded)
            {
                Fail(result.UserMessage);
                return;
            }

            IProfile preLinProfile = _preLinProfile as IProfile;
            if (preLinProfile != null)
            {
                // The profile is saved after every calculation, whether or not the result meets
                // the thresholds, so the file that the next step prints with holds the new
                // linearisation.
                preLinProfile.Save();
            }

            bool resultOk = linearization.IsResultOk(_preLinType, _preLinProfile.Thresholds);
            // Example with MaxSteps 3: a result over the thresholds after step 1 or 2 prints
            // another chart, while after step 3 the run ends with succeeded false and the
            // exceeds-thresholds message; a passing result ends it at once with an empty message.
            if (resultOk || _stepCount >= MaxSteps)
            {
                Stop();
                Finish(false, resultOk, resultOk ? string.Empty : QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardPreLinResultsExceedThresholds);
                return;
            }

            result = PrintNextStep();
            if (!result.Succeeded)
            {
                Fail(result.UserMessage);
            }
        }

        /// <summary>
        /// The patches of every chart page, in page order: their CMYK and measured Lab values.
        /// </summary>
        private t_labResult[] GetLabResults()
        {
            // The first page creates the wrapper and later pages append their XML, so patch
            // indices run across the pages in page order.
            MeasurementDataWrapper measurementData = null;
            foreach (IDetailedChartPage page in _chart.Pages)
            {
                if (measurementData == null)
                    measurementData = new MeasurementDataWrapper(page.MeasureXml);
                else
                    measurementData.AddXml(page.MeasureXml);
            }

            List<t_labResult> results = new List<t_labResult>();
            if (measurementData != null)
            {
                // Each patch gives four CMYK values and three Lab values, copied in the order c,
                // m, y, k and L, a, b.
                for (int patch = 0; patch < measurementData.GetSize(); ++patch)
                {
                    double[] cmyk = measurementData.GetCmyk(patch);
                    double[] lab = measurementData.GetLab(patch);
                    results.Add(new t_labResult { c = cmyk[0], m = cmyk[1], y = cmyk[2], k = cmyk[3], L = lab[0], a = lab[1], b = lab[2] });
                }
            }
            // With no pages, or no patches, the array is empty.
            return results.ToArray();
        }

        private void Fail(string message)
        {
            // Only the first failure of a run is reported; later calls find _running false.
            if (!_running)
            {
                return;
            }

            Stop();
            Finish(false, false, message);
        }

        private void Stop()
        {
            _running = false;
            // Stop only clears _running and detaches the update handlers; it does not cancel the
            // print job.
            _system.UpdatesCollector.UpdatesJobsEvent -= UpdatesCollector_UpdatesJobsEvent;
            _system.UpdatesCollector.UpdatesMeasureResultEvent -= UpdatesCollector_UpdatesMeasureResultEvent;
        }

        private void Finish(bool canceled, bool succeeded, string message)
        {
            // The event is raised on the calling thread, which for the update handlers is the
            // synchronizer's thread.
            if (PreLinearizationFinished != null)
            {
                PreLinearizationFinished(this, new PreLinearizationFinishedEventArgs(canceled, succeeded, message));
            }
        }
    }
}
