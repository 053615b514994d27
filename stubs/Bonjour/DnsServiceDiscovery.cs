// Stand-in for Apple's DNS Service Discovery library (dnssd.dll of the Bonjour service), which
// the Zeroconf browser (QUARORIO.CP.Zeroconfig.ServiceBrowser) uses to find printers announced on
// the local network. The Bonjour service is not part of this build: every request answers
// kDNSServiceErr_ServiceNotRunning, as the library does where the service is not installed, and
// no reply is ever delivered. Only the calls the browser makes are here.
using System;

namespace Bonjour
{
    /// <summary>
    /// A service found or lost by a browse request.
    /// </summary>
    public delegate void DnsServiceBrowseReply(bool added, uint interfaceIndex, string serviceName, string regType, string replyDomain);

    /// <summary>
    /// The host, port and TXT record of a resolved service.
    /// </summary>
    public delegate void DnsServiceResolveReply(uint interfaceIndex, string fullName, string hostTarget, ushort port, byte[] txtRecord);

    public static class DnsServiceDiscovery
    {
        /// <summary>
        /// kDNSServiceErr_ServiceNotRunning: the background Bonjour service is not running.
        /// </summary>
        public const int ServiceNotRunning = -65563;

        /// <summary>
        /// Starts browsing for services of regType in domain; the operation stops when disposed.
        /// </summary>
        public static int Browse(uint interfaceIndex, string regType, string domain, DnsServiceBrowseReply reply, out IDisposable operation)
        {
            operation = null;
            return ServiceNotRunning;
        }

        /// <summary>
        /// Starts resolving the named service; the operation stops when disposed.
        /// </summary>
        public static int Resolve(uint interfaceIndex, string serviceName, string regType, string domain, DnsServiceResolveReply reply, out IDisposable operation)
        {
            operation = null;
            return ServiceNotRunning;
        }
    }
}
