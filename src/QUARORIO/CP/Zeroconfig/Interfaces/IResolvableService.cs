/*
 * A discovered service that can be resolved. StartResolve begins resolution, Resolved reports it,
 * and IsResolved, the host entry, the target, the interface, the protocol and the port describe
 * the outcome.
 */
using System.Net;

namespace QUARORIO.CP.Zeroconfig.Interfaces
{
    public interface IResolvableService : IService
    {
        event ServiceResolvedEventHandler Resolved;
        void StartResolve();
        void Stop();
        string FullName { get; }
        IPHostEntry HostEntry { get; }
        string HostTarget { get; }
        uint NetworkInterface { get; }
        AddressProtocol AddressProtocol { get; }
        short Port { get; }
        bool IsResolved { get; }
    }
}
