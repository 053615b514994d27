/*
 * Checks AnalysisConvert in both directions between AnalysisType and its stored text, and its
 * mapping to ColorDifferenceMetric. Every listed value must survive the converter's own text and
 * also its plain enum name. Text it does not know falls back to dE. Only some analyses have a
 * metric, and asking for one without a metric throws.
 */
using System;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CP.Standard;
using QUARORIO.Types.Enums;
using Xunit;

namespace QUARORIO.Tests
{
    // A proof-control standard stores its analysis as text (StandardProofControlWrapper) and measures with
    // the colour difference metric it maps to (MeasurementData).
    public class AnalysisConvertTests
    {
        [Fact]
        public void AnalysisTextRoundTripsAndUnknownTextFallsBackToDeltaE()
        {
            foreach (AnalysisType analysis in new[] { AnalysisType.None, AnalysisType.dE, AnalysisType.dCMC, AnalysisType.dE94_GRAPH,
                AnalysisType.dE00, AnalysisType.dH, AnalysisType.dCMC_11, AnalysisType.dCh, AnalysisType.wdCh })
            {
                // The round trip must give back the same value for every member listed, including
                // None.
                Assert.Equal(analysis, AnalysisConvert.ToEnum(AnalysisConvert.ToString(analysis)));
                // Parsing must also accept the enum's own name, in case that differs from what
                // ToString(analysis) writes.
                Assert.Equal(analysis, AnalysisConvert.ToEnum(analysis.ToString()));
            }
            // Unknown text does not throw; it gives dE.
            Assert.Equal(AnalysisType.dE, AnalysisConvert.ToEnum("no such analysis"));
        }

        [Fact]
        public void OnlyDeltaEAnalysesMapToAMetric()
        {
            Assert.Equal(ColorDifferenceMetric.DeltaE2000, AnalysisConvert.ToColorDifferenceMetric(AnalysisType.dE00));
            Assert.Equal(ColorDifferenceMetric.DeltaECMC_11, AnalysisConvert.ToColorDifferenceMetric(AnalysisType.dCMC_11));
            // dH has no colour difference metric, so the converter throws ArgumentException rather
            // than returning a default.
            Assert.Throws<ArgumentException>(() => AnalysisConvert.ToColorDifferenceMetric(AnalysisType.dH));
        }
    }
}
