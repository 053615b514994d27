/*
 * A status server that returns fixed values. State and error are -1, sizes and counters are 0, and
 * strings and Hid are null. The connection and read methods do nothing. PrinterState,
 * PrinterError, EstablishStatusRequestConnection and ReadStatus are virtual, so a subclass can
 * supply live values.
 */
using BasicTools.Logging;
using BasicTools.Util;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using System;
using QUARORIO.PrnShared.Common;
using Logger = QUARORIO.PrnShared.Uitls.Logger;

namespace QUARORIO.PrnService.Driver.HP.Status
{
    class HpStatusServerLocal : IHpStatusServer
    {
        /// <summary>
        /// The heater and ink objects are created once per server, and their getters return the
        /// same instances on every read.
        /// </summary>
        readonly HpStatusHeaterStatus _heaterStatus = new HpStatusHeaterStatus();
        readonly HpStatusInkStatus _inkStatus = new HpStatusInkStatus();


        /// <summary>
        /// -1 is also the value HPZHwPrinterStatusRequest starts with, and it maps to IsNotReady
        /// there.
        /// </summary>
        public virtual int PrinterState
        {
            get { return -1; }
        }

        public virtual int PrinterError
        {
            get { return -1; }
        }

        public HpStatusInkStatus InkStatus
        {
            get { return _inkStatus; }
        }

        public bool IsCanceled
        {
            get { return false; }
        }

        public int PaperWidth
        {
            get { return 0; }
        }

        public int PaperLength
        {
            get { return 0; }
        }

        /// <summary>
        /// Returns null rather than an empty array, so readers must check for null.
        /// </summary>
        public byte[] Hid
        {
            get { return null; }
        }

        public int RemainingWiper
        {
            get { return 0; }
        }

        public HpStatusHeaterStatus HeaterStatus
        {
            get { return _heaterStatus; }
        }

        public int CustomPaperNo
        {
            get { return 0; }
        }

        public string CurrentJobName
        {
            get { return null; }
        }

        public string Address
        {
            get { return null; }
        }

        public string Username
        {
            get { return null; }
        }

        public string Password
        {
            get { return null; }
        }

        /// <summary>
        /// Guid.Empty stands for no current job.
        /// </summary>
        public Guid CurrentJobId
        {
            get { return Guid.Empty; }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Username and password default to empty strings when omitted.
        /// </summary>
        public virtual void EstablishStatusRequestConnection(SNMPV3Properties properties, string address, int port, ExecutionContextDual ctx, string username = "", string password = "")
        {
        }

        public virtual void ReadStatus()
        {
        }


        public void ReadJobStatus(Guid jobName)
        {
        }
    }
}
