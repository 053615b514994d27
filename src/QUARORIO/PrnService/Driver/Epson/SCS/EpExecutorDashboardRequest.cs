/*
 * Copies dashboard data from the connected device into a status response. InitStatus copies the
 * current snapshot once when the request starts. OnStatusChanged repeats the same copy each time
 * the hardware dashboard request raises its event. CreateStatus supplies the empty response object
 * that both methods fill. Either path stops without error when the response, the device or the
 * dashboard is missing.
 */
using System;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Epson.EMX;
using QUARORIO.PrnService.Driver.Epson.SCSMixed;
using QUARORIO.PrnShared.Epson.HTM2.Capabilities;
using BasicTools.Logging;

namespace QUARORIO.PrnService.Driver.Epson.SCS
{
    class EpExecutorDashboardRequest : ExecutorStatusRequestBase
    {
        public EpExecutorDashboardRequest(IcpStatusRequest action)
            : base(action)
        {
            
        }

		protected override void InitStatus()
        {
            // Both casts use as, so a response or printer of another type ends the method quietly
            // instead of throwing.
            EpPrinterLocalData currentResponse = Action.Response.Current as EpPrinterLocalData;
            EpHwDevice thisPrinter = Action.Printer.ConnectedTo as EpHwDevice;
            if (currentResponse == null || thisPrinter == null)
                return;

            var dashboard = thisPrinter.GetDashboard(Action.Printer.ConnectedTo.DeviceExecutionContext);

            // Load the initial Dashboard
            if (dashboard == null)
                return;

            // Only these three members of the dashboard's local data reach the response; nothing
            // else is transferred.
            currentResponse.CpsList = dashboard.LocalData.CpsList;
            currentResponse.MpsCollection = dashboard.LocalData.MpsCollection;
            currentResponse.MechanicalCollection = dashboard.LocalData.MechanicalCollection;

            // Now we have the dashboard data we will wait till the Device will give us the next update.
        }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new EpPrinterLocalData();
        }

        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            var response = action.Response.Current as EpPrinterLocalData;
            // The device comes from the sender's ExecutingOn, while the cancellation context is
            // still taken from the action's connected printer.
            var thisDevice = (sender as EpHwDashboardRequest).ExecutingOn as EpHwDevice;

            if (response == null || thisDevice == null)
                return;

            var dashboard = thisDevice.GetDashboard(Action.Printer.ConnectedTo.DeviceExecutionContext);
            if (dashboard == null)
                return;

            response.CpsList = dashboard.LocalData.CpsList;
            response.MpsCollection = dashboard.LocalData.MpsCollection;
            response.MechanicalCollection = dashboard.LocalData.MechanicalCollection;
        }
    }
}
