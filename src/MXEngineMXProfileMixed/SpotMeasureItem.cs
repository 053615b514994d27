using System;
using System.Collections.Generic;

using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CP.ColorEvaluation;
using QUARORIO.CPInterop;
using QUARORIO.MeasureStep;
using QUARORIO.Measurement;

namespace MXEngineMXProfileMixed
{
    /// <summary>
    /// The measurement of one spot colour against its reference in the spot colour database:
    /// the measured patches (tint from the first input channel, Lab) are matched with the
    /// reference tint steps, and the differences are calculated here with the chosen metric.
    /// Reference, gamut placement, CMYK separation and the database come from the MX engine.
    /// </summary>
    public class SpotMeasureItem : IDisposable
    {
        private MXEngine.SpotMeasureNative _native = new MXEngine.SpotMeasureNative();
        private readonly List<double[]> _measured = new List<double[]>();

        public SpotMeasureItem()
        {
            SpotName = string.Empty;
            SetName = string.Empty;
            DbPath = string.Empty;
        }

        public string SpotName { get; private set; }

        public string SetName { get; private set; }

        public string DbPath { get; private set; }

        /// <summary>
        /// The paper tone is not taken into account (set before Init).
        /// </summary>
        public bool IgnorePaperTone { get; set; }

        /// <summary>
        /// Opens the spot colour of the set in the database; the measured values are cleared.
        /// </summary>
        public void Init(string spotName, string setName, string dbPath, string gamutFile, CMYK paperTint, bool ignorePaperTone)
        {
            SpotName = spotName ?? string.Empty;
            SetName = setName ?? string.Empty;
            DbPath = dbPath ?? string.Empty;
            IgnorePaperTone = ignorePaperTone;
            _measured.Clear();
            double[] tint = paperTint == null ? new double[] { -1, -1, -1, -1 } : new[] { paperTint.c, paperTint.m, paperTint.y, paperTint.k };
            _native.Open(DbPath, SpotName, SetName, gamutFile, tint, ignorePaperTone);
        }

        /// <summary>
        /// The measured patches: tint (first input channel) and Lab of each.
        /// </summary>
        public void SetMeasurementValues(MeasurementDataWrapper data)
        {
            _measured.Clear();
            for (int i = 0; i < data.GetSize(); i++)
            {
                double[] lab = data.GetLab(i);
                _measured.Add(new[] { data.GetCmyk(i)[0], lab[0], lab[1], lab[2] });
            }
            double[,] rows = new double[_measured.Count, 4];
            for (int i = 0; i < _measured.Count; i++)
            {
                for (int c = 0; c < 4; c++)
                {
                    rows[i, c] = _measured[i][c];
                }
            }
            _native.SetMeasurement(rows);
        }

        /// <summary>
        /// Where the full tone lies against the printer gamut: Yes within the lower boundary, No
        /// beyond the upper one, Boundary between; Yes when the distance is unknown.
        /// </summary>
        public InGamut CheckSpotColorGamut(double lowerBoundary, double upperBoundary)
        {
            if (_measured.Count == 0)
            {
                return InGamut.Yes;
            }
            double[] fullTone = _measured[_measured.Count - 1];
            double distance = _native.GetGamutDistance(fullTone[1], fullTone[2], fullTone[3]);
            if (double.IsNaN(distance) || distance <= lowerBoundary)
            {
                return InGamut.Yes;
            }
            return distance > upperBoundary ? InGamut.No : InGamut.Boundary;
        }

        public void CalculateCMYKValues(ColorDifferenceCalculationSpace calculationSpace)
        {
            _native.CalculateCmyk(calculationSpace == ColorDifferenceCalculationSpace.Lab || calculationSpace == ColorDifferenceCalculationSpace.CIE_LAB
                || calculationSpace == ColorDifferenceCalculationSpace.CIELab1976 ? 0 : 1);
        }

        /// <summary>
        /// Measured against reference Lab for each measured patch that has a reference step.
        /// </summary>
        public t_StatisticEx[] GetStatistics()
        {
            List<t_StatisticEx> result = new List<t_StatisticEx>();
            foreach (KeyValuePair<double[], double[]> pair in Pairs())
            {
                result.Add(new t_StatisticEx
                {
                    i_x = pair.Key[0],
                    tar_l = pair.Value[1], tar_a = pair.Value[2], tar_b = pair.Value[3],
                    cur_l = pair.Key[1], cur_a = pair.Key[2], cur_b = pair.Key[3]
                });
            }
            return result.ToArray();
        }

        /// <summary>
        /// For each measured patch with a reference: the L, a, b differences (measured minus
        /// reference) and the colour difference with the metric.
        /// </summary>
        public t_AvgStatistic[] GetDifferences(ColorDifferenceMetric metric, ColorDifferenceCalculationSpace calculationSpace)
        {
            List<t_AvgStatistic> result = new List<t_AvgStatistic>();
            foreach (KeyValuePair<double[], double[]> pair in Pairs())
            {
                Lab target = new Lab(pair.Value[1], pair.Value[2], pair.Value[3]);
                Lab sample = new Lab(pair.Key[1], pair.Key[2], pair.Key[3]);
                result.Add(new t_AvgStatistic
                {
                    dAverage_L = sample.L - target.L,
                    dAverage_a = sample.a - target.a,
                    dAverage_b = sample.b - target.b,
                    dAverage_E = new DeltaLab(target, sample).Calculate(metric)
                });
            }
            return result.ToArray();
        }

        /// <summary>
        /// The mean of GetDifferences.
        /// </summary>
        public t_AvgStatistic GetAverageDifferences(ColorDifferenceMetric metric, ColorDifferenceCalculationSpace calculationSpace)
        {
            t_AvgStatistic[] differences = GetDifferences(metric, calculationSpace);
            t_AvgStatistic average = new t_AvgStatistic();
            foreach (t_AvgStatistic d in differences)
            {
                average.dAverage_L += d.dAverage_L / differences.Length;
                average.dAverage_a += d.dAverage_a / differences.Length;
                average.dAverage_b += d.dAverage_b / differences.Length;
                average.dAverage_E += d.dAverage_E / differences.Length;
            }
            return average;
        }

        public void Save()
        {
            _native.Save(false);
        }

        /// <summary>
        /// Writes the calculated values over the original database files.
        /// </summary>
        public void OverrideOriginalDbFiles()
        {
            _native.Save(true);
        }

        public void Close()
        {
            _native.Close();
        }

        public void Dispose()
        {
            if (_native != null)
            {
                _native.Dispose();
                _native = null;
            }
        }

        /// <summary>
        /// Each measured patch with the reference step of the same tint.
        /// </summary>
        private IEnumerable<KeyValuePair<double[], double[]>> Pairs()
        {
            double[,] reference = _native.GetReference();
            foreach (double[] measured in _measured)
            {
                for (int r = 0; r < reference.GetLength(0); r++)
                {
                    if (Math.Abs(reference[r, 0] - measured[0]) < 0.5)
                    {
                        yield return new KeyValuePair<double[], double[]>(measured, new[] { reference[r, 0], reference[r, 1], reference[r, 2], reference[r, 3] });
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Profile tools of the MX engine used by the evaluation.
    /// </summary>
    public class ProfileTools
    {
        /// <summary>
        /// Creates the paper tint corrected gamut described by the tramx file in outputFolder;
        /// false with errorMessage when it can't.
        /// </summary>
        public bool CreatePaperTintCorrectedGamut(string tramxFile, string jobName, string outputFolder, ref string errorMessage)
        {
            using (MXEngine.SpotMeasureNative native = new MXEngine.SpotMeasureNative())
            {
                return native.CreatePaperTintCorrectedGamut(tramxFile, jobName, outputFolder, ref errorMessage);
            }
        }
    }
}
