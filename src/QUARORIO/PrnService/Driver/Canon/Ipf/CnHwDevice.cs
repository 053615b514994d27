/*
 * Represents a connected Canon iPF device to the print service. It hands out status, media
 * integration and spectro servers chosen by connection type, and creates the hardware jobs for
 * printing, maintenance and control. It caches one status-request object per request kind, so
 * repeated requests of a kind share a single polling object. Status-server and media-server
 * lookups each run under their own lock, and Disconnect releases the instances held by both server
 * factories.
 */
using System.Net;

using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.CanoniPF;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Canon.Ipf;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    public class CnHwDevice : HwServerDeviceBase
    {
        /// <summary>
        /// Separate locks let a status-server lookup and a media-server lookup run at the same
        /// time, while each is serialized with itself.
        /// </summary>
        private readonly object _statusServerLock = new object();
        private readonly object _mediaIntegrationLock = new object();

        /// <summary>
        /// Created on first demand and then reused for the device's lifetime;
        /// _hwPrinterStatusRequest is shared by both status-request factory methods.
        /// </summary>
        private IHwStatusRequest _hwInkStatusRequest;
        private IHwStatusRequest _hwPrinterInfoRequest;
        private IHwStatusRequest _hwPaperStatusRequest;
        private IHwStatusRequest _hwMediaIntegrationRequest;
        private IHwPrinterStatusRequest _hwPrinterStatusRequest;

        public virtual ICanonStatusServer GetStatusServer(ExecutionContextDual ctx) {
            lock (_statusServerLock) {
                // Connection settings that are not TCP settings become null here, which selects
                // the offline status server.
                return GetStatusServer(ctx, _printer.ConnectionSettings as TcpConnectionSettings);
            }
        }

        public virtual ICanonMediaIntegration GetMediaServer(ExecutionContextDual ctx) {
            lock (_mediaIntegrationLock) {
                return GetMediaServer();
            }
        }

        public virtual ICanonSpectroServer GetSpectroServer(ExecutionContextDual ctx) {
            // Goes through the locked status-server lookup, so the spectro server comes from
            // whichever server the connection selects: offline, local or network.
            return GetStatusServer(ctx).GetSpectroServer();
        }

        public override void Connect(IInstalledPrinter printer) {
            base.Connect(printer);
        }

        public override void Disconnect() {
            base.Disconnect();

            // Both factory-held server instances are released after the base class has
            // disconnected.
            CanonStatusServerFactory.Release();
            CanonMediaIntegrationFactory.ReleaseInstance1();
        }

        protected override IExecutorFactory CreateExecutorFactory() {
            return new CnExecutorFactory();
        }

        protected override IHwPrintJob DoCreateHwPrintJob() {
            return new CnHwPrintJob();
        }

        protected override IHwMaintenance DoCreateHwMaintenance() {
            return new CnHwMaintenanceJob();
        }

        /// <summary>
        /// Maps the request type to its cached hardware request, so every executor of one kind gets
        /// the same instance. A request type not listed here gets null.
        /// </summary>
        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job) {
            if (job is PrinterRequestInkSet) {
                if (_hwInkStatusRequest == null) {
                    _hwInkStatusRequest = new CnHwInkStatusRequest();
                }
                return _hwInkStatusRequest;
            }
            else if (job is PrinterRequestStatus) {
                // This slot is shared with DoCreateHwPrinterStatusRequest, so both paths hand out
                // the same object.
                if (_hwPrinterStatusRequest == null) {
                    _hwPrinterStatusRequest = new CnHwPrinterStatusRequest();
                }
                return _hwPrinterStatusRequest;
            }
            else if (job is PrinterRequestInfo) {
                if (_hwPrinterInfoRequest == null) {
                    _hwPrinterInfoRequest = new CnHwPrinterInfoRequest();
                }
                return _hwPrinterInfoRequest;
            }
            else if (job is PrinterRequestPaper) {
                if (_hwPaperStatusRequest == null) {
                    _hwPaperStatusRequest = new CnHwPaperTypeRequest();
                }
                return _hwPaperStatusRequest;
            }
            else if (job is CnMediaIntegrationRequest) {
                if (_hwMediaIntegrationRequest == null) {
                    _hwMediaIntegrationRequest = new CnHwMediaIntegrationRequest();
                }
                return _hwMediaIntegrationRequest;
            }
            return null;
        }

        protected override IHwPrinterStatusRequest DoCreateHwPrinterStatusRequest()
        {
            if (_hwPrinterStatusRequest == null) {
                _hwPrinterStatusRequest = new CnHwPrinterStatusRequest();
            }
            return _hwPrinterStatusRequest;
        }

        protected override IHwControlJob DoCreateHwControlJob() {
            return new CnHwControlJob();
        }

        protected virtual ICanonStatusServer GetStatusServer(ExecutionContextDual ctx, TcpConnectionSettings tcpSettings) {
            if (tcpSettings == null || !IsConnected)
                return CanonStatusServerFactory.GetStatusServer(typeof (CanonStatusServerOffline));

            if (IPAddress.IsLoopback(tcpSettings.IP))
                return CanonStatusServerFactory.GetStatusServer(typeof (CanonStatusServerLocal));

            ICanonStatusServer statusServer = CanonStatusServerFactory.GetStatusServer(typeof (CanonStatusServer));
            // Only the network server gets this connection call, and it is made on every lookup.
            statusServer.EstablishStatusRequestConnection(tcpSettings.IP.ToString(), ctx);
            return statusServer;
        }

        protected virtual ICanonMediaIntegration GetMediaServer() {
            TcpConnectionSettings connectionSettings = _printer.ConnectionSettings as TcpConnectionSettings;

            // Non-TCP settings or a loopback address use GetInstance0; otherwise GetInstance2
            // receives the media library name from the printing capabilities and the printer IP.
            if (connectionSettings == null || IPAddress.IsLoopback(connectionSettings.IP))
                return CanonMediaIntegrationFactory.GetInstance0();

            QUARORIO.PrnShared.Canon.Api.ICnPrinting printing = _printer.GetPrintingCapabilities() as QUARORIO.PrnShared.Canon.Api.ICnPrinting;

            return CanonMediaIntegrationFactory.GetInstance2(printing.MediaLibName, connectionSettings.IP.ToString());
        }
    }
}
