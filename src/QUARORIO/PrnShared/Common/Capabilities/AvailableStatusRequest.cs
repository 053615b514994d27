/*
 * Keeps an action type and creates new status-request instances of it on demand.
 */
using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Common.Capabilities
{
    public class AvailableStatusRequest : ICapAvailableStatusRequest
    {
        Type _type;
        public AvailableStatusRequest(Type type)
        {
            _type = type;
        }

        public Type CpActionType { get { return _type; } }

        public IcpStatusRequest CreateCpAction()
        {
            // The type needs a public parameterless constructor and must implement
            // IcpStatusRequest, or this throws.
            return (IcpStatusRequest)Activator.CreateInstance(CpActionType);
        }
    }
}
