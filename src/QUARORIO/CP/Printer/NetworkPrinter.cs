using System;
using QUARORIO.BasicTypes.States;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// A printer found on the network that is not installed yet: its type, name and IP address.
    /// It has no print queue, so its queue status is undefined; its connection description is
    /// its IP address.
    /// </summary>
    public class NetworkPrinter : IPrinterBaseInfo
    {
        public NetworkPrinter(Guid printerTypeID, string printerTypeName, string printerName, string ipAddress)
        {
            PrinterTypeID = printerTypeID;
            PrinterTypeName = printerTypeName;
            PrinterName = printerName;
            IpAddress = ipAddress;
        }

        public Guid PrinterTypeID { get; private set; }

        public QueueStatus PrinterStatus
        {
            get { return QueueStatus.Undefined; }
        }

        public string PrinterName { get; private set; }

        public string PrinterTypeName { get; private set; }

        public string IpAddress { get; private set; }

        public string GetConnectionDescription()
        {
            return IpAddress;
        }
    }
}
