using System;
using QUARORIO.CacheStructure.Packaging;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.Types;
using Xunit;

namespace QUARORIO.Tests
{
    // Image frames are sorted by their height before packing; the sort needs a comparer that gives
    // the opposite answer when its two frames are swapped.
    public class FramePackingTests
    {
        private static Frame ImageFrame(double width, double height)
        {
            var frame = new Frame();
            frame.SizeXml = string.Format(
                "<Size><ImageSize><width>{0}</width><height>{1}</height></ImageSize>" +
                "<RotatedImageSize><width>{1}</width><height>{0}</height><unit>mm</unit></RotatedImageSize></Size>",
                width, height);
            var image = new ImageDef { Name = "proof", FilePathName = "proof.pdf", PageNumber = "1" };
            image.Layout = new Layout(width, height, ScaleOption.stRepeatPixel);
            frame.AddChild(image);
            return frame;
        }

        [Fact]
        public void HeightComparerIsAntisymmetric()
        {
            // The first frame's width equals the second one's height, but not the other way round.
            Frame portrait = ImageFrame(100, 200);
            Frame landscape = ImageFrame(300, 100);
            var comparer = new ExtendedFrameHeightComparer();

            int forward = comparer.Compare(portrait, landscape);
            int backward = comparer.Compare(landscape, portrait);

            Assert.Equal(-Math.Sign(forward), Math.Sign(backward));
            Assert.True(forward < 0, "the taller frame sorts first");
        }
    }
}
