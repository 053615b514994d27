/*
 * Base for hardware print jobs; it tracks the job and page being processed and offers a
 * hold-and-resume handshake with the executor. StartJob stores the action, StartPage and EndPage
 * record the page and its progress, and EndJob clears the job and, by default, disposes this
 * instance. Derived code calls HoldOnStart or HoldOnEnd on its own thread. Each signals an event
 * the executor waits on and blocks until ResumeExecution is called.
 */
using System;
using System.Threading;

namespace QUARORIO.PrnService.Driver.Common
{
    /// <summary>
    /// Encapsulates a print job of harware type
    /// </summary>
    internal abstract class HwPrintJobBase : HwStreamJobBase, PrnShared.Api.IHwPrintJob
    {
        protected PrnShared.Api.CpAction.IcpPage _page;

        /// <summary>
        /// When true, which is the default, EndJob disposes this job.
        /// </summary>
        bool _releaseChannelInEndJob = true;

        /// <summary>
        /// Auto-reset events: each Set wakes one waiter and then clears, so the executor sees every
        /// hold exactly once.
        /// </summary>
        private AutoResetEvent _heldOnStart = new AutoResetEvent(false);

        private AutoResetEvent _heldOnEnd = new AutoResetEvent(false);

        /// <summary>
        /// A ResumeExecution issued before a hold stays set, letting the next HoldOnStart or
        /// HoldOnEnd return at once.
        /// </summary>
        private AutoResetEvent _resumeOperation = new AutoResetEvent(false);

        protected PrnShared.Api.ProgressManaged<PrnShared.Api.HwPrintJobProgressPhases> _progress = new PrnShared.Api.ProgressManaged<PrnShared.Api.HwPrintJobProgressPhases>();

        private bool _supressCut;

        protected PrnShared.Api.IImageInfo _imageInfo;

        protected PrnShared.Api.CpAction.IcpPrintJob _job;

        public bool ReleaseChannelInEndJob
        {
            get { return _releaseChannelInEndJob; }
            set { _releaseChannelInEndJob = value; }
        }

        public abstract QUARORIO.PrnShared.Api.RasterDataSinkContainer GetRasterDataSinkContainer();

        public bool SupressCut
        {
            get { return _supressCut; }
            set { _supressCut = value; }
        }

        public virtual void UpdateHwSettingsInJob(PrnShared.Api.CpAction.IcpPrintJob job)
        {
            // Nothing to be done.
        }

        public virtual void StartJob(QUARORIO.PrnShared.Api.CpAction.IcpPrintJob job)
        {
            _job = job;
        }

        /// <summary>
        /// The measurement instructions for the device's measurement protocol: the valid charts of
        /// the job with their position and patch grid in mm, or their spots (index and offset in
        /// tenths of pt) for a spot measurement, in the order the results are read back.
        /// </summary>
        protected virtual string GetMeasurementSettings(PrnShared.Api.CpAction.IcpPage page)
        {
            var xml = new System.Text.StringBuilder();
            // No XML declaration is written, so the string is a bare MeasurementSettings element.
            var settings = new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true };
            // The invariant culture writes numbers with a dot as the decimal separator, whatever
            // the service's locale.
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            using (var writer = System.Xml.XmlWriter.Create(xml, settings))
            {
                writer.WriteStartElement("MeasurementSettings");
                writer.WriteElementString("PageWidth", page.HwPageSettings.PaperSize.Width.ToString(inv));
                // Requires StartJob to have set _job. Charts are written in the order ValidCharts
                // yields them.
                foreach (PrnShared.Api.CpAction.IcpMeasureChart chart in _job.MeasurementJob.ValidCharts)
                {
                    writer.WriteStartElement("Chart");
                    writer.WriteElementString("ChartId", chart.ChartId.ToString(inv));
                    if (chart.IsSpotMeasurement)
                    {
                        foreach (PrnShared.Api.CpAction.IcpMeasureSpot spot in chart.Spots)
                        {
                            writer.WriteStartElement("Spot");
                            writer.WriteElementString("Index", spot.Index.ToString(inv));
                            writer.WriteElementString("OffsetX", spot.OffsetX.ToString(inv));
                            writer.WriteElementString("OffsetY", spot.OffsetY.ToString(inv));
                            writer.WriteEndElement();
                        }
                    }
                    else
                    {
                        // The chart position is its offset plus its start. For example, OffsetX 10
                        // and StartX 5 give PositionX 15.
                        writer.WriteElementString("PositionX", (chart.OffsetX + chart.StartX).ToString(inv));
                        writer.WriteElementString("PositionY", (chart.OffsetY + chart.StartY).ToString(inv));
                        writer.WriteElementString("PatchCountX", chart.PatchCountX.ToString(inv));
                        writer.WriteElementString("PatchCountY", chart.PatchCountY.ToString(inv));
                        writer.WriteElementString("PatchSizeX", chart.PatchSizeX.ToString(inv));
                        writer.WriteElementString("PatchSizeY", chart.PatchSizeY.ToString(inv));
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            return xml.ToString();
        }

        public virtual void StartPage(PrnShared.Api.CpAction.IcpPage page, PrnShared.Api.IImageInfo imageInfo)
        {
            _page = page;
            _imageInfo = imageInfo;
            // The progress index is the page's position in the job's pages, or -1 if the page is
            // not among them. StartJob must run first.
            _progress.Set(PrnShared.Api.HwPrintJobProgressPhases.PageProcessing, Array.IndexOf(_job.Pages, _page));
        }

        public virtual void EndPage()
        {
            _progress.Set(PrnShared.Api.HwPrintJobProgressPhases.Idle);
            _page = null;
        }

        public virtual void EndJob()
        {
            // Cleared before disposal, so IsJobStarted reports false from here on.
            _job = null;
            if (this.ReleaseChannelInEndJob)
            {
                Dispose();
            }
        }

        public virtual void CancelJob()
        {
        }

        /// <summary>
        ///     Job started? Is set in StartJob and cleared in EndJob.
        /// </summary>
        public virtual bool IsJobStarted()
        {
            return _job != null;
        }

        public virtual bool IsPageStarted()
        {
            return _page != null;
        }

        public QUARORIO.PrnShared.Api.IProgress<PrnShared.Api.HwPrintJobProgressPhases> ProgressOfJob
        {
            get { return _progress; }
        }

        public System.Threading.WaitHandle HeldOnStart { get { return _heldOnStart; } }

        public System.Threading.WaitHandle HeldOnEnd { get { return _heldOnEnd; } }

        /// <summary>
        /// Wakes a thread blocked in HoldOnStart or HoldOnEnd. If none is blocked, the next hold
        /// passes straight through.
        /// </summary>
        public void ResumeExecution()
        {
            _resumeOperation.Set();
        }

        public override void Dispose()
        {
            this.DoDispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Signals the executor, then waits with a timeout of -1 until ResumeExecution. The
        /// executor runs PrintStarting in between.
        /// </summary>
        protected void HoldOnStart()
        {
            _heldOnStart.Set();
            WaitAny(new System.Threading.WaitHandle[] { _resumeOperation }, -1);
        }

        /// <summary>
        /// Same handshake at the end of the job. The executor queues its nozzle checks before
        /// resuming.
        /// </summary>
        protected void HoldOnEnd()
        {
            _heldOnEnd.Set();
            WaitAny(new System.Threading.WaitHandle[] { _resumeOperation }, -1);
        }

        protected override void DoDispose(bool disposing)
        {
            base.DoDispose(disposing);
        }

        /// <summary>
        /// The finalizer calls DoDispose(false). Dispose suppresses it after a full dispose.
        /// </summary>
        ~HwPrintJobBase()
        {
            DoDispose(false);
        }
    }
}
