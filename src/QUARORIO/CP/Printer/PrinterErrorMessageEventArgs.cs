/*
 * Event arguments that identify a printer by its Guid, set once in the constructor and read-only
 * afterwards.
 */
using System;

namespace QUARORIO.CP.Printer
{
    public class PrinterErrorMessageEventArgs : EventArgs
    {
        private Guid _printerId;

        public PrinterErrorMessageEventArgs(Guid printerId)
        {
            _printerId = printerId;
        }

        public Guid PrinterId
        {
            get { return _printerId; }
        }
    }
}
