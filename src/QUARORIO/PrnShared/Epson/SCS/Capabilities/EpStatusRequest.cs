/*
 * Lists the status requests an Epson printer supports: a static array holding a
 * PrinterRequestStatus entry and an EpDashboardRequest entry. PrinterStatus and DashboardStatus
 * return these entries by fixed index, and AvailableStatusRequest returns the whole array.
 */
namespace QUARORIO.PrnShared.Epson.SCS.Capabilities
{
    using QUARORIO.PrnShared.Api.Capabilities;
    using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.PrnShared.Common.Capabilities;
    using QUARORIO.PrnShared.Printer;

    public class EpStatusRequest : ICapStatusRequest
    {
        private static readonly ICapAvailableStatusRequest[] s_availableStatusRequest = 
        {   
            new AvailableStatusRequest(typeof(PrinterRequestStatus)),
            new AvailableStatusRequest(typeof(EpDashboardRequest)),
        };

        public bool IsExecutable(IcpStatusRequest cpStatusRequest)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns the shared static array itself, so every instance sees the same two entries.
        /// </summary>
        public ICapAvailableStatusRequest[] AvailableStatusRequest
        {
            get
            {
                return s_availableStatusRequest;
            }
        }

        /// <summary>
        /// Index 0 matches the PrinterRequestStatus entry; reordering the array would change what
        /// this returns.
        /// </summary>
        public ICapAvailableStatusRequest PrinterStatus
        {
            get
            {
                return s_availableStatusRequest[0];
            }
        }

        public ICapAvailableStatusRequest InkStatus
        {
            get
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
        }

        public ICapAvailableStatusRequest PrinterInfo
        {
            get
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
        }

        public ICapAvailableStatusRequest PaperType
        {
            get
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>
        /// Index 1 matches the EpDashboardRequest entry, the second and last element of the array.
        /// </summary>
        public ICapAvailableStatusRequest DashboardStatus
        {
            get
            {
                return s_availableStatusRequest[1];
            }
        }
    }
}
