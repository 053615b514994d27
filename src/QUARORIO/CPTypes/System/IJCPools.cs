/*
 * Combines the workflow, main and printer-paper pool interfaces into one, and adds a remote site
 * pool, a printer calibration pool and a CleanUp call.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Strip;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.Layers;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.System
{
    public interface IJCPools : IWorkflowPools, IMainPools, IPrinterPaperPools
    {
        IRemoteSitePool RemoteSitePool { get; }
        /// <summary>
        /// Has the same IPrinterCalibrationPool type that IHfServicePools exposes.
        /// </summary>
        IPrinterCalibrationPool PrinterCalibrationPool { get; }

        /// <summary>
        /// Clears all internal pools
        /// </summary>
        void CleanUp();
    }
}
