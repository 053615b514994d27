/*
 * Holds an Epson printer's status: an error code plus ink, paper and extra status objects. Each is
 * exposed as a property that raises a change notification only when a different value is assigned.
 */
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Epson.SCS;

namespace QUARORIO.PrnShared.Epson
{
    public class EpPrinterStatus : PrinterStatus
    {
        /// <summary>
        /// Starts at -1, matching the starting value the constructor gives the inherited status.
        /// </summary>
        protected int _error = -1;

        /// <summary>
        /// Each sub-status starts as a new object, so its getter returns null only after a setter
        /// assigns null.
        /// </summary>
        protected PrinterStatusInkSet _inkStatus = new PrinterStatusInkSet();
        protected PrinterStatusPaper _paperStatus = new PrinterStatusPaper();
        protected EpPrinterStatusExtra _extraStatus = new EpPrinterStatusExtra();

        public EpPrinterStatus() : base()
        {
            // Set after the base constructor has run, so the inherited status reads -1 until
            // assigned.
            base._status = -1;
        }

        public int Error
        {
            get
            {
                return _error;
            }
            set
            {
                if (_error != value)
                {
                    _error = value;
                    // Changes to Error are announced as a change to Status, so listeners watching
                    // Status learn of new error codes.
                    OnPropertyChanged("Status");
                }
            }
        }

        public PrinterStatusInkSet InkStatus
        {
            get
            {
                return _inkStatus;
            }
            set
            {
                // Assigning the instance already held raises nothing; with no overloaded operator
                // this compares references, so an equal but separate object still notifies.
                if (_inkStatus != value)
                {
                    _inkStatus = value;
                    OnPropertyChanged("InkStatus");
                }
            }
        }

        public PrinterStatusPaper PaperStatus
        {
            get
            {
                return _paperStatus;
            }
            set
            {
                if (_paperStatus != value)
                {
                    _paperStatus = value;
                    OnPropertyChanged("PaperStatus");
                }
            }
        }

        public EpPrinterStatusExtra ExtraStatus
        {
            get
            {
                return _extraStatus;
            }
            set
            {
                if (_extraStatus != value)
                {
                    _extraStatus = value;
                    OnPropertyChanged("ExtraStatus");
                }
            }
        }
    }
}
