/*
 * Pairs a BackgroundWorker with the IAsyncItem it runs, so both travel together as one
 * public-field record.
 */
using System.ComponentModel;

namespace QUARORIO.CPTypes.Asynchronous
{
   public class WorkerItem
   {
      public BackgroundWorker BackgroundWorker;
      public IAsyncItem AsynchItem;

      public WorkerItem(BackgroundWorker backgroundWorker, IAsyncItem asynchItem)
      {
         BackgroundWorker = backgroundWorker;
         AsynchItem = asynchItem;
      }
   }
}
