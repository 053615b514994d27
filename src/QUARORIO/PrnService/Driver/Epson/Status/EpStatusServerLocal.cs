/*
 * Implements IEpStatusServer without any printer traffic. Connecting and reading do nothing, so
 * every value stays fixed: state and error at -1, numeric values at 0, Hid and job name null, and
 * cancel false. The ink and heater objects exist but are never filled here, so callers get empty
 * lists rather than null.
 */
using QUARORIO.CP.Printer;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Epson.Status
{
    class EpStatusServerLocal : IEpStatusServer
    {
        private readonly EpStatusHeaterStatus _heaterStatus = new EpStatusHeaterStatus();
        private readonly EpStatusInkStatus _inkStatus = new EpStatusInkStatus();

        /// <summary>
        /// -1 matches what EpStatusServer reports before any status has been parsed or after a
        /// failed read.
        /// </summary>
        public virtual int PrinterState { get { return -1; } }

        public virtual int PrinterError { get { return -1; } }

        public EpStatusInkStatus InkStatus { get { return _inkStatus; } }

        public bool IsCanceled { get { return false; } }

        public int PaperWidth { get { return 0; } }

        public int PaperSettingWidth { get { return 0; } }

        public int PaperLength { get { return 0; } }

        public byte[] Hid { get { return null; } }

        public int RemainingWiper { get { return 0; } }

        public EpStatusHeaterStatus HeaterStatus { get { return _heaterStatus; } }

        public int CustomPaperNo { get { return 0; } }

        public string CurrentJobName { get { return null; } }

        public void Dispose()
        {
        }

        public virtual void EstablishStatusRequestConnection(SNMPV3Properties properties, string address, int port, ExecutionContextDual ctx)
        {
        }

        public virtual void ReadStatus()
        {
        }
    }
}
