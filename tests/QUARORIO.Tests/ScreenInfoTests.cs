using System.ComponentModel;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.Asynchronous;
using QUARORIO.CPTypes.QuarorioResult;
using Xunit;

namespace QUARORIO.Tests
{
    // A completed job's images get their screen info calculated by the calculator the job post-processing queues
    // (ScreenInfoCalculator.Create, run by the async manager: DoWork on its worker, then EndProcessing).
    public class ScreenInfoTests
    {
        // An image with eight bits per channel has no screen info: the calculation ends as a failure, not a crash.
        [Fact]
        public void ImageWithEightBitsPerChannelEndsAsAFailure()
        {
            var image = new ImageDef { SourceImageDescription = new SourceImageDescription { BitsPerChannel = 8 } };
            ScreenInfoCalculator calculator = ScreenInfoCalculator.Create(null, null, null, null, null, null, image.ID, image, new Job(), "<Image />");
            var work = new DoWorkEventArgs(null);

            calculator.DoWork(null, work);
            calculator.EndProcessing(null, new RunWorkerCompletedEventArgs(work.Result, null, false));

            Assert.False(((IQuarorioResult)work.Result).Succeeded);
        }
    }
}
