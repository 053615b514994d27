/*
 * Copies the Epson dashboard's CPS list, MPS collection and mechanical collection into the
 * printer's local status data. InitStatus does this once when the status is set up, and
 * OnStatusChanged repeats it each time the dashboard raises its change event. Both methods get the
 * device, fetch the shared dashboard through it, and copy the same three collections. CreateStatus
 * only returns a new, empty EpPrinterLocalData.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson;
using QUARORIO.PrnShared.Epson.EMX;
using QUARORIO.PrnShared.Epson.SCS;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Epson.SCP20500
{
    internal class EpExecutorDashboardRequest : ExecutorStatusRequestBase
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="action"></param>
        public EpExecutorDashboardRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        protected override void InitStatus()
        {
            // Nothing is copied if the response is not an EpPrinterLocalData or the printer is not
            // connected through an EpHwDevice; a spooler connection is one such case.
            EpPrinterLocalData printerLocalData = Action.Response.Current as EpPrinterLocalData;
            EpHwDevice hwDevice = Action.Printer.ConnectedTo as EpHwDevice;
            if (printerLocalData == null || hwDevice == null){
                return;
            }

            // GetDashboard returns null when the action is cancelled, the connection is not TCP,
            // the device is offline or the address is loopback. In those cases the status keeps
            // its previous values.
            var dash = hwDevice.GetDashboard(Action.Printer.ConnectedTo.DeviceExecutionContext);
            if (dash == null){
                return;
            }

            // Only these three collections are taken over; every other field of printerLocalData
            // is left as it was.
            printerLocalData.CpsList = dash.LocalData.CpsList;
            printerLocalData.MpsCollection = dash.LocalData.MpsCollection;
            printerLocalData.MechanicalCollection = dash.LocalData.MechanicalCollection;
        }

        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            return new EpPrinterLocalData();
        }

        /// <summary>
        /// Signal from dashboard object.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            // On NetIO(dashboard) change we update the local data summary.
            var localData = action.Response.Current as EpPrinterLocalData;
            // The device comes from the EpHwDashboardRequest that raised the event, not from
            // Action. The dashboard itself is still fetched with the printer's connection context.
            var hwDevice = (sender as EpHwDashboardRequest).ExecutingOn as EpHwDevice;
            if (localData == null || hwDevice == null){
                return;
            }

            // While the printer address stays the same, the factory hands back the same shared
            // dashboard, so this reads its latest data.
            var dash = hwDevice.GetDashboard(Action.Printer.ConnectedTo.DeviceExecutionContext);
            if (dash == null){
                return;
            }
            localData.CpsList = dash.LocalData.CpsList;
            localData.MpsCollection = dash.LocalData.MpsCollection;
            localData.MechanicalCollection = dash.LocalData.MechanicalCollection;
        }

    }

}
