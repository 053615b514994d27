/*
 * Holds a fixed list of four status request types, shared by all instances. IsExecutable checks
 * whether a given request is one of them, and four properties return each entry by position.
 */
using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnShared.HP.L25500.Capabilities
{
	/// <summary>
	/// Status requests of the L25500: printer status, ink set, printer info and paper.
	/// </summary>
	public class HpStatusRequest : ICapStatusRequest
	{
		/// <summary>
		/// The order matters: PrinterStatus, InkStatus, PrinterInfo and PaperType read the fixed
		/// indexes 0 to 3.
		/// </summary>
		private static readonly ICapAvailableStatusRequest[] s_availableStatusRequest =
		{
			new AvailableStatusRequest(typeof(QUARORIO.PrnShared.Printer.PrinterRequestStatus)),
			new AvailableStatusRequest(typeof(QUARORIO.PrnShared.Printer.PrinterRequestInkSet)),
			new AvailableStatusRequest(typeof(QUARORIO.PrnShared.Printer.PrinterRequestInfo)),
			new AvailableStatusRequest(typeof(QUARORIO.PrnShared.Printer.PrinterRequestPaper))
		};

		public bool IsExecutable(IcpStatusRequest cpStatusRequest)
		{
			// A null request gives false. IsInstanceOfType also accepts subclasses of the listed
			// request types.
			return cpStatusRequest != null &&
				Array.Exists(s_availableStatusRequest, a => a.CpActionType.IsInstanceOfType(cpStatusRequest));
		}

		public ICapAvailableStatusRequest[] AvailableStatusRequest
		{
			// Returns the shared static array itself, not a copy.
			get { return s_availableStatusRequest; }
		}

		public ICapAvailableStatusRequest PrinterStatus
		{
			get { return s_availableStatusRequest[0]; }
		}

		public ICapAvailableStatusRequest InkStatus
		{
			get { return s_availableStatusRequest[1]; }
		}

		public ICapAvailableStatusRequest PrinterInfo
		{
			get { return s_availableStatusRequest[2]; }
		}

		public ICapAvailableStatusRequest PaperType
		{
			get { return s_availableStatusRequest[3]; }
		}
	}
}
