/*
 * A test task that appends a timestamped line naming the triggering event to a fixed debug log
 * file and always returns success.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Scheduler;
using BasicTools.Logging;

namespace QUARORIO.CPTools.Scheduler
{
  [ComVisible(false)]
  class DummyTask : ITask
  {
    /// <summary>
    /// Writes a debug line and returns success
    /// </summary>
    public IQuarorioResult Execute(ISchedulerEventArgs ea)
    {
      // A null argument skips the write, but success is still returned.
      if (ea != null)
      {
        using (StreamWriter w = File.AppendText("C:\\SchedulerDebug.log"))
        {
          StreamWriter ww = w;
          ww.WriteLine(DateTime.Now.ToString() + " DummyTask started because of " + ea);
          w.Close();
        }
      }
      
      return QuarorioResultFactory.GetSuccess();
    }
  }
}
