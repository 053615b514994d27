/*
 * Fills a dashboard status response with the CPS, MPS and mechanical collections from the
 * printer's dashboard. InitStatus fills it first, and OnStatusChanged fills it again each time the
 * hardware dashboard request raises its callback. Both fetch the dashboard through the device's
 * GetDashboard, which can return null. In that case, or when the response or device has another
 * type, the response keeps its earlier values.
 */
using System;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.EMX;

namespace QUARORIO.PrnService.Driver.Epson.SCP5300
{
    internal class EpExecutorDashboardRequest : ExecutorStatusRequestBase
    {
        public EpExecutorDashboardRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        protected override void InitStatus()
        {
            var status = Action.Response.Current as EpPrinterLocalData;
            var printer = Action.Printer.ConnectedTo as EpHwDevice;
            if (status != null && printer != null)
            {
                var dashb = printer.GetDashboard(Action.Printer.ConnectedTo.DeviceExecutionContext);
                if (dashb != null)
                {
                    status.CpsList = dashb.LocalData.CpsList;
                    status.MpsCollection = dashb.LocalData.MpsCollection;
                    status.MechanicalCollection = dashb.LocalData.MechanicalCollection;
                }
            }
        }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            // Starts empty; the collections are assigned only once a dashboard is available.
            return new EpPrinterLocalData();
        }

        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            var status = Action.Response.Current as EpPrinterLocalData;
            // The device is taken from the hardware request that raised the event, while the
            // execution context still comes from the action's printer.
            var printer = (sender as EpHwDashboardRequest).ExecutingOn as EpHwDevice;
            if (status != null && printer != null)
            {
                var dashb = printer.GetDashboard(Action.Printer.ConnectedTo.DeviceExecutionContext);
                if (dashb != null)
                {
                    status.CpsList = dashb.LocalData.CpsList;
                    status.MpsCollection = dashb.LocalData.MpsCollection;
                    status.MechanicalCollection = dashb.LocalData.MechanicalCollection;
                }
            }
        }
    }
}
