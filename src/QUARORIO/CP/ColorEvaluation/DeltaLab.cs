/*
 * Computes how far a sample Lab colour lies from a target Lab colour. The constructor stores both
 * colours and their per-axis differences, so every metric method works from those cached deltas.
 * Each metric method writes its result into `_deltaE` and returns it, so `DeltaE` shows whichever
 * metric ran last and stays 0 until one runs. `Calculate` selects a metric by enum and also
 * records it in `DeltaAnalysis`.
 */
using System;
using QUARORIO.BasicTypes.Definitions;

namespace QUARORIO.CP.ColorEvaluation
{
    /// <summary>
    /// Color difference between a target and a sample Lab value.
    /// </summary>
    public class DeltaLab
    {
        private readonly Lab _sample;
        private readonly Lab _target;
        /// <summary>
        /// Differences are taken as sample minus target. They are filled once in the constructor
        /// and refreshed by `Calculate`.
        /// </summary>
        private double _deltaL;
        private double _deltaA;
        private double _deltaB;
        /// <summary>
        /// Shared result slot that every metric method overwrites.
        /// </summary>
        private double _deltaE;
        /// <summary>
        /// Set only by `Calculate`; calling a metric method directly leaves it unchanged.
        /// </summary>
        private ColorDifferenceMetric _analysis;

        public DeltaLab(Lab target, Lab sample)
        {
            _target = target;
            _sample = sample;
            // Must run here, because every metric method reads the cached deltas without computing
            // them again.
            DiffLab();
        }

        public double DeltaL => _deltaL;

        public double DeltaA => _deltaA;

        public double DeltaB => _deltaB;

        public double DeltaE => _deltaE;

        public ColorDifferenceMetric DeltaAnalysis => _analysis;

        /// <summary>
        /// Lightness is left unweighted. Chroma and hue are divided by factors that grow with the
        /// sample's chroma: at a sample chroma of 20, the chroma divisor is 1.9 and the hue divisor
        /// is 1.3.
        /// </summary>
        public double DeltaE94()
        {
            double sampleChroma = Math.Sqrt(_sample.a * _sample.a + _sample.b * _sample.b);
            double targetChroma = Math.Sqrt(_target.a * _target.a + _target.b * _target.b);
            double deltaChroma = sampleChroma - targetChroma;
            // The hue difference is whatever part of the a/b distance is not explained by the
            // chroma change. It is clamped at 0 so that rounding cannot produce the square root of
            // a negative number.
            double deltaHue = Math.Sqrt(Math.Max(0.0, _deltaA * _deltaA + _deltaB * _deltaB - deltaChroma * deltaChroma));
            double weightedChroma = deltaChroma / (1.0 + 0.045 * sampleChroma);
            double weightedHue = deltaHue / (1.0 + 0.015 * sampleChroma);
            _deltaE = Math.Sqrt(_deltaL * _deltaL + weightedChroma * weightedChroma + weightedHue * weightedHue);
            return _deltaE;
        }

        public double DeltaE_CMC21()
        {
            return DeltaE_CMC(2.0, 1.0);
        }

        public double DeltaE_CMC11()
        {
            return DeltaE_CMC(1.0, 1.0);
        }

        /// <summary>
        /// `l` and `c` divide the lightness and chroma terms. `DeltaE_CMC21` passes 2 for `l`,
        /// which halves the weight of lightness compared with `DeltaE_CMC11`. All weights are taken
        /// from the target colour only.
        /// </summary>
        public double DeltaE_CMC(double l, double c)
        {
            double targetChroma = Math.Sqrt(_target.a * _target.a + _target.b * _target.b);
            double sampleChroma = Math.Sqrt(_sample.a * _sample.a + _sample.b * _sample.b);
            // This difference is target minus sample, the reverse of `_deltaL`. The sign has no
            // effect because every part is squared.
            double deltaChroma = targetChroma - sampleChroma;
            double deltaHue = Math.Sqrt(Math.Max(0.0, _deltaA * _deltaA + _deltaB * _deltaB - deltaChroma * deltaChroma));

            // Dark targets below L 16 use a fixed weight. At L 50 the formula gives
            // 0.040975·50/1.8825 ≈ 1.088.
            double lightnessWeight = _target.L >= 16.0
                ? 0.040975 * _target.L / (1.0 + 0.01765 * _target.L)
                : 0.511;
            double chromaWeight = 0.0638 * targetChroma / (1.0 + 0.0131 * targetChroma) + 0.638;

            double chromaPower4 = targetChroma * targetChroma * targetChroma * targetChroma;
            double chromaFactor = Math.Sqrt(chromaPower4 / (chromaPower4 + 1900.0));
            double hueAngle = MakeH(_target.a, _target.b);
            // A hue of 0 to 164 or above 345 degrees takes the first cosine form, and 164 to 345
            // takes the second.
            double hueTerm = (hueAngle < 164.0 || hueAngle > 345.0)
                ? 0.36 + Math.Abs(0.4 * Math.Cos(ToRad(hueAngle + 35.0)))
                : 0.56 + Math.Abs(0.2 * Math.Cos(ToRad(hueAngle + 168.0)));
            // `chromaFactor` blends the hue-dependent term with 1. At a target chroma of 0 it is
            // 0, so `hueWeight` equals `chromaWeight`, which is 0.638.
            double hueWeight = chromaWeight * (chromaFactor * hueTerm + 1.0 - chromaFactor);

            double lightnessPart = _deltaL / (l * lightnessWeight);
            double chromaPart = deltaChroma / (c * chromaWeight);
            double huePart = deltaHue / hueWeight;
            _deltaE = Math.Sqrt(lightnessPart * lightnessPart + chromaPart * chromaPart + huePart * huePart);
            return _deltaE;
        }

        public double DeltaE2000()
        {
            double targetL = _target.L;
            double targetA = _target.a;
            double targetB = _target.b;
            double sampleL = _sample.L;
            double sampleA = _sample.a;
            double sampleB = _sample.b;

            double meanL = (targetL + sampleL) / 2.0;
            double targetChroma = Math.Sqrt(targetA * targetA + targetB * targetB);
            double sampleChroma = Math.Sqrt(sampleA * sampleA + sampleB * sampleB);
            // Arithmetic mean of both chromas; it sets how much a is stretched. At chromaMean 0 the
            // correction is 0.5, so a is scaled by 1.5.
            double chromaMean = (targetChroma + sampleChroma) / 2.0;
            double aCorrection = 0.5 * (1.0 - Math.Sqrt(Math.Pow(chromaMean, 7.0) / (Math.Pow(chromaMean, 7.0) + Math.Pow(25.0, 7.0))));

            double targetAPrime = targetA * (1.0 + aCorrection);
            double sampleAPrime = sampleA * (1.0 + aCorrection);
            double targetChromaPrime = Math.Sqrt(targetAPrime * targetAPrime + targetB * targetB);
            double sampleChromaPrime = Math.Sqrt(sampleAPrime * sampleAPrime + sampleB * sampleB);
            double meanChromaPrime = (targetChromaPrime + sampleChromaPrime) / 2.0;
            double targetHuePrime = MakeH(targetAPrime, targetB);
            double sampleHuePrime = MakeH(sampleAPrime, sampleB);

            // When the two hues lie more than 180 degrees apart, the mean is moved across 0. For
            // hues of 350 and 10, the result is (360+360)/2 = 360, which is the same angle as 0.
            double meanHuePrime = Math.Abs(targetHuePrime - sampleHuePrime) > 180.0
                ? (targetHuePrime + sampleHuePrime + 360.0) / 2.0
                : (targetHuePrime + sampleHuePrime) / 2.0;

            double hueRotation = 1.0
                - 0.17 * CosGrad(meanHuePrime - 30.0)
                + 0.24 * CosGrad(2.0 * meanHuePrime)
                + 0.32 * CosGrad(3.0 * meanHuePrime + 6.0)
                - 0.2 * CosGrad(4.0 * meanHuePrime - 63.0);

            // The difference is wrapped into ±180 degrees. For a target of 350 and a sample of 10,
            // the raw value is -340; the sample is not greater than the target, so 360 is added,
            // giving 20.
            double hueDifference = sampleHuePrime - targetHuePrime;
            if (Math.Abs(targetHuePrime - sampleHuePrime) > 180.0)
            {
                hueDifference += sampleHuePrime <= targetHuePrime ? 360.0 : -360.0;
            }

            double deltaLPrime = sampleL - targetL;
            double deltaCPrime = sampleChromaPrime - targetChromaPrime;
            double deltaHPrime = 2.0 * Math.Sqrt(sampleChromaPrime * targetChromaPrime) * SinGrad(hueDifference / 2.0);

            // The lightness scale is exactly 1 at a mean L of 50 and grows toward both ends of the
            // range.
            double lightnessScale = 1.0 + 0.015 * Math.Pow(meanL - 50.0, 2.0) / Math.Sqrt(20.0 + Math.Pow(meanL - 50.0, 2.0));
            double chromaScale = 1.0 + 0.045 * meanChromaPrime;
            double hueScale = 1.0 + 0.015 * meanChromaPrime * hueRotation;

            double deltaTheta = 30.0 * Math.Exp(-Math.Pow((meanHuePrime - 275.0) / 25.0, 2.0));
            // Adds a cross term between chroma and hue. It has most effect when the mean hue is
            // near 275 degrees and the mean chroma is high.
            double rotationTerm = -Math.Sqrt(Math.Pow(meanChromaPrime, 7.0) / (Math.Pow(meanChromaPrime, 7.0) + Math.Pow(25.0, 7.0)))
                                  * 2.0 * SinGrad(2.0 * deltaTheta);

            double lightnessPart = deltaLPrime / lightnessScale;
            double chromaPart = deltaCPrime / chromaScale;
            double huePart = deltaHPrime / hueScale;

            _deltaE = Math.Sqrt(lightnessPart * lightnessPart
                                + chromaPart * chromaPart
                                + huePart * huePart
                                + rotationTerm * chromaPart * huePart);
            return _deltaE;
        }

        /// <summary>
        /// Returns the hue difference alone. The L² terms cancel, leaving a²+b² minus the squared
        /// chroma difference, clamped at 0. The result is still stored in `_deltaE`.
        /// </summary>
        public double DeltaH()
        {
            double sampleChroma = Math.Sqrt(_sample.a * _sample.a + _sample.b * _sample.b);
            double targetChroma = Math.Sqrt(_target.a * _target.a + _target.b * _target.b);
            double deltaChroma = sampleChroma - targetChroma;
            _deltaE = Math.Sqrt(Math.Max(0.0, _deltaL * _deltaL + _deltaA * _deltaA + _deltaB * _deltaB
                                - _deltaL * _deltaL - deltaChroma * deltaChroma));
            return _deltaE;
        }

        public double DeltaE76()
        {
            _deltaE = Math.Sqrt(_deltaL * _deltaL + _deltaA * _deltaA + _deltaB * _deltaB);
            return _deltaE;
        }

        /// <summary>
        /// Refreshes the deltas, then runs the selected metric for its effect on `_deltaE`. An enum
        /// value not listed here throws `ArgumentException`.
        /// </summary>
        public double Calculate(ColorDifferenceMetric analysis)
        {
            _analysis = analysis;
            DiffLab();
            switch (_analysis)
            {
                case ColorDifferenceMetric.DeltaE94:
                    DeltaE94();
                    break;
                case ColorDifferenceMetric.DeltaECMC_21:
                    DeltaE_CMC21();
                    break;
                case ColorDifferenceMetric.DeltaECMC_11:
                    DeltaE_CMC11();
                    break;
                case ColorDifferenceMetric.DeltaE2000:
                    DeltaE2000();
                    break;
                case ColorDifferenceMetric.DeltaE76:
                    DeltaE76();
                    break;
                default:
                    throw new ArgumentException("Metric not supported");
            }
            return _deltaE;
        }

        private void DiffLab()
        {
            _deltaL = _sample.L - _target.L;
            _deltaA = _sample.a - _target.a;
            _deltaB = _sample.b - _target.b;
        }

        /// <summary>
        /// Converts a/b to a hue in degrees within 0 to 360. Negative `Atan2` angles are shifted up
        /// by a full turn, and a/b of 0,0 yields 0.
        /// </summary>
        private static double MakeH(double a, double b)
        {
            double hue = ToGrad(Math.Atan2(b, a));
            if (hue < 0.0)
            {
                hue += 360.0;
            }
            return hue;
        }

        private static double ToRad(double grad) => grad / 180.0 * Math.PI;

        private static double ToGrad(double rad) => rad / Math.PI * 180.0;

        private static double CosGrad(double grad) => Math.Cos(ToRad(grad));

        private static double SinGrad(double grad) => Math.Sin(ToRad(grad));
    }
}
