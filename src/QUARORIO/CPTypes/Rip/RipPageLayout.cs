/*
 * Stores how a ripped page is placed: a 2x3 transformation matrix, the original page size,
 * scaling, rotation and mirroring. RipCTM holds the matrix in row-major fields and can be filled
 * from an ICTM's a0 to a5. The outer class offers a field-by-field copy constructor and IsEqual.
 * IsEqual compares every stored value exactly, including the scale and unit fields that have no
 * public accessor.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.Rip
{
    [Serializable]
    [XmlRoot("RipPageLayout")]
    public class RipPageLayout
    {
        [Serializable]
        [XmlRoot("RipCTM")]
        public struct RipCTM
        {
            /// <summary>Gets or sets the CTM 0,0</summary>
            public double a00;
            /// <summary>Gets or sets the CTM 0,1</summary>
            public double a01;
            /// <summary>Gets or sets the CTM 0,2</summary>
            public double a02;
            /// <summary>Gets or sets the CTM 1,0</summary>
            public double a10;
            /// <summary>Gets or sets the CTM 1,1</summary>
            public double a11;
            /// <summary>Gets or sets the CTM 1,2</summary>
            public double a12;

            /// <summary>
            /// Source coefficients alternate between rows: a0, a2, a4 fill the first row and a1,
            /// a3, a5 the second, so a source of 1,2,3,4,5,6 gives a00=1, a01=3, a02=5, a10=2,
            /// a11=4, a12=6.
            /// </summary>
            public void SetFromCPBasedCTM(ICTM cpCTM)
            {
                this.a00 = cpCTM.a0;
                this.a01 = cpCTM.a2;
                this.a02 = cpCTM.a4;
                this.a10 = cpCTM.a1;
                this.a11 = cpCTM.a3;
                this.a12 = cpCTM.a5;
            }

            public static bool operator !=(RipPageLayout.RipCTM m1, RipPageLayout.RipCTM m2)
            {
                return !(m1 == m2);
            }

            /// <summary>
            /// Exact comparison of all six doubles, so values differing only by rounding are
            /// unequal, and a NaN entry makes a matrix unequal even to itself.
            /// </summary>
            public static bool operator ==(RipPageLayout.RipCTM m1, RipPageLayout.RipCTM m2)
            {
                if (m1.a00 != m2.a00)
                    return false;
                if (m1.a01 != m2.a01)
                    return false;
                if (m1.a02 != m2.a02)
                    return false;
                if (m1.a10 != m2.a10)
                    return false;
                if (m1.a11 != m2.a11)
                    return false;
                if (m1.a12 != m2.a12)
                    return false;
                return true;
            }

            /// <summary>
            /// Equals and GetHashCode keep the default struct behaviour and do not call the
            /// operators above.
            /// </summary>
            public override bool Equals(object o)
            {
                return base.Equals(o);
            }


            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// Public field, copied by value on assignment since RipCTM is a struct.
        /// </summary>
        public RipCTM CTM;
        private double _orgWidth;
        private double _orgHeight;
        /// <summary>
        /// Scale defaults to 1.0 and the unit id to Guid.Empty; within this class only the copy
        /// constructor changes them, and IsEqual compares them.
        /// </summary>
        private Guid _lengthUnitID = Guid.Empty;
        private double _scaleX = 1.0;
        private double _scaleY = 1.0;
        private QUARORIO.BasicTypes.Types.RotationOption _rotate;
        private QUARORIO.BasicTypes.Types.MirroringOption _mirror;

        public RipPageLayout()
        {
        }

        /// <summary>
        /// Copies every field, including the private ones; CTM is a struct, so the copy gets its
        /// own matrix.
        /// </summary>
        public RipPageLayout(RipPageLayout src)
        {
            this.CTM = src.CTM;
            this._orgWidth = src._orgWidth;
            this._orgHeight = src._orgHeight;
            this._lengthUnitID = src._lengthUnitID;
            this._scaleX = src._scaleX;
            this._scaleY = src._scaleY;
            this._rotate = src._rotate;
            this._mirror = src._mirror;
        }

        public double OrgWidth
        {
            get
            {
                return this._orgWidth;
            }
            set
            {
                this._orgWidth = value;
            }
        }

        public double OrgHeight
        {
            get
            {
                return this._orgHeight;
            }
            set
            {
                this._orgHeight = value;
            }
        }

        public QUARORIO.BasicTypes.Types.RotationOption Rotate
        {
            get
            {
                return this._rotate;
            }
            set
            {
                this._rotate = value;
            }
        }

        public QUARORIO.BasicTypes.Types.MirroringOption Mirror
        {
            get
            {
                return this._mirror;
            }
            set
            {
                this._mirror = value;
            }
        }

        /// <summary>
        /// Uses the RipCTM operator, so matrices compare exactly; the argument must be non-null.
        /// </summary>
        public bool IsEqual(RipPageLayout anotherRipPageLayout)
        {
            if (this.CTM != anotherRipPageLayout.CTM
                || this._orgWidth != anotherRipPageLayout._orgWidth
                || this._orgHeight != anotherRipPageLayout._orgHeight
                || this._lengthUnitID != anotherRipPageLayout._lengthUnitID
                || this._scaleX != anotherRipPageLayout._scaleX
                || this._scaleY != anotherRipPageLayout._scaleY
                || this._rotate != anotherRipPageLayout._rotate
                || this._mirror != anotherRipPageLayout._mirror)
            {
                return false;
            }
            return true;
        }
    }
}
