/*
 * Serializable set of sharpening settings: a chosen SharpnessMethodType plus a simple sharpness
 * level and unsharp-mask amount, radius and threshold, each kept separately for RGB and CMYK. The
 * copy constructor takes every value from any ISharpening, and IsEqualTo compares the same nine
 * values one by one; SyncItemBase state is neither copied nor compared.
 */
namespace QUARORIO.Types
{
    using System;

    using QUARORIO.CP.Proxy;

    [Serializable]
    public class Sharpening : SyncItemBase, ISharpening
    {
        #region private members
        /// <summary>
        /// No initialiser, so a new instance holds the enum's zero value.
        /// </summary>
        private SharpnessMethodType _CurrentSharpness;
        /// <summary>
        /// The defaults per color model are sharpness 5, amount 50, radius 1.0 and threshold 10; no
        /// setter checks ranges, so any value is accepted.
        /// </summary>
        private int _SharpnessRGB = 5;
        private int _SharpnessCMYK = 5;
        private int _UnsharpAmountCMYK = 50;
        private double _UnsharpRadiusCMYK = 1d;
        private int _UnsharpThresholdCMYK = 10;
        private int _UnsharpAmountRGB = 50;
        private double _UnsharpRadiusRGB = 1d;
        private int _UnsharpThresholdRGB = 10;
        #endregion

        #region constructors
        public Sharpening() { }

        /// <summary>
        /// The field initialisers run first and every one of them is then overwritten from the
        /// source; a null source throws NullReferenceException.
        /// </summary>
        public Sharpening(ISharpening source)
            : this()
        {
            // Copied through the properties; since the setters only store values, the order of
            // these assignments does not matter.
            CurrentSharpness = source.CurrentSharpness;
            SharpnessRGB = source.SharpnessRGB;
            SharpnessCMYK = source.SharpnessCMYK;
            UnsharpAmountCMYK = source.UnsharpAmountCMYK;
            UnsharpRadiusCMYK = source.UnsharpRadiusCMYK;
            UnsharpThresholdCMYK = source.UnsharpThresholdCMYK;
            UnsharpAmountRGB = source.UnsharpAmountRGB;
            UnsharpRadiusRGB = source.UnsharpRadiusRGB;
            UnsharpThresholdRGB = source.UnsharpThresholdRGB;
        }
        #endregion

        #region public properties

        public SharpnessMethodType CurrentSharpness
        {
            get
            {
                return _CurrentSharpness;
            }
            set
            {
                _CurrentSharpness = value;
            }
        }

        public int SharpnessRGB
        {
            get
            {
                return _SharpnessRGB;
            }
            set
            {
                _SharpnessRGB = value;
            }
        }

        public int SharpnessCMYK
        {
            get
            {
                return _SharpnessCMYK;
            }
            set
            {
                _SharpnessCMYK = value;
            }
        }

        public int UnsharpAmountCMYK
        {
            get
            {
                return _UnsharpAmountCMYK;
            }
            set
            {
                _UnsharpAmountCMYK = value;
            }
        }

        public double UnsharpRadiusCMYK
        {
            get
            {
                return _UnsharpRadiusCMYK;
            }
            set
            {
                _UnsharpRadiusCMYK = value;
            }
        }

        public int UnsharpThresholdCMYK
        {
            get
            {
                return _UnsharpThresholdCMYK;
            }
            set
            {
                _UnsharpThresholdCMYK = value;
            }
        }

        public int UnsharpAmountRGB
        {
            get
            {
                return _UnsharpAmountRGB;
            }
            set
            {
                _UnsharpAmountRGB = value;
            }
        }

        public double UnsharpRadiusRGB
        {
            get
            {
                return _UnsharpRadiusRGB;
            }
            set
            {
                _UnsharpRadiusRGB = value;
            }
        }

        public int UnsharpThresholdRGB
        {
            get
            {
                return _UnsharpThresholdRGB;
            }
            set
            {
                _UnsharpThresholdRGB = value;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// True only when all nine settings match exactly; a setting added to this class must also
        /// be added here and to the copy constructor, or copies and comparisons will ignore it. A
        /// null argument throws.
        /// </summary>
        public bool IsEqualTo(ISharpening other)
        {
            // The radii are doubles compared with ==, so 1.0 and 0.9999999 count as different.
            return this._CurrentSharpness == other.CurrentSharpness
                && this._SharpnessCMYK == other.SharpnessCMYK
                && this._SharpnessRGB == other.SharpnessRGB
                && this._UnsharpAmountCMYK == other.UnsharpAmountCMYK
                && this._UnsharpRadiusCMYK == other.UnsharpRadiusCMYK
                && this._UnsharpThresholdCMYK == other.UnsharpThresholdCMYK
                && this._UnsharpAmountRGB == other.UnsharpAmountRGB
                && this._UnsharpRadiusRGB == other.UnsharpRadiusRGB
                && this._UnsharpThresholdRGB == other.UnsharpThresholdRGB;

        }
        #endregion
    }
}
