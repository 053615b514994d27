using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Epson.SCP5300.Capabilities
{
	/// <summary>
	/// Epsonn specific auto nozzle check maintenance job
	/// </summary>
	public class EpMaintenanceAutoNozzleCheck : CpActionBase, IcpMaintenance
	{
	}
}
