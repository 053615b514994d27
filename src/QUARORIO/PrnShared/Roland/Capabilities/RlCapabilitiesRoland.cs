/*
 * Declares the maintenance and status-request capabilities of a Roland printer variant and the
 * maintenance actions they refer to. Rl2Maintenance advertises three head-clean action types
 * through a static descriptor array, and its HeadCleanAll, HeadCleanA and HeadCleanB properties
 * read fixed positions in that array. Each advertised type is a Rl2MaintenanceHeadClean, and its
 * subclasses fix the clean mode and description in their base-constructor call. Rl2StatusRequest
 * follows the same pattern for four status request types.
 */
#region Namespaces

using System;
using System.Xml.Serialization;

using CP = QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;

using QUARORIO.PrnShared.Printer;
using PNSC = QUARORIO.PrnShared.Api.Capabilities;
using CC = QUARORIO.PrnShared.Common.Capabilities;

#endregion

namespace QUARORIO.PrnShared.Roland.Capabilities
{
	using CP = QUARORIO.PrnShared.Api.CpAction; // QUARORIO.CP would hide the file-level alias
	/// <summary>
	/// Has no access modifier, so it is internal to its assembly, unlike the public action types it
	/// advertises.
	/// </summary>
	class Rl2Maintenance : PNSC.ICapMaintenance
	{
		#region Static Members      
		/// <summary>
		/// Entry order must match the indexed properties below: 0 is all heads, 1 is head A and 2
		/// is head B.
		/// </summary>
		static readonly PNSC.ICapAvailableMaintenance[] s_availableMaintenance =
		{
			new CC.AvailableMaintenance(typeof(Rl2MaintenanceHeadClean)),
			new CC.AvailableMaintenance(typeof(Rl2MaintenanceHeadCleanA)),
			new CC.AvailableMaintenance(typeof(Rl2MaintenanceHeadCleanB))
		};
		#endregion

		#region ICapMaintenance Members		  
		public bool
		IsExecutable(CP.IcpMaintenance cpMaintenanceJob)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Returns the shared static array itself, so all instances hand out the same object.
		/// </summary>
		public PNSC.ICapAvailableMaintenance[]
		AvailableMaintenance { get { return s_availableMaintenance; } }

		public PNSC.ICapAvailableMaintenance
		HeadCleanAll { get { return s_availableMaintenance[0]; } }

		public PNSC.ICapAvailableMaintenance
		HeadCleanA { get { return s_availableMaintenance[1]; } }

		public PNSC.ICapAvailableMaintenance
		HeadCleanB { get { return s_availableMaintenance[2]; } }
		#endregion
	}

	public class Rl2MaintenanceHeadClean : CpActionBase, CP.IcpMaintenance, IHeadClean
	{
		#region Lifetime  		  
		public Rl2MaintenanceHeadClean() : this(HeadCleanModeEnum.AllHeads, "ALL") { }

		/// <summary>
		/// Stores the mode and label as given, and a null description stays null. The "ALL" field
		/// initializer below is always replaced, because every constructor reaches this one.
		/// </summary>
		public Rl2MaintenanceHeadClean(HeadCleanModeEnum headCleanMode, string description)
		{
			_headCleanMode = headCleanMode;
			_description = description;
		}
		#endregion

		#region IcpMaintenance Members	   
		HeadCleanModeEnum _headCleanMode;
		public HeadCleanModeEnum
		Mode { get { return _headCleanMode; } }

		string _description = "ALL";
		public string
		Description { get { return _description; } }
		#endregion
	}

	public class Rl2MaintenanceHeadCleanA : Rl2MaintenanceHeadClean
	{
		/// <summary>
		/// Lifetime
		/// </summary>
		public Rl2MaintenanceHeadCleanA()
			: base(HeadCleanModeEnum.HeadA, "A") 
		{
		}
	}

	public class Rl2MaintenanceHeadCleanB : Rl2MaintenanceHeadClean
	{
		/// <summary>
		/// Lifetime
		/// </summary>
		public Rl2MaintenanceHeadCleanB()
			: base(HeadCleanModeEnum.HeadB, "B") 
		{
		}
	}

	public class Rl2StatusRequest : PNSC.ICapStatusRequest
	{
		#region Static Members      
		/// <summary>
		/// Position order is fixed as ink set, status, info and paper, matching the index used by
		/// each named property below.
		/// </summary>
		static readonly PNSC.ICapAvailableStatusRequest[] s_availableStatusRequest =
		{
			new CC.AvailableStatusRequest(typeof(PrinterRequestInkSet)),
			new CC.AvailableStatusRequest(typeof(PrinterRequestStatus)),
			new CC.AvailableStatusRequest(typeof(PrinterRequestInfo)),
			new CC.AvailableStatusRequest(typeof(PrinterRequestPaper))
		};
		#endregion

		public bool
		IsExecutable(CP.IcpStatusRequest cpStatusRequest) { throw new Exception("The method or operation is not implemented."); }

		public PNSC.ICapAvailableStatusRequest[] AvailableStatusRequest { get { return s_availableStatusRequest; } }
		public PNSC.ICapAvailableStatusRequest InkStatus { get { return s_availableStatusRequest[0]; } }
		public PNSC.ICapAvailableStatusRequest PrinterStatus { get { return s_availableStatusRequest[1]; } }
		public PNSC.ICapAvailableStatusRequest PrinterInfo { get { return s_availableStatusRequest[2]; } }
		public PNSC.ICapAvailableStatusRequest PaperType { get { return s_availableStatusRequest[3]; } }
	}
}
