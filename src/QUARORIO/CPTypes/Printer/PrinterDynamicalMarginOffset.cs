/*
 * A serializable set of four margin offsets (left, right, top and bottom), each starting at 0 and
 * freely settable; Reset writes all four back to 0. The Serializable attribute lets binary
 * serialization copy the private fields.
 */
using System;


namespace QUARORIO.CPTypes.Printer
{
    [Serializable]
    public class PrinterDynamicalMarginOffset
    {
        private double _offsetLeft = 0;

        public double OffsetLeft
        {
            get { return _offsetLeft; }
            set { _offsetLeft = value; }
        }

        private double _offsetRight = 0;

        public double OffsetRight
        {
            get { return _offsetRight; }
            set { _offsetRight = value; }
        }

        private double _offsetTop = 0;

        public double OffsetTop
        {
            get { return _offsetTop; }
            set { _offsetTop = value; }
        }

        private double _offsetBottom = 0;

        public double OffsetBottom
        {
            get { return _offsetBottom; }
            set { _offsetBottom = value; }
        }

        /// <summary>
        /// Assigns the fields directly, bypassing the property setters.
        /// </summary>
        public void Reset()
        {
            _offsetLeft = 0;
            _offsetRight = 0;
            _offsetTop = 0;
            _offsetBottom = 0;
        }

    }
}
