using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace BasicTools.Network
{
    /// <summary>
    /// Tells whether this machine can reach the internet: a network connection must be up and a
    /// well-known internet host name must resolve.
    /// </summary>
    public static class InternetConnectionCheck
    {
        private const string PROBE_HOST = "www.msftconnecttest.com";

        public static bool IsInternetConnectionAvailable()
        {
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                return false;
            }

            try
            {
                return Dns.GetHostAddresses(PROBE_HOST).Length > 0;
            }
            catch (SocketException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
