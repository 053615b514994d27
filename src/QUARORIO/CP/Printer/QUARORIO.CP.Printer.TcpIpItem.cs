/*
 * Represents a printer reached over TCP/IP as a numeric address, a port and an optional display
 * name, rendered through Display and ToString. The constructor and the Address setter rebuild the
 * IPAddress from the long. Setting IpAddress changes only the IPAddress and leaves Address
 * unchanged.
 */
using System;
using System.Net;

namespace QUARORIO.CP.Printer {
  public class TcpIpItem : ICommsItem {
    private long _tcpip;
    private IPAddress _ip;
    private const string EMPTY_IP_ADDRESS = "0.0.0.0";

    public TcpIpItem() : this(0,0, string.Empty) {}
    public TcpIpItem(long tcpip, int port) : this(tcpip, port, string.Empty) {}
    /// <summary>
    /// Every constructor ends in the three-argument one, which overwrites this 9100, so the
    /// parameterless constructor yields port 0.
    /// </summary>
    int _port = 9100;
    string _name = string.Empty;

    public TcpIpItem(long tcpip, int port, string name) {
      _tcpip   = tcpip;
      _port    = port;
      if(name != null)_name = name;
      // IPAddress(long) throws ArgumentOutOfRangeException for values below 0 or above 0xFFFFFFFF,
      // so the same range applies to the constructor and the Address setter.
      _ip      = new IPAddress(_tcpip);
    }

    public long Address {
      get { return _tcpip; }
      set { _tcpip = value; _ip = new IPAddress(_tcpip); }
    }

    public string IpAddress {
      get { return (_ip == null) ? EMPTY_IP_ADDRESS : _ip.ToString(); }
      // IPAddress.Parse throws on null or malformed text.
      set { _ip = IPAddress.Parse(value); }
    }
    public int IpPort { get { return _port; } set { _port = value; }}

    /// <summary>
    /// When the name is null or empty, the text is built from the address and port with a resource
    /// format string; setting null brings back that fallback.
    /// </summary>
    public String Display {
      get { return (string.IsNullOrEmpty(_name)) 
        ? String.Format(QUARORIO.CPTypes.Properties.Resources.ItemValueFormat, IpAddress, IpPort.ToString())
        : _name;}
      set { _name = value; }
    }

    public override string ToString() {
      return Display;
    }
  }
}
