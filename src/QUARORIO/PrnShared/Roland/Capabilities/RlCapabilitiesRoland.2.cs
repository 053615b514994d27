/*
 * Describes head-cleaning maintenance actions and the status requests offered for a Roland
 * printer. RlMaintenanceHeadClean holds a fixed clean mode and a description label, and its A and
 * B subclasses only set those two values through the base constructor. RlStatusRequest keeps one
 * static, shared array of four status request descriptors, and its named properties pick entries
 * by position, so the order of that array is part of the contract.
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
	public class RlMaintenanceHeadClean : CpActionBase, CP.IcpMaintenance, IHeadClean
	{
		#region Lifetime  		  
		/// <summary>
		/// Parameterless construction means cleaning all heads with the label "ALL"; it chains to
		/// the two-argument constructor so both fields are set in one place.
		/// </summary>
		public RlMaintenanceHeadClean() : this(HeadCleanModeEnum.AllHeads, "ALL") { }

		public RlMaintenanceHeadClean(HeadCleanModeEnum headCleanMode, string description)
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

	public class RlMaintenanceHeadCleanA : RlMaintenanceHeadClean
	{
		/// <summary>
		/// Lifetime
		/// </summary>
		public RlMaintenanceHeadCleanA() : base(HeadCleanModeEnum.HeadA, "A") { }
	}

	public class RlMaintenanceHeadCleanB : RlMaintenanceHeadClean
	{
		/// <summary>
		/// Lifetime
		/// </summary>
		public RlMaintenanceHeadCleanB() : base(HeadCleanModeEnum.HeadB, "B") { }
	}

	public class RlStatusRequest : PNSC.ICapStatusRequest
	{
		#region Static Members      
		/// <summary>
		/// Positions 0 to 3 are read by InkStatus, PrinterStatus, PrinterInfo and PaperType below;
		/// inserting or reordering entries changes what those properties return.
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
		
		/// <summary>
		/// Returns the static array itself, so every instance and every caller sees the same array
		/// object.
		/// </summary>
		public PNSC.ICapAvailableStatusRequest[] AvailableStatusRequest { get { return s_availableStatusRequest; } }
		public PNSC.ICapAvailableStatusRequest InkStatus { get { return s_availableStatusRequest[0]; } }
		public PNSC.ICapAvailableStatusRequest PrinterStatus { get { return s_availableStatusRequest[1]; } }
		public PNSC.ICapAvailableStatusRequest PrinterInfo { get { return s_availableStatusRequest[2]; } }
		public PNSC.ICapAvailableStatusRequest PaperType { get { return s_availableStatusRequest[3]; } }
	}
}
