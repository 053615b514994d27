/*
 * Marker maintenance action for media feed amount adjustment, carrying no data of its own.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Common.Db;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    public class CnMaintenanceMediaFeedAmountAdjustment : CpActionBase, IcpMaintenance
    {
    }
}
