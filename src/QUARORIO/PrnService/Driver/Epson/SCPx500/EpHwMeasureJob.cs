/*
 * Runs the measurement side of a print job on a printer with a built-in measuring device. StartJob
 * reads the auto cut, label mode and nozzle check settings, reuses the job stream and reports
 * whether that stream speaks the measurement protocol. EndJob blocks in WaitForProcessEnd while a
 * timer polls printer status and raises measure-state events. On success it stops the timer, turns
 * each result string into a spectral and Lab data wrapper on its chart, passes the job to the base
 * update and write steps, and deposits the stream for a following label job when one is expected.
 */
using System;
using System.Linq;
using System.Threading;
using System.Xml.Schema;

using BasicTools;
using BasicTools.Logging;
using BasicTools.Util;

using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Definitions;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Types;

using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Epson;
using QUARORIO.PrnShared.Epson.SCPx500.CpAction;

using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Epson.Status;
using QUARORIO.PrnService.Driver.Epson.Measurement;
using System.IO;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.Measurement;
using MeasureProcessingException = QUARORIO.Measurement.ProcessingException;

namespace QUARORIO.PrnService.Driver.Epson.SCPx500
{
    internal class EpHwMeasureJob : HwMeasureJobBase, IEpHwCancelableJob
    {
        /// <summary>
        /// Returned by GetDeviceName. It holds the Device of the most recently parsed result, or
        /// unknown before any.
        /// </summary>
        private string _deviceName = "unknown";
        /// <summary>
        /// One timer per instance, so concurrent measure jobs keep their own timer.
        /// </summary>
        private Timer _stausTimer;
        /// <summary>
        /// Set by StartJob. When false, EndJob skips polling and result handling entirely.
        /// </summary>
        private bool _isMeasurementAvailable;
        protected bool _autoCutSetting;
        protected bool _nozzleCheckInJob;
        /// <summary>
        /// Becomes true once InkDrying is seen and is reset before EndJob's wait, so WaitPrinting
        /// reports Prepairing before drying and Measuring after it.
        /// </summary>
        private bool _driedJob;
        /// <summary>
        /// Stays CutStrip unless the measurement database yields a label mode setting.
        /// </summary>
        protected ProofControlAddOnProcessingMode _labelMode = ProofControlAddOnProcessingMode.CutStrip;

		private const string D50ConstStr = "D50";
		private const string TwoDegreeConstStr = "twoDegree";

		/// <summary>
		/// called once at the beginning of a job</summary>
		public override bool StartJob(IcpPrintJob job)
		{
			_job = job; // must be assigned at first since the design structure is strange

			// get "auto cut" setting if application allows this
			var pageHwSettings = _job.Pages[0].HwPageSettings as EpCpPrintJobPageHwSettings;
            // Auto cut is on when the first page's settings are not the printer-specific type or
            // when they enable it.
            _autoCutSetting = pageHwSettings == null || pageHwSettings.AutoCut == true;


			string labelMode;
			if (_job.MeasurementDb.GetPrintLabelSettings(out labelMode))
			{
				// An unparsable setting is only logged; the job continues.
				if (!EnumUtil<ProofControlAddOnProcessingMode>.TryParse(labelMode, ref _labelMode))
				{
					Logger.LogError("LabelMode can not be found.");
				}
			}

			var maintenanceJob = _job as IcpPrintJobMaintenance;
            // The nozzle check flag comes only from maintenance-capable jobs of Standard purpose.
            // Otherwise the flag keeps its current value.
            if (maintenanceJob != null && _job.Purpose == PrintJobPurpose.Standard)
            {
                _nozzleCheckInJob = maintenanceJob.NozzleCheckAfter;
            }

			_stream = ExecutingOn.ReuseJobStream();
            
			// MeasureStream casts the stream, so a stream of another type throws
			// InvalidCastException here.
			_isMeasurementAvailable = MeasureStream.UseMeasurementProtocol;

			return _isMeasurementAvailable;
		}

		/// <summary>
		/// starts a thread that waits for a result from measurement device</summary>
        public override void StartWaitingForResult()
		{
		}


		void IEpHwCancelableJob.Cancel()
		{
			// The null-conditional checks make this a no-op when no stream is held, for example
			// after EndJob deposited it. Only a stream in measurement mode is told to cancel.
			if (MeasureStream?.UseMeasurementProtocol ?? false)
			{
				MeasureStream?.Cancel();
			}
		}


		/// <summary>
		/// Timer CallbackFunction
		/// </summary>
		/// <param name="state"></param>
		private void TimerCallbackFct(object state)
		{

			// Copy From Device
			IEpStatusServer statusServer = ExecutingOn.GetStatusServer(ExecutionContext);
			// This runs on a timer thread during EndJob's wait. When there is no status server,
			// that tick reports nothing.
			if (statusServer != null)
			{
				statusServer.ReadStatus();

				EpStateId state1 = (EpStateId)statusServer.PrinterState;
				// States not listed below fall through the switch without any event.
				switch (state1)
				{
					// These printer states all map to Ready.
					case EpStateId.ReadyAct:    // PPU ReadyAct
					case EpStateId.PromptWait:    // US
					case EpStateId.HeaterCoolingWait:    // Japan
						OnInternalMeasureStateChanged(new MeasureStateEventArgs(States.Ready));
						break;
					// Off-Line Set Status
					case EpStateId.WaitingForPrinting:
					case EpStateId.HeadLock:
					case EpStateId.DryTimeFunctionPrintingUSA:
					case EpStateId.Maintenance:
					case EpStateId.SCTMode:
					case EpStateId.Error:
						// Each of these states reports Failed and logs the printer's error code.
						Logger.LogWarning("Error state for epson measure job, error is {0}", (EpErrorId)statusServer.PrinterError);
						OnInternalMeasureStateChanged(new MeasureStateEventArgs(States.Failed));
						break;

					// Transitional states are only logged and leave the reported state unchanged.
					case EpStateId.CleaningRequested:    // SCT Maintenance should be executed.
					case EpStateId.Parking:			      // Waiting for SCT Maintenance to finish
					case EpStateId.FeedingRequested:	      // Waiting for Feed request response. 
					case EpStateId.MediaJamRequested:	 // Stauts for Error Status.
					case EpStateId.Filling:			      // Filling ink
					case EpStateId.DryingTimeSet:	      // setting press-drying time
						Logger.LogMessage(state1.ToString());
						break;

					// 출력 중
					case EpStateId.WaitPrinting: //Stop State : Waiting for previous image is pringint to complete.
						// Progress is 0 when no stream is held.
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

					// Drying is latched here so that later WaitPrinting ticks report Measuring.
					case EpStateId.InkDrying:
						_driedJob = true;
						Logger.LogDetail("Drying state for epson measure job");
						OnInternalMeasureStateChanged(new MeasureStateEventArgs(States.Drying));
						break;

					case EpStateId.Unknown:
						Logger.LogMessage("Unknown state for epson measure job");
						break;
				}
			}
		}


		/// <summary>
		/// called once at the end of a job</summary>
        public override void EndJob()
		{
			if (_isMeasurementAvailable == true)
			{
				try
				{
					_driedJob = false;
					// The first poll comes one second after start, then every two seconds for as
					// long as WaitForProcessEnd blocks.
					_stausTimer = new Timer(TimerCallbackFct, null, 1000, 2000);

					// measurement job is supposed to run parallel to printing since printing job might be limited by job length
					if (MeasureStream.WaitForProcessEnd() == true)
					{
					   // Polling stops before results are read. The finally block repeats this for
					   // the failure and exception paths.
					   if (_stausTimer != null)
			            {
				            _stausTimer.Dispose();
				            _stausTimer = null;
                        }
						// Results must be on the charts before UpdateMeasurementData and
						// WriteMeasurementData receive the job.
						AcquireMeasurement();

						UpdateMeasurementData(_job);

						WriteMeasurementData(_job);
                      
                        if (MeasureStream.IsLabelExpected)
						{
							// The stream is handed to the device for the following label job and
							// dropped from this job.
							ExecutingOn.DepositJobStreamForReuse(MeasureStream);
							_stream = null;
						}
					}
					else
					{
						// A false result caused by a cancel on the printer ends quietly with no
						// results read. Any other false result throws.
						if (!MeasureStream.IsProcessingCancelledOnPrinter())
						{
							Logger.LogError("Epson Measurement WaitForProcessEnd fails.");
							throw new MeasureProcessingException("Epson Measurement WaitForProcessEnd fails.");
						}
					}
				}
				finally
				{
					if (_stausTimer != null)
			        {
				        _stausTimer.Dispose();
				        _stausTimer = null;
                    }
				}
			}

			// These run only on the non-throwing paths; an exception from the try block skips
			// clearing _job and Dispose.
			_job = null;
			Dispose();
		}


		/// <summary>
		/// Drying before the measurement is the paper's air drying time after the end of printing,
		/// in seconds; a paper without Epson advanced settings has none.
		/// </summary>
		public override int DryingTime
		{
			get
			{
				var advPaper = _job.Pages[0].HwPageSettings.HwCalisetSettings.AdvancedPaper as QUARORIO.PrnShared.Epson.SCPx500.Api.IEpCpAdvancedPaper;
				return advPaper != null ? advPaper.AirDryingTime : 0;
			}
		}

		/// <summary>
		/// The estimate is page height divided by 10 and truncated, plus 10 per valid chart and 10
		/// per patch row. A height of 420 with charts of 5 and 8 rows gives 42 + 60 + 90 = 192.
		/// </summary>
		public override int MeasurementTime
		{
			get
			{
				int measureTime = 0;
				// Page Size based time.
				measureTime += (int)(_job.Pages[0].JobSize.height / 10.0);

				// Chart Based Time - Column & Each One
				foreach (IcpMeasureChart chart in _job.MeasurementJob.ValidCharts)
				{
					measureTime += 10; // Each File Include 10 Second
					measureTime += chart.PatchCountY * 10; // Each Pixel Include 10 Second
				}

				return measureTime;
			}
		}


        /// <summary>
        /// Precedence is the job's preferred filter, then a chart preference of Status A or M, then
        /// Status M for the SpectroEye device, and Status A otherwise. A chart that disagrees with
        /// the job filter is logged as an exception, but the job filter is still returned.
        /// </summary>
        public override StandardProofControlFilter GetFilter(IcpPrintJob job, IcpMeasureChart chart)
		{
			StandardProofControlFilter filter;

			if (_job.MeasurementJob.PreferedSWFilter != StandardProofControlFilter.NotDefined)
			{
				filter = _job.MeasurementJob.PreferedSWFilter;
				if (chart.PreferedSoftwareFilter != _job.MeasurementJob.PreferedSWFilter)
				{
					Logging.LogException(new ArgumentException("SW Filter is inconsitent!"));
				}
			}
			else
			{
				if ((chart.PreferedSoftwareFilter == StandardProofControlFilter.Status_A ) || (chart.PreferedSoftwareFilter == StandardProofControlFilter.Status_M))
				{
					filter = chart.PreferedSoftwareFilter;
				}
				else if ((job.Pages[0].HwPageSettings as EpCpPrintJobPageHwSettings)?.MeasurementDevice == InternalMeasurementDevices.SpectroEye)
				{
					filter = StandardProofControlFilter.Status_M;
				}
				else
				{
					filter = StandardProofControlFilter.Status_A;
				}

				Logger.LogMessage("HwMeasureJob: Used Filter = {0}.", filter);
			}

			return filter;
		}

		public override string GetBacking()
		{
			// White backing is used only when the first page has the printer-specific settings
			// type and selects it. Every other case, including other settings types, yields Black.
			if ((_job.Pages[0].HwPageSettings as EpCpPrintJobPageHwSettings)?.MeasurementDeviceBacking == InternalMeasurementDeviceBackings.WhiteBacking)
			{
				return (InternalMeasurementDeviceBackings.WhiteBacking.ToString());
			}
			return (InternalMeasurementDeviceBackings.BlackBacking.ToString());
		}

		public override string GetDeviceName()
		{
			return _deviceName;
		}

		/// <summary>
		/// Acquire measurement results. Create AppleProofMeasDevice2 compatible result here.
		/// </summary>
		private void AcquireMeasurement()
		{
            // The first valid chart decides the mode for every chart. ElementAt throws when there
            // is no valid chart.
            if (_job.MeasurementJob.ValidCharts.ElementAt(0).IsSpotMeasurement == false)
			{
				int chartIndex = 0;

				foreach (IcpMeasureChart chart in _job.MeasurementJob.ValidCharts)
				{
					// Each chart reads the result at its position among the valid charts. An empty
					// result skips the chart and leaves its DataWrapper as it was.
					string measureResult = MeasureStream.TryGetMeasureResult(chartIndex++);
					if (string.IsNullOrEmpty(measureResult) == true)
					{
						Logger.LogWarning("{0}: Skipping empty measurement results received for chart {1}", GetType().Name, chartIndex);
						continue;
					}

					EpMeasurementData result = new EpMeasurementData(measureResult, chart.PatchCount, chart.PatchCountX);
					_deviceName = result.Device;
					MeasurementDataWrapper2 wrapper = new MeasurementDataWrapper2(
						D50ConstStr, TwoDegreeConstStr, (ushort)GetFilter(_job, chart), 0, true);

                    // The column step is the spectral span divided by patch 0's sample count, plus
                    // one. The wrapper is sized from patch 0's sample count.
                    int columnsPerPatch = (EpMeasurementData.EndSpectrum - EpMeasurementData.StartSpectrum) / result.PatchData[0].SpectralData.Length + 1;

					wrapper.InitData(result.PatchData.Count, result.PatchData[0].SpectralData.Length,
						EpMeasurementData.StartSpectrum, columnsPerPatch, EpMeasurementData.SpectrumRange);

					for (int i = 0; i < result.PatchData.Count; i++)
					{
						wrapper.SetSpectrumResults(i, result.PatchData[i].SpectralData);
						// Patch i of the result is paired with chart.Patches[i], whose color
						// values become the index results, so the chart needs at least as many
						// patches as the result has.
						t_labResult2 lab = chart.Patches[i];
						wrapper.SetIndexResults(i, lab.c, lab.m, lab.y, lab.k, lab.ch5, lab.ch6, lab.ch7, lab.ch8);
						wrapper.SetLabResults(i, result.PatchData[i].L, result.PatchData[i].A, result.PatchData[i].B);
					}
					chart.DataWrapper = wrapper;
				}
            }
            else
            {
				int chartIndex = 0;

				foreach (IcpMeasureChart chart in _job.MeasurementJob.ValidCharts)
				{
					MeasurementDataWrapper2 wrapper2 = null;
					for (int patchIndex = 0; patchIndex < chart.Spots.Length; patchIndex++)
					{
						// Spot charts read one result per spot, and the result index runs on
						// across charts: charts with 3 and 2 spots read results 0 to 2 and 3 to 4.
						string measureResult = MeasureStream.TryGetMeasureResult(chartIndex++);
						if (string.IsNullOrEmpty(measureResult) == true)
						{
							Logger.LogWarning("{0}: Skipping empty measurement results received for chart {1}", GetType().Name, patchIndex);
							continue;
						}

						EpMeasurementData result = new EpMeasurementData(measureResult, 1, 1);
						_deviceName = result.Device;
						// The wrapper is built from the first non-empty spot and sized for all
						// spots. Skipped spots leave their slot unset, and if every spot is empty
						// the chart keeps its previous DataWrapper.
						if (wrapper2 == null)
						{
							wrapper2 = new MeasurementDataWrapper2(
								D50ConstStr, TwoDegreeConstStr, (ushort)GetFilter(_job, chart), 0, true);

							int columnsPerPatch = (EpMeasurementData.EndSpectrum - EpMeasurementData.StartSpectrum) / result.PatchData[0].SpectralData.Length + 1;

							wrapper2.InitData(chart.Spots.Length, result.PatchData[0].SpectralData.Length,
								EpMeasurementData.StartSpectrum, columnsPerPatch, EpMeasurementData.SpectrumRange);
							chart.DataWrapper = wrapper2;
						}
						wrapper2.SetSpectrumResults(patchIndex, result.PatchData[0].SpectralData);
						// For spots, the index result carries the spot index in the first channel
						// and zeros elsewhere.
						wrapper2.SetIndexResults(patchIndex, patchIndex, 0, 0, 0, 0, 0, 0, 0);
						wrapper2.SetLabResults(patchIndex, result.PatchData[0].L, result.PatchData[0].A, result.PatchData[0].B);
					}
				}
			}
		}

		/// <summary>
		/// True only if some chart has a valid label and the job is flagged as having a label job.
		/// </summary>
		protected bool IsLabelContainedInJob()
		{
			bool hasLabel = Array.Exists(_job.MeasurementJob.Charts, chart => HasValidLabel(chart));
			return (hasLabel == true) && _job.HasLabelJob;
		}

        protected bool HasValidLabel(IcpMeasureChart chart)
        {
            return !string.IsNullOrEmpty(chart.LabelPath) && File.Exists(chart.LabelPath) && chart.Valid;
        }


        protected MeasurementStream MeasureStream
        {
            // This is a plain cast: it gives null when no stream is held and throws
            // InvalidCastException for a stream of another type.
            get { return (MeasurementStream)_stream; }
        }
        protected IEpDevice ExecutingOn
        {
            // Hides the base property behind the device interface. The cast throws if the device
            // is of another type.
            get { return (IEpDevice)base.ExecutingOn; }
        }
    }
}
