/*
 * Wraps a Type and makes maintenance actions from it. CreateCpAction builds a new instance through
 * the parameterless constructor on each call and casts it to IcpMaintenance. The call throws if
 * that constructor is missing or the type does not implement the interface.
 */
using System;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Common.Capabilities
{
    class AvailableMaintenance : ICapAvailableMaintenance
    {
        private Type type;

        public AvailableMaintenance(Type type)
        {
            this.type = type;
        }

        public Type CpActionType
        {
            get { return type; }
        }

        public IcpMaintenance CreateCpAction()
        {
            return (IcpMaintenance)Activator.CreateInstance(CpActionType);
        }

    }
}
