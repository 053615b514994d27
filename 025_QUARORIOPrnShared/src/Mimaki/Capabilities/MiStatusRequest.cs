using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mimaki.Capabilities
{
    /// <summary>
    /// Status requests of the Mimaki printers: printer status and ink set. Printer info and paper
    /// are not offered (null).
    /// </summary>
    public class MiStatusRequest : ICapStatusRequest
    {
        /// <summary>
        /// Index 0 is the printer status, index 1 the ink set.
        /// </summary>
        private static readonly ICapAvailableStatusRequest[] s_availableStatusRequest =
        {
            new AvailableStatusRequest(typeof(PrinterRequestStatus)),
            new AvailableStatusRequest(typeof(PrinterRequestInkSet))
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
            get { return null; }
        }

        public ICapAvailableStatusRequest PaperType
        {
            get { return null; }
        }
    }
}
