using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Spooler
{
    /// <summary>
    /// Spooler devices do not support status requests.
    /// </summary>
    class SpoolerExecutorFactory : ExecutorFactoryBase
    {
        /// <summary>
        /// Parameters specific to the a particular printer 
        /// should override this method to create an executor for itself
        /// </summary>
        protected override IActionExecutor CreateStatusRequestExecutor(IcpStatusRequest job)
        {
            // A null executor means status requests are not handled for this device.
            return null;
        }

    }
}
