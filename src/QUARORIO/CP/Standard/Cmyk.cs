/*
 * Holds one colour as four double channel values (cyan, magenta, yellow, black) and treats two
 * instances as equal when each channel matches after rounding to one decimal place.
 */
using System;

namespace QUARORIO.CP.Standard
{

    public class Cmyk : IEquatable<Cmyk>
    {
        private double _cyan;
        private double _magenta;
        private double _yellow;
        private double _black;

        public Cmyk(double cyan, double magenta, double yellow, double black)
        {
            _cyan = cyan;
            _magenta = magenta;
            _yellow = yellow;
            _black = black;
        }

        /// <summary>
        /// Leaves all four channels at 0.
        /// </summary>
        public Cmyk()
        {
        }

        public double Cyan
        {
            get { return _cyan; }
            set { _cyan = value; }
        }

        public double Magenta
        {
            get { return _magenta; }
            set { _magenta = value; }
        }

        public double Yellow
        {
            get { return _yellow; }
            set { _yellow = value; }
        }

        public double Black
        {
            get { return _black; }
            set { _black = value; }
        }

        /// <summary>
        /// Rounds both sides per channel, so 12.34 and 12.26 both give 12.3 and match, while 12.34
        /// and 12.36 give 12.3 and 12.4 and do not; other must not be null.
        /// </summary>
        public bool Equals(Cmyk other)
        {
            return Math.Round(_cyan, 1) == Math.Round(other.Cyan, 1)  
                && Math.Round(_magenta, 1) == Math.Round(other.Magenta, 1)
                && Math.Round(_yellow, 1) == Math.Round(other.Yellow, 1)
                && Math.Round(_black, 1) == Math.Round(other.Black, 1);
        }
    }
}
