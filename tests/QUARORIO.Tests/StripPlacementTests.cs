/*
 * Tests how JobAddOnHelper places bottom standard strips. Its constructor lays out the strips it
 * is given, writing each strip's UnsavedPosition and the roll's bottom gap. The 1000 mm passed in
 * is the width the rows fill, as the wrap in the second test shows.
 */
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure.Controllers;
using Xunit;

namespace QUARORIO.Tests
{
    // Standard strips are laid out in rows below the image (JobAddOnHelper), with a 2 mm gap after each strip.
    public class StripPlacementTests
    {
        /// <summary>
        /// A minimal strip: always at the bottom, always of the job standard strip type, with a
        /// fixed layout size; UnsavedPosition is the only value the helper writes back.
        /// </summary>
        private class StandardStrip : IStripWrapperBase
        {
            public StandardStrip(double width, double height)
            {
                LayoutWidth = width;
                LayoutHeight = height;
            }

            public ElementPostion Position { get { return ElementPostion.Bottom; } }
            public double LayoutHeight { get; private set; }
            public double LayoutWidth { get; private set; }
            public PositionItem UnsavedPosition { get; set; }
            public StripProcessingType ProcessingType { get { return StripProcessingType.JobStandardStrip; } }
        }

        [Fact]
        public void StripInARowStartsAfterTheStripBeforeIt()
        {
            var wide = new StandardStrip(100, 10);
            var narrow = new StandardStrip(50, 10);

            // The helper is constructed only for its effect on the strips' UnsavedPosition.
            new JobAddOnHelper(new List<IFrameWrapperBase> { wide, narrow }, 1000, LengthUnit.mm);

            Assert.Equal(0, wide.UnsavedPosition.OffsetX);
            // Worked example: 100 (the wide strip) + 2 (its gap) = 102.
            Assert.Equal(102, narrow.UnsavedPosition.OffsetX);
        }

        [Fact]
        public void TallerStripInSecondRowRaisesTheBottomGap()
        {
            var first = new StandardStrip(600, 10);
            var second = new StandardStrip(600, 10);
            var tall = new StandardStrip(300, 30);

            // The first strip takes 600 + 2 = 602 of the 1000 mm row, so the second (another 600)
            // starts row two; the tall strip (300) still fits beside it, since 602 + 300 = 902.
            var helper = new JobAddOnHelper(new List<IFrameWrapperBase> { first, second, tall }, 1000, LengthUnit.mm);

            // gap 2 + first row 12 + second row 32 (the tall strip and its gap)
            Assert.Equal(46, helper.BottomGapForRoll);
            // The tall strip sits in row two, which starts below row one's 10 + 2 = 12.
            Assert.Equal(12, tall.UnsavedPosition.offY);
        }
    }
}
