/*
 * Readiness flips on each IsReady call: from the initial false, the first call returns true, the
 * second false, and so on.
 */
namespace QUARORIO.PrnService.Driver.Canon.Ipf.x400
{
  using QUARORIO.PrnService.Driver.Common;

  public class CnSpoolControlJob : HwControlJobBase
  {
    private bool _ready = false;

    public override bool IsReady()
    {
      UpdateStatus();
      return _ready;
    }

    private void UpdateStatus()
    {
      _ready = !_ready;
    }
  }
}
