/*
 * Status request types for spooler devices. The base constructor adds and then removes the same
 * handler, so StatusChanged starts with no subscribers, and nothing here raises it.
 * SpoolerPrintStatus always reports ready and idle, never busy or not ready. The other subclasses
 * only call the base constructor and add no state.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Api;

namespace QUARORIO.PrnService.Driver.Spooler
{
    public class SpoolerStatusRequest : HwStatusRequestBase, IStatus
    {
        public event EventHandler<EventArgs> StatusChanged;

        public SpoolerStatusRequest()
        {
            this.StatusChanged += new EventHandler<EventArgs>(dummy);//warning fix
            // Removal matches the delegate by target and method, so this takes off the handler
            // added just before.
            this.StatusChanged -= new EventHandler<EventArgs>(dummy);
        }

        private void dummy(Object sender, EventArgs e)
        {
            //warning fix
        }
    }

    public class SpoolerInkStatus : SpoolerStatusRequest
    {
        public SpoolerInkStatus()
            : base()
        { }
    }

    public class SpoolerPrintStatus : SpoolerStatusRequest, IHwPrinterStatusRequest
    {
        #region IPrinterStatus Members

        /// <summary>
        /// Fixed values: always ready and idle, never busy, never not ready.
        /// </summary>
        public bool IsReadyAndIdle
        {
            get { return true; }
        }

        /// <summary>
        /// Checks if the printer is ready and not idle
        /// </summary>
        public bool IsReadyAndNotIdle
        {
            get { return false; }
        }

        /// <summary>
        /// Checks if the printer is not ready to print or the printer is printing
        /// </summary>
        public bool IsNotReady
        {
            get { return false; }
        }

        public SpoolerPrintStatus()
            : base()
        { }
        #endregion

    }

    public class SpoolerInfoStatus : SpoolerStatusRequest
    {
        public SpoolerInfoStatus()
            : base()
        { }
    }

    public class SpoolPaperTypeStatus : SpoolerStatusRequest
    {
        public SpoolPaperTypeStatus()
            : base()
        { }
    }
}
