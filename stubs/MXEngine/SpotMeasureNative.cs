// Stand-in for the native spot colour part of the MX colour engine (not rebuilt): it reads the
// reference of a spot colour from the spot colour database, places colours in the printer gamut,
// separates them to CMYK and creates gamut files. Without the engine no spot colour database can
// be opened: no reference is found, no gamut distance is known and nothing is calculated or written.
using System;

namespace MXEngine
{
    /// <summary>
    /// One spot colour of a spot colour set in a spot colour database (.db3).
    /// </summary>
    public sealed class SpotMeasureNative : IDisposable
    {
        /// <summary>
        /// Opens the spot colour; false: the engine is not available.
        /// </summary>
        public bool Open(string dbPath, string spotName, string setName, string gamutFile, double[] paperTintCmyk, bool ignorePaperTone)
        {
            return false;
        }

        /// <summary>
        /// The reference of the spot colour, one row a tint step: tint (0 to 100), L, a, b.
        /// Empty: no reference.
        /// </summary>
        public double[,] GetReference()
        {
            return new double[0, 4];
        }

        /// <summary>
        /// Distance of the colour to the border of the printer gamut (negative inside); NaN: unknown.
        /// </summary>
        public double GetGamutDistance(double l, double a, double b)
        {
            return double.NaN;
        }

        /// <summary>
        /// Hands the measured rows (tint, L, a, b) to the engine; false: not taken.
        /// </summary>
        public bool SetMeasurement(double[,] rows)
        {
            return false;
        }

        /// <summary>
        /// Separates the measured colour to CMYK in the given difference space (0: Lab, 1: CIEDE2000); false: not done.
        /// </summary>
        public bool CalculateCmyk(int differenceSpace)
        {
            return false;
        }

        /// <summary>
        /// Writes the database; overwriteOriginal: over the original files. False: nothing written.
        /// </summary>
        public bool Save(bool overwriteOriginal)
        {
            return false;
        }

        /// <summary>
        /// Creates a gamut file corrected for the paper tint from the tramx description; false and
        /// errorMessage set: not created.
        /// </summary>
        public bool CreatePaperTintCorrectedGamut(string tramxFile, string jobName, string outputFolder, ref string errorMessage)
        {
            errorMessage = "The MX colour engine is not available.";
            return false;
        }

        public void Close()
        {
        }

        public void Dispose()
        {
            Close();
        }
    }
}
