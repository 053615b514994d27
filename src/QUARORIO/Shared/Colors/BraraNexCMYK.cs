/*
 * A CMYK colour built on the BraraNex base. The four channels are registered under their component
 * names, and C, M, Y and K read and write the base indexer by those names. Both the screen colour
 * and XYZ come from the profile-less CMYK-to-RGB formula in BraraNexConverter.
 */
using System.Drawing;

using QUARORIO.Shared.Colors.Constants;

namespace QUARORIO.Shared.Colors
{
    /// <summary>
    /// A CMYK colour, each channel in percent (0 to 100).
    /// </summary>
    public class BraraNexCMYK : BraraNex
    {
        /// <summary>
        /// These are the channel names, in C, M, Y, K order, passed to the base.
        /// </summary>
        private static readonly string[] CmykChannels =
        {
            ColorSpaceComponents.CmykColorSpaceComponentValueC,
            ColorSpaceComponents.CmykColorSpaceComponentValueM,
            ColorSpaceComponents.CmykColorSpaceComponentValueY,
            ColorSpaceComponents.CmykColorSpaceComponentValueK
        };

        public BraraNexCMYK()
            : base("CMYK", CmykChannels)
        {
        }

        /// <summary>
        /// Chains to this() so the base is set up with the four channels before the setters write
        /// to them.
        /// </summary>
        public BraraNexCMYK(double c, double m, double y, double k)
            : this()
        {
            C = c;
            M = m;
            Y = y;
            K = k;
        }

        public double C
        {
            get { return this[ColorSpaceComponents.CmykColorSpaceComponentValueC]; }
            set { this[ColorSpaceComponents.CmykColorSpaceComponentValueC] = value; }
        }

        public double M
        {
            get { return this[ColorSpaceComponents.CmykColorSpaceComponentValueM]; }
            set { this[ColorSpaceComponents.CmykColorSpaceComponentValueM] = value; }
        }

        public double Y
        {
            get { return this[ColorSpaceComponents.CmykColorSpaceComponentValueY]; }
            set { this[ColorSpaceComponents.CmykColorSpaceComponentValueY] = value; }
        }

        public double K
        {
            get { return this[ColorSpaceComponents.CmykColorSpaceComponentValueK]; }
            set { this[ColorSpaceComponents.CmykColorSpaceComponentValueK] = value; }
        }

        internal override BraraNexXYZ ToXyz()
        {
            // Goes through 8-bit RGB, so the XYZ result is quantised and limited to colours RGB
            // can show; for example, C 100 first becomes RGB (0, 255, 255).
            return BraraNexConverter.ConvertRgb2Xyz(BraraNexConverter.ConvertCmyk2Rgb(this));
        }

        protected override Color ComputeColor()
        {
            // Any percent outside 0 to 100 is clipped by the converter, so it cannot push a
            // channel out of the byte range.
            return BraraNexConverter.ConvertCmyk2Rgb(this);
        }
    }
}
