using QUARORIO.CPTypes.System;

namespace QUARORIO.Caching.Interfaces
{
    /// <summary>
    /// The pools a workflow job needs while it is built and validated: the main pools (standards,
    /// strips, spot colours, calibrations, units) and the printer and paper pools.
    /// </summary>
    public interface IWorkflowPools : IMainPools, IPrinterPaperPools
    {
    }
}
