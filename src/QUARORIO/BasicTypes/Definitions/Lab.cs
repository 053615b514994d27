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
        private bool _isInitialized;

        public Lab()
        {
        }

        public Lab(double L, double a, double b)
        {
            _l = L;
            _a = a;
            _b = b;
            _isInitialized = true;
        }

        /// <summary>
        /// From an array holding L, a and b, as the measurement data gives them.
        /// </summary>
        public Lab(double[] lab)
            : this(lab[0], lab[1], lab[2])
        {
        }

        public double L
        {
            get { return _l; }
            set { _l = value; _isInitialized = true; }
        }

        public double a
        {
            get { return _a; }
            set { _a = value; _isInitialized = true; }
        }

        public double b
        {
            get { return _b; }
            set { _b = value; _isInitialized = true; }
        }

        public double A
        {
            get { return _a; }
            set { _a = value; _isInitialized = true; }
        }

        public double B
        {
            get { return _b; }
            set { _b = value; _isInitialized = true; }
        }

        /// <summary>
        /// True once a value was given (by the constructor or a component); a Lab made with the
        /// empty constructor and never set is not.
        /// </summary>
        public bool IsInitialized()
        {
            return _isInitialized;
        }

        /// <summary>
        /// The component-wise sum, e.g. to add up measurements for an average.
        /// </summary>
        public static Lab operator +(Lab x, Lab y)
        {
            return new Lab(x._l + y._l, x._a + y._a, x._b + y._b);
        }

        /// <summary>
        /// Each component divided by divisor, e.g. a sum of n measurements by n.
        /// </summary>
        public static Lab operator /(Lab x, int divisor)
        {
            return new Lab(x._l / divisor, x._a / divisor, x._b / divisor);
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
