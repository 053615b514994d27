/*
 * Reads the printer model, serial number, version and library version from the status server once
 * an hour and exposes them as strings that start empty.
 */
using QUARORIO.PrnService.Driver.CanoniPF;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    public class CnHwPrinterInfoRequest : CnHwStatusRequest
    {
        /// <summary>
        /// 1000 * 60 * 60 = 3600000 ms, one hour between polls.
        /// </summary>
        private const int INFO_UPDATE_TIME_MS = (1000 * 60 * 60);

        private string _printerModel = string.Empty;
        public string PrinterModel { get { return _printerModel; } }

        private string _serialNo = string.Empty;
        public string SerialNo { get { return _serialNo; } }

        private string _version = string.Empty;
        public string Version { get { return _version; } }

        private string _libVersion = string.Empty;
        public string LibVersion { get { return _libVersion; } }

        protected override int UpdateInterval { get { return INFO_UPDATE_TIME_MS; } }

        protected override bool DoUpdateStatus() {
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled()) {
                return false;
            }
            ICanonStatusServer statusServer = GetStatusServer();
            // GetInfo writes straight into the backing fields by reference; unless it throws, the
            // poll returns true and StatusChanged is raised.
            statusServer.GetInfo(ref _printerModel, ref _serialNo, ref _version, ref _libVersion, ExecutionContext);
            return true;
        }
    }
}
