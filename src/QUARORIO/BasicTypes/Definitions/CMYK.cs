/*
 * Holds four CMYK components as plain doubles, with no range check or clamping, and prints them in
 * one fixed text form that does not depend on the culture.
 */
using System;
using System.Globalization;

namespace QUARORIO.BasicTypes.Definitions
{
    /// <summary>
    /// A CMYK colour value.
    /// </summary>
    [Serializable]
    public class CMYK
    {
        private double _c;
        private double _m;
        private double _y;
        private double _k;

        /// <summary>
        /// Leaves all four components at zero, so ToString gives "0.00 0.00 0.00 0.00".
        /// </summary>
        public CMYK()
        {
        }

        /// <summary>
        /// Stores the values exactly as given, so negative, out-of-range or NaN values pass through
        /// unchanged.
        /// </summary>
        public CMYK(double c, double m, double y, double k)
        {
            _c = c;
            _m = m;
            _y = y;
            _k = k;
        }

        public double c
        {
            get { return _c; }
            set { _c = value; }
        }

        public double m
        {
            get { return _m; }
            set { _m = value; }
        }

        public double y
        {
            get { return _y; }
            set { _y = value; }
        }

        public double k
        {
            get { return _k; }
            set { _k = value; }
        }

        /// <summary>
        /// "c m y k" with two decimals, e.g. "100.00 0.00 0.00 0.00"
        /// </summary>
        public override string ToString()
        {
            // The invariant culture keeps a period as the decimal separator whatever the thread
            // culture is, so 12.3456 always prints as "12.35".
            return string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1:0.00} {2:0.00} {3:0.00}", _c, _m, _y, _k);
        }
    }
}
