using System;
using ProofControl.EvaluationBase.CommonClasses;
using ProofControl.EvaluationBase.Enums;

namespace ProofControl.EvaluationBase.EvaluationClasses
{
    /// <summary>
    /// Colour difference between a target and a measured Lab value with the standard's formula.
    /// The formulas themselves are those of QUARORIO.CP.ColorEvaluation.DeltaLab.
    /// </summary>
    public class DeltaLab
    {
        private readonly double _deltaE;

        public DeltaLab(Lab target, Lab sample, AnalysisType analysis)
        {
            QUARORIO.BasicTypes.Definitions.Lab t = new QUARORIO.BasicTypes.Definitions.Lab(target.L.GetValueOrDefault(), target.A.GetValueOrDefault(), target.B.GetValueOrDefault());
            QUARORIO.BasicTypes.Definitions.Lab s = new QUARORIO.BasicTypes.Definitions.Lab(sample.L.GetValueOrDefault(), sample.A.GetValueOrDefault(), sample.B.GetValueOrDefault());
            QUARORIO.CP.ColorEvaluation.DeltaLab delta = new QUARORIO.CP.ColorEvaluation.DeltaLab(t, s);

            // A value missing on either side gives no difference (NaN), which the average skips.
            if (!target.L.HasValue || !target.A.HasValue || !target.B.HasValue || !sample.L.HasValue || !sample.A.HasValue || !sample.B.HasValue)
            {
                _deltaE = double.NaN;
                return;
            }

            switch (analysis)
            {
                case AnalysisType.dE94:
                    _deltaE = delta.DeltaE94();
                    break;
                case AnalysisType.dE2000:
                    _deltaE = delta.DeltaE2000();
                    break;
                case AnalysisType.dE1CMC:
                    _deltaE = delta.DeltaE_CMC21();
                    break;
                case AnalysisType.dE2CMC:
                    _deltaE = delta.DeltaE_CMC11();
                    break;
                case AnalysisType.dH:
                    _deltaE = delta.DeltaH();
                    break;
                case AnalysisType.dCh:
                    // Chroma and hue together: the a/b distance without the lightness part.
                    _deltaE = Math.Sqrt(delta.DeltaA * delta.DeltaA + delta.DeltaB * delta.DeltaB);
                    break;
                case AnalysisType.wDCh:
                    // CIE94-weighted chroma and hue, without the lightness part.
                    double chroma = Math.Sqrt(s.a * s.a + s.b * s.b);
                    double deltaC = chroma - Math.Sqrt(t.a * t.a + t.b * t.b);
                    double deltaH2 = Math.Max(0, delta.DeltaA * delta.DeltaA + delta.DeltaB * delta.DeltaB - deltaC * deltaC);
                    double weightedC = deltaC / (1.0 + 0.045 * chroma);
                    _deltaE = Math.Sqrt(weightedC * weightedC + deltaH2 / Math.Pow(1.0 + 0.015 * chroma, 2));
                    break;
                default:
                    _deltaE = delta.DeltaE76();
                    break;
            }
        }

        public double DeltaE
        {
            get { return _deltaE; }
        }
    }
}
