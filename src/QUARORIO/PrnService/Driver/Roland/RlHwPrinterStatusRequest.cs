/*
 * Polls the Roland operating state and rotary unit state. Bit tests classify the operating-state
 * word as ready and idle, ready and busy, or not ready.
 */
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnService.Driver.Roland.Status;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Roland;

namespace QUARORIO.PrnService.Driver.Roland
{
  public class RlHwPrinterStatusRequest : HwStatusRequest, IHwPrinterStatusRequest
  {
		private int _printerStatus;
		private RotaryUnitState _rotaryStatus;

    const int _updateInterval = 6000;

    #region IHwPrinterStatusRequest

    /// <summary>
    /// Idle when bit 0x20000000 is set, or when bit 0x00080000 is set while 0x40000000 is clear.
    /// For example, 0x00080000 alone is idle, but 0x40080000 is not.
    /// </summary>
    public bool IsReadyAndIdle
    {
			get { return (((_printerStatus & 0x20000000L) == 0x20000000L) || (((_printerStatus & 0x00080000L) == 0x00080000L) && !((_printerStatus & 0x40000000L) == 0x40000000L)));}
    }

		/// <summary>
		/// True when any of 0x10000000, 0x08000000 or 0x00010000 is set. A word can satisfy both
		/// this and the idle test, for example 0x30000000.
		/// </summary>
		public bool IsReadyAndNotIdle
		{
			get { return ((_printerStatus & 0x10000000L) == 0x10000000L || (_printerStatus & 0x08000000L) == 0x08000000L || (_printerStatus & 0x00010000L) == 0x00010000L); }
		}

    /// <summary>
    /// Not ready only when neither test holds. This includes the zero word present before any
    /// update.
    /// </summary>
    public bool IsNotReady
    {
      get { return !(IsReadyAndIdle || IsReadyAndNotIdle); }
    }

		public int PrinterStatus {
			get { return _printerStatus; }
			private set { _printerStatus = value; }
		}

		public RotaryUnitState RotaryStatus {
			get { return _rotaryStatus; }
			private set { _rotaryStatus = value; }
		}

    protected override int UpdateInterval
    {
      get { return _updateInterval; }
    }

    /// <summary>
    /// Returns false when disconnected or cancelled, and the last read state stays in place.
    /// </summary>
    protected override bool DoUpdateStatus()
    {
      if (!ExecutingOn.IsConnected
        || ExecutionContext.IsCancelled())
			{
				return false;
      }

      IRlStatusServer statusServer = ((RlHwDeviceBase)ExecutingOn).GetStatusServer(ExecutionContext);
      statusServer.ReadStatus();
			PrinterStatus = statusServer.OperatingState;
			RotaryStatus = statusServer.RotaryUnit;
      return true;
    }
    #endregion
  }
}
