using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Interfaces
{
    /// <summary>
    /// Defines the service to automatically reassign jobs to a printer based on printer area and job area
    /// </summary>
    [ComVisible(false)]
    public interface IAutoJobReassignPrinterManager
    {
        ReassignResult DoAutomaticJobsReassignIfPossible(Guid printerId);

        /// <summary>
        /// Coverage is given in square metres, as a double, for the given printer.
        /// </summary>
        void HandlePrinterAreaChanged(Guid printerId, double jobsCoverageSquareMeter);
    }
}
