/*
 * Records when ping timeouts and ping delays occurred, using DateTime.MinValue to mean a timestamp
 * is unset. Timeouts keep the first and the most recent time. Delays keep one start/end interval,
 * which a new start after an end replaces while setting HasOldPingDelays. No method clears any of
 * this state.
 */
using System;

namespace QUARORIO.CP.Printer
{
  public class PrinterNetworkQualityLog
  {
    private DateTime _pingTimeoutFirst = DateTime.MinValue, _pingTimeoutLast = DateTime.MinValue;
    private DateTime _pingDelayStart = DateTime.MinValue, _pingDelayEnd = DateTime.MinValue;
    private bool _hasOldPingTimeouts, _hasAnyPingDelay, _hasOldPingDelays;

    public DateTime PingTimeoutStart {
      get { return _pingTimeoutFirst; }
    }

    public DateTime PingTimeoutEnd
    {
      get { return _pingTimeoutLast; }
    }

    public DateTime PingDelayStart
    {
      get { return _pingDelayStart; }
    }

    public DateTime PingDelayEnd
    {
      get { return _pingDelayEnd; }
    }

    public bool HasOldPingTimeouts {
      get { return _hasOldPingTimeouts; }
    }

    public bool HasOldPingDelays {
      get { return _hasOldPingDelays; }
    }

    public void LogPingTimeout() {
      if (_pingTimeoutFirst == DateTime.MinValue) {
        _hasOldPingTimeouts = true;
        _pingTimeoutFirst = DateTime.Now;
      }
      _pingTimeoutLast = DateTime.Now;
    }

    public void LogPingDelayStart() {
      _hasAnyPingDelay = true;
      // For example, start at t1, start at t2 and end at t3 leave start t1 and end t3. A further
      // start at t5 then gives start t5, clears the end and sets HasOldPingDelays.
      if (_pingDelayEnd != DateTime.MinValue) {
        _hasOldPingDelays = true;
        _pingDelayEnd = DateTime.MinValue;
        _pingDelayStart = DateTime.Now;
      } else {
        if (_pingDelayStart == DateTime.MinValue)
          _pingDelayStart = DateTime.Now;
      }
    }

    public void LogPingDelayEnd() {
      // Only the first end after a start is kept; an end logged before any start is ignored.
      if (_pingDelayEnd == DateTime.MinValue && _hasAnyPingDelay)
        _pingDelayEnd = DateTime.Now;
    }
  }
}
