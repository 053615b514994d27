// Stand-in for the printer remote-access component (QUARORIO_PrinterRemote) through which the
// Epson and HP printer models talk to the printer (status, ink levels, maintenance commands).
// No printer is attached here: init/cancel/close do nothing and every command answers that the
// printer gives no status (SNMP_NOT_AVAILABLE), so callers take their "printer not reachable" path;
// the USB device list is empty.
using System;

namespace QUARORIO_PrinterRemote
{
    /// <summary>
    /// Result of a remote command. The component's versions name the same results differently;
    /// the names of one meaning share a value.
    /// </summary>
    public enum QUARORIO_ERROR
    {
        NO_QUARORIO_ERROR = 0,
        QUARORIO_PR_SUCCESS = 0,
        QUARORIO_SUCCESS = 0,
        NO_ERROR = 0,
        SNMP_NOT_AVAILABLE = 1,
        QUARORIO_PR_SNMP_ERROR = 1,
        CMD_SNMP = 1,
        QUARORIO_RET_NO_STATUS_INFO = 1,
    }

    public class QUARORIO_Exception : Exception
    {
        private readonly QUARORIO_ERROR _err;

        public QUARORIO_Exception(QUARORIO_ERROR err) : base(err.ToString())
        {
            _err = err;
        }

        public QUARORIO_ERROR QUARORIO_Err
        {
            get { return _err; }
        }
    }

    public interface QUARORIO_IPrinterRemoteAdd
    {
        void GetUSBPrintDevices(ref string usbXml);
    }

    public class QUARORIO_CPrinterRemote : QUARORIO_IPrinterRemoteAdd
    {
        private string _initXml;

        /// <summary>Keeps the connection description; there is no printer to connect to.</summary>
        public void init(string initXml, bool async)
        {
            _initXml = initXml;
        }

        public void cancel()
        {
        }

        public void close()
        {
            _initXml = null;
        }

        /// <summary>No printer answers: the command XML stays as it is and the callback is not called.</summary>
        public QUARORIO_ERROR sendCmd(ref string commandXml, bool wait, bool async, Delegate callback, int timeOut)
        {
            return QUARORIO_ERROR.SNMP_NOT_AVAILABLE;
        }

        /// <summary>No USB printer is attached: the device list stays empty.</summary>
        public void GetUSBPrintDevices(ref string usbXml)
        {
            usbXml = string.Empty;
        }

        public QUARORIO_ERROR sendCmdEx(ref string commandXml, bool wait, bool async, Delegate callback, int timeOut)
        {
            return QUARORIO_ERROR.SNMP_NOT_AVAILABLE;
        }
    }
}
