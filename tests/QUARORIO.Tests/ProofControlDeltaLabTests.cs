using ProofControl.EvaluationBase.CommonClasses;
using ProofControl.EvaluationBase.Enums;
using ProofControl.EvaluationBase.EvaluationClasses;
using Xunit;

namespace QUARORIO.Tests
{
    // Proof control (StandardEvaluation.EvaluateResult) passes or rejects each measured patch by its colour
    // difference to the standard's target (DeltaLab) in the formula the standard or its rule names.
    public class ProofControlDeltaLabTests
    {
        private static double DeltaE(Lab target, Lab sample, AnalysisType analysis) => new DeltaLab(target, sample, analysis).DeltaE;

        [Fact]
        public void LightnessDifferenceIsWeightedByEachFormula()
        {
            var target = new Lab(50, 0, 0);
            var sample = new Lab(60, 0, 0);
            Assert.Equal(10, DeltaE(target, sample, AnalysisType.dE76), 3);
            Assert.Equal(10, DeltaE(target, sample, AnalysisType.dE94), 3);      // graphic arts: SL = 1
            Assert.Equal(9.4706, DeltaE(target, sample, AnalysisType.dE2000), 3); // SL at mean L 55
            Assert.Equal(4.5943, DeltaE(target, sample, AnalysisType.dE1CMC), 3); // CMC 2:1, SL of the target
            Assert.Equal(9.1886, DeltaE(target, sample, AnalysisType.dE2CMC), 3); // CMC 1:1
            Assert.Equal(0, DeltaE(target, sample, AnalysisType.dCh), 3);
        }

        [Fact]
        public void SameHueWithOtherChromaGivesOnlyAChromaDifference()
        {
            var target = new Lab(50, 1, 1);
            var sample = new Lab(50, 2, 2);
            Assert.Equal(1.2545, DeltaE(target, sample, AnalysisType.dE94), 4);
            Assert.Equal(1.9464, DeltaE(target, sample, AnalysisType.dE1CMC), 3);
            Assert.Equal(0, DeltaE(target, sample, AnalysisType.dH), 3);
        }

        [Fact]
        public void DeltaE2000OfAGreyTargetAndAColouredSample()
        {
            Assert.Equal(27.1492, DeltaE(new Lab(50, 2.5, 0), new Lab(73, 25, -18), AnalysisType.dE2000), 3);
        }

        [Fact]
        public void MissingValueGivesNoDifference()
        {
            Assert.True(double.IsNaN(DeltaE(new Lab(50, 0, 0), new Lab { L = 50, A = 0 }, AnalysisType.dE2000)));
        }

        // An evaluation asked for without its configuration answers with the input error, as an error message.
        [Fact]
        public void EvaluationWithoutConfigurationAnswersWithTheInputError()
        {
            string results = string.Empty, bitmap = string.Empty, error = string.Empty;
            Assert.False(new QUARORIO.Evaluation.StandardEvaluation(null).Evaluate(string.Empty, string.Empty, "<Reference/>", "<Measurement/>", ref results, ref bitmap, ref error));
            Assert.Contains(QUARORIO.Evaluation.Properties.Resources.ProofControlEvaluation_Evaluate_InputParameters_Error, error);
        }
    }
}
