/*
 * Marker maintenance action for a nozzle check, with no data of its own.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    public class CnMaintenanceNozzleCheck : CpActionBase, IcpMaintenance
    {
    }
}
