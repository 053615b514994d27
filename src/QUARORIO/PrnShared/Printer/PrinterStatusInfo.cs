/*
 * Response carrying the printer model, serial number and version strings; each starts empty rather
 * than null and raises a property-change notification only when a different value is assigned.
 */
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Printer
{
    public class PrinterStatusInfo : CpResponseBase, IPrinterInfoStatus
    {
        #region Members

        private string _printerModel = string.Empty;

        private string _serialNo = string.Empty;
        private string _version = string.Empty;

        #endregion Members

        #region IPrinterInfoStatus Members

        public string PrinterModel
        {
            get { return _printerModel; }
            set
            {
                // String inequality compares contents, so an equal string from another source
                // raises nothing, while assigning null over the empty start does notify.
                if (_printerModel != value)
                {
                    _printerModel = value;
                    OnPropertyChanged("PrinterModel");
                }
            }
        }

        public string SerialNo
        {
            get { return _serialNo; }
            set
            {
                if (_serialNo != value)
                {
                    _serialNo = value;
                    OnPropertyChanged("SerialNo");
                }
            }
        }

        public string Version
        {
            get { return _version; }
            set
            {
                if (_version != value)
                {
                    _version = value;
                    OnPropertyChanged("Version");
                }
            }
        }

        #endregion
    }
}
