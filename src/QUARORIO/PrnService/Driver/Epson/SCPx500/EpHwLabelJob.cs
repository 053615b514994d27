/*
 * Drives the label pass that follows a measurement print. IsLabelContainedInJob finds charts with
 * a usable label image and records the smallest chart Y offset; GetLabelJobXml then describes each
 * label image with positions relative to that offset, and PreparePrintAndMeasure passes the same
 * offset to the measurement stream. The label work reuses the stream that EpHwMeasureJob.EndJob
 * deposits rather than allocating one. StartPageDummy opens job and page on a print interface for
 * a dummy label, ExecuteDummyLabel writes the dummy command sequence and can queue a nozzle check,
 * and EndJob closes label and printing on the stream before base cleanup.
 */
using System;
using System.IO;
using System.Xml;
using System.Globalization;

using QUARORIO.BasicTypes;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Epson;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.Measurement;
using MeasureProcessingException = QUARORIO.Measurement.ProcessingException;

namespace QUARORIO.PrnService.Driver.Epson.SCPx500
{
    internal class EpHwLabelJob: EpHwPrintJob, IHwLabelJob
    {
		/// <summary>
		/// Smallest OffsetY among charts with a valid label. It stays 0 until EvaluateLabelOffset
		/// runs, and both the XML and the stream offset read it.
		/// </summary>
		private double _labelJobOffsetMm;

		/// <summary>
		/// finishes the hardware job
		/// </summary>
		public override void EndJob()
		{
			// EndLabel must succeed before FinishPrinting is tried. Either failure throws, and
			// base.EndJob is then skipped.
			if (MeasureStream.EndLabel() == false)
			{
				Logger.LogError("Epson Measurement EndLabel fails.");
				throw new MeasureProcessingException("Epson Measurement EndLabel fails.");
			}
			if (MeasureStream.FinishPrinting() == false)
			{
				Logger.LogError("Epson Measurement FinishPrinting fails.");
				throw new MeasureProcessingException("Epson Measurement FinishPrinting fails.");
			}

            base.EndJob();
		}


		/// <summary>
		/// Starts a new page. To make a Dummy Label, it creates dummy parameters compatible with EpHtm2.StartPage
		/// </summary>
		/// <param name="page"></param>
		public void StartPageDummy(IcpPage page)
		{
            _page = page;
            // The progress index is the page's position in the job's page array, or -1 when the
            // page is not in it.
            _progress.Set(HwPrintJobProgressPhases.PageProcessing, Array.IndexOf(_job.Pages, _page));
            EvaluateJobAndGetStream();

            // IsLabelJob returns true in this class, so the interface is created in label mode.
            _epPrint = CreateEpPrintInterface(IsLabelJob());

			// Epson Start Job & Page
			// Inform Epson Command Start
			if (MeasureStream.UseMeasurementProtocol && (IsLabelJob() == false))
			{
				if (!MeasureStream.StartPrinting())
				{
					Logger.LogError($"{nameof(EpHwPrintJob)}: MeasureStream.StartPrinting fails");
					throw new MeasureProcessingException($"{nameof(EpHwPrintJob)}: MeasureStream.StartPrinting fails");
				}
			}

			// Epson Start Job & Page
			if (_epPrint.StartJob() == false)
			{
				Logger.LogError("Epson StartJob fails.");
				throw new MeasureProcessingException("Epson StartJob fails.");
			}

			// The phase moves to InJob before StartPage is tried, so a StartPage failure leaves it
			// at InJob rather than InPage.
			_epPhase = PrnPhase.InJob;
			if (_epPrint.StartPage() == false)
			{
				Logger.LogError("Epson StartPage fails.");
				throw new MeasureProcessingException("Epson StartPage fails.");
			}
			_epPhase = PrnPhase.InPage;
		}

		protected override bool IsLabelJob()
		{
			return true;
		}

		protected override void EvaluateJobAndGetStream()
		{
            // Takes the stream the measure job deposited when a label was expected, through
            // ReuseJobStream, instead of opening a new one.
            _stream = ExecutingOn.ReuseJobStream();
		}

		/// <summary>
		/// Converts the offset to hundredths and rounds half up by adding 0.5 before truncating.
		/// For example, 8.127 becomes 812.7 + 0.5 = 813.2, which gives 813.
		/// </summary>
		protected override void PreparePrintAndMeasure()
		{
			// Offset for Label : 그냥 정수로 넘겨주면 됨...
			MeasureStream.SetLabelOffset((int)((_labelJobOffsetMm * 100.0) + 0.5));
		}

		/// <summary>
		/// Keeps the minimum OffsetY over charts with a valid label. With none it would store
		/// Double.MaxValue, but IsLabelContainedInJob calls it only after a valid label was found.
		/// </summary>
		protected void EvaluateLabelOffset(IcpPrintJob job)
		{
			double minOffset = Double.MaxValue;
			foreach (IcpMeasureChart chart in job.MeasurementJob.Charts)
			{
				if (HasValidLabel(chart) == true)
				{
					minOffset = Math.Min(minOffset, chart.OffsetY);
				}
			}
			_labelJobOffsetMm = minOffset;
		}

		public string GetLabelJobXml(IcpPrintJob job)
		{
			// The resolution comes from the first page's print mode and proof style and is written
			// for both X and Y. A job without pages throws here.
			double resDpi = job.Pages[0].HwPageSettings.HwCalisetSettings.Printmode.ProcessingResolutionDpi(job.Pages[0].ProofStyle);

			using (var writer = new StringWriter())
			{
				using (var xmlWriter = XmlWriter.Create(writer))
				{
					xmlWriter.WriteStartDocument();
					xmlWriter.WriteStartElement("LabelJob");
					// Invariant culture keeps a period as the decimal separator in the XML
					// whatever the process culture.
					xmlWriter.WriteElementString("OutputResX", resDpi.ToString(CultureInfo.InvariantCulture));
					xmlWriter.WriteElementString("OutputResY", resDpi.ToString(CultureInfo.InvariantCulture));

					foreach (var chart in job.MeasurementJob.Charts)
					{
						if (HasValidLabel(chart) == true)
						{
							xmlWriter.WriteStartElement("Image");
							xmlWriter.WriteElementString("FileName", chart.LabelPath);
							xmlWriter.WriteElementString("X", chart.OffsetX.ToString(CultureInfo.InvariantCulture));

							// Y is relative to the smallest label offset, so the topmost label
							// starts near 0. Calibration bitmaps add StartY minus the height of
							// all patch rows but one, minus 2. With OffsetY 30, offset 10, StartY
							// 50, PatchSizeY 6, PatchCount 40 and PatchCountX 8 that is 20 + 50 -
							// 6*4 - 2 = 44. Other charts get 20 + 2 = 22.
							double y = chart.OffsetY - _labelJobOffsetMm;
							if (chart.TargetType == "CalibrationBitmap")
							{
								y += chart.StartY - Math.Abs(chart.PatchSizeY * (chart.PatchCount / chart.PatchCountX - 1)) - 2.0;
							}
							else
							{
								y += 2.0;
							}
							xmlWriter.WriteElementString("Y", y.ToString(CultureInfo.InvariantCulture));
							xmlWriter.WriteEndElement();
						}
					}
					xmlWriter.WriteEndElement();
					xmlWriter.WriteEndDocument();
				}
				return writer.ToString();
			}
		}

        /// <summary>
        /// Besides answering, it caches the label offset as a side effect, so it has to run before
        /// GetLabelJobXml or PreparePrintAndMeasure.
        /// </summary>
        public bool IsLabelContainedInJob(IcpPrintJob job)
        {
			bool hasLabel = Array.Exists(job.MeasurementJob.Charts, chart => HasValidLabel(chart));
			if (hasLabel)
			{
				EvaluateLabelOffset(job);
			}

			return hasLabel;
		}
       
        /// <summary>
        /// The offset is the first page height times 100, truncated, minus 15: a height of 297.4
        /// gives 29740 - 15 = 29725. The dummy sequence asks for auto cut only when auto cut is on
        /// and no nozzle check follows.
        /// </summary>
        public void ExecuteDummyLabel()
        {
            // Move Offset
            MeasureStream.SetLabelOffset((int)(_job.Pages[0].JobSize.height * 100.0) - 15);

            // Make Sequences For Dummy Job.
            byte[] DummyPrintSeq = EpScpCommands.GetDummyJobSequence(true, _autoCutSetting && !_nozzleCheckInJob);
            ((Stream)MeasureStream).Write(DummyPrintSeq, 0, DummyPrintSeq.Length);

            ((Stream)MeasureStream).Flush();

            // next job
            MeasureStream.EndLabel();

            // A requested nozzle check is sent after the label ends, on its own maintenance stream
            // that the using block disposes.
            if (_nozzleCheckInJob == true)
            {
                byte[] buf = EpCommands.GetCmdBytes(EpScpCommands.NozzlePattern, _autoCutSetting);
                using (IDualStream stream = ExecutingOn.AllocMaintenanceJobStream(ExecutionContext))
                {
                    ((Stream)stream).Write(buf, 0, buf.Length);
                    ((Stream)stream).Close();
                }
            }
        }

        /// <summary>
        /// Short-circuit order skips File.Exists for a null or empty path. The file is checked on
        /// disk at every call.
        /// </summary>
        protected bool HasValidLabel(IcpMeasureChart chart)
        {
            return !string.IsNullOrEmpty(chart.LabelPath) && File.Exists(chart.LabelPath) && chart.Valid;
        }

        /// <summary>
        /// Exposes the cached label offset to the base print job.
        /// </summary>
        protected override double LabelJobOffsetMm
        {
			get { return _labelJobOffsetMm; }
		}
    }
}
