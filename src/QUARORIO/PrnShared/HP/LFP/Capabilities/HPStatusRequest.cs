/*
 * Lists the status requests an HP large-format printer offers: a single entry built from
 * PrinterRequestStatus, held in a static array shared by all instances. AvailableStatusRequest
 * returns that array, and PrinterStatus returns its only entry.
 */
using System;

using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnShared.HP.LFP.Capabilities
{
	public class HPStatusRequest : ICapStatusRequest
	{
		private static readonly ICapAvailableStatusRequest [] s_availableStatusRequest = new ICapAvailableStatusRequest []
		{
			new AvailableStatusRequest (typeof (QUARORIO.PrnShared.Printer.PrinterRequestStatus))
		};

		#region ICapStatusRequest Members

		public bool IsExecutable(IcpStatusRequest cpStatusRequest)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public ICapAvailableStatusRequest[] AvailableStatusRequest
		{
			get { return s_availableStatusRequest; }
		}

		public ICapAvailableStatusRequest PrinterStatus
		{
			// Index 0 is the only entry in the array above, so inserting entries before it would
			// change what this returns.
			get { return s_availableStatusRequest [0]; }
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
