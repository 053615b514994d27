using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Canon.Ipf;
using QUARORIO.PrnService.Driver.Canon.Ipf;

namespace QUARORIO.PrnService.Driver.Canon.Spooler
{
    /// <summary>
    /// Spooler device whose maintenance and status objects do nothing and always report ready and
    /// idle.
    /// </summary>
    public class CnSpoolerDevice : HwServerDeviceBase
    {
        #region Override of HwDeviceBase
        protected override IExecutorFactory CreateExecutorFactory()
        {
            return new CnExecutorFactory();
        }

        /// <summary>
        /// Creates the job instance for printer or device wrapped.
        /// </summary>
        /// <returns>The job instance, in wrapped to CpAction.IHwXXXJob -format</returns>
        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new CnHwPrintJob();
        }

        /// <summary>
        /// Creates the maintenance instance for printer or device wrapped.
        /// </summary>
        /// <returns>The maintenance instance, in wrapped to CpAction.IHwXXXJob -format</returns>
        protected override IHwMaintenance DoCreateHwMaintenance()
        {
            return new CnSpoolMaintenanceJob();
        }

        /// <summary>
        /// Creates the status request instance for printer or device wrapped.
        /// </summary>
        /// <returns>The status request instance, in wrapped to CpAction.IHwXXXJob -format</returns>
        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
        {
            /* Check to see if this is an InkSetRequest instance */
            if (job is PrinterRequestInkSet)
            {
                return new CnSpoolInkStatus();
            }

            /* Check to see if this is an StatusRequest instance */
            if (job is PrinterRequestStatus)
            {
                return new CnSpoolPrintStatus();
            }
            /* Check to see if the job is an InfoRequest instance */
            if (job is PrinterRequestInfo)
            {
                return new CnSpoolInfoStatus();
            }
            /* Check to see if the job is an PrinterRequestPaper instance */
            if (job is PrinterRequestPaper)
            {
                return new CnSpoolPaperTypeStatus();
            }

            // Ink, status, info, paper and media requests each map to a status type; any other
            // request type yields null, which callers must handle.
            if (job is CnMediaIntegrationRequest)
            {
                return new CnSpoolMediaIntegrationStatus();
            }

            /* If not is instance found return null */
            return null;
        }

        /// <summary>
        /// The printer status request always reports ready and idle.
        /// </summary>
        protected override IHwPrinterStatusRequest DoCreateHwPrinterStatusRequest()
        {
            return new CnSpoolPrintStatus();
        }


        protected override IHwControlJob DoCreateHwControlJob()
        {
            return new CnSpoolControlJob();
        }
        #endregion
    }
}
