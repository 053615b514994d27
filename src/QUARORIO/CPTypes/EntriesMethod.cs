/*
 * Whether a report is bounded by job count or by a time limit; the Time member is looked up under
 * the resource key TimeLimit.
 */
using QUARORIO.Tools.Attributes;
using System.Runtime.InteropServices;
  

namespace QUARORIO.CPTypes
{
  [Guid("F5ED8FDC-23D3-4fe2-B4E1-4AD0BC9A45E7")]
  public enum EntriesMethod
  {
    [QUARORIOLabel("Job Count in Report", SearchValue = "EntryCount", ResourceType = typeof(Properties.Resources))]
    EntryCount,

    [QUARORIOLabel("Time Limit", SearchValue = "TimeLimit", ResourceType = typeof(Properties.Resources))]
    Time
  }
}
