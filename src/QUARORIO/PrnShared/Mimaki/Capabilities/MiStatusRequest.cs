using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mimaki.Capabilities
{
    /// <summary>
    /// Status requests of the Mimaki printers: printer status, ink set, printer info and paper.
    /// </summary>
    public class MiStatusRequest : ICapStatusRequest
    {
        /// <summary>
        /// Index 0 is the printer status, index 1 the ink set, index 2 the printer info, index 3 the
        /// paper.
        /// </summary>
        private static readonly ICapAvailableStatusRequest[] s_availableStatusRequest =
        {
            new AvailableStatusRequest(typeof(PrinterRequestStatus)),
            new AvailableStatusRequest(typeof(PrinterRequestInkSet)),
            new AvailableStatusRequest(typeof(PrinterRequestInfo)),
            new AvailableStatusRequest(typeof(PrinterRequestPaper))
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
