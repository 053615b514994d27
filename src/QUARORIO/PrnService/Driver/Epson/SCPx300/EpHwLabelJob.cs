/*
 * Drives the label-printing half of an Epson measurement job on the stream that the measure job
 * left for reuse. IsLabelContainedInJob checks for charts with a usable label file and records the
 * smallest chart OffsetY as the job offset. GetLabelJobXml and PreparePrintAndMeasure both use
 * that offset. StartPageDummy opens the job and page on the reused stream. EndJob closes the label
 * and the measurement printing before the base class ends the job. ExecuteDummyLabel sends a dummy
 * sequence in place of a label, optionally followed by a nozzle pattern on a separate maintenance
 * stream.
 */
using System;
using System.Linq;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api;
using System.IO;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Epson.SCPx300.CpAction;
using System.Security.AccessControl;
using QUARORIO.Measurement;

namespace QUARORIO.PrnService.Driver.Epson.SCPx300
{
    class EpHwLabelJob : EpHwPrintJob, IHwLabelJob
    {
        /// <summary>
        /// Smallest OffsetY among charts with a valid label, set by EvaluateLabelOffset; stays 0
        /// until then.
        /// </summary>
        private double _labelJobOffsetMm;

        #region private methods

        /// <summary>
        /// Closes the label first, then the measurement printing, then the base job. Each failure
        /// logs and throws, so later steps, including base.EndJob, are skipped.
        /// </summary>
        override
        public void EndJob()
        {
            if (!MeasureStream.EndLabel())
            {
                Logger.LogError("Epson Measurement EndLabel fails.");
                throw new ProcessingException("Epson Measurement EndLabel fails.");
            }
            if (!MeasureStream.FinishPrinting())
            {
                Logger.LogError("Epson Measurement FinishPrinting fails.");
                throw new ProcessingException("Epson Measurement FinishPrinting fails.");
            }
            base.EndJob();
        }
        #endregion

        #region IHwLabelJob
        /// <summary>
        /// Array.IndexOf yields -1 when the page is not in the job. Because IsLabelJob returns true
        /// here, the measurement StartPrinting branch is skipped. _epPhase advances only after each
        /// step succeeds, so a failure leaves it at the last phase reached.
        /// </summary>
        public void StartPageDummy(IcpPage page)
        {
            _page = page;
            _progress.Set(HwPrintJobProgressPhases.PageProcessing, Array.IndexOf(_job.Pages, _page));
            EvaluateJobAndGetStream();

            _epPrint = CreateEpPrintInterface(IsLabelJob());
            if (MeasureStream.UseMeasurementProtocol && !IsLabelJob() && !MeasureStream.StartPrinting())
            {
                Logger.LogError("EpHwPrintJob: MeasureStream.StartPrinting fails");
                throw new ProcessingException("EpHwPrintJob: MeasureStream.StartPrinting fails");
            }

            if (!_epPrint.StartJob())
            {
                Logger.LogError("Epson StartJob fails.");
                throw new ProcessingException("Epson StartJob fails.");
            }
            _epPhase = PrnPhase.InJob;

            if (!_epPrint.StartPage())
            {
                Logger.LogError("Epson StartPage fails.");
                throw new ProcessingException("Epson StartPage fails.");
            }
            _epPhase = PrnPhase.InPage;
        }

        protected override bool IsLabelJob()
        {
            return true;
        }

        /// <summary>
        /// Takes the stream the device holds for reuse; EpHwMeasureJob.EndJob deposits its
        /// measurement stream there when a label is expected.
        /// </summary>
        protected override void EvaluateJobAndGetStream()
        {
            _stream = ExecutingOn.ReuseJobStream(); 
        }

        /// <summary>
        /// Scales the offset by 100 and rounds half up for non-negative values, e.g. 12.3456
        /// becomes 1234.56 + 0.5, truncated to 1235.
        /// </summary>
        protected override void PreparePrintAndMeasure()
        {
            MeasureStream.SetLabelOffset((int)(_labelJobOffsetMm * 100 + 0.5));
        }

        protected void EvaluateLabelOffset(IcpPrintJob job)
        {
            double minValue = Double.MaxValue;
            foreach (IcpMeasureChart chart in job.MeasurementJob.Charts)
            {
                if (HasValidLabel(chart))
                    minValue = Math.Min(minValue, chart.OffsetY);
            }
            // Only reached through IsLabelContainedInJob after a valid label was found, so
            // minValue has been lowered from Double.MaxValue.
            _labelJobOffsetMm = minValue;
        }

        public string GetLabelJobXml(IcpPrintJob job)
        {
            // X and Y both take the processing resolution of the first page's print mode.
            double pxRes = job.Pages[0].HwPageSettings.HwCalisetSettings.Printmode.ProcessingResolutionDpi(job.Pages[0].ProofStyle);
            using (StringWriter stringWriter = new StringWriter())
            {
                using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(stringWriter))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("LabelJob");
                    // Invariant culture keeps '.' as the decimal separator whatever the machine
                    // locale.
                    writer.WriteElementString("OutputResX", pxRes.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteElementString("OutputResY", pxRes.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    foreach (IcpMeasureChart icpchart in job.MeasurementJob.Charts)
                    {
                        if (HasValidLabel(icpchart))
                        {
                            writer.WriteStartElement("Image");
                            writer.WriteElementString("FileName", icpchart.LabelPath);
                            writer.WriteElementString("X", icpchart.OffsetX.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            // Y is measured from the lowest label offset, so the chart at the job
                            // offset starts at 0 before the adjustment below.
                            double y = icpchart.OffsetY - _labelJobOffsetMm;
                            if (icpchart.TargetType == "CalibrationBitmap")
                            {
                                // For example, StartY 30, PatchSizeY 6, PatchCount 24 and
                                // PatchCountX 6 give 24/6 - 1 = 3 and 3 × 6 = 18. Y then grows by
                                // 30 - 18 - 2 = 10.
                                y += icpchart.StartY - Math.Abs(icpchart.PatchSizeY * (icpchart.PatchCount/icpchart.PatchCountX - 1)) - 2;
                            }
							else  //for examples, proof, markers rows
							{
                                y += 2;
                            }
							writer.WriteElementString("Y", y.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
                return stringWriter.ToString();
            }
        }

        public bool IsLabelContainedInJob(IcpPrintJob job)
        {
            // The offset is only evaluated when at least one chart has a valid label.
            bool retVal = Array.Exists(job.MeasurementJob.Charts, (IcpMeasureChart chart) => { return HasValidLabel(chart); });
            if (retVal)
                EvaluateLabelOffset(job);
            return retVal;
        }

        public void ExecuteDummyLabel()
        {
            // Label offset is the page height in hundredths of a mm, less 15.
            MeasureStream.SetLabelOffset((int)((_job.Pages[0].JobSize.height) * 100) - 15);
            // When a nozzle check follows, the dummy sequence gets false for auto cut, and the
            // nozzle pattern command below receives _autoCutSetting instead.
            byte[] dummyJobCmds = EpScpCommands.GetDummyJobSequence(true, _autoCutSetting && !_nozzleCheckInJob);
            MeasureStream.Write(dummyJobCmds, 0, dummyJobCmds.Length);
            MeasureStream.Flush();
            // The label is ended on the measurement stream before any nozzle pattern goes to the
            // separate maintenance stream.
            MeasureStream.EndLabel();
            if (_nozzleCheckInJob)
            {
                byte[] CmdBytesNC = EpCommands.GetCmdBytes(EpScpCommands.NozzlePattern, _autoCutSetting);
                using (IDualStream maintenanceStream = ExecutingOn.AllocMaintenanceJobStream(this.ExecutionContext))
                {
                    maintenanceStream.Write(CmdBytesNC, 0, CmdBytesNC.Length);
                    maintenanceStream.Close();
                }
            }
        }
        #endregion

        #region protected methods
        protected bool HasValidLabel(IcpMeasureChart chart)
        {
            // Short-circuits, so File.Exists is never called with a null or empty path.
            return !String.IsNullOrEmpty(chart.LabelPath) && File.Exists(chart.LabelPath) && chart.Valid;
        }

        #endregion

        #region protected properties

        protected override double LabelJobOffsetMm
        {
            get { return _labelJobOffsetMm; }
        }

        #endregion
    }

}
