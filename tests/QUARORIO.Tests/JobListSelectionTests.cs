using System;
using System.Collections.Generic;
using System.Threading;
using QUARORIO.Selection;
using Xunit;

namespace QUARORIO.Tests
{
    // The job list (JobListWorking) clears the job selection with DeselectAll once no job is selected; the selection
    // pool tells its subscribers asynchronously which jobs were deselected.
    public class JobListSelectionTests
    {
        [Fact]
        public void SubscribersGetTheDeselectedJobs()
        {
            var pool = new SelectionPool();
            var job = new SelectionItem(Guid.NewGuid(), SelectableType.Job, SelectionSource.FromJobList);
            pool.Publish(SelectableType.Job).SetSelection(job, true, false);

            var deselectDone = new ManualResetEventSlim();
            var handled = new ManualResetEventSlim();
            List<SelectionItem> deselected = null;
            pool.Subscribe(SelectableType.Job).SelectionEvent += (s, e) =>
            {
                // The subscriber reads the event after DeselectAll has returned, as a busy one does.
                deselectDone.Wait(10000);
                deselected = new List<SelectionItem>(e.ItemList);
                handled.Set();
            };
            pool.Publish(SelectableType.Job).DeselectAll();
            deselectDone.Set();

            Assert.True(handled.Wait(10000));
            Assert.Equal(new[] { job }, deselected);
        }
    }
}
