/*
 * Stores lightness, chroma and hue under the keys in LChChannels, and the typed properties read
 * and write them by name through the base indexer. There is no direct path from these channels to
 * XYZ, so ToXyz goes through Lab first.
 */
using QUARORIO.Shared.Colors.Constants;

namespace QUARORIO.Shared.Colors
{
    /// <summary>
    /// A CIELCh colour (D50): lightness, chroma and hue angle in degrees.
    /// </summary>
    public class BraraNexLch : BraraNex
    {
        /// <summary>
        /// Static and shared by all instances; this order of keys is the order the base receives
        /// for the three channels.
        /// </summary>
        private static readonly string[] LChChannels =
        {
            ColorSpaceComponents.LchColorSpaceComponentValueL,
            ColorSpaceComponents.LchColorSpaceComponentValueC,
            ColorSpaceComponents.LchColorSpaceComponentValueH
        };

        public BraraNexLch()
            : base("LCh", LChChannels)
        {
        }

        public BraraNexLch(double l, double c, double h)
            : this()
        {
            L = l;
            C = c;
            H = h;
        }

        public double L
        {
            get { return this[ColorSpaceComponents.LchColorSpaceComponentValueL]; }
            set { this[ColorSpaceComponents.LchColorSpaceComponentValueL] = value; }
        }

        public double C
        {
            get { return this[ColorSpaceComponents.LchColorSpaceComponentValueC]; }
            set { this[ColorSpaceComponents.LchColorSpaceComponentValueC] = value; }
        }

        public double H
        {
            get { return this[ColorSpaceComponents.LchColorSpaceComponentValueH]; }
            set { this[ColorSpaceComponents.LchColorSpaceComponentValueH] = value; }
        }

        internal override BraraNexXYZ ToXyz()
        {
            // Two steps: ConvertLch2Lab yields a Lab colour, which ConvertLab2Xyz then converts
            // just as BraraNexLab.ToXyz does, so both paths end in the same XYZ step.
            return BraraNexConverter.ConvertLab2Xyz(BraraNexConverter.ConvertLch2Lab(this));
        }
    }
}
