/*
 * Marker event type fired for update batches containing a job insert.
 */
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.Scheduler;

namespace QUARORIO.CPTools.Scheduler
{
  [ComVisible(false)]
  class JobSchedulerEvent : SchedulerEventArgs
  {
  }
}
