/*
 * Implements the TCP-connected Epson device together with a process-wide holder for one dashboard.
 * EpHwDevice creates this family's executor factory and its print, maintenance and control jobs,
 * and keeps one printer-status request and one dashboard request per device. GetDashboard checks
 * the connection under a lock held by that device and delegates to EpDashboardFactory. The factory
 * keeps a single static EpDashboard, replaces it when the printer address changes and registers
 * the caller's DashCb on each new instance. Disposing a device resets the shared dashboard.
 */
using System;
using QUARORIO.PrnService.Driver.Epson.SCSMixed;
//
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Epson;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.SCS;
using QUARORIO.PrnShared.Epson.EMX;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnService.Driver.Epson.SCP20500
{
	#region EpDashboardFactory
    internal class EpDashboardFactory
    {
        #region Private & Member fields
        /// <summary>
        /// There must be only one dashboard. This is the dashboard instance.
        /// </summary>
        private static EpDashboard sDashboard;
        #endregion

        #region Public Interface
        /// <summary>
        /// Returns the shared dashboard for the given printer address.
        /// </summary>
        /// <param name="printerIp"></param>
        /// <param name="cb">StatusChange callback</param>
        /// <returns></returns>
        public static EpDashboard GetDashboard(String printerIp, EventHandler cb)
        {
            try
            {
                // There are three cases: with no dashboard one is created; for a different address
                // the old one is disposed and replaced; for the same address the existing one is
                // returned. For example, requests for address A and then address B dispose A's
                // dashboard.
                if (sDashboard == null)
                {
                    sDashboard = new EpDashboard(printerIp);
                }
                else if (!sDashboard.PrinterIp.Equals(printerIp))
                {
                    sDashboard.Dispose();
                    sDashboard = new EpDashboard(printerIp);
                }
                else
                {
                    // Returning early skips the subscription below, so a handler is added only
                    // once for each dashboard instance and not on every call.
                    return sDashboard;
                }

                // The callback must registered to the new instance
                if (cb != null)
                {
                    sDashboard.LocalDataChanged += cb;
                }
            }
            catch (Exception ex)
            {
                // A failure while disposing the old dashboard or building the new one is logged
                // and leaves no dashboard, so the caller gets null.
                Logger.LogException(ex, "EpDashboardFactory");
                sDashboard = null;
            }
            return sDashboard;
        }

        /// <summary>
        /// After a reset, the next GetDashboard builds a new instance and registers its callback
        /// again.
        /// </summary>
        public static void ResetDashboard()
        {
            if (sDashboard != null)
            {
                sDashboard.Dispose();
                sDashboard = null;
            }
        }

        #endregion
    }
	#endregion

	#region EpHwDevice
    /// <summary>
    /// This is the main communication interface between Prn_Service.Driver and printer (or HwSpooler)
    /// </summary>
	internal class EpHwDevice : Epson.EpHwDevice
	{
	    #region Private Member Fields
        /// <summary>
        /// Created on first use and then shared by DoCreateHwPrinterStatusRequest and
        /// DoCreateHwStatusRequest, so both return the same object.
        /// </summary>
        private IHwPrinterStatusRequest _hwPrinterStatusRequest;
        /// <summary>
        /// Created on the first dashboard request and reused after that, so its callback link is
        /// made for one object.
        /// </summary>
        private IHwStatusRequest _hwDashboardRequest;

        /// <summary>
        /// Epson dashboard state change callback
        /// </summary>
		public EventHandler DashCb;

        /// <summary>
        /// Serializes GetDashboard calls made on this device instance.
        /// </summary>
        private readonly object _dashboardCreationLock = new object();
		#endregion
	    #region Overrides of HwDeviceBase

		protected override IExecutorFactory CreateExecutorFactory()
		{
			return new EpExecutorFactory ();
		}

		protected override IHwPrintJob DoCreateHwPrintJob()
		{
			return new EpHwLayerJob ();
		}

		protected override IHwMaintenance DoCreateHwMaintenance()
		{
			return new EpHwMaintenanceJob ();
		}

		protected override IHwControlJob DoCreateHwControlJob()
		{
			return new EpHwControlJob ();
		}

        protected override IHwPrinterStatusRequest DoCreateHwPrinterStatusRequest()
        {
            if (_hwPrinterStatusRequest == null)
            {
                _hwPrinterStatusRequest = new EpHwPrinterStatusRequest();
            }
            return _hwPrinterStatusRequest;
        }

        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
        {
			// Printer status requests get the cached EpHwPrinterStatusRequest.
			if (job is QUARORIO.PrnShared.Printer.PrinterRequestStatus) {
                if (_hwPrinterStatusRequest == null)
                {
                    _hwPrinterStatusRequest = new EpHwPrinterStatusRequest();
                }
				return _hwPrinterStatusRequest;
			}

			// Dashboard requests get the EpHwDashboardRequest, whose LinkCallback hooks onto
			// DashCb.
			if (job is EpDashboardRequest) {
                if (_hwDashboardRequest == null)
                {
                    _hwDashboardRequest = new EpHwDashboardRequest();
                }
                return _hwDashboardRequest;
			}

			// Any other request kind gets null.
			return null;
		}
		#endregion
        /// <summary>
        /// Get the dashboard. There must be one single dashboard only. This method is synchronized on top of GetDashboard() of EpDashboardFactory
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public EpDashboard
        GetDashboard(ExecutionContextDual ctx)
        {
            lock(_dashboardCreationLock) {
                TcpConnectionSettings ipset = _printer.ConnectionSettings as TcpConnectionSettings;
                // No dashboard is returned when the action is cancelled, the connection is not
                // TCP, the device is not connected or the address is loopback.
                if (ctx.IsCancelled() || ipset == null || !IsConnected || System.Net.IPAddress.IsLoopback(ipset.IP))
                {
                    return null;
                }
                // DashCb is read at call time and only subscribed when the factory creates a
                // dashboard. A handler attached later is not registered until a new dashboard is
                // built.
                return EpDashboardFactory.GetDashboard(ipset.IP.ToString(),	DashCb);
            }
        }

		protected override void Dispose(bool disposing)
		{
			// Exceptions from the reset are swallowed so that disposal itself never throws.
			try {
				EpDashboardFactory.ResetDashboard ();
			}
			catch {}
		}
	}
	#endregion
}
