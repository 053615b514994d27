// Stand-in for the native MX colour engine (the C++ part behind the MX profile classes of
// QUARORIO.PrinterProfile). The engine is not rebuilt: no MX profile can be opened, so every
// query about a profile answers "nothing" and every calculation or write reports failure.
// Only the members its managed callers use are here.
using System;

namespace MXEngine
{
    /// <summary>
    /// One MX profile (.mx3, .mx4, .mx5, .mxc, .mxn, .mxd) in the native engine.
    /// </summary>
    public sealed class MxProfileNative : IDisposable
    {
        /// <summary>
        /// Why the engine can do nothing here.
        /// </summary>
        public const string NotAvailable = "The MX colour engine is not available.";

        private string _fileName = string.Empty;

        /// <summary>
        /// Loads the profile; false: the engine is not available.
        /// </summary>
        public bool Open(string fileName)
        {
            _fileName = fileName ?? string.Empty;
            return false;
        }

        /// <summary>
        /// The file given to Open.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
        }

        /// <summary>
        /// The profile parameters as the engine writes them (a PrinterProfileParams document);
        /// empty: no profile is loaded.
        /// </summary>
        public string GetParamsXml(string fileName)
        {
            return string.Empty;
        }

        /// <summary>
        /// The target table of the profile, one row a patch; empty without a profile.
        /// </summary>
        public double[,] GetStatistic()
        {
            return new double[0, 0];
        }

        /// <summary>
        /// The linearisation table of the given ink selection; empty without a profile.
        /// </summary>
        public double[,] GetLinStatistic(int inkSelection)
        {
            return new double[0, 0];
        }

        /// <summary>
        /// Hands measured Lab rows to the engine; false: not taken.
        /// </summary>
        public bool SetValues(int inkSelection, double[,] labs)
        {
            return false;
        }

        /// <summary>
        /// Replaces the target table of the profile; false: not replaced.
        /// </summary>
        public bool SetTargets(double[,] statistic)
        {
            return false;
        }

        /// <summary>
        /// Runs a calculation (targets, linearisation of an ink, white linearisation); false: not run.
        /// </summary>
        public bool Calculate(string what, int inkSelection)
        {
            return false;
        }

        /// <summary>
        /// Sets a file the profile refers to (gamut, base linearisation); false: not set.
        /// </summary>
        public bool SetFile(string what, string fileName)
        {
            return false;
        }

        /// <summary>
        /// A file the profile refers to; empty without a profile.
        /// </summary>
        public string GetFile(string what)
        {
            return string.Empty;
        }

        /// <summary>
        /// Writes the profile; false: nothing written.
        /// </summary>
        public bool Save(string fileName)
        {
            return false;
        }

        /// <summary>
        /// The Lab value the profile gives to the device values; null: the engine can't convert.
        /// </summary>
        public double[] ToLab(string profileFile, double[] deviceValues)
        {
            return null;
        }

        public void Dispose()
        {
            _fileName = string.Empty;
        }
    }
}
