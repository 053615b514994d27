/*
 * Printer status for the spooler path that gives fixed answers: always ready and idle, never busy
 * and never not ready, whatever the device is doing.
 */
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Canon.Spooler
{
    public class CnSpoolPrintStatus : CnSpoolStatusRequest, IHwPrinterStatusRequest
    {
        #region IHwPrinterStatusRequest Members

        public bool IsReadyAndIdle
        {
            get { return true; }
        }

        public bool IsReadyAndNotIdle
        {
            get { return false; }
        }

        public bool IsNotReady
        {
            get { return false; }
        }
        #endregion
    }
}
