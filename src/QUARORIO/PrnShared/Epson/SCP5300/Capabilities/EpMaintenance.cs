/*
 * Holds the Epson maintenance actions (head clean, nozzle check, auto nozzle check and ICC
 * writing) in one static array shared by every instance. Each named property returns a fixed slot
 * of that array, so the array order and the getters must be kept in step.
 */
using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnShared.Epson.SCP5300.Capabilities
{
	/// <summary>
	/// Epson maintenance capabilities
	/// </summary>
	public class EpMaintenance : ICapMaintenance
	{
		/// <summary>
		/// Implementation of Epson maintenance actions
		/// </summary>
		protected static readonly ICapAvailableMaintenance[] s_availableMaintenance =
		{
			new AvailableMaintenance(typeof(EpMaintenanceHeadClean)),
			new AvailableMaintenance(typeof(EpMaintenanceNozzleCheck)),
			new AvailableMaintenance(typeof(EpMaintenanceAutoNozzleCheck)),
			new AvailableMaintenance(typeof(EpDashboardWriteIcc))
		};

		#region Implementation of ICapMaintenance
		public bool IsExecutable(IcpMaintenance cpMaintenanceJob)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public ICapAvailableMaintenance[] AvailableMaintenance
		{
			// Returns the shared static array itself, so every caller gets the same instance.
			get { return s_availableMaintenance; }
		}

		/// <summary>
		/// Index 0 matches the first entry above. The getters below rely on the order 0 HeadClean,
		/// 1 NozzleCheck, 2 AutoNozzleCheck, 3 WriteIcc, so inserting or moving an entry changes
		/// what each returns.
		/// </summary>
		public ICapAvailableMaintenance HeadClean
		{
			get { return s_availableMaintenance[0]; }
		}

		public ICapAvailableMaintenance NozzleCheck
		{
			get { return s_availableMaintenance[1]; }
		}

		public ICapAvailableMaintenance AutoNozzleCheck
		{
			get { return s_availableMaintenance[2]; }
		}

		public ICapAvailableMaintenance WriteIcc
		{
			get { return s_availableMaintenance[3]; }
		}
		#endregion
	}
}
