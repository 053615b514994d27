/*
 * Whether job cleanup is driven by time or by job count; the enum carries a COM Guid and localized
 * labels.
 */
using System.Runtime.InteropServices;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes
{
  [Guid("08CD82E0-C3C1-4b73-9664-134CC2B202AF")]
  public enum JobCleanupMode
  {
    [QUARORIOLabel("Time", SearchValue = "Time", ResourceType = typeof(Resources))]
    Time,

    [QUARORIOLabel("Job Count", SearchValue = "JobCount", ResourceType = typeof(Resources))]
    JobCount
  }
}
