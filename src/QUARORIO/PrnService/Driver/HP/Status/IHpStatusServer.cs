/*
 * HP status server contract with Epson-style status values, plus the current job id and address,
 * username and password properties. Its connection call also takes a username and password.
 * ReadJobStatus reads the status of a single job identified by a Guid.
 */
using System;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.HP.Status
{
    public interface IHpStatusServer : IDisposable
    {
        HpStatusInkStatus InkStatus { get; }
        int PrinterState { get; }
        int PrinterError { get; }
        bool IsCanceled { get; }
        int PaperWidth { get; }
        int PaperLength { get; }
        byte[] Hid { get; }
        int RemainingWiper { get; }
        HpStatusHeaterStatus HeaterStatus { get; }
        int CustomPaperNo { get; }
        string CurrentJobName { get; }
        Guid CurrentJobId { get; }
        string Address { get; }
        string Username { get; }
        string Password { get; }
        void EstablishStatusRequestConnection(QUARORIO.PrnShared.Common.SNMPV3Properties properties, string address, int port, ExecutionContextDual ctx, string username, string password);
        void ReadStatus();
        void ReadJobStatus(Guid jobName);
    }
}
