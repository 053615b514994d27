using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Properties;
using QUARORIO.CPTypes.PropertyEditor;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using System.Threading.Tasks;

namespace QUARORIO.CP.Printer
{
    [QUARORIOXmlSerializable("TcpIp")]
    public class PrinterTcpipConnection : IPrinterConnectionBase
    {
        #region Constants

        /// <summary>
        /// ToString returns this label, and GetDescription uses it to label the address.
        /// </summary>
        private const string TCPIP_STR = "TcpIp";
        public const string EMPTY_IP_STR = "0.0.0.0";

        #endregion

        #region Fields

        /// <summary>
        /// A null or empty hostname means the address is entered directly. UseHostname tests this
        /// field, and the wrapper's display attribute names UseHostname as its ReadOnlySource.
        /// </summary>
        private string _hostname;
        #endregion

        #region IPrinterTcpipConnection Members

        public event EventHandler<EventArgs> ConnectionChanged;


        public ConnectionType ConnectType
        {
            get { return ConnectionType.TcpIp; }
        }

        [QUARORIODisplay("Hostname", "Connection", "The hostname.", ResourceType=typeof(Resources), DisplayNameSearchValue="Hostname", CategoryNameSearchValue="Connection", DisplayDescriptionSearchValue="TcpipHostname")]
        [QUARORIOEnumGroup("Connection")]

        [QUARORIOXmlSerializeProperty(NodeName = "Hostname")]
        public virtual string Hostname
        {
            get
            {
                return _hostname;
            }
            set
            {
                // The field is stored before the check so that UseHostname sees the new value.
                // Clearing the hostname leaves the last resolved address in place.
                _hostname = value;
                if (UseHostname())
                {
                    TcpIpAddress = ResolveHostname(value);
                }
            }
        }

        [QUARORIODisplay("Address", "Connection", "The TCP/IP address.", ReadOnlySource="UseHostname", ResourceType=typeof(Resources), DisplayNameSearchValue="Address", CategoryNameSearchValue="Connection", DisplayDescriptionSearchValue="TcpipAddress")]
        [QUARORIOEnumGroup("Connection")]

        public PrinterIPAddress TcpIpAddressWrapper
        {
            get
            {
                // A new wrapper is built from the current address string on each read.
                return new PrinterIPAddress(_address.IpAddress);
            }
            set
            {
                
                // A null wrapper is ignored. Otherwise its ToString text goes through the same
                // parsing as TcpIpAddress.
                SetIPAddress(value);
            }
        }

        /// <summary>
        /// Only this string property is mapped to the XML "Address" node. The wrapper above carries
        /// the display attributes.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "Address")]
        public string TcpIpAddress
        {
            get { return _address.IpAddress; }
            set
            {
                SetIPAddress(value);
            }


        }

        [QUARORIODisplay("Port", "Connection", "The port number.",
          ReadOnly = true, ResourceType = typeof(Resources), DisplayNameSearchValue = "Port", CategoryNameSearchValue = "Connection", DisplayDescriptionSearchValue = "PortNumber")]
        [QUARORIOEnumGroup("Connection")]

        [QUARORIOXmlSerializeProperty(NodeName = "Port")]
        public int TcpIpPort
        {
            get { return _address.IpPort; }
            // The display attribute marks the port read-only, but this setter still stores any int
            // without a range check.
            set { _address.IpPort = value; }
        }

        public bool Validate()
        {
            bool res = true;

            if (UseHostname())
            {
                TcpIpAddress = ResolveHostname(Hostname);
            }

            if (TcpIpAddress == EMPTY_IP_STR)
            {
                res = false;
            }
            
            return res;
        }
        #endregion


        #region Inherited members
        public override string ToString()
        {
            return TCPIP_STR;
        }

        
        public string GetDescription()
        {
            string ipAddress = String.Format(Resources.ItemValueFormat, ToString(), TcpIpAddress);
            // The result is two ItemValueFormat entries joined by ", ": "TcpIp" with the address,
            // then "Hostname" with the hostname, which may be null.
            string hostname = String.Format(Resources.ItemValueFormat, "Hostname", Hostname);
            return String.Join(", ", ipAddress, hostname);
        }
        #endregion


        #region Static Methods
        /// <summary>
        /// Parses the passed addressToParse to ensure that it is a valid IP address
        /// </summary>
        /// <param name="addressToParse">The address to validate.</param>
        /// <returns></returns>
        public static string ParseIPAddress(string addressToParse)
        {
            string retVal = EMPTY_IP_STR;

            IPAddress ip;

            if (IPAddress.TryParse(addressToParse, out ip))
                retVal = ip.ToString();

            return retVal;
        }

        /// <summary>
        /// Resolves the hostname to its first current IP address.
        /// </summary>
        /// <param name="hostname">The hostname.</param>
        /// <returns></returns>
        public static string ResolveHostname(string hostname)
        {
            string retVal = EMPTY_IP_STR;

            try
            {
                if (string.IsNullOrWhiteSpace(hostname))
                    return retVal;
                IPAddress[] host = Dns.GetHostAddresses(hostname);
                if (host != null && host.Length > 0)
                {
                    // Only the first address DNS returns is used, and it may be IPv6.
                    retVal = host[0].ToString();
                }
            }
            catch (Exception)
            {
            }

            return retVal;
        }

        public static async Task<string> ResolveHostnameAsync(string hostname)
        {
            string retVal = EMPTY_IP_STR;

            try
            {
                // This method does no blank-name check, unlike ResolveHostname. A null name makes
                // Dns throw, which is caught and gives the marker.
                IPAddress[] host = await Dns.GetHostAddressesAsync(hostname); ;
                if (host.Length > 0) 
                {
                    retVal = host[0].ToString();
                }
            }
            catch (Exception)
            {
            }

            return retVal;
        }

        #endregion

        #region property exposure

        /// <summary>
        /// This overload ignores both arguments and answers for this instance.
        /// </summary>
        public bool UseHostname(object target, System.Reflection.PropertyInfo property)
        {
            return UseHostname();

        }


        public bool UseHostname()
        {
            return !string.IsNullOrEmpty(_hostname);
        }


        private void SetIPAddress(PrinterIPAddress address)
        {
            if (address != null)
                SetIPAddress(address.ToString());
        }

        private void SetIPAddress(string address)
        {
            // Empty input or an unchanged address does nothing, so reassigning the same address
            // raises no event. The raw input is compared with the normalised current text, so an
            // equivalent address written differently is parsed again.
            if (!string.IsNullOrEmpty(address) && !_address.IpAddress.Equals(address))
            {
                _address.IpAddress = PrinterTcpipConnection.ParseIPAddress(address);

                // The event fires only for a usable address. Setting an invalid one silently
                // resets the address to 0.0.0.0.
                if (_address.IpAddress != PrinterTcpipConnection.EMPTY_IP_STR && ConnectionChanged != null)
                {
                    ConnectionChanged(this, new EventArgs());
                }

            }
        }
        /// <summary>
        /// The item is created inline, so SetIPAddress and the getters never meet a null item.
        /// </summary>
        private TcpIpItem _address = new TcpIpItem();

        #endregion

        #region Nested classes

        private class TcpIpItem
        {
            #region Constructor
            public TcpIpItem()
                : this(0, 9100, "")
            {
            }

            public TcpIpItem(long tcpip, int port)
                : this(tcpip, port, "")
            {
            }

            public TcpIpItem(long tcpip, int port, string name)
            {
                _tcpip = tcpip;
                _port = port;
                if (name != null) 
                {
                    _name = name;
                }
                _ip = new IPAddress(_tcpip);
            }
            #endregion

            #region Fields
            private long _tcpip;
            private int _port = 9100;
            private string _name = "";
            private IPAddress _ip;
            #endregion

            /// <summary>
            /// Gets or sets the address.
            /// </summary>
            /// <value>The address.</value>
            public long Address
            {
                get
                {
                    return this._tcpip;
                }

                set
                {
                    this._tcpip = value;
                    _ip = new IPAddress(this._tcpip);
                }
            }


            #region Property accessors



            /// <summary>
            /// Gets or sets the ip address.
            /// </summary>
            /// <value>The ip address.</value>
            public string IpAddress
            {
                get
                {
                    if (_ip == null)
                        return PrinterTcpipConnection.EMPTY_IP_STR;

                    return _ip.ToString();
                }
                set
                {
                    _ip = IPAddress.Parse(value);
                }
            }

            /// <summary>
            /// Gets or sets the ip port.
            /// </summary>
            /// <value>The ip port.</value>
            public int IpPort
            {
                get
                {
                    return this._port;
                }
                set
                {
                    this._port = value;
                }
            }

            /// <summary>
            /// Gets the display.
            /// </summary>
            /// <value>The display.</value>
            public string Display
            {
                get
                {
                    if (_name != null && _name != "")
                        return _name;
                    // When the name is empty, the display falls back to the address and port
                    // formatted with ItemValueFormat. The outer class always creates the item with
                    // an empty name.
                    return String.Format(Resources.ItemValueFormat, IpAddress, IpPort.ToString());
                }
            }

            #endregion
        }
        #endregion
    }
}
