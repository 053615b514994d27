/*
 * Action type with no members of its own, listed by EpMaintenance.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Epson.SCP20500.Capabilities
{
    public class EpMaintenanceNozzleCheck : CpActionBase, IcpMaintenance
    {
    }
}
