/*
 * The x400 hardware device serializes print jobs around colour measurement. Each print job passes
 * through a queue during EnqueueExecution: a job with a measurement job waits until the queue is
 * empty, and every job waits while a queued job has one. Both waits happen under one lock, so the
 * next enqueue waits behind them. On TCP connections with an available spectro server, a
 * measurement job switches the spectro on and moves to port 50001, while other jobs wait for the
 * printer to be ready. DequeueExecution removes the job and switches the spectro off before the
 * base class finishes.
 */
using System.Collections.Generic;
using System.Threading;
using QUARORIO.PrnService.Driver.Canon.Ipf;
using QUARORIO.PrnService.Driver.Canon.Ipf.x4x0s;
using QUARORIO.PrnService.Driver.Canon.Spooler;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.CanoniPF;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnService.Driver.Canon.Ipf.x300s;

namespace QUARORIO.PrnService.Driver.Canon.Ipf.x400
{
    public class CnHwDevice : Ipf.CnHwDevice
    {
        private CnJobQueue _jobQueue = new CnJobQueue();
        private readonly object _enqueueLock = new object();

        /// <summary>
        /// Add and Remove are locked; the wait loops read Count and Exists without this lock and
        /// poll every 2 seconds.
        /// </summary>
        private class CnJobQueue : List<IcpPrintJob>
        {
            private object _listLock = new object();

            public new void Add(IcpPrintJob printJob)
            {
                lock (_listLock)
                {
                    base.Add(printJob);
                }
            }

            public new void Remove(IcpPrintJob printJob)
            {
                lock (_listLock)
                {
                    base.Remove(printJob);
                }
            }

            public void WaitForMeasureJobs()
            {
                // With an empty queue it returns at once; otherwise it blocks until no queued job
                // has a measurement job, with no timeout.
                if (Count == 0) return;
                while (Exists(p => p.HasMeasureJob))
                {
                    Thread.Sleep(2000);
                }
            }

            public void WaitForEmptyList()
            {
                while (Count > 0)
                {
                    Thread.Sleep(2000);
                }
            }
        }
        public IDualStream AllocJobStream(ExecutionContextDual ctx)
        {
            var outputStream = GetOutputStream();
            if (outputStream is TcpStreamFrontend)
                (outputStream as TcpStreamFrontend).DisableProbeTransmission();
            return base.AllocJobStream(ctx);
        }

        public override void EnqueueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            // This call can block for a long time, because it waits on the queue and may also wait
            // on the printer.
            EnterExclusiveMode(ctx, action as IcpPrintJob);
            base.EnqueueExecution(ctx, action);
        }

        public override void DequeueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            ExitExclusiveMode(ctx, action as IcpPrintJob);
            base.DequeueExecution(ctx, action);
        }
        public override void Disconnect()
        {
            base.Disconnect();
            // Disconnecting also releases the shared media integration instance.
            CanonMediaIntegrationFactory.ReleaseInstance2();
        }
        #region HwJobCreation
        protected override IHwControlJob DoCreateHwControlJob()
        {
            return new CnHwControlJob();
        }
        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new CnHwPrintJob();
        }

        protected override IHwMeasureJob DoCreateHwMeasureJob()
        {
            return new CnHwMeasureJob();
        }
        protected override IHwLabelJob DoCreateHwLabelJob()
        {
            return new CnHwLabelJob();
        }

        #endregion
        protected void EnterExclusiveMode(ExecutionContextDual ctx, IcpPrintJob printJob)
        {
            if (printJob == null) return;
            // The job is queued before the connection type is checked, so the ordering rules hold
            // for non-TCP connections too.
            EnquePrintJob(printJob);
            var tcpSettings = printJob.Printer.ConnectionSettings as TcpConnectionSettings;
            if (tcpSettings == null) return;
            // Restore runs before the port may be set to 50001, so a job without a measurement job
            // does not keep a port set for an earlier job.
            tcpSettings.Restore();
            // When the spectro server is unavailable, only the queueing above applies.
            if (GetSpectroServer(ctx).IsAvailable())
            {
                if (printJob.HasMeasureJob)
                {
                    CnHwExclusiveMode.SwitchOn(ctx, GetStatusServer(ctx));
                    tcpSettings.Port = 50001;
                }
                else
                    CnHwExclusiveMode.WaitForPrinterReady(ctx, GetStatusServer(ctx));
            }
        }
        protected void ExitExclusiveMode(ExecutionContextDual ctx, IcpPrintJob printJob)
        {
            if (printJob == null) return;
            DequeuePrintJob(printJob);
            // Availability is checked again here, so if the spectro server has gone away since the
            // job was enqueued, no switch-off is sent.
            if (printJob.HasMeasureJob && GetSpectroServer(ctx).IsAvailable())
                CnHwExclusiveMode.SwitchOff(ctx, GetStatusServer(ctx));
        }

        protected void EnquePrintJob(IcpPrintJob printJob)
        {
            lock (_enqueueLock)
            {
                // For example, if plain job A is queued and measurement job B arrives, B waits
                // until A is dequeued; a later job C then waits in WaitForMeasureJobs until B is
                // gone.
                if (printJob.HasMeasureJob) _jobQueue.WaitForEmptyList();
                _jobQueue.WaitForMeasureJobs();
                _jobQueue.Add(printJob);
            }
        }

        protected void DequeuePrintJob(IcpPrintJob printJob)
        {
            // Removal does not take _enqueueLock, so jobs can leave the queue while an enqueue
            // holds that lock and waits for them.
            _jobQueue.Remove(printJob);
        }
    }
}
