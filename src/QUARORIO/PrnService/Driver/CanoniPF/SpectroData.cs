namespace QUARORIO.PrnService.Driver.CanoniPF
{
    /// <summary>
    /// The spectra the printer's spectrophotometer measured for one chart: one sample per patch,
    /// each with WaveCount levels from Start nm in steps of Step nm (Range nm wide).
    /// </summary>
    public class SpectroData
    {
        /// <summary>
        /// The reflectance levels of one patch, one per wavelength.
        /// </summary>
        public class Sample
        {
            public Sample(double[] levels)
            {
                Levels = levels;
            }

            public double[] Levels { get; private set; }
        }

        public SpectroData(int start, int step, int range, Sample[] samples)
        {
            Start = start;
            Step = step;
            Range = range;
            Samples = samples;
        }

        public int Start { get; private set; }
        public int Step { get; private set; }
        public int Range { get; private set; }
        public Sample[] Samples { get; private set; }

        /// <summary>
        /// Number of patches.
        /// </summary>
        public int Length
        {
            get { return Samples.Length; }
        }

        /// <summary>
        /// Number of wavelengths per patch.
        /// </summary>
        public int WaveCount
        {
            get { return Samples.Length > 0 ? Samples[0].Levels.Length : 0; }
        }
    }
}
