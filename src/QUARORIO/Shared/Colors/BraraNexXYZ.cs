/*
 * Stores X, Y and Z under the keys in XYZChannels, with typed properties that read and write them
 * by name through the base indexer. Every other colour class converts to this type through ToXyz,
 * and here ToXyz has nothing to convert.
 */
using QUARORIO.Shared.Colors.Constants;

namespace QUARORIO.Shared.Colors
{
    /// <summary>
    /// A CIE XYZ colour (D50), Y of the white 100.
    /// </summary>
    public class BraraNexXYZ : BraraNex
    {
        /// <summary>
        /// Static and shared by all instances; the base receives the keys in this order.
        /// </summary>
        private static readonly string[] XYZChannels =
        {
            ColorSpaceComponents.XyzColorSpaceComponentValueX,
            ColorSpaceComponents.XyzColorSpaceComponentValueY,
            ColorSpaceComponents.XyzColorSpaceComponentValueZ
        };

        public BraraNexXYZ()
            : base("XYZ", XYZChannels)
        {
        }

        public BraraNexXYZ(double x, double y, double z)
            : this()
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X
        {
            get { return this[ColorSpaceComponents.XyzColorSpaceComponentValueX]; }
            set { this[ColorSpaceComponents.XyzColorSpaceComponentValueX] = value; }
        }

        public double Y
        {
            get { return this[ColorSpaceComponents.XyzColorSpaceComponentValueY]; }
            set { this[ColorSpaceComponents.XyzColorSpaceComponentValueY] = value; }
        }

        public double Z
        {
            get { return this[ColorSpaceComponents.XyzColorSpaceComponentValueZ]; }
            set { this[ColorSpaceComponents.XyzColorSpaceComponentValueZ] = value; }
        }

        internal override BraraNexXYZ ToXyz()
        {
            // Returns this same instance, not a copy, so a caller that changes the result also
            // changes this colour.
            return this;
        }
    }
}
