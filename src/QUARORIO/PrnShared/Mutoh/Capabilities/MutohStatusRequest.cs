/*
 * Exposes the status requests a Mutoh printer supports. A static array shared by every instance
 * holds four AvailableStatusRequest entries: ink set, printer status, printer info and paper. The
 * named properties return fixed indexes of that array.
 */
using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mutoh.Capabilities
{
    public class MutohStatusRequest : ICapStatusRequest
    {
        public bool IsExecutable(IcpStatusRequest cpStatusRequest)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public ICapAvailableStatusRequest[] AvailableStatusRequest
        {
            get { return s_availableStatusRequest; }
        }

        public ICapAvailableStatusRequest InkStatus
        {
            get { return s_availableStatusRequest[0]; }
        }

        public ICapAvailableStatusRequest PrinterStatus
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

        /// <summary>
        /// The entry order must match the indexes used by InkStatus (0), PrinterStatus (1),
        /// PrinterInfo (2) and PaperType (3).
        /// </summary>
        private static readonly ICapAvailableStatusRequest[] s_availableStatusRequest =
            new ICapAvailableStatusRequest[]
            {
                new AvailableStatusRequest(typeof (PrinterRequestInkSet)),
                new AvailableStatusRequest(typeof (PrinterRequestStatus)),
                new AvailableStatusRequest(typeof (PrinterRequestInfo)),
                new AvailableStatusRequest(typeof (PrinterRequestPaper))
            };
    }
}
