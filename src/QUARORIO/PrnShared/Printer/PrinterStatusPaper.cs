/*
 * Response reporting paper width, paper height and table height as integers; each setter stores
 * and notifies only when the value differs, so repeated identical reports stay silent.
 */
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Api.Printer;

namespace QUARORIO.PrnShared.Printer
{
    public class PrinterStatusPaper : CpResponseBase, IPaperStatus
    {
        #region Member variables

        /// <summary>
        /// All three start at 0 until a setter assigns them.
        /// </summary>
        private int _paperSizeWidth;
        private int _paperSizeHeight;
        private int _tableHeight;

        #endregion Member variables

        #region Properties

        public int PaperSizeWidth
        {
            get { return _paperSizeWidth; }
            set
            {
                // Comparing before storing keeps listeners from reacting to unchanged values; the
                // other two setters follow the same pattern.
                if (_paperSizeWidth != value)
                {
                    _paperSizeWidth = value;
                    OnPropertyChanged("PaperSizeWidth");
                }
            }
        }

        public int PaperSizeHeight
        {
            get { return _paperSizeHeight; }
            set
            {
                if (_paperSizeHeight != value)
                {
                    _paperSizeHeight = value;
                    OnPropertyChanged("PaperSizeHeight");
                }
            }
        }

        public int TableHeight
        {
            get { return _tableHeight; }
            set
            {
                if (_tableHeight != value)
                {
                    _tableHeight = value;
                    OnPropertyChanged("TableHeight");
                }
            }
        }

        #endregion Properties
    }
}
