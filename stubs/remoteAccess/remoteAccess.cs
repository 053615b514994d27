// Stand-in for HP's printer remote-access library (remoteAccess): SNMP status, the USB-to-TCP
// bridge, the media-management, remote-management (calibration) and job-accounting web services
// of the HP Z series printers. No printer is attached here: addresses and URLs are kept, and
// every call that would have to reach the printer throws PrinterNotReachableException, which
// the callers treat as "printer offline / request failed".
using System;

namespace remoteAccess
{
    public class PrinterNotReachableException : Exception
    {
        public PrinterNotReachableException(string target)
            : base("No printer answers at '" + target + "'.")
        {
        }
    }

    /// <summary>Addresses and ports the USB bridge offers for the printer's services.</summary>
    public struct USB_Bridge
    {
        public string ip_SNMP;
        public int port_SNMP;
        public string ip_EmbeddedWebServer;
        public int port_EmbeddedWebServer;
        public string ip_MediaManagement;
        public int port_MediaManagement;
        public string ip_MediaCalibration;
        public string h_MediaCalibration;
        public int port_MediaCalibration;
    }

    public static class HP_TCPIP_USB
    {
        /// <summary>Opens the USB printer described by the XML; there is none here.</summary>
        public static USB_Bridge openDevice(ref string initXml)
        {
            throw new PrinterNotReachableException("USB");
        }

        public static void closeDevice(ref USB_Bridge bridge)
        {
            bridge = new USB_Bridge();
        }
    }

    public interface I_HP_Status_SNMP
    {
        void getStatusInfoStringEx(string oid, int index, ref string value);
    }

    public class CStatusImplementation : I_HP_Status_SNMP
    {
        private string _address;

        public void init(string address)
        {
            _address = address;
            throw new PrinterNotReachableException(address);
        }

        public void initUsb(string address, int port)
        {
            _address = address + ":" + port;
            throw new PrinterNotReachableException(_address);
        }

        public void getStatusInfoInt(string oid, ref int value)
        {
            throw new PrinterNotReachableException(_address);
        }

        public void getStatusInfoIntEx(string oid, int index, ref int value)
        {
            throw new PrinterNotReachableException(_address);
        }

        public void getStatusInfoString(string oid, ref string value)
        {
            throw new PrinterNotReachableException(_address);
        }

        public void getStatusInfoStringEx(string oid, int index, ref string value)
        {
            throw new PrinterNotReachableException(_address);
        }
    }

    public class PaperManagement
    {
        public enum Outcome
        {
            Failure,
            SuccessCreate,
            SuccessChange,
        }
    }

    public class CPaperManagement
    {
        private string _url;

        public void setPrinterURL(string url)
        {
            _url = url;
        }

        public void getMediaListWithProperties(ref string mediaXml)
        {
            throw new PrinterNotReachableException(_url);
        }

        public void CreateNewCustomPaperWithResult(string mediaName, string parentId, ref string customPaperId, ref PaperManagement.Outcome outcome)
        {
            outcome = PaperManagement.Outcome.Failure;
            throw new PrinterNotReachableException(_url);
        }

        public void deleteCustomPaper(string mediaId)
        {
            throw new PrinterNotReachableException(_url);
        }
    }

    public interface I_HP_RemoteMngmnt_WebService
    {
        void calibrate(ref int jobId, string mediaKey, string calibrationType);
        void calibrationFinished(int jobId);
    }

    public class CRemoteManagementImplementation : I_HP_RemoteMngmnt_WebService
    {
        private string _url;

        public void init(string url)
        {
            _url = url;
        }

        public void calibrate(ref int jobId, string mediaKey, string calibrationType)
        {
            throw new PrinterNotReachableException(_url);
        }

        public void calibrationFinished(int jobId)
        {
            throw new PrinterNotReachableException(_url);
        }
    }

    public interface I_HP_JobAccounting_HTTP
    {
        void loadAccountingInfo(string printerAddress);
        void getAccountingInfoForGUID(string jobGuid, ref double mediaUsageSqrM, ref double totalInkUsageMl);
    }

    public class CJobAccounting : I_HP_JobAccounting_HTTP
    {
        private string _address;

        public void loadAccountingInfo(string printerAddress)
        {
            _address = printerAddress;
            throw new PrinterNotReachableException(printerAddress);
        }

        public void getAccountingInfoForGUID(string jobGuid, ref double mediaUsageSqrM, ref double totalInkUsageMl)
        {
            throw new PrinterNotReachableException(_address);
        }
    }
}
