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
        /// By default EndJob disposes the job and releases the channel. Set this to false to keep
        /// it open across jobs.
        /// </summary>
        bool _releaseChannelInEndJob = true;

        private AutoResetEvent _heldOnStart = new AutoResetEvent(false);

        private AutoResetEvent _heldOnEnd = new AutoResetEvent(false);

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

        public virtual void StartPage(PrnShared.Api.CpAction.IcpPage page, PrnShared.Api.IImageInfo imageInfo)
        {
            _page = page;
            _imageInfo = imageInfo;
            // The page's index in the job's page list is used as progress. The result is -1 if the
            // page is not in the list.
            _progress.Set(PrnShared.Api.HwPrintJobProgressPhases.StreamPrimaryRasterData, Array.IndexOf(_job.Pages, _page));
        }

        public virtual void EndPage()
        {
            _progress.Set(PrnShared.Api.HwPrintJobProgressPhases.NoStreamProcessing);
            _page = null;
        }

        /// <summary>
        /// This clears _job, so IsJobStarted returns false from this point on.
        /// </summary>
        public virtual void EndJob()
        {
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
        /// Signals the executor and then blocks without a timeout until ResumeExecution is called.
        /// The auto-reset events mean each resume releases exactly one hold.
        /// </summary>
        protected void HoldOnStart()
        {
            _heldOnStart.Set();
            WaitAny(new System.Threading.WaitHandle[] { _resumeOperation }, -1);
        }

        protected void HoldOnEnd()
        {
            _heldOnEnd.Set();
            WaitAny(new System.Threading.WaitHandle[] { _resumeOperation }, -1);
        }

        protected override void DoDispose(bool disposing)
        {
            base.DoDispose(disposing);
        }

        ~HwPrintJobBase()
        {
            DoDispose(false);
        }
    }
}
