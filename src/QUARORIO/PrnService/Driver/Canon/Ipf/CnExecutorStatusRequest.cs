/*
 * Runs a status request as a long-lived executor. It puts a fresh status object into the response,
 * subscribes to the StatusChanged event of a hardware status source, and then sleeps in a loop
 * until an exception ends the execution. Subclasses supply CreateStatus, which builds the initial
 * response object, and OnStatusChanged, which copies hardware data into it. InitStatus is an
 * optional hook that runs after subscription. CnExecutorInkRequest is the ink variant: it copies
 * the hardware ink list into a PrinterStatusInkSet.
 */
using System;

using QUARORIO.CPTypes;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Api;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    abstract class CnExecutorStatusRequest : ServerExecutorBase
    {
        #region overriden member functions

        protected abstract void OnStatusChanged(object sender, EventArgs e);

        #endregion overriden member functions

        protected CnExecutorStatusRequest(IcpStatusRequest action)
            : base(action)
        {
        }

        /// <summary>
        /// Records whether OnStatusChanged is attached, so the handler is added once and removed
        /// only if it was added.
        /// </summary>
        private bool _handlerActive = false;
        private IStatus _statusEvent = null; // set it to null !
        
        protected virtual void InitStatus()
        {

        }

        protected override void Execute()
        {
            // Update printer status
            try
            {
                // The response object is in place before the handler is attached, so
                // OnStatusChanged always has an object to fill.
                this.action.Response.Current = CreateStatus(this.action.Printer.ConnectedTo.DeviceExecutionContext);

                _statusEvent = (this.action.Printer.ConnectedTo.CreateHwStatusRequest(this.action.Printer.ConnectedTo.DeviceExecutionContext, Action as IcpStatusRequest) as IStatus);

                if (!_handlerActive)
                {
                    // Removing a new delegate later still works, because delegates compare equal
                    // when they have the same target and method.
                    _statusEvent.StatusChanged += new EventHandler<EventArgs>(OnStatusChanged);
                    _handlerActive = true;
                }

                InitStatus();

                try
                {
                    // The loop has no exit condition. It ends only when an exception escapes, and
                    // the finally block then detaches the handler.
                    while (true)
                    {
                        this.Sleep(1000);
                    }
                }
                finally
                {
                    if (_handlerActive)
                    {
                        _statusEvent.StatusChanged -= new EventHandler<EventArgs>(OnStatusChanged);
                        _handlerActive = false;
                    }
                }
            }
            catch (CancellationException)
            {
                //this is not a real exception, this is a way to control the action execution
                Logger.LogMessage("Cancell Action: {0}", this.action.Ticket.Current.ID);
                // Cancellation is rethrown so the caller sees it. Every other exception is logged
                // and swallowed, and Execute then returns normally.
                throw;
            }
            catch (Exception e)
            {
                Logger.LogException(e, "CnExecutorStatusRequest");
            }
        }

        #region overriden member functions
        protected abstract IcpResponse CreateStatus(ExecutionContextDual ctx);
        #endregion overriden member functions
    }

    class CnExecutorInkRequest : CnExecutorStatusRequest
    {
        public CnExecutorInkRequest(IcpStatusRequest action) : base (action)
        {
        }
        
        protected override IcpResponse CreateStatus(ExecutionContextDual ctx)
        {
            PrinterStatusInkSet status = new PrinterStatusInkSet();
                        
            return status;
        }

        protected override void OnStatusChanged(object sender, EventArgs e)
        {
            // Relies on Response.Current being the PrinterStatusInkSet built by CreateStatus and
            // on the sender being a CnHwInkStatusRequest.
            PrinterStatusInkSet status = action.Response.Current as PrinterStatusInkSet;
            CnHwInkStatusRequest inkStatus = sender as CnHwInkStatusRequest;

            status.InkSetStatus = inkStatus.InkList;
        }
    }    
}
