using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnShared.HP.L25500.Capabilities
{
	/// <summary>
	/// The L25500 answers the printer status request only; ink, info and paper requests are not
	/// offered (null).
	/// </summary>
	public class HpStatusRequest : ICapStatusRequest
	{
		private static readonly ICapAvailableStatusRequest[] s_availableStatusRequest =
		{
			new AvailableStatusRequest(typeof(QUARORIO.PrnShared.Printer.PrinterRequestStatus))
		};

		public bool IsExecutable(IcpStatusRequest cpStatusRequest)
		{
			return cpStatusRequest != null &&
				Array.Exists(s_availableStatusRequest, a => a.CpActionType.IsInstanceOfType(cpStatusRequest));
		}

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
			get { return null; }
		}

		public ICapAvailableStatusRequest PrinterInfo
		{
			get { return null; }
		}

		public ICapAvailableStatusRequest PaperType
		{
			get { return null; }
		}
	}
}
