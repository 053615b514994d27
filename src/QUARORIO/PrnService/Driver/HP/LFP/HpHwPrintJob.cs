/*
 * Drives one page of an HP large-format print through an HP print interface, and, when the job
 * stream uses the measurement protocol, through a measurement and label pass after the page.
 * StartPage works out whether measurement and labels are needed, allocates the stream, prepares
 * the measurement, builds the print interface and raster front end, and opens the printer job and
 * page. EndPage closes the page and, with the protocol, waits in EndPrinting while a timer polls
 * progress into the response. EndJob then hands the stream back to the device or sends a nozzle
 * pattern. _hpPhase records what is open, so the close and cancel paths end only what was started.
 */
using System;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.HP.Status;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.HP.LFP.CpAction;
using QUARORIO.PrnShared.Uitls;
using BasicTools.Util;
using System.Threading;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    internal class HpHwPrintJob : HwPrintJobBase, IHpHwCancelableJob
    {
        private HpHwControlJob _hpHwControlJob;
        protected IRasterFactory _rasterFactory;
        protected QUARORIO.PrnService.Driver.Common.Raster2PrnLanguageFrontend _r2pl;

        protected HP.IHpPrintInterface _hpPrint;
        /// <summary>
        /// Goes Outside → InJob → InPage as StartPage succeeds, and back one level each time
        /// ClosePage and CloseJob finish. Those methods act only from the matching phase, so
        /// calling them again after a level is closed does nothing.
        /// </summary>
        protected PrnPhase _hpPhase;
        /// <summary>
        /// _autoCutSetting is the cut the page asks for. _autoCut is what the print interface
        /// receives; it is switched off when a nozzle check follows, because EndJob passes the
        /// setting along with the nozzle pattern instead.
        /// </summary>
        protected bool _autoCut;
        protected bool _autoCutSetting;
        protected bool _nozzleCheckInJob;

        /// <summary>
        /// Phase and percent written by TimerCallbackFct and copied onto the response by
        /// ProgressHandler.
        /// </summary>
        private readonly ProgressManaged<CpResponsePhases> jobState;

        /// <summary>
        /// _targetValue is where a progress report of 1 slowly drifts to. The fast factor closes
        /// 10% of a forward gap per tick; the slow factor closes 2% of that drift.
        /// </summary>
        private readonly double _targetValue = 50;
        private readonly double _smoothingFactorFast = 0.1;
        private readonly double _smoothingFactorSlow = 0.02;

        // Execution timer set up to 2 seconds will be executed once per 2 seconds to prevent printer overload.
        private Timer _stausTimer = null;
        /// <summary>
        /// Ensures MeasureStream.Cancel is sent only once, even if another tick runs before the
        /// timer is disposed.
        /// </summary>
        private bool _isCancelationSent = false;
        /// <summary>
        /// Smoothed print progress, kept across timer ticks and never reset within this instance.
        /// </summary>
        private double _currentValue = 0;
        /// <summary>
        /// Stays Never unless the measurement database supplies a label setting that parses.
        /// </summary>
        protected ProofControlAddOnProcessingMode _labelMode = ProofControlAddOnProcessingMode.Never;

        public HpHwPrintJob(HpHwControlJob hpHwControlJob)
        {
            _hpHwControlJob = hpHwControlJob;

            jobState = new ProgressManaged<CpResponsePhases>();
        }

        public HpHwPrintJob()
        {
        }

        protected enum PrnPhase
        {
            Outside,
            InJob,
            InPage
        }

        /// <summary>
        /// Asks the printer to cancel, closes the page as aborted and closes the job, then cancels
        /// the measurement stream if it uses the protocol. Unlike CancelJob, it skips the base
        /// cancel and does not check whether the printer already cancelled.
        /// </summary>
        void IHpHwCancelableJob.Cancel()
        {
            if (_hpPrint != null)
            {
                _hpPrint?.CancelJob();
            }

            ClosePage(false);
            CloseJob();

            if (MeasureStream != null && MeasureStream.UseMeasurementProtocol)
            {
                MeasureStream?.Cancel();
            }
        }

        public override RasterDataSinkContainer GetRasterDataSinkContainer()
        {
            return _r2pl.GetRasterDataSinkContainer();
        }

        public override void StartJob(IcpPrintJob job)
        {
            HoldOnStart();
            base.StartJob(job);
        }

        /// <summary>
        /// Order matters. The stream must exist before PreparePrintAndMeasure and
        /// CreateHpPrintInterface read MeasureStream. The printer job and page are opened before
        /// the raster front end is built on the same stream.
        /// </summary>
        public override void StartPage(IcpPage page, IImageInfo imageInfo)
        {
            base.StartPage(page, imageInfo);

            // print job/measurement job
            EvaluateJobAndGetStream();

            // preparation...
            PreparePrintAndMeasure();

            // create control/page intfs
            _hpPrint = this.CreateHpPrintInterface(this.IsLabelJob());

            // Label jobs skip the protocol start. A failure here throws before any printer job is
            // opened, so _hpPhase is left as it was.
            if (MeasureStream.UseMeasurementProtocol && !IsLabelJob() && !MeasureStream.StartPrinting())
            {
                Logger.LogError("HpHwPrintJob: MeasureStream.StartPrinting fails");
                throw new ProcessingException("HpHwPrintJob: MeasureStream.StartPrinting fails");
            }

            if (!_hpPrint.StartJob())
            {
                Logger.LogError("HpZ9 StartJob fails.");
                throw new ProcessingException("HpZ9 StartJob fails.");
            }

            // The phase advances right after each successful step, so a later cancel closes
            // exactly what was opened.
            _hpPhase = PrnPhase.InJob;

            if (!_hpPrint.StartPage())
            {
                Logger.LogError("HpZ9 StartPage fails.");
                throw new ProcessingException("HpZ9 StartPage fails.");
            }

            _hpPhase = PrnPhase.InPage;

            // prepare
            IcpPrintJobPageCalisetHwSettings caliSettings = page.HwPageSettings.HwCalisetSettings;
            // The factory follows the page's calibration settings and proof style. Its front end
            // wraps _stream and is then bound to the HP print handle.
            _rasterFactory = CreateRasterFactory(caliSettings, page.ProofStyle);
            _rasterFactory.SetPixelPerLine(imageInfo);

            // by constellation: Add for R2pl an additional layer on top of the RasterSink
            _r2pl = _rasterFactory.FrontEnd.Create(ExecutionContext, _stream, imageInfo, caliSettings);

            (_r2pl as HpzR2PlRasterManaged).SetPrintInterface(_hpPrint.HpPrint);
        }

        public override void EndPage()
        {
            // With the protocol on a non-label job, the page is ended normally before measurement
            // is triggered.
            ClosePage(true);

            if (MeasureStream.UseMeasurementProtocol && !IsLabelJob())
            {
                _job.Response.Accepted += ProgressHandler;

                // The timer first fires after 1 s and then every 2 s while EndPrinting runs. The
                // timer and ProgressHandler are removed whether EndPrinting succeeds or fails, and
                // on failure the job is closed before throwing.
                _stausTimer = new Timer(TimerCallbackFct, null, 1000, 2000);

                //EndPrinting triggers measurement
                if (!MeasureStream.EndPrinting())
                {
                    Logger.LogError("HpHwPrintJob: MeasureStream.EndPrinting fails");
                    _job.Response.Accepted -= ProgressHandler;

                    CloseJob();

                    _stausTimer?.Dispose();
                    _stausTimer = null;

                    throw new ProcessingException("HpHwPrintJob: MeasureStream.EndPrinting fails");
                }

                _stausTimer?.Dispose();
                _stausTimer = null;

                _job.Response.Accepted -= ProgressHandler;
            }

            // Reached only on success; _page is cleared once the page is fully finished.
            CloseJob();
            _page = null;
        }

        public bool GetJobStatus(out string status)
        {
            _hpPrint.GetJobStatus(out status);
            return false;
        }


        public override void EndJob()
        {
            bool usingMeasurementProtocol =
                MeasureStream.UseMeasurementProtocol && !IsLabelJob();

            // With the protocol, the stream goes back to the device and _stream is cleared, so
            // MeasureStream reads null afterwards.
            if (usingMeasurementProtocol)
            {
                ExecutingOn.DepositJobStreamForReuse(MeasureStream);
                _stream = null;
            }

            base.EndJob();
            HoldOnEnd();

            // Normally zblack or zcolor is executed at the end of the
            //job and the cut is a feature of that.
            //But if nozzle check req then we have to do it after the job ends.
            if (_nozzleCheckInJob && !usingMeasurementProtocol)
            {
                // The nozzle pattern goes through a separate maintenance stream with the page's
                // cut setting. Example: AutoCut true with NozzleCheckAfter means the job printed
                // without cutting, and the cut comes with this pattern.
                byte[] commandBytes = HpCommands.GetCmdBytes(HpScpCommands.NozzlePattern, _autoCutSetting);
                using (IDualStream stream = ExecutingOn.AllocMaintenanceJobStream(ExecutionContext))
                {
                    stream.Write(commandBytes, 0, commandBytes.Length);
                    stream.Close();
                }
            }
        }

        public override void CancelJob()
        {
            // Holds the printer's CancelJob result, or false when no print interface exists. The
            // measurement stream is cancelled only when this is false and the printer does not
            // already report the processing as cancelled.
            bool needsPrinterCancel = false;
            if (_hpPrint != null)
            {
                needsPrinterCancel = _hpPrint?.CancelJob() ?? false;
            }

            base.CancelJob();

            ClosePage(false);
            CloseJob();

            if (MeasureStream != null
                && MeasureStream.UseMeasurementProtocol && !MeasureStream.IsProcessingCancelledOnPrinter()
                && !needsPrinterCancel)
            {
                MeasureStream?.Cancel();
            }
        }

        /// <summary>
        /// normal == false marks an abort: a warning is logged and " (cancel)" is added to any
        /// error. If the printer refuses EndPage, a ProcessingException is thrown and the phase
        /// stays InPage.
        /// </summary>
        protected void ClosePage(bool normal)
        {
            if (_hpPrint != null)
            {
                String logEnd = String.Empty;
                if (!normal)
                {
                    Logger.LogWarning("Cancelling job during data transfer...");
                    logEnd = " (cancel)";
                }

                if (_hpPhase == PrnPhase.InPage)
                {
                    if (!_hpPrint.EndPage(normal))
                    {
                        Logger.LogError("Hp EndPage{0} failed.", logEnd);
                        throw new ProcessingException("Hp EndPage failed.");
                    }

                    _hpPhase = PrnPhase.InJob;
                }
            }
        }

        protected void CloseJob()
        {
            // Before ending the printer job, checks whether the printer cancelled it. Without the
            // protocol it reads the job status string, where an exception leaves "UNSET" and
            // counts as not cancelled; with it, it uses IsProcessingCancelledOnPrinter. A cancel
            // found either way is raised on the execution context and on the control job.
            if (_hpPrint != null && _hpPhase == PrnPhase.InJob)
            {
                if (!MeasureStream.UseMeasurementProtocol)
                {
                    string jobStatus = "UNSET";

                    try
                    {
                        GetJobStatus(out jobStatus);
                    }
                    catch (Exception)
                    {
                    }

                    if (jobStatus == "CANCELLED")
                    {
                        ExecutionContext.RequestCancel();
                        _hpHwControlJob.SetCancelStatus(true);
                    }
                }
                else if (MeasureStream.UseMeasurementProtocol && MeasureStream.IsProcessingCancelledOnPrinter())
                {
                    ExecutionContext.RequestCancel();
                    _hpHwControlJob.SetCancelStatus(true);
                }

                // If EndJob fails, the exception leaves _hpPhase at InJob.
                if (!_hpPrint.EndJob())
                {
                    Logger.LogError("Hp EndJob failed.");
                    throw new ProcessingException("Hp EndJob failed.");
                }

                _hpPhase = PrnPhase.Outside;
            }
        }

        protected void CheckAutoCut()
        {
            // A nozzle check after the job is taken only from maintenance-type jobs whose purpose
            // is Regular.
            IcpPrintJobMaintenance maintJob = _job as IcpPrintJobMaintenance;
            if (maintJob != null && _job.Purpose == PrintJobPurpose.Regular)
            {
                _nozzleCheckInJob = maintJob.NozzleCheckAfter;
            }

            HPCpPrintJobPageHwSettings hpSettings =
                _job.Pages[0].HwPageSettings as HPCpPrintJobPageHwSettings;
            // Settings that are not the HP type count as cut enabled. Example: AutoCut true with
            // NozzleCheckAfter true gives _autoCutSetting true and _autoCut false.
            _autoCutSetting = hpSettings == null || hpSettings.AutoCut;
            _autoCut = _autoCutSetting && !_nozzleCheckInJob;
        }

        protected virtual bool IsLabelJob()
        {
            return false;
        }

        private void CheckNeedForMeasureAndLabel(out bool needsMeasurement, out bool needsLabel)
        {
            // Get Printer Level Config values
            try
            {
                string labelSettingsValue = string.Empty;
                // A missing or unreadable label setting only logs; an exception is downgraded to a
                // warning and the current _labelMode is kept.
                if (_job.MeasurementDb.GetPrintLabelSettings(out labelSettingsValue) &&
                    !EnumUtil<ProofControlAddOnProcessingMode>.TryParse(labelSettingsValue, ref _labelMode))
                {
                    Logger.LogError("LabelMode can not be found.");
                }
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Label Settings can not be found.");
            }

            // measurement job and all charts require valid position...

            bool hasMeasureJob = _job.HasMeasureJob;
            // Measurement stays requested only if at least one chart still fits after
            // ValidateCharts.
            if (hasMeasureJob)
            {
                ValidateCharts(_page);

                if (!Array.Exists(_job.MeasurementJob.Charts,
                                  x => x.Valid))
                {
                    hasMeasureJob = false;
                }
            }

            // With no label job, labels are off. A cali-strip or spot chart forces them on even
            // when the mode is Never. Otherwise they follow the mode.
            bool hasLabelJob = _labelMode != ProofControlAddOnProcessingMode.Never;
            if (!_job.HasLabelJob)
            {
                hasLabelJob = false;
            }
            else if (this.IsCaliStripChartType() || this.IsSpotColorChartType())
            {
                hasLabelJob = true;
            }

            needsMeasurement = hasMeasureJob;
            // A label is requested only together with a measurement; with no valid chart, both are
            // false.
            needsLabel = hasLabelJob && hasMeasureJob;
        }

        protected virtual void EvaluateJobAndGetStream()
        {
            bool needsMeasurement, needsLabel;
            CheckNeedForMeasureAndLabel(out needsMeasurement, out needsLabel);

            Logger.LogDetail(
                "StartPage: measurementRequested={0} labelRequested={1}",
                needsMeasurement, needsLabel);

            // This stream is what MeasureStream casts and what the print interface and raster
            // front end write to.
            _stream = ExecutingOn.AllocJobStream(
                ExecutionContext, needsMeasurement, needsLabel);
        }

        protected virtual void PreparePrintAndMeasure()
        {
            // Blocks until the measurement device is ready, then sends the page's settings;
            // without the protocol nothing happens.
            if (MeasureStream.UseMeasurementProtocol)
            {
                // add stage to evidence code for cases when messages arrive far too later
                Logger.LogDetail("PreparePrintAndMeasure: waiting for measurement readiness");
                // wait for readiness of device
                MeasureStream.WaitForDeviceReadiness();

                string hpMeasurement =
                    this.GetMeasurementSettings(_page);
                MeasureStream.SetMeasurement(hpMeasurement);
            }
        }

        protected IHpPrintInterface CreateHpPrintInterface(bool isLabelJob)
        {
            // Runs first so _autoCut is set before it is passed to HpJobPacker.
            CheckAutoCut();

            // 24 is the width used if the device leaves the ref argument unchanged.
            int paperWidth = 24;
            string installedHpName =
                ExecutingOn.GetInstalledHpName(
                    ExecutingOn.GetInstalledPrinterType(), ref paperWidth);

            // With no status server the address is "spooler" and the custom paper number is 0.
            var hpStatusServer = ExecutingOn.GetStatusServer(ExecutionContext);
            string statusServer = hpStatusServer?.Address ?? "spooler";
            int customPaperNo = hpStatusServer?.CustomPaperNo ?? 0;

            // check printmode color or bw
            var printMode = _page.HwPageSettings.HwCalisetSettings.Printmode;

            return new HpJobPacker(_job, _page, _imageInfo, _stream,
                installedHpName, statusServer, paperWidth,
                isLabelJob, LabelJobOffsetMm, _autoCut,
                MeasureStream.UseMeasurementProtocol, customPaperNo);
        }

        /// <summary>
        /// Direct cast: null when _stream is null, InvalidCastException when it is another stream
        /// type.
        /// </summary>
        protected MeasurementStream MeasureStream
        {
            get { return (MeasurementStream)_stream; }
        }

        protected virtual double LabelJobOffsetMm
        {
            get
            {
                return 0;
            }
        }

        protected HP.IHpDevice ExecutingOn
        {
            get { return (HP.IHpDevice)base.ExecutingOn; }
        }

        protected virtual IRasterFactory CreateRasterFactory(
            IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            return new QUARORIO.PrnService.Driver.HP.HpRasterFactory(caliSettings, proofType);
        }

        /// <summary>
        /// Disposes the front end, then the factory, then the print interface, nulling each so a
        /// repeated call skips them.
        /// </summary>
        protected override void DoDispose(bool disposing)
        {
            if (_r2pl != null)
            {
                _r2pl.Dispose();
                _r2pl = null;
            }

            if (_rasterFactory != null)
            {
                _rasterFactory.Dispose();
                _rasterFactory = null;
            }

            if (_hpPrint != null)
            {
                _hpPrint.Dispose();
                _hpPrint = null;
            }

            base.DoDispose(disposing);
        }

        protected void ValidateCharts(IcpPage page)
        {
            // takes margins into account
            double measurableLimitRightMm = page.HwPageSettings.PaperSize.Width;
            // The usable width is the paper width minus the left margin.
            measurableLimitRightMm -= page.HwPageSettings.PageMargins.Left;

            Array.ForEach(_job.MeasurementJob.Charts,
                          delegate (IcpMeasureChart chart)
                          {
                              // One extra patch width is added to the chart width. Example: limit
                              // 600 − 10 = 590, 20 patches of 6 → 126. OffsetX 400 and StartX 60
                              // give 400 + 60 − 3 + 126 = 583 < 590, which is valid.
                              double totalChartWidth = chart.PatchCountX * chart.PatchSizeX + chart.PatchSizeX;
                              (chart as CpMeasureChart).Valid =
                                  chart.OffsetX + chart.StartX - (chart.PatchSizeX / 2) + totalChartWidth <
                                  measurableLimitRightMm;

                              if (!chart.Valid)
                              {
                                  Logger.LogWarning("HwMeasureJob: invalid measurement job. ID = {0}",
                                                    _job.MeasurementJob.MeasureJobID);
                                  Logger.LogWarning(
                                      "HwMeasureJob: OffsetX = {0} StartX = {1} DiffX = {2}.",
                                      chart.OffsetX, chart.StartX,
                                      (measurableLimitRightMm - totalChartWidth));
                              }
                          });
        }

        private bool IsCaliStripChartType()
        {
            return Array.Exists(_job.MeasurementJob.Charts, x => x.ChartId == 159); // Calibration Strip Chart = 159
        }

        private bool IsSpotColorChartType()
        {
            return Array.Exists(_job.MeasurementJob.Charts, x => x.ChartType == ChartType.Spot); // Spot = 8
        }

        /// <summary>
        /// Runs on a timer thread every 2 s during EndPrinting. When the context is cancelled, it
        /// cancels measurement once and stops the timer; otherwise it publishes progress.
        /// </summary>
        private void TimerCallbackFct(Object state)
        {
            try
            {
                if (_ctx.IsCancelled())
                {
                    if (!_isCancelationSent)
                    {
                        MeasureStream.Cancel();
                        _isCancelationSent = true;
                        _stausTimer?.Dispose();
                        _stausTimer = null;
                    }
                }
                else
                {
                    int iProgress = MeasureStream.TryGetMeasureProgress();

                    // 24 bit contain 3 x 8bit progress bars
                    int iPrintProgress = (iProgress >> 16) & 0xFF;
                    // Example: 0x1E0000 gives print 30 with measure and label 0, so the Printing
                    // phase gets smoothed 30. The masks keep each value in 0–255, so only the
                    // upper clamp to 100 can change it.
                    int iMeasureProgress = (iProgress >> 8) & 0xFF;
                    int iLabelProgress = (iProgress) & 0xFF;

                    //Defensive
                    iPrintProgress = (iPrintProgress < 0 ? 0 : (iPrintProgress > 100 ? 100 : iPrintProgress));
                    iMeasureProgress = (iMeasureProgress < 0 ? 0 : (iMeasureProgress > 100 ? 100 : iMeasureProgress));
                    iLabelProgress = (iLabelProgress < 0 ? 0 : (iLabelProgress > 100 ? 100 : iLabelProgress));

                    // The later stage wins: label over measure over print. When all three are 0,
                    // jobState is left unchanged.
                    if ((iLabelProgress > 0) && (iLabelProgress <= 100))
                    {
                        jobState.Set(CpResponsePhases.PrintingLabels, iLabelProgress);
                    }
                    else if ((iMeasureProgress > 0) && (iMeasureProgress <= 100))
                    {
                        jobState.Set(CpResponsePhases.Measuring, iMeasureProgress);
                    }
                    else if ((iPrintProgress > 0) && (iPrintProgress <= 100))
                    {
                        jobState.Set(CpResponsePhases.Printing, GetSmoothedValue(iPrintProgress));
                    }
                    _job.Response.GetCurrentAndAcceptChanges();
                }
            }
            catch (Exception)
            {
                // Any exception stops polling for the rest of the page.
                _stausTimer?.Dispose();
                _stausTimer = null;
            }
        }

        /// <summary>
        /// Example for a report of 1 starting from 0: 0 + 50 × 0.02 = 1, then 1 + 49 × 0.02 = 1.98,
        /// which returns 1. From 20, a report of 60 gives 20 + 40 × 0.1 = 24. Gaps under 5 snap to
        /// the report, and drops of 5 or more leave the value unchanged.
        /// </summary>
        public int GetSmoothedValue(int jobProgress)
        {
            var difference = jobProgress - _currentValue;

            if (jobProgress == 1)
            {
                var distance = _targetValue - _currentValue;
                _currentValue += distance * _smoothingFactorSlow;
            }
            else if (Math.Abs(difference) < 5)
            {
                _currentValue = jobProgress;
            }
            else if (difference > 0)
            {
                var newValue = _currentValue + (difference * _smoothingFactorFast);
                _currentValue = newValue;
            }

            return (int)_currentValue;
        }

        /// <summary>
        /// Attached to the response's Accepted event only while EndPage waits on measurement.
        /// </summary>
        private void ProgressHandler(object sender, ChangedEventArgs<IcpResponse> e)
        {
            e.Current.Progress = jobState;
        }
    }
}
