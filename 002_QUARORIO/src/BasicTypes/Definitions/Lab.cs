using System;
using System.Globalization;

namespace QUARORIO.BasicTypes.Definitions
{
    /// <summary>
    /// A CIE Lab colour value. A and B are the a and b values under the names some callers give
    /// them.
    /// </summary>
    [Serializable]
    public class Lab
    {
        private double _l;
        private double _a;
        private double _b;

        public Lab()
        {
        }

        public Lab(double L, double a, double b)
        {
            _l = L;
            _a = a;
            _b = b;
        }

        public double L
        {
            get { return _l; }
            set { _l = value; }
        }

        public double a
        {
            get { return _a; }
            set { _a = value; }
        }

        public double b
        {
            get { return _b; }
            set { _b = value; }
        }

        public double A
        {
            get { return _a; }
            set { _a = value; }
        }

        public double B
        {
            get { return _b; }
            set { _b = value; }
        }

        /// <summary>
        /// "L a b" with two decimals, e.g. "50.00 -2.50 3.10"
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1:0.00} {2:0.00}", _l, _a, _b);
        }
    }
}
