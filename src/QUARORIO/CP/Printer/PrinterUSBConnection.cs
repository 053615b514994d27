/*
 * Abstract connection for a USB printer, identified by a USBConnectionData record holding GUI
 * name, reference name, serial number, vendor ID and product ID. A subclass fills an XML string of
 * devices in GetUSBPrintDevices, and GetUSBDevices parses that string into a collection keyed by
 * GUI name. Assigning Device replaces the whole record and raises ConnectionChanged. The separate
 * string properties carry the serialized fields, and among their setters only SerialNr raises the
 * event. Validate requires the GUI name, reference name and serial number to be non-empty.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.Printer
{
    [QUARORIOXmlSerializable("USB")]
    public abstract class PrinterUSBConnection : IPrinterConnectionBase
    {
        #region Constants

        private const string USB_STR = "USB";
        private const string PRN_STR = "PRN";

        private const string USBDEV_GUINAME_STR = "GUIName";
        private const string USBDEV_REFNAME_STR = "REFName";
        private const string USBDEV_SERIALNO_STR = "SerialNo";
        private const string USBDEV_VENDORID_STR = "VID";
        private const string USBDEV_PRODUCTID_STR = "PID";

        #endregion

        #region Nested types
        /// <summary>
        /// This is a struct, so the Device getter returns a copy. Changing a field of that copy
        /// does nothing until it is assigned back through Device.
        /// </summary>
        [Guid("A0C87B2F-122A-4e76-9001-2318C9104339")]
        public struct USBConnectionData
        {
            public string guiName;
            public string refName;
            public string serialNo;
            public string vendorID;
            public string productID;

            /// <summary>
            /// The record shows as its GUI name wherever it is turned into text.
            /// </summary>
            public override string ToString()
            {
                return guiName;
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// The constructor sets every string field to empty, so the properties and Validate start
        /// from "" rather than null.
        /// </summary>
        USBConnectionData _data;
        #endregion

        #region Constructor

        public PrinterUSBConnection()
        {
            _data.guiName = string.Empty;
            _data.refName = string.Empty;
            _data.serialNo = string.Empty;
            _data.vendorID = string.Empty;
            _data.productID = string.Empty;
        }

        #endregion Constructor
        #region IPrinterUSBConnection Members

        /// <summary>
        /// Implementations write the device list into usbXML. Leaving it empty makes GetUSBDevices
        /// return null.
        /// </summary>
        protected abstract void GetUSBPrintDevices(ref string usbXML);


        #region IPrinterUSBConnection Members
        public event EventHandler<EventArgs> ConnectionChanged;
        
        public ConnectionType ConnectType
        {
            get { return ConnectionType.USB; }
        }





        [QUARORIODisplay("Device", "Connection", "The USB device.", SourceName = "GetUSBDevices", ResourceType = typeof(Resources), DisplayNameSearchValue = "Device", CategoryNameSearchValue = "Connection", DisplayDescriptionSearchValue = "UsbDevice")]
        [QUARORIOEnumGroup("Connection")]

        public USBConnectionData Device
        {
            get
            {
                return _data;
            }
            set
            {
                // The event is raised on every assignment, even when the same device is assigned
                // again.
                _data = value;
               if (ConnectionChanged != null)
               {
                   ConnectionChanged(this, new EventArgs());
               }
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "DeviceName")]
        public string DeviceName
        {
            get { return _data.guiName; }
            // DeviceName, Port, VendorID and ProductID change the record without raising
            // ConnectionChanged. Port holds the reference name, not a number.
            set { _data.guiName = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "Port")]
        public string Port
        {
            get { return _data.refName; }
            set { _data.refName = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "SerialNr")]
        public string SerialNr
        {
            get { return _data.serialNo; }
            set
            {
                _data.serialNo = value;
                if (ConnectionChanged != null)
                {
                    ConnectionChanged(this, new EventArgs());
                }
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "VendorID")]
        public string VendorID
        {
            get { return _data.vendorID; }
            set { _data.vendorID = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "ProductID")]
        public string ProductID
        {
            get { return _data.productID; }
            set { _data.productID = value; }
        }

        public virtual QUARORIOPropertyItemCollection GetUSBDevices(object target, PropertyInfo property)
        {
            string usbXML = string.Empty;
            GetUSBPrintDevices(ref usbXML);

            QUARORIOPropertyItemCollection thePrinterCollection = new QUARORIOPropertyItemCollection();
            if (!string.IsNullOrEmpty(usbXML))
            {
                XmlDocument xDoc = new XmlDocument();
                // With XmlResolver set to null, loading does not resolve external resources.
                // Malformed XML makes LoadXml throw, and nothing here catches it.
                xDoc.XmlResolver = null;
                
                xDoc.LoadXml(usbXML);

                // The walk starts from the node XmlTool.GetXmlNode returns for PRN and follows
                // NextSibling. Each later sibling is read as a device, whatever its element name.
                XmlNode xNode = XmlTool.GetXmlNode(xDoc.DocumentElement, PRN_STR);

                while (xNode != null)
                {
                    USBConnectionData usbDevice = new USBConnectionData();

                    usbDevice.guiName = XmlTool.ReadXmlNode(xNode, USBDEV_GUINAME_STR);
                    usbDevice.refName = XmlTool.ReadXmlNode(xNode, USBDEV_REFNAME_STR);
                    usbDevice.serialNo = XmlTool.ReadXmlNode(xNode, USBDEV_SERIALNO_STR);
                    usbDevice.vendorID = XmlTool.ReadXmlNode(xNode, USBDEV_VENDORID_STR);
                    usbDevice.productID = XmlTool.ReadXmlNode(xNode, USBDEV_PRODUCTID_STR);

                    thePrinterCollection.Add(usbDevice.guiName, usbDevice);

                    xNode = xNode.NextSibling;
                }
            }
    
            // When no device is found, the method returns null rather than an empty collection, so
            // callers must check for null.
            if (thePrinterCollection.Count <= 0)
            {
                return null;
            }

            return thePrinterCollection;
        }
        

        public bool Validate()
        {
            // Vendor and product IDs are not required. For example, a record with GUI and
            // reference names but an empty serial number fails.
            if (string.IsNullOrEmpty(_data.guiName) || string.IsNullOrEmpty(_data.refName) || string.IsNullOrEmpty(_data.serialNo))
            {
                return false;
            }
            return true;
        }

        #endregion

        #endregion

        #region Inherited members
        public override string ToString()
        {
            return USB_STR;
        }

        public string GetDescription()
        {
            // The description pairs the "USB" label with the GUI name through ItemValueFormat.
            return String.Format(Resources.ItemValueFormat, ToString(), _data.guiName);
        }

        #endregion
    }
}
