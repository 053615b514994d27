using System.Collections.Generic;
using System.Globalization;

namespace QUARORIO.Shared.Colors
{
    /// <summary>
    /// A reflectance spectrum (factors 0 to 1), one channel per key. The spectral layout is
    /// Start and Step in nm, Range the width from the first to the last value.
    /// </summary>
    public class BraraNexSpectrum : BraraNex
    {
        private const int DefaultStart = 380;
        private const int DefaultStep = 10;

        /// <summary>
        /// The values are copied. Keys that are wavelengths ("380", "390" …) give the layout;
        /// position keys ("0", "1" …) give the devices' usual 380 nm in 10 nm steps.
        /// </summary>
        public BraraNexSpectrum(IList<double> values, IList<string> channelKeys)
            : base("Spectrum", channelKeys)
        {
            for (int i = 0; i < channelKeys.Count; i++)
            {
                this[channelKeys[i]] = values[i];
            }
            Start = DefaultStart;
            Step = DefaultStep;
            int first, second;
            if (channelKeys.Count > 1
                && int.TryParse(channelKeys[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out first) && first > 0
                && int.TryParse(channelKeys[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out second))
            {
                Start = first;
                Step = second - first;
            }
            Range = (channelKeys.Count - 1) * Step;
        }

        public BraraNexSpectrum(IList<float> values, IList<string> channelKeys)
            : this(ToDoubles(values), channelKeys)
        {
        }

        public int Start { get; set; }

        public int Step { get; set; }

        public int Range { get; set; }

        internal override BraraNexXYZ ToXyz()
        {
            return BraraNexConverter.ConvertSpectrum2Xyz(this);
        }

        private static IList<double> ToDoubles(IList<float> values)
        {
            List<double> result = new List<double>(values.Count);
            foreach (float value in values)
            {
                result.Add(value);
            }
            return result;
        }
    }
}
