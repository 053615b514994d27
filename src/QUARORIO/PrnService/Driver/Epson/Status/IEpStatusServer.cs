/*
 * Epson status server contract. The connection is established from SNMPv3 properties, an address,
 * a port and a context, and ReadStatus performs a read. The properties expose ink, printer state,
 * error, cancellation, paper, heater, wiper and job name values.
 */
using System;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Epson.Status
{
    public interface IEpStatusServer : IDisposable
    {
        EpStatusInkStatus InkStatus { get; }
        int PrinterState { get; }
        int PrinterError { get; }
        bool IsCanceled { get; }
        int PaperWidth { get; }
        int PaperSettingWidth { get; }
        int PaperLength { get; }
        byte[] Hid { get; }
        int RemainingWiper { get; }
        EpStatusHeaterStatus HeaterStatus { get; }
        int CustomPaperNo { get; }
        string CurrentJobName { get; }
        void EstablishStatusRequestConnection(QUARORIO.PrnShared.Common.SNMPV3Properties properties, string address, int port, ExecutionContextDual ctx);
        void ReadStatus();
    }
}
