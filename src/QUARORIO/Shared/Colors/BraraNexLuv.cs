/*
 * Keeps L, u and v as named channels under the keys in LuvChannels, read and written through the
 * base indexer by the typed properties. ToXyz hands the object to BraraNexConverter in one step,
 * with no pass through Lab.
 */
using QUARORIO.Shared.Colors.Constants;

namespace QUARORIO.Shared.Colors
{
    /// <summary>
    /// A CIELuv colour (D50).
    /// </summary>
    public class BraraNexLuv : BraraNex
    {
        /// <summary>
        /// Static and shared by every instance; the base receives the keys in this order.
        /// </summary>
        private static readonly string[] LuvChannels =
        {
            ColorSpaceComponents.LuvColorSpaceComponentValueL,
            ColorSpaceComponents.LuvColorSpaceComponentValueU,
            ColorSpaceComponents.LuvColorSpaceComponentValueV
        };

        public BraraNexLuv()
            : base("Luv", LuvChannels)
        {
        }

        public BraraNexLuv(double l, double u, double v)
            : this()
        {
            // Set through the properties, so each value lands under its channel key exactly as a
            // later assignment would.
            L = l;
            U = u;
            V = v;
        }

        public double L
        {
            get { return this[ColorSpaceComponents.LuvColorSpaceComponentValueL]; }
            set { this[ColorSpaceComponents.LuvColorSpaceComponentValueL] = value; }
        }

        public double U
        {
            get { return this[ColorSpaceComponents.LuvColorSpaceComponentValueU]; }
            set { this[ColorSpaceComponents.LuvColorSpaceComponentValueU] = value; }
        }

        public double V
        {
            get { return this[ColorSpaceComponents.LuvColorSpaceComponentValueV]; }
            set { this[ColorSpaceComponents.LuvColorSpaceComponentValueV] = value; }
        }

        internal override BraraNexXYZ ToXyz()
        {
            return BraraNexConverter.ConvertLuv2Xyz(this);
        }
    }
}
