using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Epson.SCPx300.Capabilities
{
    /// <summary>
    /// serialized on server
    /// </summary>
    public class EpMaintenanceHeadClean : CpActionBase, IcpMaintenance {
    }

    /// <summary>
    /// serialized on server
    /// </summary>
    public class EpMaintenanceNozzleCheck : CpActionBase, IcpMaintenance {
    }
    /// <summary>
    /// serialized on server
    /// </summary>
    public class EpMaintenanceAutoNozzleCheck : CpActionBase, IcpMaintenance
    {
    }
}

namespace QUARORIO.PrnShared.Epson.SCPx500.Capabilities
{
    /// <summary>
    /// serialized on server
    /// </summary>
    public class EpMaintenanceHeadClean : CpActionBase, IcpMaintenance {
    }

    /// <summary>
    /// serialized on server
    /// </summary>
    public class EpMaintenanceNozzleCheck : CpActionBase, IcpMaintenance {
    }
    /// <summary>
    /// serialized on server
    /// </summary>
    public class EpMaintenanceAutoNozzleCheck : CpActionBase, IcpMaintenance
    {
    }
}
