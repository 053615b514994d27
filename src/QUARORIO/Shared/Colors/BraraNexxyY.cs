/*
 * Holds chromaticity x and y and the luminance Y as three channels under the keys in xyYChannels,
 * read and written by name through the base indexer. ToXyz passes the object to BraraNexConverter
 * to reach XYZ.
 */
using QUARORIO.Shared.Colors.Constants;

namespace QUARORIO.Shared.Colors
{
    /// <summary>
    /// A CIE xyY colour: chromaticity x, y and luminance Y (of the white 100).
    /// </summary>
    public class BraraNexxyY : BraraNex
    {
        /// <summary>
        /// Static and shared; the base receives the keys in this order.
        /// </summary>
        private static readonly string[] xyYChannels =
        {
            ColorSpaceComponents.xyYColorSpaceComponentValuex,
            ColorSpaceComponents.xyYColorSpaceComponentValuey,
            ColorSpaceComponents.xyYColorSpaceComponentValueY
        };

        public BraraNexxyY()
            : base("xyY", xyYChannels)
        {
        }

        /// <summary>
        /// The parameters are named apart from the properties x and y. With the same names they
        /// would shadow the properties, and the assignments below would set the parameters to
        /// themselves.
        /// </summary>
        public BraraNexxyY(double smallX, double smallY, double luminance)
            : this()
        {
            x = smallX;
            y = smallY;
            Y = luminance;
        }

        /// <summary>
        /// Lower-case x and y are separate properties from upper-case Y; C# tells them apart by
        /// case alone.
        /// </summary>
        public double x
        {
            get { return this[ColorSpaceComponents.xyYColorSpaceComponentValuex]; }
            set { this[ColorSpaceComponents.xyYColorSpaceComponentValuex] = value; }
        }

        public double y
        {
            get { return this[ColorSpaceComponents.xyYColorSpaceComponentValuey]; }
            set { this[ColorSpaceComponents.xyYColorSpaceComponentValuey] = value; }
        }

        public double Y
        {
            get { return this[ColorSpaceComponents.xyYColorSpaceComponentValueY]; }
            set { this[ColorSpaceComponents.xyYColorSpaceComponentValueY] = value; }
        }

        internal override BraraNexXYZ ToXyz()
        {
            return BraraNexConverter.ConvertxyY2Xyz(this);
        }
    }
}
