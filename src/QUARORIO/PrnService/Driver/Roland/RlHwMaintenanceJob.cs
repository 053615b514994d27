/*
 * Roland maintenance job whose interface operations do nothing and report completion at once. The
 * only working operation is the head-clean overload that takes IHeadClean settings.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Roland.Capabilities;

namespace QUARORIO.PrnService.Driver.Roland
{
  class RlHwMaintenanceJob : HwMaintenanceBase
  {
    #region IHwMaintenance implementation
    public override void NozzleCheck() { }

    public override void HeadClean() { }

    public override void HeadAlign() { }

    public override void MediaFeedAmountAdjustment() { }

    public override bool IsCompleted { get { return true; } }
    #endregion

    public void HeadClean(IHeadClean headClean)
    {
      byte[] buffer = null;
      RlPrinterJobLanguageBase jobLanguage = new RlPrinterJobLanguageBase();
      // The job language fills the buffer through ref. The bytes are written in one call to a
      // fresh maintenance stream, which is then closed and disposed.
      jobLanguage.HeadClean(headClean, ref buffer);
      System.IO.Stream stream = (System.IO.Stream)((RlHwDeviceBase)ExecutingOn).AllocMaintenanceJobStream(ExecutionContext);
      stream.Write(buffer, 0, buffer.Length);
      stream.Close();
      stream.Dispose();
    }
  }
}
