using System;
using System.Net;
using System.Net.Sockets;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnShared.Common
{
    /// <summary>
    /// Network connection: host name or address, port, web login and optional SNMPv3 properties.
    /// </summary>
    [Serializable]
    public class TcpConnectionSettings : ConnectionSettingsBase
    {
        private string _host = string.Empty;
        private int _port;
        private int? _savedPort;
        private string _username = string.Empty;
        private string _password = string.Empty;
        private SNMPV3Properties _snmpV3Prop;

        public TcpConnectionSettings() : base(ConnectionFactory.TcpConnection) { }

        public string Host
        {
            get { return _host; }
            set { _host = value; }
        }

        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public SNMPV3Properties SnmpV3Prop
        {
            get { return _snmpV3Prop; }
            set { _snmpV3Prop = value; }
        }

        /// <summary>
        /// The address of Host: a literal address is taken as is, a name is resolved (IPv4 preferred).
        /// An empty or unresolvable host gives the loopback address.
        /// </summary>
        [XmlIgnore]
        public IPAddress IP
        {
            get
            {
                IPAddress address;
                if (string.IsNullOrEmpty(_host))
                    return IPAddress.Loopback;
                if (IPAddress.TryParse(_host, out address))
                    return address;
                try
                {
                    IPAddress[] addresses = Dns.GetHostAddresses(_host);
                    IPAddress v4 = Array.Find(addresses, a => a.AddressFamily == AddressFamily.InterNetwork);
                    if (v4 != null)
                        return v4;
                    if (addresses.Length > 0)
                        return addresses[0];
                }
                catch (SocketException)
                {
                }
                return IPAddress.Loopback;
            }
        }

        /// <summary>
        /// Undoes a port change made for a single job: the first call remembers the configured port,
        /// every later call sets it back.
        /// </summary>
        public void Restore()
        {
            if (_savedPort.HasValue)
                _port = _savedPort.Value;
            else
                _savedPort = _port;
        }
    }
}
