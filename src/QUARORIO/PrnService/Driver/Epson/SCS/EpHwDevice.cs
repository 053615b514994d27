/*
 * The device object for this printer family. It supplies the executor factory and the print,
 * maintenance and control job objects. It caches one printer-status request and one dashboard
 * request, and hands out the shared dashboard through EpDashboardFactory. GetDashboard is
 * serialized by a lock and returns null unless the context is live and the device is connected
 * over TCP to a non-loopback address. Dispose resets the process-wide dashboard and ignores any
 * error doing so.
 */
using System;
using QUARORIO.PrnService.Driver.Epson.SCSMixed;
using BasicTools.Logging;
using QUARORIO.PrnService.Driver;
using QUARORIO.PrnService.Driver.Printer;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Epson.EMX;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Epson.SCS
{
    class EpHwDevice : Epson.EpHwDevice
    {
        private IHwPrinterStatusRequest _hwPrinterStatusRequest = null;
        private IHwStatusRequest _hwDashboardRequest = null;

        // To avoid a bug where Dashboard is created when printer is disconnected and dll remains waiting for remote resource
        private readonly object _dashboardCreationLock = new object();
        /// <summary>
        /// Delegates are immutable, so the factory gets whatever handlers DashCb holds at the
        /// moment of the call. A handler added afterwards does not reach a dashboard that already
        /// exists.
        /// </summary>
        public EventHandler DashCb;

        protected override IExecutorFactory CreateExecutorFactory()
        {
            return new EpExecutorFactory();
        }

        #region hw output devices Members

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

        /// <summary>
        /// Created lazily and reused. DoCreateHwStatusRequest returns this same instance for
        /// PrinterRequestStatus jobs.
        /// </summary>
        protected override IHwPrinterStatusRequest DoCreateHwPrinterStatusRequest()
        {
            if (_hwPrinterStatusRequest == null)
                _hwPrinterStatusRequest = new EpHwPrinterStatusRequest();
            return _hwPrinterStatusRequest;
        }

        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
        {
            // Requests are matched by runtime type; any other type yields null.
            if (job is PrinterRequestStatus)
            {
                if (_hwPrinterStatusRequest == null)
                    _hwPrinterStatusRequest = new EpHwPrinterStatusRequest();
                return _hwPrinterStatusRequest;
            }

            if (job is QUARORIO.PrnShared.Epson.SCS.EpDashboardRequest)
            {
                if (_hwDashboardRequest == null)
                    _hwDashboardRequest = new EpHwDashboardRequest();
                return _hwDashboardRequest;
            }
            return null;
        }

        public EpDashboard GetDashboard(ExecutionContextDual ctx)
        {
            lock (_dashboardCreationLock)
            {
                // The lock makes concurrent callers wait while one of them runs the factory, whose
                // state is static and shared.
                TcpConnectionSettings tcps = _printer.ConnectionSettings as TcpConnectionSettings;
                // if the Context was cancelled the dashboard should not be created
                if (ctx.IsCancelled() || tcps == null || !IsConnected || System.Net.IPAddress.IsLoopback(tcps.IP))
                    return null;
                return EpDashboardFactory.GetDashboard(tcps.IP.ToString(), DashCb);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The dashboard is static inside the factory, so disposing any device resets the
                // dashboard for all devices. Exceptions are swallowed.
                EpDashboardFactory.ResetDashboard();
            }
            catch
            {

            }
        }
    }

 
}
