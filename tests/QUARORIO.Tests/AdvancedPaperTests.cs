using System;
using QUARORIO.CPTypes;
using QUARORIO.Printers;
using QUARORIO.Printers.Epson.P20500;
using QUARORIO.Printers.Epson.P5300;
using QUARORIO.Printers.Epson.SC_Px300;
using QUARORIO.Printers.Epson.SC_Px500;
using Xunit;

namespace QUARORIO.Tests
{
    // The Epson advanced papers as the advanced media dialog sets, copies and clones them.
    public class AdvancedPaperTests
    {
        // The paper feed adjustment [mm] of the SC-P and Ex900 papers.
        [Fact]
        public void PaperFeedAdjustReadsBackTheEnteredTenth()
        {
            // 1000.3 - 1000 is a little below 0.3 in binary, so a plain cast stored 1000.2.
            var p20500 = new EpsonSCP20500AdvancedPaper(Guid.Empty) { PaperFeedAdjust = 1000.3 };
            var p5300 = new EpsonSCP5300AdvancedPaper(Guid.Empty) { PaperFeedAdjust = 1000.3 };
            var px300 = new EpsonSCPx300AdvancedPaper(Guid.Empty) { PaperFeedAdjust = 1000.3 };
            var px500 = new EpsonSCPx500AdvancedPaper(Guid.Empty) { PaperFeedAdjust = 1000.3 };
            Assert.Equal(104, p20500.FeedingAdjustment);
            Assert.Equal(104, p5300.FeedingAdjustment);
            Assert.Equal(104, px300.FeedingAdjustment);
            Assert.Equal(104, px500.FeedingAdjustment);
            Assert.Equal(1000.3, new Ex900AdvancedPaper(Guid.Empty) { PaperFeedAdjust = 1000.3 }.PaperFeedAdjust);
        }

        // CopyData of the SC-P papers, which their copy constructors and Clone run.
        [Fact]
        public void CopyDataTakesRollTensionAndFanDuringPrinting()
        {
            var p5300 = new EpsonSCP5300AdvancedPaper(Guid.Empty);
            p5300.CopyData(new EpsonSCP5300AdvancedPaper(Guid.Empty) { RollTension = RollTension.High, FanDuringPrintingEnabled = true });
            Assert.Equal(RollTension.High, p5300.RollTension);
            Assert.True(p5300.FanDuringPrintingEnabled);

            var px300 = new EpsonSCPx300AdvancedPaper(Guid.Empty);
            px300.CopyData(new EpsonSCPx300AdvancedPaper(Guid.Empty) { RollTension = RollTension.High, FanDuringPrintingEnabled = true });
            Assert.Equal(RollTension.High, px300.RollTension);
            Assert.True(px300.FanDuringPrintingEnabled);

            var px500 = new EpsonSCPx500AdvancedPaper(Guid.Empty);
            px500.CopyData(new EpsonSCPx500AdvancedPaper(Guid.Empty) { RollTension = RollTension.High, FanDuringPrintingEnabled = true });
            Assert.Equal(RollTension.High, px500.RollTension);
            Assert.True(px500.FanDuringPrintingEnabled);

            var p20500 = new EpsonSCP20500AdvancedPaper(Guid.Empty);
            p20500.CopyData(new EpsonSCP20500AdvancedPaper(Guid.Empty) { RollTension = RollTension.High, FanDuringPrintingEnabled = true });
            Assert.Equal(RollTension.High, p20500.RollTension);
            Assert.True(p20500.FanDuringPrintingEnabled);
        }

        // The paper feed [%] of the Epson advanced paper.
        [Fact]
        public void PaperFeedReadsBackTheEnteredHundredth()
        {
            // 0.29 * 100 is a little below 29 in binary, so a plain cast stored 28.
            var paper = new EpsonAdvancedPaper(Guid.Empty) { PaperFeed = 0.29 };
            Assert.Equal(29, paper.PaperFeedOffset);
            Assert.Equal(0.29, paper.PaperFeed);
        }

        // The Ex900 paper.
        [Fact]
        public void Ex900CloneKeepsPaperFeedAtTheLowerLimit()
        {
            // Below -0.7 the feed is clamped to the limit, which is stored as offset 0.
            var paper = new Ex900AdvancedPaper(Guid.Empty) { PaperFeed = -0.8 };
            var clone = (Ex900AdvancedPaper)paper.Clone();
            Assert.Equal(-0.7, clone.PaperFeed);
        }

        [Fact]
        public void Ex900CopyDataTakesThePaperFeedAdjustmentMode()
        {
            var from = new Ex900AdvancedPaper(Guid.Empty) { PaperFeedAdjustmentMode = PaperFeedAdjustmentMode.MeasureWithRuler };
            var to = new Ex900AdvancedPaper(Guid.Empty);
            to.CopyData(from);
            Assert.Equal(PaperFeedAdjustmentMode.MeasureWithRuler, to.PaperFeedAdjustmentMode);
            Assert.True(to.IsEqualTo(from));
        }

        // The HP L25500 paper: Clone runs CopyData through the copying constructor.
        [Fact]
        public void HpL25500CloneKeepsTheAdvanceFactor()
        {
            var paper = new QUARORIO.Printers.HP.HPL25500AdvancedPaper(Guid.Empty) { AdvanceFactor = -4 };
            Assert.Equal(-4, ((QUARORIO.Printers.HP.HPL25500AdvancedPaper)paper.Clone()).AdvanceFactor);
        }
    }
}
