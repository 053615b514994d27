/*
 * Polls paper width, remaining paper length and table height from the Roland status server and
 * exposes them as read-only values.
 */
using QUARORIO.PrnService.Driver.Roland.Status;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Roland
{
	public class RlHwPaperStatusRequest : QUARORIO.PrnService.Driver.Printer.HwStatusRequest
  {
		int _paperWidth;
		int _tableHeight;
		int _paperLength;

		const int _updateInterval = 10000;

		#region HwStatusRequest
		protected override int UpdateInterval
		{
			get { return _updateInterval; }
		}
		#endregion

		public int PaperWidth
    {
      get { return _paperWidth; }
    }

    public int TableHeight
    {
      get { return _tableHeight; }
	  }

    public int PaperLength
    {
      get { return _paperLength; }
		}

		#region IHwPaperStatusRequest

		protected override bool DoUpdateStatus()
		{
			// When disconnected or cancelled it returns false, and all three fields keep their
			// last values. Before the first successful read those values are zero.
			if (!ExecutingOn.IsConnected
				|| ExecutionContext.IsCancelled())
			{
				return false;
			}

			IRlStatusServer statusServer = ((RlHwDeviceBase)ExecutingOn).GetStatusServer(ExecutionContext);
			statusServer.ReadStatus();
			_paperWidth = statusServer.PrintAreaWidth;
			// PaperLength holds the remaining media reported by the server, not a sheet length.
			_paperLength = statusServer.RemainingMedia;
			_tableHeight = statusServer.TableHeight;
			return true;
		}
		#endregion
	}
}
