/*
 * Describes which status requests an SCPx500 printer offers: one static array, shared by every
 * instance, holds a single entry for PrinterRequestStatus.
 */
using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Epson.SCPx500.Capabilities
{
	public class EpStatusRequest : ICapStatusRequest
    {
		private static readonly ICapAvailableStatusRequest[] s_availableStatusRequest = 
			new ICapAvailableStatusRequest[] 
            { 
				new AvailableStatusRequest(typeof(PrinterRequestStatus))
            };

		#region IcapStatusRequest Members

		public bool IsExecutable(IcpStatusRequest cpStatusRequest)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Returns that shared static array itself.
		/// </summary>
		public ICapAvailableStatusRequest[] AvailableStatusRequest
		{
			get { return s_availableStatusRequest; }
		}

		/// <summary>
		/// Index 0 is the PrinterRequestStatus entry, the only entry the array contains.
		/// </summary>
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

		#endregion
   }
}
