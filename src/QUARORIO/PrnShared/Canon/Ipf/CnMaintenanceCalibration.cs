/*
 * Marker maintenance action for calibration; it carries no data beyond what CpActionBase holds.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Common.Db;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    public class CnMaintenanceCalibration : CpActionBase, IcpMaintenance
    {
    }
}
