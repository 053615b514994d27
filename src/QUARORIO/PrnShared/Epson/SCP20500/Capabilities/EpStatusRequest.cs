/*
 * Lists the status requests this model supports in a static two-entry array; PrinterStatus and
 * DashboardStatus return its entries by position.
 */
using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Epson.SCS;

namespace QUARORIO.PrnShared.Epson.SCP20500.Capabilities
{
	public class EpStatusRequest : ICapStatusRequest
	{
		/// <summary>
		/// PrinterStatus returns entry 0 and DashboardStatus entry 1, so a new request belongs at
		/// the end of the array.
		/// </summary>
		private static readonly ICapAvailableStatusRequest[] s_availableStatusRequest = new[]
		{
			// Default - should be first one! Don't change the order
			new AvailableStatusRequest(typeof(PrinterRequestStatus)),
			new AvailableStatusRequest(typeof(EpDashboardRequest)),
		};

	    public bool IsExecutable(PrnShared.Api.CpAction.IcpStatusRequest cpStatusRequest)
	    {
	        throw new Exception("The method or operation is not implemented.");
	    }

	    #region ICapStatusRequest Members

	    /// <summary>
	    /// Hands out the shared array itself, not a copy, so writes into it affect every instance.
	    /// </summary>
	    public ICapAvailableStatusRequest[] AvailableStatusRequest
	    {
	        get { return s_availableStatusRequest; }
	    }

	    public ICapAvailableStatusRequest PrinterStatus
	    {
	        get { return s_availableStatusRequest[0]; }
	    }

	    public ICapAvailableStatusRequest InkStatus
	    {
	        get { throw new Exception("The method or operation is not implemented."); }
	    }

	    public ICapAvailableStatusRequest PrinterInfo
	    {
	        get { throw new Exception("The method or operation is not implemented."); }
	    }

	    public ICapAvailableStatusRequest PaperType
	    {
	        get { throw new Exception("The method or operation is not implemented."); }
	    }

	    /// <summary>
	    /// Reads the second entry, the EpDashboardRequest type.
	    /// </summary>
	    public ICapAvailableStatusRequest DashboardStatus
	    {
	        get { return s_availableStatusRequest[1]; }
	    }

	    #endregion
	}
}
