/*
 * Plain holder for four string settings of a custom printer, each exposed through a get/set
 * property with no checks or change events.
 */
namespace QUARORIO.CPTypes.Workflow
{
    public class CustomPrinterSettings
    {
        /// <summary>
        /// All four fields start as empty strings, so the getters return "" rather than null until
        /// a setter stores another value, null included.
        /// </summary>
        private string _calibrationFile = string.Empty;
        private string _hardware = string.Empty;
        private string _settings = string.Empty;
        private string _printerICC = string.Empty;

        public CustomPrinterSettings()
        {
        }

        public string CalibrationFile
        {
            get { return _calibrationFile; }
            set { _calibrationFile = value; }
        }

        public string Hardware
        {
            get { return _hardware; }
            set { _hardware = value; }
        }

        public string PrinterICC
        {
            get { return _printerICC; }
            set { _printerICC = value; }
        }

        public string Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }
    }
}
