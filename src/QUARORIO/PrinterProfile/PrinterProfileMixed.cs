using System;
using System.IO;

using MXEngine;

namespace QUARORIO.PrinterProfile
{
    /// <summary>
    /// An MX profile (calibration) opened in the MX colour engine: its parameters, its target
    /// table (statistic) and linearisation tables, the measured values handed to it and the
    /// calculations run on them. The colour deltas are worked out here from the tables.
    /// A statistic row holds C, M, Y, K first and the target L, a, b in the columns six, five and
    /// four from the end. A failure of the engine raises an InvalidOperationException.
    /// </summary>
    public class PrinterProfileMixed : IDisposable
    {
        private const string Gamut = "Gamut";
        private const string BaseLinearization = "BaseLinearization";

        private readonly MxProfileNative _engine = new MxProfileNative();
        private string _profileFile = string.Empty;
        private double[,] _currentValues = new double[0, 0];

        /// <summary>
        /// Opens the profile.
        /// </summary>
        public void Init(string profileFile)
        {
            if (!File.Exists(profileFile))
            {
                throw new FileNotFoundException(profileFile, profileFile);
            }
            _profileFile = profileFile;
            _currentValues = new double[0, 0];
            Check(_engine.Open(profileFile));
        }

        /// <summary>
        /// Device type and chart group of the given profile (need not be the open one).
        /// </summary>
        public ProfileData GetParams(string profileFile)
        {
            return ProfileData.FromXml(_engine.GetParamsXml(profileFile));
        }

        /// <summary>
        /// The parameters of the open profile as a PrinterProfileParams document.
        /// </summary>
        public string GetProfileParams()
        {
            return _engine.GetParamsXml(_profileFile);
        }

        /// <summary>
        /// The number of columns of the target table.
        /// </summary>
        public int GetStatisticSize()
        {
            return _engine.GetStatistic().GetLength(1);
        }

        public double[,] GetStatistic()
        {
            return _engine.GetStatistic();
        }

        /// <summary>
        /// The linearisation table of an ink selection (9: all inks together).
        /// </summary>
        public double[,] GetLinStatistic(int inkSelection)
        {
            return _engine.GetLinStatistic(inkSelection);
        }

        /// <summary>
        /// The measured L, a, b of the chart, a row for each row of the target table.
        /// </summary>
        public void SetCurrentValues(double[,] labs)
        {
            _currentValues = labs;
            Check(_engine.SetValues(-1, labs));
        }

        /// <summary>
        /// Replaces the target table (same rows and columns as GetStatistic gives).
        /// </summary>
        public void SetTargetValues(double[,] statistic)
        {
            Check(_engine.SetTargets(statistic));
        }

        public void CalcTargetValues()
        {
            Check(_engine.Calculate("TargetValues", -1));
        }

        /// <summary>
        /// Delta E 76 of the measured values against the targets: average and maximum of the
        /// colour patches, then of the black patches (only K inked).
        /// </summary>
        public double[] GetDeltaE()
        {
            double[,] targets = _engine.GetStatistic();
            int columns = targets.GetLength(1);
            int rows = Math.Min(targets.GetLength(0), _currentValues.GetLength(0));
            double sumColor = 0, maxColor = 0, sumBlack = 0, maxBlack = 0;
            int countColor = 0, countBlack = 0;
            for (int i = 0; i < rows; i++)
            {
                double dl = targets[i, columns - 6] - _currentValues[i, 0];
                double da = targets[i, columns - 5] - _currentValues[i, 1];
                double db = targets[i, columns - 4] - _currentValues[i, 2];
                double de = Math.Sqrt(dl * dl + da * da + db * db);
                if (targets[i, 0] == 0 && targets[i, 1] == 0 && targets[i, 2] == 0 && targets[i, 3] > 0)
                {
                    sumBlack += de;
                    maxBlack = Math.Max(maxBlack, de);
                    countBlack++;
                }
                else
                {
                    sumColor += de;
                    maxColor = Math.Max(maxColor, de);
                    countColor++;
                }
            }
            return new[]
            {
                countColor == 0 ? 0 : sumColor / countColor, maxColor,
                countBlack == 0 ? 0 : sumBlack / countBlack, maxBlack
            };
        }

        /// <summary>
        /// Delta L of measured values of one ink against the linearisation table of that ink
        /// (target L in the same column as in the target table): average and maximum.
        /// </summary>
        public double[] GetDeltaL(int inkType, double[,] labs)
        {
            double[,] targets = _engine.GetLinStatistic(inkType);
            int columns = targets.GetLength(1);
            int rows = Math.Min(targets.GetLength(0), labs.GetLength(0));
            double sum = 0, max = 0;
            for (int i = 0; i < rows; i++)
            {
                double dl = Math.Abs(targets[i, columns - 6] - labs[i, 0]);
                sum += dl;
                max = Math.Max(max, dl);
            }
            return new[] { rows == 0 ? 0 : sum / rows, max };
        }

        /// <summary>
        /// Calculates the linearisation of one ink from its measured values.
        /// </summary>
        public void CalcLinForInk(int inkType, double[,] labs)
        {
            Check(_engine.SetValues(inkType, labs));
            Check(_engine.Calculate("Linearization", inkType));
        }

        public void SetLinValues(int inkType, double[,] labs)
        {
            Check(_engine.SetValues(inkType, labs));
        }

        public void SetBaseLin(string fileName)
        {
            Check(_engine.SetFile(BaseLinearization, fileName));
        }

        public void SetWhiteLinear()
        {
            Check(_engine.Calculate("WhiteLinearization", -1));
        }

        /// <summary>
        /// Checks the open profile as a calibration file.
        /// </summary>
        public void CheckCaliFile()
        {
            Check(_engine.Calculate("CheckCaliFile", -1));
        }

        public string GetGammutFile()
        {
            return _engine.GetFile(Gamut);
        }

        public void SetGammutFile(string gammutFile)
        {
            Check(_engine.SetFile(Gamut, gammutFile));
        }

        public void WriteToFile(string fileName)
        {
            Check(_engine.Save(fileName));
        }

        public void Dispose()
        {
            _engine.Dispose();
        }

        private static void Check(bool done)
        {
            if (!done)
            {
                throw new InvalidOperationException(MxProfileNative.NotAvailable);
            }
        }
    }
}
