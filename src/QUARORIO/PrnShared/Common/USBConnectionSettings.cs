using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnShared.Common
{
    /// <summary>
    /// a wrapper for the USBConnectionSettings xml stuff, 
    /// in order to access member variables as public members  
    /// </summary>
    [Serializable]
    public class USBConnectionSettings : ConnectionSettingsBase
    {
        //the members of this class are the xml-stuff of the USBConnection class
        private string _usb = string.Empty;
        /// <summary>
        /// Every field starts as an empty string rather than null, so the getters never return null
        /// unless a caller assigns null.
        /// </summary>
        private string _guiName = string.Empty;
        private string _refName = string.Empty;
        private string _serialNo = string.Empty;
        private string _vendorID = string.Empty;
        /// <summary>
        /// All six values are plain strings and are kept exactly as given; no format or range check
        /// is made on the IDs here.
        /// </summary>
        private string _productID = string.Empty;

        ///<summary>
        /// Constructor of a new USB connection settings object.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Constructs a USB connection by passing 
        /// the constant ConnectionFactory.UsbConnection
        /// to the underlying ConnectionSettingsBase constructor
        /// to identify the connection type.
        /// </para>
        /// </remarks>
        public USBConnectionSettings() : base (ConnectionFactory.UsbConnection) { }

        #region properties

        /// <summary>
        /// the USB path as reported by windows
        /// </summary>
        public string USB
        {
            get { return _usb; }
            set { _usb = value; }
        }

        /// <summary>
        /// the GUI name provided by the printer
        /// </summary>
        public string GUIName
        {
            get { return _guiName; }
            set { _guiName = value; }
        }

        /// <summary>
        /// the name, the printer can use to access the USB port
        /// </summary>
        public string Port
        {
            // Port is backed by the field named _refName, so serialized or copied data keeps the
            // property name while the code uses the field name.
            get { return _refName; }
            set { _refName = value; }
        }

        /// <summary>
        /// the serial number of the printer, in order to identify it
        /// if we have more than one printer connected
        /// </summary>
        public string SerialNo
        {
            get { return _serialNo; }
            set { _serialNo = value; }
        }

        /// <summary>
        /// the vendor identification number of the printer
        /// </summary>
        public string VendorID
        {
            get { return _vendorID; }
            set { _vendorID = value; }
        }

        /// <summary>
        /// the product identification number of the printer
        /// </summary>
        public string ProductID
        {
            get { return _productID; }
            set { _productID = value; }
        }

        #endregion

    }
}
