/*
 * Polls Roland ink levels through the device's status server and keeps the last ink list that was
 * read.
 */
using System.Collections.Generic;
using QUARORIO.PrnService.Driver.Roland.Status;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Printer;


namespace QUARORIO.PrnService.Driver.Roland
{
	public class RlHwInkSetStatusRequest : QUARORIO.PrnService.Driver.Printer.HwStatusRequest
	{
		private List<IInkStatus> _inkSet;

		/// <summary>
		/// The base HwStatusRequest reads this interval through UpdateInterval. The paper request
		/// uses 10000 and the printer-status request uses 6000.
		/// </summary>
		const int _updateInterval = 60000;

		#region HwStatusRequest
		protected override int UpdateInterval
		{
			get { return _updateInterval; }
		}
		#endregion

		#region IHwInkSetStatusRequest
		public List<IInkStatus> InkSet
		{
			get { return _inkSet; }
			set { _inkSet = value; }
		}
		#endregion

		#region HwStatusRequest

		protected override bool DoUpdateStatus()
		{
			// Returns false without touching InkSet when disconnected or cancelled, so the
			// previous list stays. Otherwise it takes the server's ink list as it is.
			if (!ExecutingOn.IsConnected
				|| ExecutionContext.IsCancelled())
			{
				return false;
			}

			IRlStatusServer statusServer = ((RlHwDeviceBase)ExecutingOn).GetStatusServer(ExecutionContext);
			statusServer.ReadStatus();
			InkSet = statusServer.InkStatus.InkList;
			return true;
		}
		#endregion
	}
}
