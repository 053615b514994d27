/*
 * Runs the measurement phase of an Epson print job over the reused job stream. StartJob reads
 * auto-cut, label-mode and nozzle-check settings and reports whether the stream speaks the
 * measurement protocol. EndJob blocks until the printer finishes. Meanwhile a timer polls printer
 * status and turns it into Prepairing, Drying, Measuring or Failed events. After that, the results
 * are parsed into one data wrapper per valid chart, then updated and written back to the job. When
 * a label is expected, the stream is handed to the device for the label job.
 */
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Types;
using QUARORIO.Measurement;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Epson.Measurement;
using QUARORIO.PrnService.Driver.Epson.Status;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson;
using QUARORIO.PrnShared.Epson.SCPx300.CpAction;
using QUARORIO.PrnShared.Uitls;
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace QUARORIO.PrnService.Driver.Epson.SCPx300
{
    /// <summary>
    /// A job instance is used for one StartJob/EndJob cycle; EndJob clears _job and disposes the
    /// instance.
    /// </summary>
    internal class EpHwMeasureJob : HwMeasureJobBase, IEpHwCancelableJob
    {
        #region fields

        /// <summary>
        /// One timer per instance; EndJob creates it and disposes it in
        /// finally.
        /// </summary>
        private Timer _stausTimer;
        /// <summary>
        /// Replaced by the device name of each parsed result, so the last chart or spot read wins.
        /// </summary>
        private string _deviceName = "unknown";
        /// <summary>
        /// Set by StartJob; when false, EndJob skips waiting and acquisition entirely.
        /// </summary>
        private bool _isMeasurementAvailable;

        private const string D50ConstStr = "D50";
        private const string TwoDegreeConstStr = "twoDegree";

        protected bool _autoCutSetting;

        /// <summary>
        /// Kept as CuttingDevice unless the database setting parses to another value.
        /// </summary>
        protected ProofControlAddOnProcessingMode _labelMode = ProofControlAddOnProcessingMode.CuttingDevice;
        /// <summary>
        /// Only taken from maintenance-capable jobs whose purpose is Regular.
        /// </summary>
        protected bool _nozzleCheckInJob;
        /// <summary>
        /// Latches true at the first DEF_PRINTING tick, so a later DEF_PREPARING_FOR_PRINT is
        /// reported as Measuring instead of Prepairing; EndJob resets it.
        /// </summary>
        private bool _driedJob;


        #endregion fields

        #region public methods

        #region IHwMeasureJob

        override
        public bool StartJob(IcpPrintJob job)
        {
            _job = job;
            var pageSettings = _job.Pages[0].HwPageSettings as EpCpPrintJobPageHwSettings;
            // Auto cut defaults to true when the first page has no Epson settings.
            _autoCutSetting = pageSettings == null || pageSettings.AutoCut;
            string labelMode = String.Empty;
            if (_job.MeasurementDb.GetPrintLabelSettings(out labelMode))
            {
                // TryParse writes through ref only on success, so an unknown string leaves the
                // default and is only logged.
                if (!global::BasicTools.Util.EnumUtil<ProofControlAddOnProcessingMode>.TryParse(labelMode, ref _labelMode))
                {
                    Logger.LogError("LabelMode can not be found.");
                }
            }
            
            var maintenanceJob = _job as IcpPrintJobMaintenance;
            if(maintenanceJob != null && _job.Purpose == PrintJobPurpose.Regular)
            {
                _nozzleCheckInJob = maintenanceJob.NozzleCheckAfter;
            }
            _stream = ExecutingOn.ReuseJobStream();
            _isMeasurementAvailable = MeasureStream.UseMeasurementProtocol;
            // The return value tells the caller whether measurement is possible on this stream.
            return _isMeasurementAvailable;
        }

        override
        public void StartWaitingForResult()
        {
        }

        void IEpHwCancelableJob.Cancel()
        {
            // The null-conditional turns Cancel into a no-op once _stream has been deposited and
            // cleared.
            if (MeasureStream?.UseMeasurementProtocol == true)
            {
                MeasureStream?.Cancel();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread every 2 s after a 1 s delay for as long as EndJob waits.
        /// Each tick reads the status and maps the printer state to a measure event.
        /// </summary>
        void TimerCallbackFct(Object state)
        {

            IEpStatusServer epStatusServer = ExecutingOn.GetStatusServer(this.ExecutionContext);
            if (epStatusServer != null)
            {
                epStatusServer.ReadStatus();
                EpStateId state1 = (EpStateId)epStatusServer.PrinterState;
                switch (state1)
                {
                    case EpStateId.DEF_MEASURE_END:
                        break;
                    case EpStateId.DEF_MEDIA_END:
                        break;
                    case EpStateId.DEF_CARRIAGE_UNDELINGAGED:
                        break;
                    // A printer waiting for reset is reported as a failed measurement, with the
                    // error code logged.
                    case EpStateId.DEF_WAITING_FOR_RESET:
                        Logger.LogWarning("Error state for epson measure job, error is {0}", ((EpErrorId)epStatusServer.PrinterError));
                        OnInternalMeasureStateChanged(new MeasureStateEventArgs(States.Failed));
                        break;
                    case EpStateId.Unknown:
                    case EpStateId.PrinterInitializing:
                    case EpStateId.DEF_PRINTER_OVERHEAT:
                    case EpStateId.DEF_PRINTER_OVERCOOL:
                        Logging.LogMessage(state1.ToString());
                        break;
                    case EpStateId.DEF_PREPARING_FOR_PRINT:
                        if (_driedJob)
                        {
                            Logger.LogDetail("Measuring state for epson measure job");
                            OnInternalMeasureStateChanged(new MeasureStateEventArgs(States.Measuring, MeasureStream?.TryGetMeasureProgress() ?? 0));
                        }
                        else
                        {
                            Logger.LogDetail("Prepairing state for epson measure job");
                            OnInternalMeasureStateChanged(new MeasureStateEventArgs(States.Prepairing));
                        }
                        break;
                    case EpStateId.DEF_PRINTING:
                        // Printing means drying; from here on, preparing states count as measuring
                        // with the stream's progress, or 0 when none is available.
                        _driedJob = true;
                        Logger.LogDetail("Drying state for epson measure job");
                        OnInternalMeasureStateChanged(new MeasureStateEventArgs(States.Drying));
                        break;
                    case EpStateId.Busy:
                    case EpStateId.DEF_NO_DEF:
                        Logger.LogMessage("Unknown state for epson measure job");
                        break;
                    default:                            
                        break;
                }
            }
        }

        override
        public void EndJob()
        {
            if (_isMeasurementAvailable)
            {
                try
                {
                    _driedJob = false;
                    // The timer starts before the blocking wait so that status events flow while
                    // the printer works.
                    _stausTimer = new Timer(TimerCallbackFct, null, 1000, 2000);
                    if (MeasureStream.WaitForProcessEnd())
                    {
                        if (_stausTimer != null)
                        {
                            // Stopped before acquisition so no status event fires while results
                            // are processed.
                            _stausTimer.Dispose();
                            _stausTimer = null;
                        }

                        AcquireMeasurement();
                        UpdateMeasurementData(_job);
                        WriteMeasurementData(_job);

                        if (MeasureStream.IsLabelExpected)
                        {
                            // The device keeps the stream for EpHwLabelJob, and clearing _stream
                            // means this job no longer refers to it.
                            ExecutingOn.DepositJobStreamForReuse(MeasureStream);
                            _stream = null;// IDualStream
                        }
                    }
                    else
                    {
                        // A cancellation done on the printer returns quietly; any other wait
                        // failure logs and throws.
                        if (!MeasureStream.IsProcessingCancelledOnPrinter())
                        {
                            Logger.LogError("Epson Measurement WaitForProcessEnd fails.");

                            throw new QUARORIO.PrnService.Driver.Common.ProcessingException("Epson Measurement WaitForProcessEnd fails.");
                        }
                    }
                }
                finally
                {
                    // Also runs when acquisition or the wait throws, so the timer never outlives
                    // EndJob.
                    if (_stausTimer != null)
                    {
                        _stausTimer.Dispose();
                        _stausTimer = null;
                    }
                }
            }

            // Reached after measurement, after a printer-side cancel, or when no measurement was
            // available, but not when an exception escaped.
            _job = null;
            this.Dispose();
        }

        public override int MeasurementTime
        {
            get
            {
                int ret = 0;
                // Height/10 plus 10 per valid chart plus 10 per patch row. For example, height 300
                // and two charts with PatchCountY 5 and 8 give 30 + 60 + 90 = 180.
                ret += (int)(_job.Pages[0].JobSize.height / 10);
                foreach (IcpMeasureChart chart in _job.MeasurementJob.ValidCharts)
                {
                    ret += 10;
                    ret += chart.PatchCountY * 10;
                }

                return ret;
            }
        }

        /// <summary>
        /// Drying before the measurement is the paper's air drying time after the end of printing,
        /// in seconds; a paper without Epson advanced settings has none.
        /// </summary>
        public override int DryingTime
        {
            get
            {
                var advPaper = _job.Pages[0].HwPageSettings.HwCalisetSettings.AdvancedPaper as QUARORIO.PrnShared.Epson.SCPx300.Api.IEpCpAdvancedPaper;
                return advPaper != null ? advPaper.AirDryingTime : 0;
            }
        }

        public override StandardProofControlFilter GetFilter(IcpPrintJob job, IcpMeasureChart chart)
        {
            StandardProofControlFilter selectedFilter;

            // A job-wide preferred filter wins for every chart; a chart that disagrees is logged
            // as an exception but not rejected.
            if (_job.MeasurementJob.PreferedSWFilter != StandardProofControlFilter.NotDefined)
            {
                selectedFilter = _job.MeasurementJob.PreferedSWFilter;
                if (chart.PreferedSoftwareFilter != _job.MeasurementJob.PreferedSWFilter)
                {
                    Logging.LogException(new ArgumentException("SW Filter is inconsitent!"));
                }
            }
            else
            {
                if ((chart.PreferedSoftwareFilter == StandardProofControlFilter.DdpWhite)
                    || (chart.PreferedSoftwareFilter == StandardProofControlFilter.DdpBlack))
                {
                    selectedFilter = chart.PreferedSoftwareFilter;
                }
                else
                {
                    // Without an explicit DDP filter on the chart, SCTM880i devices get DdpWhite.
                    // Any other device, or a page without Epson settings, gets DdpBlack.
                    selectedFilter = (job.Pages[0].HwPageSettings as EpCpPrintJobPageHwSettings)?.MeasurementDevice == InternalMeasurementDevices.SCTM880i
                        ? StandardProofControlFilter.DdpWhite
                        : StandardProofControlFilter.DdpBlack;
                }

                Logger.LogMessage("HwMeasureJob: Used Filter = {0}.", selectedFilter);
            }
            return selectedFilter;
        }

        public override String GetBacking()
        {
            // Only an Epson page set to WhiteBacking yields "White"; all other cases, including
            // missing Epson settings, yield "Black".
            return (_job.Pages[0].HwPageSettings as EpCpPrintJobPageHwSettings)?.MeasurementDeviceBacking ==
                InternalMeasurementDeviceBackings.WhiteBacking ? "White" : "Black";
        }

        public override String GetDeviceName()
        {
            return _deviceName;
        }

        #endregion IHwMeasureJob

        void AcquireMeasurement()
        {
            // The first valid chart decides between chart and spot mode for all charts.
            if (!_job.MeasurementJob.ValidCharts.ElementAt(0).IsSpotMeasurement)
            {
                int index = 0;
                foreach (IcpMeasureChart chart in _job.MeasurementJob.ValidCharts)
                {
                    // Results are indexed one per chart; index is incremented before the empty
                    // check, so the warning shows the chart number counting from 1.
                    String measResult = MeasureStream.TryGetMeasureResult(index++);
                    if (string.IsNullOrEmpty(measResult))
                    {
                        Logger.LogWarning("HwMeasureJob: Skipping empty measurement results received for chart {0}", index);
                        continue;
                    }

                    EpMeasurementData measData = new EpMeasurementData(measResult, chart.PatchCount, chart.PatchCountX);
                    _deviceName = measData.Device;
                    MeasurementDataWrapper2 dataWrapper = new MeasurementDataWrapper2(D50ConstStr, TwoDegreeConstStr,
						(ushort)GetFilter(_job, chart), 0, true);
                    // The spectral step is the span between the start and end wavelengths divided
                    // by the number of spectral values, plus one.
                    int range = (EpMeasurementData.EndSpectrum - EpMeasurementData.StartSpectrum)
                        / measData.PatchData[0].SpectralData.Length + 1;
                    dataWrapper.InitData(measData.PatchData.Count, measData.PatchData[0].SpectralData.Length,
                        EpMeasurementData.StartSpectrum, range, EpMeasurementData.SpectrumRange);
                    for (int i = 0; i < measData.PatchData.Count; i++)
                    {
                        dataWrapper.SetSpectrumResults(i, measData.PatchData[i].SpectralData);
                        // Patches are matched to the chart's own patches by position, and their
                        // channel values are copied as index results.
                        t_labResult2 patch = chart.Patches[i];
                        dataWrapper.SetIndexResults(i, patch.c, patch.m, patch.y, patch.k, patch.ch5, patch.ch6, patch.ch7, patch.ch8);
                        dataWrapper.SetLabResults(i, measData.PatchData[i].L, measData.PatchData[i].A, measData.PatchData[i].B);
                    }
                    chart.DataWrapper = dataWrapper;
                }
            }
            else
            {
                // In spot mode, one result index runs across all spots of all charts, so each
                // chart continues where the previous one stopped.
                int index = 0;
                foreach (IcpMeasureChart chart in _job.MeasurementJob.ValidCharts)
                {
                    MeasurementDataWrapper2 dataWrapper = null;
                    for (int i = 0; i < chart.Spots.Length; i++, ++index)
                    {
                        String measResult = MeasureStream.TryGetMeasureResult(index);
                        if (string.IsNullOrEmpty(measResult))
                        {
                            Logger.LogWarning("HwMeasureJob: Skipping empty measurement results received for chart {0}", i);
                            continue;
                        }

                        EpMeasurementData measData = new EpMeasurementData(measResult, 1, 1);
                        _deviceName = measData.Device;
                        // The wrapper is created at the first non-empty spot and sized for all of
                        // the chart's spots. If every spot is empty, chart.DataWrapper is left
                        // untouched.
                        if (dataWrapper == null)
                        {
                            dataWrapper = new MeasurementDataWrapper2(D50ConstStr, TwoDegreeConstStr, (ushort)GetFilter(_job, chart),
                                0, true);
                            int range = (EpMeasurementData.EndSpectrum - EpMeasurementData.StartSpectrum)
                                / measData.PatchData[0].SpectralData.Length + 1;
                            dataWrapper.InitData(chart.Spots.Length, measData.PatchData[0].SpectralData.Length,
                                EpMeasurementData.StartSpectrum, range, EpMeasurementData.SpectrumRange);
                            chart.DataWrapper = dataWrapper;
                        }
                        dataWrapper.SetSpectrumResults(i, measData.PatchData[0].SpectralData);
                        // Each spot stores its own position as the first index value, with the
                        // other channels set to zero.
                        dataWrapper.SetIndexResults(i, i, 0, 0, 0, 0, 0, 0, 0);
                        dataWrapper.SetLabResults(i, measData.PatchData[0].L, measData.PatchData[0].A, measData.PatchData[0].B);
                    }
                }
            }
        }

        #endregion public methods

        #region protected methods
        protected bool IsLabelContainedInJob()
        {
            // Needs both a chart with a usable label file and a job flagged with HasLabelJob.
            return Array.Exists(_job.MeasurementJob.Charts, (IcpMeasureChart chart) => { return HasValidLabel(chart); }) && _job.HasLabelJob;
        }

        protected bool HasValidLabel(IcpMeasureChart chart)
        {
            return !String.IsNullOrEmpty(chart.LabelPath) && File.Exists(chart.LabelPath) && chart.Valid;
        }

        #endregion protected methods

        #region protected properties

        protected MeasurementStream MeasureStream
        {
            // Casts the shared _stream; after EndJob deposits it and clears _stream, this returns
            // null.
            get { return (MeasurementStream)_stream; }
        }

        /// <summary>
        /// Hides the base property with an Epson-typed view; the cast throws if the device is not
        /// an IEpDevice.
        /// </summary>
        protected new IEpDevice ExecutingOn
        {
            get { return (IEpDevice)base.ExecutingOn; }
        }

        #endregion protected properties
    }
}
