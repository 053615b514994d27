// Stand-in for the device libraries of the automatic chart readers (GretagMacbeth SpectroScan,
// Barbieri Spectro LFP / Spectro Swing / SpectroPad), which are not available here. It lets the
// device code run: no instrument is ever found, so nothing is calibrated or measured.
using System;

namespace SpectroTableDevices
{
    /// <summary>
    /// One attached chart reader of the given model.
    /// </summary>
    public sealed class SpectroTableDevice : IDisposable
    {
        private SpectroTableDevice()
        {
        }

        /// <summary>
        /// The attached reader of the model; null: none is attached.
        /// </summary>
        public static SpectroTableDevice Open(string model)
        {
            return null;
        }

        public string SerialNumber
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// White calibration; false: failed.
        /// </summary>
        public bool Calibrate()
        {
            return false;
        }

        /// <summary>
        /// Reads the chart: for each of patchCount patches L, a, b and the reflectance spectrum
        /// (380 to 730 nm in 10 nm steps). Null: the reading failed or was aborted.
        /// </summary>
        public bool Measure(int patchCount, string illumination, int observer, out double[][] lab, out double[][] spectra)
        {
            lab = null;
            spectra = null;
            return false;
        }

        /// <summary>
        /// Stops a running reading.
        /// </summary>
        public void Abort()
        {
        }

        public void Dispose()
        {
        }
    }
}
