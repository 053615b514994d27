/*
 * Drives an Epson print job through a print interface and an optional measurement protocol.
 * StartPage decides whether measurement and a label are needed and allocates the job stream. It
 * then prepares measurement, creates the print interface (EpHt or EpHtm), opens a job and a page
 * on it, and builds the raster front end that feeds it. EndPage closes the interface's page and
 * job and ends measurement printing. EndJob hands a measurement stream back to the device for
 * reuse and may send a nozzle pattern afterwards. _epPhase records how far the interface was
 * opened, so closing and cancelling undo only the steps that were started.
 */
using System;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Utils;
using QUARORIO.PrnShared.Common.CpAction;

using BasicTools.Util;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Epson;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Epson;
using QUARORIO.PrnShared.Epson.SCPx300;
using QUARORIO.PrnShared.Epson.SCPx300.Capabilities;
using QUARORIO.PrnShared.Epson.SCPx300.CpAction;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Epson.SCPx300
{
    /// <summary>
    /// Each page opens and closes its own job on the print interface, because EndPage ends both the
    /// page and the job there.
    /// </summary>
    internal class EpHwPrintJob : HwPrintJobBase, IEpHwCancelableJob
    {
        #region Member

        protected IRasterFactory _rasterFactory;
        protected Raster2PrnLanguageFrontend _r2pl;
        protected IEpPrintInterface _epPrint;

        /// <summary>
        /// Overwritten from the measurement database's label setting; any mode other than
        /// MeasurementOnly asks for a label.
        /// </summary>
        protected ProofControlAddOnProcessingMode _labelMode = ProofControlAddOnProcessingMode.MeasurementOnly;

        /// <summary>
        /// Set only after each open step succeeds, so ClosePrnFile knows which end calls are still
        /// owed.
        /// </summary>
        protected PrnPhase _epPhase;

        /// <summary>
        /// _autoCutSetting is the page's configured value, and _autoCut is what the print interface
        /// gets. _autoCut is switched off when a nozzle check follows the job.
        /// </summary>
        protected bool _autoCut;
        protected bool _autoCutSetting;
        protected bool _nozzleCheckInJob;

        #endregion

        /// <summary>
        /// Ends the print interface as a cancellation and cancels any measurement stream. Unlike
        /// CancelJob, this does not call base.CancelJob.
        /// </summary>
        void IEpHwCancelableJob.Cancel()
        {
            ClosePrnFile(false);
            if (MeasureStream != null)
                MeasureStream.Cancel();
        }
        /// <summary>
        /// _r2pl is created in StartPage, so this is only usable after a page has been started.
        /// </summary>
        public override RasterDataSinkContainer GetRasterDataSinkContainer()
        {
            return _r2pl.GetRasterDataSinkContainer();
        }

        public override void StartJob(IcpPrintJob job)
        {
            // Paired with HoldOnEnd at the end of EndJob.
            HoldOnStart();
            base.StartJob(job);
        }

        public override void StartPage(IcpPage page, IImageInfo imageInfo)
        {
            // The order matters. The stream has to be allocated before PreparePrintAndMeasure and
            // CreateEpPrintInterface use it, and the raster front end is built last so it can be
            // bound to the open print interface.
            base.StartPage(page, imageInfo);
            EvaluateJobAndGetStream();
            PreparePrintAndMeasure();

            _epPrint = CreateEpPrintInterface(IsLabelJob());
            
            // Label jobs, which a derived class marks through IsLabelJob, skip the measurement
            // start/end calls even when the protocol is in use.
            if (MeasureStream.UseMeasurementProtocol && IsLabelJob() == false)
            {
                if (!MeasureStream.StartPrinting())
                {
                    Logger.LogError("EpHwPrintJob: MeasureStream.StartPrinting fails");
                    throw new ProcessingException("EpHwPrintJob: MeasureStream.StartPrinting fails");
                }
            }

            if (!_epPrint.StartJob())
            {
                Logger.LogError("Epson StartJob fails.");
                throw new ProcessingException("Epson StartJob fails.");
            }
            // If StartPage fails after this point, the phase stays InJob, and ClosePrnFile then
            // ends only the job.
            _epPhase = PrnPhase.InJob;

            if (!_epPrint.StartPage())
            {
                Logger.LogError("Epson StartPage fails.");
                throw new ProcessingException("Epson StartPage fails.");
            }
            _epPhase = PrnPhase.InPage;

            IcpPrintJobPageCalisetHwSettings caliSettings = page.HwPageSettings.HwCalisetSettings;
            _rasterFactory = CreateRasterFactory(caliSettings, page.ProofStyle);
            _rasterFactory.SetPixelPerLine(imageInfo);
            // The front end writes into the same job stream that the print interface and
            // measurement use.
            _r2pl = _rasterFactory.FrontEnd.Create(ExecutionContext, _stream, imageInfo, caliSettings);
            (_r2pl as EpR2PlRasterManaged).SetPrintInterface(_epPrint.EpPrint);
        }

        public override void EndPage()
        {
            // Closes the interface's page and job before measurement printing is ended; a failure
            // on either side throws ProcessingException.
            ClosePrnFile(true);
            if (MeasureStream.UseMeasurementProtocol && IsLabelJob() == false)
            {
                if (!MeasureStream.EndPrinting())
                {
                    Logger.LogError("EpHwPrintJob: MeasureStream.EndPrinting fails");
                    throw new ProcessingException("EpHwPrintJob: MeasureStream.EndPrinting fails");
                }
            }

            base.EndPage();
        }

        public override void EndJob()
        {
            // Worked out before base.EndJob, while the stream is still held.
            bool measurementJobIsUsed = MeasureStream.UseMeasurementProtocol && IsLabelJob() == false;
            if (measurementJobIsUsed)
            {
                // The stream goes to the device for reuse and _stream is cleared, so the job no
                // longer holds it when base.EndJob runs; MeasureStream is null from then on.
                ExecutingOn.DepositJobStreamForReuse(MeasureStream);
                _stream = null;
            }

            base.EndJob();
            HoldOnEnd();

            //
            // special treatment for nozzle check request
            //
            if (_nozzleCheckInJob && !measurementJobIsUsed)
            {
                // Sent only when no measurement ran. It uses the configured _autoCutSetting, not
                // the _autoCut that CheckAutoCut turned off, and goes on a separate maintenance
                // stream after the hold is released.
                var cmd = EpCommands.GetCmdBytes(EpScpCommands.NozzlePattern, _autoCutSetting);
                using (var s = ExecutingOn.AllocMaintenanceJobStream(ExecutionContext))
                {
                    s.Write(cmd, 0, cmd.Length);
                    s.Close();
                }
            }
        }
        public override void CancelJob()
        {
            // Runs the base cancel first, then closes the interface as a cancellation; the close
            // may still throw if the Epson end calls fail.
            base.CancelJob();
            ClosePrnFile(false);
            if (MeasureStream != null)
                MeasureStream.Cancel();
        }

        /// <summary>
        /// Unwinds InPage to InJob to Outside in order. It does nothing if no interface was created
        /// or the phase is already Outside, so a second call adds nothing. A failed end call throws
        /// and leaves the phase where it was.
        /// </summary>
        protected void ClosePrnFile(bool normal)
        {
            if (_epPrint != null)
            {
                string cancel = String.Empty;
                if (!normal)
                {
                    Logger.LogWarning("Cancelling job during data transfer...");
                    cancel = " (cancel)";
                }

                if (_epPhase == PrnPhase.InPage)
                {
                    if (!_epPrint.EndPage(normal))
                    {
                        Logger.LogError("Epson EndPage{0} failed.", cancel);
                        throw new ProcessingException("Epson EndPage failed.");
                    }
                    _epPhase = PrnPhase.InJob;
                }

                if (_epPhase == PrnPhase.InJob)
                {
                    if (!_epPrint.EndJob())
                    {
                        Logger.LogError("Epson EndJob{0} failed.", cancel);
                        throw new ProcessingException("Epson EndJob failed.");
                    }
                    _epPhase = PrnPhase.Outside;
                }
            }
        }

        /// <summary>
        /// A nozzle check after the job is taken only from maintenance jobs whose purpose is
        /// Regular. Autocut comes from the first page and defaults to true when that page's
        /// settings are not Epson settings. Example: AutoCut true and NozzleCheckAfter true give
        /// _autoCutSetting true and _autoCut false.
        /// </summary>
        protected void CheckAutoCut()
        {
            IcpPrintJobMaintenance mtJob = _job as IcpPrintJobMaintenance;
            if (mtJob != null && _job.Purpose == PrintJobPurpose.Regular)
                _nozzleCheckInJob = mtJob.NozzleCheckAfter;

            EpCpPrintJobPageHwSettings epHwSettings = _job.Pages[0].HwPageSettings as EpCpPrintJobPageHwSettings;
            _autoCutSetting = epHwSettings == null || epHwSettings.AutoCut;
            _autoCut = _autoCutSetting && !_nozzleCheckInJob;
        }

        /// <summary>
        /// A derived class returns true to mark label jobs.
        /// </summary>
        protected virtual bool IsLabelJob()
        {
            return false;
        }

        private void CheckNeedForMeasureAndLabel(out bool needsMeasurement, out bool needsLabel)
        {
            #region Check if Label needed

            // If the label setting is missing or cannot be parsed, this only logs, and _labelMode
            // keeps its current value.
            try
            {
                string labelSetting = String.Empty;
                if (_job.MeasurementDb.GetPrintLabelSettings(out labelSetting))
                {
                    if (!EnumUtil<ProofControlAddOnProcessingMode>.TryParse(labelSetting,
                                                                                    ref _labelMode))
                    {
                        Logger.LogError("LabelMode can not be found.");
                    }
                }
            }
            catch (Exception)
            {
                Logger.LogWarning("Label Settings can not be found.");
            }

            #endregion
            // Measurement is dropped when no chart fits on the page after ValidateCharts.
            bool needsMeasure = _job.HasMeasureJob;
            if (needsMeasure)
            {
                ValidateCharts(_page);
                if (!Array.Exists(_job.MeasurementJob.Charts, x => x.Valid))
                {
                    needsMeasure = false;
                }
            }

            // Label mode alone is not enough: a label job must exist. With one, a chart matching
            // IsCaliStripChartType or IsSpotColorChartType forces a label even in MeasurementOnly
            // mode.
            bool needsLabelLocal = (_labelMode != ProofControlAddOnProcessingMode.MeasurementOnly);
            if (!_job.HasLabelJob)
                needsLabelLocal = false;

            else if (IsCaliStripChartType() || IsSpotColorChartType())
                needsLabelLocal = true;

            needsMeasurement = needsMeasure;
            // A label is requested only together with measurement. Example: a label job with a
            // spot color chart but no valid chart gives needsLabel false.
            needsLabel = needsLabelLocal & needsMeasure;
        }

        protected virtual void EvaluateJobAndGetStream()
        {
            //
            // Check the needs and allocate the job stream
            //
            bool measurementRequested, labelRequested;
            CheckNeedForMeasureAndLabel(out measurementRequested, out labelRequested);

            Logger.LogDetail("StartPage: measurementRequested={0} labelRequested={1}",
                measurementRequested, labelRequested);

            // The device picks the stream from the two flags. MeasureStream later casts it to
            // MeasurementStream, so the result must be of that type.
            _stream = ExecutingOn.AllocJobStream(ExecutionContext, measurementRequested, labelRequested);
        }

        protected virtual void PreparePrintAndMeasure()
        {
            // When the protocol is in use, this waits for the device first and then sends the
            // measurement instructions built from the page.
            if (MeasureStream.UseMeasurementProtocol)
            {
                Logger.LogDetail("PreparePrintAndMeasure: waiting for measurement readiness");
                MeasureStream.WaitForDeviceReadiness();

                string measureInstr = GetMeasurementSettings(_page);
                MeasureStream.SetMeasurement(measureInstr);
            }
        }

        protected IEpPrintInterface CreateEpPrintInterface(bool isLabelJob)
        {
            // Runs first so that _autoCut is set before either interface is constructed.
            CheckAutoCut();
            string installedPrinterType = ExecutingOn.GetInstalledPrinterType();

            try
            {
                System.Xml.XmlDocument docXml = new System.Xml.XmlDocument();
                docXml.LoadXml(_job.JobXml4Printimage);
                // A job XML purpose of PaperFeedAdjustment selects EpHt with its last flag true.
                // Unparsable XML or a missing node is caught, logged as a warning, and falls
                // through to normal selection.
                if (docXml.SelectSingleNode("JobXML/Settings/purpose").InnerText == "PaperFeedAdjustment")
                {
                    return new EpHt(_job, _page, _imageInfo, _stream, isLabelJob, LabelJobOffsetMm, _autoCut, MeasureStream.UseMeasurementProtocol, true, installedPrinterType);
                }
            }
            catch (Exception)
            {
                Logger.LogWarning("Job purpose can not be found.");
            }

            EpPrintMode ept = _page.HwPageSettings.HwCalisetSettings.Printmode as EpPrintMode;
            bool isJm5000Active = false;

            // Guards against a null stream, unlike the paper-feed branch above, which reads
            // MeasureStream directly.
            if (MeasureStream != null)
            {
                isJm5000Active = MeasureStream.UseMeasurementProtocol;
            }
            
            // Hanlde Proof
            if (_page.ProofStyle == ProofType.DotProof || RegistryConfig.IsDotProofCaliModeActive)
            {
                // The cast throws if the print mode is null or not a PrintMode. EpHt is used only
                // for dot proofs in a Quarorio print mode; everything else goes through EpHtm.
                if (((PrintMode)ept).QuarorioPrintMode)
                {
                    return new EpHt(_job, _page, _imageInfo, _stream, isLabelJob, LabelJobOffsetMm, _autoCut, isJm5000Active, false,
                        installedPrinterType);
                }
            }

            return new EpHtm(_job, _page, _imageInfo, _stream, installedPrinterType,isLabelJob, LabelJobOffsetMm, _autoCut, isJm5000Active);

        }

        /// <summary>
        /// Override point so that derived jobs can supply another raster factory.
        /// </summary>
        protected virtual IRasterFactory CreateRasterFactory(
            IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            return new EpRasterFactory(caliSettings, proofType);
        }

        protected override void DoDispose(bool disposing)
        {
            // Disposes the objects in the reverse of their creation order in StartPage: the front
            // end, then the raster factory, then the print interface.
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
            if (_epPrint != null)
            {
                _epPrint.Dispose();
                _epPrint = null;
            }
            base.DoDispose(disposing);
        }

        protected void ValidateCharts(IcpPage page)
        {
            // The measurable right limit is the paper width minus the left margin.
            double measurableLimitRightMm = page.HwPageSettings.PaperSize.Width;
            measurableLimitRightMm -= page.HwPageSettings.PageMargins.Left;

            Array.ForEach(_job.MeasurementJob.Charts, chart =>
                                                          {
                                                              // The chart width counts one patch more than
                                                              // PatchCountX. Example: a paper width of 330 and a
                                                              // margin of 5 give a limit of 325. Twenty patches of
                                                              // 6 give a width of 126, so with an OffsetX of 10
                                                              // and a StartX of 20 the chart reaches 156 and is
                                                              // valid, because the test is strict.
                                                              double chartSizeX = (chart.PatchCountX * chart.PatchSizeX) + chart.PatchSizeX;
                                                              (chart as CpMeasureChart).Valid = (chart.OffsetX + chart.StartX + chartSizeX) < measurableLimitRightMm;
                                                              if (!chart.Valid)
                                                              {
                                                                  Logger.LogWarning("HwMeasureJob: invalid measurement job. ID = {0}",
                                                                          _job.MeasurementJob.MeasureJobID);
                                                                  Logger.LogWarning("HwMeasureJob: OffsetX = {0} StartX = {1} DiffX = {2}.",
                                                                          chart.OffsetX, chart.StartX, measurableLimitRightMm - chartSizeX);
                                                              }
                                                          });
        }

        /// <summary>
        /// Zero here; a derived class can shift label jobs.
        /// </summary>
        protected virtual double LabelJobOffsetMm
        {
            get { return 0; }
        }

        /// <summary>
        /// A null _stream gives null, as after EndJob; a stream of any other type throws
        /// InvalidCastException.
        /// </summary>
        protected MeasurementStream MeasureStream
        {
            get { return (MeasurementStream)_stream; }
        }

        /// <summary>
        /// Null when the device does not implement IEpDevice.
        /// </summary>
        protected IEpDevice ExecutingOn
        {
            get { return base.ExecutingOn as IEpDevice; }
        }

        private bool IsCaliStripChartType()
        {
            return Array.Exists(_job.MeasurementJob.Charts, chart => chart.ChartId == 159);
        }

        private bool IsSpotColorChartType()
        {
            return Array.Exists(_job.MeasurementJob.Charts, chart => chart.ChartType == CPTypes.System.ChartType.SpotColorChart);
        }

        /// <summary>
        /// The values follow the nesting order in which the print interface is opened.
        /// </summary>
        protected enum PrnPhase
        {
            Outside = 0,
            InJob = 1,
            InPage = 2
        }

        public enum AccelValue
        {
            ACCEL_VALUE_OFF = 0,
            ACCEL_VALUE_ON = 1
        }
    }
}
