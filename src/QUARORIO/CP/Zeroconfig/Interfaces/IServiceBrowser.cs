/*
 * Browses one interface and address protocol for a registration type and domain. It raises
 * ServiceAdded and ServiceRemoved, enumerates IResolvableService items and is disposable.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace QUARORIO.CP.Zeroconfig.Interfaces
{
    public interface IServiceBrowser : IEnumerable<IResolvableService>, IDisposable
    {
        event ServiceBrowseEventHandler ServiceAdded;
        event ServiceBrowseEventHandler ServiceRemoved;

        void Browse(uint interfaceIndex, AddressProtocol addressProtocol, string regtype, string domain);
    }
}
