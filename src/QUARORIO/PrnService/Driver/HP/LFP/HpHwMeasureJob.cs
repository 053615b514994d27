/*
 * Drives the printer's built-in measurement for a proof job. StartJob reads the first page's
 * settings, the label mode and the nozzle check flag, takes the device's reusable stream, and
 * reports whether the measurement protocol is active. EndJob waits for the printer to finish and
 * parses one result string per chart, or per spot, into a MeasurementDataWrapper2 on each chart.
 * It then updates and writes the data, hands the stream back when a label follows, and disposes.
 * _job and _stream carry the state from StartJob to EndJob.
 */
using System;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Types;
using QUARORIO.Measurement;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.HP.LFP.CpAction;
using QUARORIO.PrnShared.Uitls;
using System.Linq;
using QUARORIO.PrnService.Driver.Hp.Measurement;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    class HpHwMeasureJob : HwMeasureJobBase, IHpHwCancelableJob
    {
        readonly HpHwControlJob _hpHwControlJob;

        /// <summary>
        /// Set by StartJob. When it is false, EndJob skips all waiting and parsing.
        /// </summary>
        bool _isMeasurementAvailable;

        /// <summary>
        /// Passed as the first two arguments of every MeasurementDataWrapper2 created in
        /// AcquireMeasurement.
        /// </summary>
        const string D50ConstStr = "D50";
        const string TwoDegreeConstStr = "twoDegree";

        protected bool _autoCutSetting;
        protected bool _nozzleCheckInJob;
        string _deviceName = "unknown";

        protected ProofControlAddOnProcessingMode _labelMode = ProofControlAddOnProcessingMode.DevicePriority;

        public HpHwMeasureJob(HpHwControlJob hpHwControlJob)
        {
            _hpHwControlJob = hpHwControlJob;
        }

        /// <summary>
        /// Only the first page's hardware settings are used. Missing or non-HP settings make
        /// AutoCut default to true.
        /// </summary>
        public override bool StartJob(IcpPrintJob job)
        {
            _job = job;
            var pageSettings = _job.Pages[0].HwPageSettings as HPCpPrintJobPageHwSettings;
            
            _autoCutSetting = pageSettings == null || pageSettings.AutoCut;

            string labelMode;
            if (_job.MeasurementDb.GetPrintLabelSettings(out labelMode))
            {
                // If the stored label mode does not parse, _labelMode keeps DevicePriority and an
                // error is logged.
                if (!global::BasicTools.Util.EnumUtil<ProofControlAddOnProcessingMode>.TryParse(labelMode, ref _labelMode))
                {
                    Logger.LogError("LabelMode can not be found.");
                }
            }

            // We are not in the ctor because the IcpPage 
            // (where we can resolve if we have NozzleCheck) is init later
            var dlJob = _job as IcpPrintJobMaintenance;
            // The nozzle check flag is taken only from maintenance jobs whose purpose is JobTypeA;
            // otherwise it keeps its previous value.
            if (dlJob != null && _job.Purpose == PrintJobPurpose.JobTypeA)
            {
                _nozzleCheckInJob = dlJob.NozzleCheckAfter;
            }
            // Takes the stream the device holds for reuse. Its UseMeasurementProtocol flag decides
            // whether this job measures at all.
            _stream = ExecutingOn.ReuseJobStream();
            _isMeasurementAvailable = MeasureStream.UseMeasurementProtocol;
            return _isMeasurementAvailable;
        }

        public override void StartWaitingForResult()
        {
            // No Implementation
        }

        void IHpHwCancelableJob.Cancel()
        {
            //Dispose is called near AcquireMeasurement via EndJob, which causes our MeasurementData to be nulled right when AcquireMeasurement is being run
            //This can lead to an exception being thrown, if MeasurementManaged.CreatecpSpectral is called with a null pointer
            if (MeasureStream?.UseMeasurementProtocol ?? false)
            {
                 MeasureStream?.Cancel();
            }
        }

        /// <summary>
        /// A successful wait leads to parsing, writing and, when a label is expected, returning the
        /// stream to the device. A failed wait is ignored only if the printer itself cancelled
        /// processing; otherwise ProcessingException is thrown, and _job and Dispose below are
        /// skipped.
        /// </summary>
        public override void EndJob()
        {
            if (_isMeasurementAvailable)
            {
                if (MeasureStream.WaitForProcessEnd())
                {
                    AcquireMeasurement();
                    UpdateMeasurementData(_job);
                    WriteMeasurementData(_job);
                    if (MeasureStream.IsLabelExpected)
                    {
                        ExecutingOn.DepositJobStreamForReuse(MeasureStream);
                        // Cleared after being deposited, so this job no longer holds the stream
                        // that the device keeps for the label run.
                        _stream = null;
                    }
                }
                else if (!MeasureStream.IsProcessingCancelledOnPrinter())
                {
                    Logger.LogError("Hp Measurement WaitForProcessEnd fails.");
                    throw new QUARORIO.Measurement.ProcessingException("Hp Measurement WaitForProcessEnd fails.");
                }
            }

            _job = null;

            Dispose();
        }

        /// <summary>
        /// The HP printer dries the chart as part of its own measuring run and reports no separate
        /// drying phase, so there is no drying time to wait for.
        /// </summary>
        public override int DryingTime
        {
            get { return 0; }
        }

        /// <summary>
        /// Sums height/10 for the first page plus 10 and 10 per patch row for each valid chart. For
        /// example, a height of 3000 with charts of 20 and 15 rows gives 300 + 210 + 160 = 670.
        /// </summary>
        public override int MeasurementTime
        {
            // 0,1s / 1mm + 0,1s / Patch Column
            get
            {
                var measureTimeMs = 0;
                measureTimeMs += (int)(_job.Pages[0].JobSize.height / 10);

                foreach (var chart in _job.MeasurementJob.ValidCharts)
                {
                    measureTimeMs += 10;
                    measureTimeMs += chart.PatchCountY * 10;
                }

                return measureTimeMs;
            }
        }

        /// <summary>
        /// Always M2, whatever the job or chart.
        /// </summary>
        public override StandardProofControlFilter GetFilter(IcpPrintJob job, IcpMeasureChart chart)
        {
            return StandardProofControlFilter.M2;
        }

        public override string GetBacking()
        {
            // Missing or non-HP page settings fall back to the enum's default value, which is
            // compared like any other. Any backing except WhiteBacking yields "Black".
            var pageSettings = _job.Pages[0].HwPageSettings as HPCpPrintJobPageHwSettings;
            var backing = pageSettings != null ? pageSettings.MeasurementDeviceBacking : default(InternalMeasurementDeviceBackings);
            return (backing == InternalMeasurementDeviceBackings.WhiteBacking) ? "White" : "Black";
        }

        /// <summary>
        /// Stays "unknown" until AcquireMeasurement parses a result, and then holds the device from
        /// the last parsed result.
        /// </summary>
        public override string GetDeviceName()
        {
            return _deviceName;
        }

        /// <summary>
        /// The first valid chart decides the mode for all charts. In patch mode there is one result
        /// string per chart, indexed in chart order. In spot mode there is one string per spot,
        /// with the index running across charts, so charts with 3 and 2 spots read indices 0–2 and
        /// then 3–4.
        /// </summary>
        void AcquireMeasurement()
        {
            var firstChart = _job.MeasurementJob.ValidCharts.ElementAt(0);
            if (!firstChart.IsSpotMeasurement)
            {
                var strIdx = 0;
                foreach (var chart in _job.MeasurementJob.ValidCharts)
                {
                    string strResult = MeasureStream.TryGetMeasureResult(strIdx++);

                    if (string.IsNullOrEmpty(strResult))
                    {
                        // strIdx has already been incremented, so the logged chart number is
                        // one-based; the first chart logs 1.
                        Logger.LogWarning("HwMeasureJob: Skipping empty measurement results received for chart {0}", strIdx);
                        continue;
                    }

                    var md = new HpMeasurementData(strResult, chart.PatchCount, chart.PatchCountX);
                    _deviceName = md.Device;
                    var dataWrapper = new MeasurementDataWrapper2(D50ConstStr, TwoDegreeConstStr, (ushort)GetFilter(_job, chart), 0, true);

                    // Integer step between spectral samples. For example, a span of 300 with 31
                    // samples per patch gives 300 / 30 = 10, and fractions are truncated.
                    int spectrumRange = (HpMeasurementData.EndSpectrum - HpMeasurementData.StartSpectrum) / (md.PatchData[0].SpectralData.Length - 1);
                    dataWrapper.InitData(chart.Patches.Length, md.PatchData[0].SpectralData.Length, HpMeasurementData.StartSpectrum, spectrumRange, HpMeasurementData.SpectrumRange);

                    // The result must hold at least as many patch entries as the chart has
                    // patches. Index values come from the chart's target patches, while spectra
                    // and Lab values come from the measurement.
                    for (int i = 0; i < chart.Patches.Length; i++)
                    {
                        dataWrapper.SetSpectrumResults(i, md.PatchData[i].SpectralData);
                        t_labResult2 cp = chart.Patches[i];
                        dataWrapper.SetIndexResults(i, cp.c, cp.m, cp.y, cp.k, cp.ch5, cp.ch6, cp.ch7, cp.ch8);
                        dataWrapper.SetLabResults(i, md.PatchData[i].L, md.PatchData[i].A, md.PatchData[i].B);
                    }

                    // A chart whose result string was empty skipped this step and keeps whatever
                    // DataWrapper it had before.
                    chart.DataWrapper = dataWrapper;
                }
            }
            else
            {
                var strIdx = 0;
                foreach (var chart in _job.MeasurementJob.ValidCharts)
                {
                    // Created on the first non-empty spot result and sized to all of the chart's
                    // spots. If every spot result is empty, the chart's DataWrapper is never
                    // assigned.
                    MeasurementDataWrapper2 dataWrapper = null;
                    for (int i = 0; i < chart.Spots.Length; i++)
                    {
                        string strResult = MeasureStream.TryGetMeasureResult(strIdx);
                        strIdx++;

                        if (string.IsNullOrEmpty(strResult))
                        {
                            Logger.LogWarning("HwMeasureJob: Skipping empty measurement results received for chart {0}",
                                i);
                            continue;
                        }

                        var md = new HpMeasurementData(strResult, 1, 1);
                        _deviceName = md.Device;

                        if (dataWrapper == null)
                        {
                            dataWrapper = new MeasurementDataWrapper2(D50ConstStr, TwoDegreeConstStr,
                                (ushort)GetFilter(_job, chart), 0, true);

                            int spectrumRange = (HpMeasurementData.EndSpectrum - HpMeasurementData.StartSpectrum) /
                                                (md.PatchData[0].SpectralData.Length - 1);

                            dataWrapper.InitData(chart.Spots.Length, md.PatchData[0].SpectralData.Length,
                                HpMeasurementData.StartSpectrum, spectrumRange, HpMeasurementData.SpectrumRange);

                            chart.DataWrapper = dataWrapper;
                        }

                        dataWrapper.SetSpectrumResults(i, md.PatchData[0].SpectralData);
                        // For spots, the spot number is stored as the first index value and the
                        // other seven are zero.
                        dataWrapper.SetIndexResults(i, i, 0, 0, 0, 0, 0, 0, 0);
                        dataWrapper.SetLabResults(i, md.PatchData[0].L, md.PatchData[0].A, md.PatchData[0].B);
                    }

                }
            }
        }
        protected bool IsLabelContainedInJob()
        {
            // True only when at least one chart has a usable label and the job also carries a
            // label job.
            return (Array.Exists(_job.MeasurementJob.Charts, chart => HasValidLabel(chart)) && _job.HasLabelJob);
        }


        protected bool HasValidLabel(IcpMeasureChart chart)
        {
            // The label file must exist on disk when this runs, and the chart must be valid.
            return (!string.IsNullOrEmpty(chart.LabelPath) &&
                        System.IO.File.Exists(chart.LabelPath) &&
                        chart.Valid);
        }


        protected MeasurementStream MeasureStream
        {
            // An explicit cast, so a stream of another type throws InvalidCastException, while a
            // null stream reads as null.
            get { return (MeasurementStream)_stream; }
        }

        protected IHpDevice ExecutingOn
        {
            get { return (IHpDevice)base.ExecutingOn; }
        }

    }
}
