/*
 * Builds the Epson jobs and status requests for this device and gives access to the shared
 * dashboard. Printer and dashboard status requests are cached per device, so repeated requests of
 * one kind get the same object. GetDashboard passes DashCb to the factory, which subscribes it
 * when it creates a dashboard. Disposing the device discards the shared dashboard.
 */
using System;
using QUARORIO.PrnService.Driver.Epson.SCSMixed;
using System.Runtime.CompilerServices;
using BasicTools.Logging;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Epson.Status;
using QUARORIO.PrnService.Driver.Epson.SCPx300;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Epson;
using QUARORIO.PrnShared.Epson.SCPx300;
using QUARORIO.PrnShared.Epson.EMX;
using QUARORIO.PrnShared.Epson.SCS;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Epson.SCP5300
{
    internal class EpHwDevice:QUARORIO.PrnService.Driver.Epson.EpHwDevice
    {
        private readonly object _dashboardCreationLock = new object();
        private IHwPrinterStatusRequest _hwPrinterStatusRequest;
        private IHwStatusRequest _hwDashboardRequest;
        /// <summary>
        /// Read when GetDashboard creates a dashboard. Delegates are immutable, so handlers added
        /// here afterwards do not reach a dashboard that already exists.
        /// </summary>
        public EventHandler DashCb;

        protected override IExecutorFactory CreateExecutorFactory()
        {
            return new EpExecutorFactory();
        }

        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new EpHwLayerJob();
        }

        protected override IHwMaintenance DoCreateHwMaintenance()
        {
            return new EpHwMaintenanceJob();
        }

        protected override IHwControlJob DoCreateHwControlJob()
        {
            return new EpHwControlJob();
        }

        protected override IHwPrinterStatusRequest DoCreateHwPrinterStatusRequest()
        {
            if (_hwPrinterStatusRequest == null)
            {
                _hwPrinterStatusRequest = new EpHwPrinterStatusRequest();
            }

            return _hwPrinterStatusRequest;
        }


        /// <summary>
        /// PrinterRequestStatus shares its cached object with DoCreateHwPrinterStatusRequest; any
        /// other request kind gets null.
        /// </summary>
        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
        {
            if (job is PrinterRequestStatus)
            {
                if (_hwPrinterStatusRequest == null)
                {
                    _hwPrinterStatusRequest = new EpHwPrinterStatusRequest();
                }

                return _hwPrinterStatusRequest;
            }
            if (job is EpDashboardRequest)
            {
                if (_hwDashboardRequest == null)
                {
                    _hwDashboardRequest = new EpHwDashboardRequest();
                }

                return _hwDashboardRequest;
            }
            return null;
        }

        public EpDashboard GetDashboard(ExecutionContextDual ctx)
        {
            // Serializes dashboard lookups made through this device.
            lock (_dashboardCreationLock)
            {
                var tcp = _printer.ConnectionSettings as TcpConnectionSettings;

                // Returns no dashboard for a cancelled context, a non-TCP connection, a
                // disconnected printer or a loopback IP.
                if (ctx.IsCancelled() || tcp == null || !IsConnected || System.Net.IPAddress.IsLoopback(tcp.IP))
                {
                    return null;
                }

                return EpDashboardFactory.GetDashboard(tcp.IP.ToString(), DashCb);
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Resets the static dashboard that every device shares, and ignores any error from
                // disposing it.
                EpDashboardFactory.ResetDashboard();
            }
            catch
            {/* do nothing */}
        }
    }
}
