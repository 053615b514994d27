/*
 * Wraps the Bonjour DNS service discovery calls. Browse starts one browse operation, and each
 * reply adds or removes an entry in a name-keyed dictionary and then raises ServiceAdded or
 * ServiceRemoved. Each found service is a BrowseService; StartResolve resolves it into a host
 * name, port and host entry filtered to the browser's address protocol, and then raises Resolved.
 * The dictionary is read and written only under its lock, and events are raised after the lock is
 * released.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using QUARORIO.CP.Zeroconfig.Interfaces;

namespace QUARORIO.CP.Zeroconfig
{
    /// <summary>
    /// Browses the local network for services of one type through the DNS service discovery
    /// (Bonjour) service. Found services are announced by ServiceAdded and resolved on request;
    /// lost ones by ServiceRemoved.
    /// </summary>
    public class ServiceBrowser : IServiceBrowser
    {
        /// <summary>
        /// Keyed by serviceName + "." + regType + replyDomain, with no separator before the domain;
        /// for example, name A, type B and domain C give the key A.BC.
        /// </summary>
        private readonly Dictionary<string, BrowseService> _services = new Dictionary<string, BrowseService>();
        private IDisposable _browseOperation;
        /// <summary>
        /// Captured at Browse and passed to every BrowseService created from later replies.
        /// </summary>
        private AddressProtocol _addressProtocol;

        public event ServiceBrowseEventHandler ServiceAdded;
        public event ServiceBrowseEventHandler ServiceRemoved;

        /// <summary>
        /// Starts browsing; an earlier browse of this browser is stopped first. Throws when the
        /// discovery service refuses the request.
        /// </summary>
        public void Browse(uint interfaceIndex, AddressProtocol addressProtocol, string regtype, string domain)
        {
            // Stopping first keeps at most one browse operation running; the services already
            // found stay in the dictionary.
            Stop();
            _addressProtocol = addressProtocol;
            int error = Bonjour.DnsServiceDiscovery.Browse(interfaceIndex, regtype, domain, OnBrowseReply, out _browseOperation);
            if (error != (int)ServiceError.mStatus_NoError)
            {
                // The message shows the error code through its ServiceError name.
                throw new InvalidOperationException(string.Format("DNS service discovery failed: {0}", (ServiceError)error));
            }
        }

        /// <summary>
        /// A second call finds no operation and does nothing; running resolves and the found
        /// services are left as they are.
        /// </summary>
        public void Stop()
        {
            if (_browseOperation != null)
            {
                _browseOperation.Dispose();
                _browseOperation = null;
            }
        }

        public void Dispose()
        {
            Stop();
            // Each service's resolve is stopped and the list is emptied without raising
            // ServiceRemoved.
            lock (_services)
            {
                foreach (BrowseService service in _services.Values)
                {
                    service.Stop();
                }
                _services.Clear();
            }
        }

        private void OnBrowseReply(bool added, uint interfaceIndex, string serviceName, string regType, string replyDomain)
        {
            string key = serviceName + "." + regType + replyDomain;
            BrowseService service;
            lock (_services)
            {
                // An add for a key that is already present replaces the entry with a new,
                // unresolved BrowseService.
                if (added)
                {
                    service = new BrowseService(serviceName, regType, replyDomain, interfaceIndex, _addressProtocol);
                    _services[key] = service;
                }
                else if (!_services.TryGetValue(key, out service))
                {
                    // A remove for an unknown key raises no event.
                    return;
                }
                else
                {
                    _services.Remove(key);
                }
            }

            // The delegate is read into a local and invoked after the lock has been released, so
            // handlers never run while the lock is held.
            ServiceBrowseEventHandler handler = added ? ServiceAdded : ServiceRemoved;
            if (handler != null)
            {
                handler(this, new ServiceBrowseEventArgs(service));
            }
        }

        /// <summary>
        /// The enumerator runs over a copy taken under the lock, so later replies do not change an
        /// enumeration in progress.
        /// </summary>
        public IEnumerator<IResolvableService> GetEnumerator()
        {
            List<IResolvableService> services;
            lock (_services)
            {
                services = new List<IResolvableService>(_services.Values);
            }
            return services.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// A service found by the browser; resolving it gives its host, addresses and port.
        /// </summary>
        private class BrowseService : IResolvableService
        {
            private IDisposable _resolveOperation;

            public BrowseService(string name, string regType, string replyDomain, uint networkInterface, AddressProtocol addressProtocol)
            {
                Name = name;
                RegType = regType;
                ReplyDomain = replyDomain;
                NetworkInterface = networkInterface;
                AddressProtocol = addressProtocol;
            }

            public event ServiceResolvedEventHandler Resolved;

            public string Name { get; private set; }
            public string RegType { get; private set; }
            public string ReplyDomain { get; private set; }
            public ITxtRecord TxtRecord { get; set; }
            public string FullName { get; private set; }
            public IPHostEntry HostEntry { get; private set; }
            public string HostTarget { get; private set; }
            public uint NetworkInterface { get; private set; }
            public AddressProtocol AddressProtocol { get; private set; }
            public short Port { get; private set; }
            public bool IsResolved { get; private set; }

            public void StartResolve()
            {
                // A new resolve replaces any resolve already running on this service.
                Stop();
                int error = Bonjour.DnsServiceDiscovery.Resolve(NetworkInterface, Name, RegType, ReplyDomain, OnResolveReply, out _resolveOperation);
                if (error != (int)ServiceError.mStatus_NoError)
                {
                    throw new InvalidOperationException(string.Format("DNS service discovery failed: {0}", (ServiceError)error));
                }
            }

            public void Stop()
            {
                if (_resolveOperation != null)
                {
                    _resolveOperation.Dispose();
                    _resolveOperation = null;
                }
            }

            /// <summary>
            /// Keeps the host and port and looks up the host's addresses of the browsed protocol.
            /// </summary>
            private void OnResolveReply(uint interfaceIndex, string fullName, string hostTarget, ushort port, byte[] txtRecord)
            {
                FullName = fullName;
                HostTarget = hostTarget;
                // The port arrives as a ushort and is kept as a short, so values above 32767 read
                // as negative; for example, 49152 becomes -16384.
                Port = (short)port;
                // The host lookup blocks inside the reply callback; if it throws, the fields above
                // are already set, but IsResolved stays false and Resolved is not raised.
                IPHostEntry entry = Dns.GetHostEntry(hostTarget);
                // Any keeps every address. IPv6 keeps only InterNetworkV6 addresses, and any other
                // protocol value keeps only InterNetwork ones, which can leave the list empty.
                if (AddressProtocol != AddressProtocol.Any)
                {
                    System.Net.Sockets.AddressFamily family = AddressProtocol == AddressProtocol.IPv6
                        ? System.Net.Sockets.AddressFamily.InterNetworkV6 : System.Net.Sockets.AddressFamily.InterNetwork;
                    entry.AddressList = Array.FindAll(entry.AddressList, address => address.AddressFamily == family);
                }
                HostEntry = entry;
                IsResolved = true;

                // Resolved is raised only after all fields, including IsResolved, have been set.
                ServiceResolvedEventHandler handler = Resolved;
                if (handler != null)
                {
                    handler(this, new ServiceResolvedEventArgs(this));
                }
            }
        }
    }
}
