/*
 * Event data carrying a printer's Guid and a paper width as a double. The constructor sets both,
 * and both properties stay writable afterwards, so any handler holding the instance can change
 * them.
 */
using System;

namespace QUARORIO.CP.Printer
{
    public class PritnerPaperSizeEventArgs : EventArgs
    {
        private Guid _printerID;
        private double _printerPaperWidth;

        public PritnerPaperSizeEventArgs(Guid printerID, double printerPaperWidth)
        {
            _printerID = printerID;
            _printerPaperWidth = printerPaperWidth;
        }

        public Guid PrinterID
        {
            get
            {
                return _printerID;
            }
            set
            {
                _printerID = value;
            }
        }

        public double PrinterPaperWidth
        {
            get
            {
                return _printerPaperWidth;
            }
            set
            {
                _printerPaperWidth = value;
            }
        }
    }
}
