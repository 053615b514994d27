/*
 * Mutoh device that supplies Mutoh print, maintenance, control and status objects to the shared
 * HwServerDeviceBase machinery. Status request handlers are created lazily and reused, one per
 * request kind, and they read printer state through GetStatusServer. That method returns a local
 * server when the context is cancelled, TCP settings are absent, the device is disconnected or the
 * IP is loopback. Otherwise it returns a network server that is connected on each call.
 * Maintenance actions are also registered with the output stream.
 */
using System.Net;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Mutoh.Status;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Printer;
using BasicTools.Logging;

namespace QUARORIO.PrnService.Driver.Mutoh.VS628MP
{
    internal class MutohHwDevice : HwServerDeviceBase
    {
        protected IHwStatusRequest _hwInkSetStatusRequest;
        private IHwPrinterStatusRequest _hwPrinterStatusRequest;
        private IHwStatusRequest _hwPaperStatusRequest;

        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new MutohHwPrintJob();
        }

        /// <summary>
        /// Maintenance jobs (head cleaning) get a plain job stream.
        /// </summary>
        public IDualStream AllocMaintenanceJobStream(ExecutionContextDual ctx)
        {
            return AllocJobStream(ctx);
        }

        public override void Disconnect()
        {
            base.Disconnect();
        }

        /// <summary>
        /// Maintenance actions are also queued on the output stream, and DequeueExecution mirrors
        /// this so the two stay paired.
        /// </summary>
        public override void EnqueueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            base.EnqueueExecution(ctx, action);

            if (action is IcpMaintenance)
                GetOutputStream().EnqueueExecution(ctx);
        }

        public override void DequeueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            base.DequeueExecution(ctx, action);

            if (action is IcpMaintenance)
                GetOutputStream().DequeueExecution(ctx);
        }

        /// <summary>
        /// Serializes status server lookups. Connection settings that are not TCP become null
        /// through the cast, which leads to the local server.
        /// </summary>
        private object _statusServerCreationLock = new object();
        public IMutohStatusServer GetStatusServer(ExecutionContextDual ctx)
        {
            lock (_statusServerCreationLock)
            {
                return GetStatusServer(_printer.ConnectionSettings as TcpConnectionSettings, ctx);
            }
        }

        protected override IExecutorFactory CreateExecutorFactory()
        {
            return new MutohExecutorFactory();
        }

        protected override IHwMaintenance DoCreateHwMaintenance()
        {
            return new MutohHwMaintenanceJob();
        }

        protected override IHwControlJob DoCreateHwControlJob()
        {
            return new MutohHwControlJob();
        }

        /// <summary>
        /// Returns the same cached instance that DoCreateHwStatusRequest hands out for
        /// PrinterRequestStatus.
        /// </summary>
        protected override IHwPrinterStatusRequest DoCreateHwPrinterStatusRequest()
        {
            if (_hwPrinterStatusRequest == null)
            {
                _hwPrinterStatusRequest = new MutohHwPrinterStatusRequest();
            }

            return _hwPrinterStatusRequest;
        }

        /// <summary>
        /// Maps a request kind to its cached handler. Ink set requests get MutohHwStatusRequest,
        /// which sets ink mappings before reading, and unknown kinds return null.
        /// </summary>
        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
        {
            if (job is PrinterRequestStatus)
            {
                if (_hwPrinterStatusRequest == null)
                {
                    _hwPrinterStatusRequest = new MutohHwPrinterStatusRequest();
                }

                return _hwPrinterStatusRequest;
            }
            else if (job is PrinterRequestInkSet)
            {
                if (_hwInkSetStatusRequest == null)
                {
                    _hwInkSetStatusRequest = new MutohHwStatusRequest();
                }

                return _hwInkSetStatusRequest;
            }
            else if (job is PrinterRequestPaper)
            {
                if (_hwPaperStatusRequest == null)
                {
                    _hwPaperStatusRequest = new MutohHwPaperStatusRequest();
                }

                return _hwPaperStatusRequest;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// In the remote case every lookup calls EstablishStatusRequestConnection with the IP text
        /// before returning the server.
        /// </summary>
        protected IMutohStatusServer GetStatusServer(TcpConnectionSettings tcpSettings, ExecutionContextDual ctx)
        {
            if (ctx.IsCancelled() || tcpSettings == null || !IsConnected || IPAddress.IsLoopback(tcpSettings.IP))
            {
                //Executing on localhost
                return MutohStatusServerFactory.GetStatusServer(typeof(MutohStatusServerLocal));
            }
            else
            {
                IMutohStatusServer ss = MutohStatusServerFactory.GetStatusServer(typeof(MutohStatusServer));
                ss.EstablishStatusRequestConnection(tcpSettings.IP.ToString(), ctx);
                return ss;
            }
        }
    }
}
