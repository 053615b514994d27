/*
 * Holds a colour as three named channels, L, a and b, which the base class keeps under the keys in
 * LabChannels. The typed properties only read and write those keys by name, and ToXyz hands the
 * whole object to BraraNexConverter to reach XYZ.
 */
using QUARORIO.Shared.Colors.Constants;

namespace QUARORIO.Shared.Colors
{
    /// <summary>
    /// A CIELab colour (D50).
    /// </summary>
    public class BraraNexLab : BraraNex
    {
        /// <summary>
        /// Static, so every instance passes the same key array to the base. Its order here is the
        /// order in which the base receives the three channel keys.
        /// </summary>
        private static readonly string[] LabChannels =
        {
            ColorSpaceComponents.LabColorSpaceComponentValueL,
            ColorSpaceComponents.LabColorSpaceComponentValueA,
            ColorSpaceComponents.LabColorSpaceComponentValueB
        };

        public BraraNexLab()
            : base("Lab", LabChannels)
        {
        }

        public BraraNexLab(double l, double a, double b)
            : this()
        {
            // These go through the property setters, so each value is stored under its channel key
            // by the indexer, the same way a later assignment would be.
            L = l;
            A = a;
            B = b;
        }

        public double L
        {
            get { return this[ColorSpaceComponents.LabColorSpaceComponentValueL]; }
            set { this[ColorSpaceComponents.LabColorSpaceComponentValueL] = value; }
        }

        public double A
        {
            get { return this[ColorSpaceComponents.LabColorSpaceComponentValueA]; }
            set { this[ColorSpaceComponents.LabColorSpaceComponentValueA] = value; }
        }

        public double B
        {
            get { return this[ColorSpaceComponents.LabColorSpaceComponentValueB]; }
            set { this[ColorSpaceComponents.LabColorSpaceComponentValueB] = value; }
        }

        internal override BraraNexXYZ ToXyz()
        {
            return BraraNexConverter.ConvertLab2Xyz(this);
        }
    }
}
