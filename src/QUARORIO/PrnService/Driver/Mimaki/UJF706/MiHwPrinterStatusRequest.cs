using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnService.Driver.Mimaki.Status;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Mimaki.UJF706
{
    /// <summary>
    /// HwPrintStatusRequest
    /// </summary>
    public class MiHwPrinterStatusRequest : HwStatusRequest, IHwPrinterStatusRequest
    {
        #region Fields

        /// <summary>
        /// The printer status is polled every 6000 ms. Ink and info are polled every 60000 ms.
        /// </summary>
        private const int _updateInterval = 6000;

        private int _printerStatus;
        private int _errorStatus;

        #endregion Fields

        #region IHwPrinterStatusRequest Members

        /// <summary>
        /// Gets a value indicating whether this instance is ready and idle.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is ready and idle; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadyAndIdle
        {
            // These three flags are constants and never reflect the polled PrinterStatus.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is ready and not idle.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is ready and not idle; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadyAndNotIdle
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is not ready.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is not ready; otherwise, <c>false</c>.
        /// </value>
        public bool IsNotReady
        {
            get { return false; }
        }

        #endregion

        #region ComSynchronizedStatusBase members

        /// <summary>
        /// Gets the interval to update the status value
        /// </summary>
        protected override int UpdateInterval
        {
            get { return _updateInterval; }
        }

        #region Public properties

        /// <summary>
        /// Gets or sets the printerstatus (printing, ready, no-ink, etc.)
        /// </summary>
        /// <value>The printer status.</value>
        public int PrinterStatus
        {
            get { return _printerStatus; }
            private set { _printerStatus = value; }
        }

        public int ErrorStatus
        {
            get { return _errorStatus; }
            private set { _errorStatus = value; }
        }


        #endregion Public properties

        /// <summary>
        /// Does the update status.
        /// </summary>
        /// <returns></returns>
        protected override bool DoUpdateStatus()
        {
            // Skips the poll when the device is disconnected or the job is cancelled. Returning
            // false leaves the previous values in place.
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
            {
                return false;
            }

            // Assumes the device is a MiUjfHwDevice. Any other type gives null and then throws.
            var server = (ExecutingOn as MiUjfHwDevice).GetStatusServer(ExecutionContext);

            // ReadStatus must run before the properties are read, or they return stale agent
            // values.
            server.ReadStatus();

            this.PrinterStatus = server.PrinterState;
            // ErrorState is worked out from several agent fields read after that same ReadStatus.
            this.ErrorStatus = server.ErrorState;

            return true;
        }

        #endregion ComSynchronizedStatusBase members
    }

    public class MiHwInkSetStatusRequest : HwStatusRequest
    {
        #region Fields

        private const int _updateInterval = 60000;
        private System.Collections.Generic.List<QUARORIO.PrnShared.Api.Printer.IInkStatus> _inkSet;

        #endregion Fields

        #region ComSynchronizedStatusBase members

        /// <summary>
        /// Gets the interval to update the status value
        /// </summary>
        protected override int UpdateInterval
        {
            get { return _updateInterval; }
        }

        #region Public properties

        /// <summary>
        /// Gets or sets the ink set.
        /// </summary>
        /// <value>
        /// The ink set.
        /// </value>
        public System.Collections.Generic.List<QUARORIO.PrnShared.Api.Printer.IInkStatus> InkSet
        {
            get { return _inkSet; }
            set { _inkSet = value; }
        }

        #endregion Public properties

        /// <summary>
        /// Does the update status.
        /// </summary>
        /// <returns></returns>
        protected override bool DoUpdateStatus()
        {
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
            {
                return false;
            }

            var server = (ExecutingOn as MiUjfHwDevice).GetStatusServer(ExecutionContext);

            server.ReadStatus();

            // The ink list is rebuilt on every poll, and each poll replaces the whole list.
            this.InkSet = server.InkStatus.InkList;

            return true;
        }
        #endregion ComSynchronizedStatusBase members
    }

    public class MiHwInfoStatusRequest : HwStatusRequest
    {
        #region Fields

        private const int _updateInterval = 60000;
        private int _info;

        #endregion Fields

        #region ComSynchronizedStatusBase members

        /// <summary>
        /// Gets the interval to update the status value
        /// </summary>
        protected override int UpdateInterval
        {
            get { return _updateInterval; }
        }

        #region Public properties

        public int PrinterInfo
        {
            get { return _info; }
        }

        #endregion Public properties

        /// <summary>
        /// Does the update status.
        /// </summary>
        /// <returns></returns>
        protected override bool DoUpdateStatus()
        {
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
            {
                return false;
            }

            var server = (ExecutingOn as MiUjfHwDevice).GetStatusServer(ExecutionContext);

            server.ReadStatus();

            // The server's PrinterInfo is always 0.
            this._info = server.PrinterInfo;

            return true;
        }

        #endregion ComSynchronizedStatusBase members
    }
}
