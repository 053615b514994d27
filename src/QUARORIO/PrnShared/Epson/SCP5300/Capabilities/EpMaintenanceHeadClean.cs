using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Epson.SCP5300.Capabilities
{
	/// <summary>
	/// Epsonn specific head clean maintenance job
	/// </summary>
	public class EpMaintenanceHeadClean : CpActionBase, IcpMaintenance
	{
	}
}
