/*
 * Holds three RGB components as unchecked doubles and prints them in the same culture-independent
 * two-decimal form as CMYK.
 */
using System;
using System.Globalization;

namespace QUARORIO.BasicTypes.Definitions
{
    /// <summary>
    /// An RGB colour value.
    /// </summary>
    [Serializable]
    public class RGB
    {
        /// <summary>
        /// No constructor sets these fields, so a new RGB prints as "0.00 0.00 0.00" until its
        /// setters run.
        /// </summary>
        private double _r;
        private double _g;
        private double _b;

        public double R
        {
            get { return _r; }
            set { _r = value; }
        }

        public double G
        {
            get { return _g; }
            set { _g = value; }
        }

        public double B
        {
            get { return _b; }
            set { _b = value; }
        }

        /// <summary>
        /// "r g b" with two decimals, e.g. "255.00 0.00 0.00"
        /// </summary>
        public override string ToString()
        {
            // With the invariant format a value of 127.5 prints as "127.50" on any machine.
            return string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1:0.00} {2:0.00}", _r, _g, _b);
        }
    }
}
