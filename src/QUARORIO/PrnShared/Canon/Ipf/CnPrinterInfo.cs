/*
 * Response carrying four identifying strings for a printer: model, serial number, version and
 * library version. Each starts empty and raises a property-change notification under its own name
 * only when a set changes the value.
 */
using System;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    #region Printer/ObjectInformation

    //--------------------------------------------------------------------------------
    //	Printer/ObjectInformation
    //--------------------------------------------------------------------------------

    /// <summary>
    /// Printer/ObjectInformation
    /// </summary>
    [Serializable]
    public class CnPrinterInfo : CpResponseBase
    {
        /// <summary>
        /// Initialized to empty, so reads do not return null unless a caller sets null.
        /// </summary>
        private string _printerModel = string.Empty;
        private string _serialNo = string.Empty;
        private string _version = string.Empty;
        private string _libVersion = string.Empty;

        /// <summary>
        /// Get/Set PrinterModel
        /// </summary>
        public string PrinterModel
        {
            get { return _printerModel; }
            set
            {
                // String != compares contents, so setting an equal string raises nothing. Setting
                // null over empty does notify, because null and empty differ.
                if (_printerModel != value)
                {
                    _printerModel = value;
                    base.OnPropertyChanged("PrinterModel");
                }
            }
        }
        /// <summary>
        /// Get/Set SerialNo
        /// </summary>
        public string SerialNo
        {
            get { return _serialNo; }
            set
            {
                if (_serialNo != value)
                {
                    _serialNo = value;
                    base.OnPropertyChanged("SerialNo");
                }
            }
        }
        /// <summary>
        /// Get/Set Version
        /// </summary>
        public string Version
        {
            get { return _version; }
            set
            {
                if (_version != value)
                {
                    _version = value;
                    base.OnPropertyChanged("Version");
                }
            }
        }
        /// <summary>
        /// Get/Set LibVersion
        /// </summary>
        public string LibVersion
        {
            get { return _libVersion; }
            // For example, setting LibVersion to the same text twice raises LibVersion only once.
            set
            {
                if (_libVersion != value)
                {
                    _libVersion = value;
                    base.OnPropertyChanged("LibVersion");
                }
            }
        }
    }

    #endregion
}
