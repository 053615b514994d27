/*
 * Offers printer status as the only available status request. It is kept in a static one-entry
 * array that every instance shares.
 */
using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Epson.SCPx300.Capabilities
{
    /// <summary>
    /// Epson Status request capabilities
    /// </summary>
    public class EpStatusRequest : ICapStatusRequest
    {

        #region ICapStatusRequest Members

        /// <summary>
        /// Status request list with printer status
        /// </summary>
        static readonly ICapAvailableStatusRequest[] s_availableStatusRequest =
        {
            new AvailableStatusRequest(typeof(PrinterRequestStatus))
        };

        /// <summary>
        /// ICapAvailableStatusRequest's
        /// </summary>
        public ICapAvailableStatusRequest[] AvailableStatusRequest
        {
            // Returns the shared static array itself, not a new one per call.
            get { return s_availableStatusRequest; }
        }

        /// <summary>
        /// The printer status request
        /// </summary>
        public ICapAvailableStatusRequest PrinterStatus
        {
            // Goes through AvailableStatusRequest, so index 0 is the PrinterRequestStatus entry.
            // Adding an entry ahead of it would change what this returns.
            get { return AvailableStatusRequest[0]; }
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
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        #endregion

        public bool IsExecutable(IcpStatusRequest cpStatusRequest)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
