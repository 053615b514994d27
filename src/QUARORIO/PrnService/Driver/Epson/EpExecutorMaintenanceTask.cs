/*
 * Maintenance executor for Epson printers that only adds a private execution context built with a
 * null argument; all task behavior comes from the base class.
 */
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Epson
{
    class EpExecutorMaintenanceTask : ExecutorMaintenanceBase
    {
        private ExecutionContextDual _context;

        public EpExecutorMaintenanceTask(IcpAction action) : base(action)
        {
            _context = new ExecutionContextDual(null);
        }
    }
}
