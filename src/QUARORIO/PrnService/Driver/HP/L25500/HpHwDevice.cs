/*
 * Gives the HP L25500 device its factories. Executors come from HpExecutorFactory, and print,
 * maintenance and control jobs are created new on each call. The printer status request is created
 * once and reused.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnService.Driver.Printer;

namespace QUARORIO.PrnService.Driver.HP.L25500
{
    class HpHwDevice : HwServerDeviceBase
    {

		#region Fields
		
		/// <summary>
		/// Cached status request, null until DoCreateHwPrinterStatusRequest first runs.
		/// </summary>
		private IHwPrinterStatusRequest _hwPrinterStatusRequest;

		private object _statusServerCreationLock = new object();
		
		#endregion Fields

        public override void Disconnect()
        {
            base.Disconnect();

            var connSettings = _printer.ConnectionSettings;
        }

		#region Overrides

		protected override IExecutorFactory CreateExecutorFactory()
		{
			return new HpExecutorFactory();
		}

        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new HpHwPrintJob();
        }

        protected override IHwMaintenance DoCreateHwMaintenance()
        {
            return new HpHwMaintenanceJob();
        }

        protected override IHwControlJob DoCreateHwControlJob()
        {
            return new HwControlJob();
        }

        /// <summary>
        /// Creates the status request on the first call and returns that same instance on every
        /// later call.
        /// </summary>
        protected override IHwPrinterStatusRequest DoCreateHwPrinterStatusRequest()
        {
            if (_hwPrinterStatusRequest == null)
                _hwPrinterStatusRequest = new HpHwPrinterStatusRequest();

            return _hwPrinterStatusRequest;
        }

        /// <summary>
        /// Returns null for every job, whatever its type.
        /// </summary>
        protected override IHwStatusRequest DoCreateHwStatusRequest(PrnShared.Api.CpAction.IcpStatusRequest job)
        {
            return null;
        }
         
        #endregion Overrides
    }

    /// <summary>
    /// Each maintenance operation has an empty body and IsCompleted is always true, so a
    /// maintenance request here finishes at once without any device action.
    /// </summary>
    class HpHwMaintenanceJob : HwMaintenanceBase
    {
        public override void NozzleCheck()
        {
        }

        public override void HeadClean()
        {
        }

        public override void HeadAlign()
        {
        }

        public override void MediaFeedAmountAdjustment()
        {
        }

        public override bool IsCompleted => true;
    }
}
