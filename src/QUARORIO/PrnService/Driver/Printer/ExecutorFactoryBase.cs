/*
 * Creates and starts executors for the three kinds of printer action. Each BeginExecute overload
 * asks an overridable Create method for an executor, calls Start on it and returns it already
 * running. Maintenance and print jobs get default executors, but a subclass must supply the status
 * request executor. ExecutorStatusRequestBase keeps a status action alive until it is cancelled
 * and listens to an IStatus event for changes. HwStatusRequestByCallback raises such an event from
 * a callback that it links when its execution context is set.
 */
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Uitls;
using System.Timers;
using System;
using System.Threading;
using QUARORIO.PrnService.Driver.Api;

namespace QUARORIO.PrnService.Driver.Printer
{
    #region Abstract Classes

    public abstract class ExecutorFactoryBase : IExecutorFactory
    {
        public virtual IActionExecutor BeginExecute(IcpMaintenance job) { IActionExecutor out_ = CreateMaintenanceTaskExecutor(job); out_.Start(); return out_; }

        public virtual IActionExecutor BeginExecute(IcpPrintJob job) { IActionExecutor out_ = CreatePrintJobExecutor(job); out_.Start(); return out_; }

        public virtual IActionExecutor BeginExecute(IcpStatusRequest job) { IActionExecutor out_ = CreateStatusRequestExecutor(job); out_.Start(); return out_; }

        protected virtual IActionExecutor CreateMaintenanceTaskExecutor(IcpMaintenance job) { return new ExecutorMaintenanceBase(job); }

        protected virtual IActionExecutor CreatePrintJobExecutor(IcpPrintJob job) { return new ExecutorPrintJobBase(job); }

        /// <summary>
        /// Abstract, so each driver must decide how status requests are handled; the other two
        /// kinds fall back to the base executors below.
        /// </summary>
        protected abstract IActionExecutor CreateStatusRequestExecutor(IcpStatusRequest job);
    }

    #endregion

    #region IMPLEMENTATION

    internal class ExecutorMaintenanceBase : ServerExecutorBase
    {
        public ExecutorMaintenanceBase(IcpAction action) : base(action) { }

        protected override void Execute()
        {

        }
    }

    internal abstract class ExecutorStatusRequestBase : ServerExecutorBase
    {
        protected ExecutorStatusRequestBase(IcpStatusRequest action) : base(action) { }

        bool _handlerActive = false;

        private IStatus _statusEvent;

        protected abstract void OnStatusChanged(object sender, EventArgs e);
        protected abstract IcpResponse CreateStatus(ExecutionContextDual ctx);

        protected virtual void InitStatus()
        {
        }

        /// <summary>
        /// Runs until cancelled. It first publishes an initial response, then gets a hardware
        /// status request from the connected device and subscribes to its StatusChanged, so
        /// subclasses can update the response as changes arrive.
        /// </summary>
        protected override void Execute()
        {
            Action.Response.Current = CreateStatus(Action.Printer.ConnectedTo.DeviceExecutionContext);

            _statusEvent = Action.Printer.ConnectedTo.CreateHwStatusRequest(Action.Printer.ConnectedTo.DeviceExecutionContext,Action as IcpStatusRequest) as IStatus;

            // The flag attaches the handler only once and tells the finally block whether there is
            // anything to detach.
            if (!_handlerActive)
            {
                _statusEvent.StatusChanged += new EventHandler<EventArgs>(OnStatusChanged);
                _handlerActive = true;
            }

            // InitStatus runs after the subscription, so a change raised while it works already
            // reaches OnStatusChanged.
            InitStatus();

            try
            {
                while (true)
                {
                    // the loop is infinite, the task can be stopped using cancel
                    Sleep(1000);
                }
            }
            catch (CancellationException)
            {
                // Cancellation is logged and rethrown so the caller sees the action as cancelled;
                // any other exception is only logged, and Execute then returns normally.
                Logger.LogMessage("Cancell Action: {0}", Action.Ticket.Current.ID);
                throw;
            }
            catch (Exception e)
            {
                Logger.LogException(e, "ExecutorStatusRequest");
            }
            finally
            {
                if (_handlerActive)
                {
                    // Removing a newly built delegate works because delegates compare equal when
                    // they wrap the same method on the same instance; without this, the status
                    // source would keep calling OnStatusChanged after the action ended.
                    _statusEvent.StatusChanged -= new EventHandler<EventArgs>(OnStatusChanged);
                    _handlerActive = false;
                }
            }
        }
    }

    internal class HwControlJob : HwControlJobBase
    {
    }

    public abstract class HwStatusRequestByCallback : HwStatusRequestBase, IStatus
    {
        protected abstract void LinkCallback();

        public override ExecutionContextDual ExecutionContext
        {
            // The setter stores the context in the base first and then calls LinkCallback, so the
            // subclass attaches its callback to the new context; the getter is inherited
            // unchanged.
            set
            {
                base.ExecutionContext = value;
                LinkCallback();
            }
        }

        #region IStatus Members

        public event EventHandler<EventArgs> StatusChanged;

        #endregion

        /// <summary>
        /// Forwards a device callback as StatusChanged, with this request as the sender; when there
        /// are no subscribers the event is null and nothing is raised.
        /// </summary>
        protected virtual void OnCallbackEvent(object sender, EventArgs e)
        {
            if (StatusChanged != null)
            {
                StatusChanged(this, e);
            }
        }
    }
    #endregion
}
