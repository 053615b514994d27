/*
 * Keeps a status request running on the adapter's installed printer. StartRequest creates an
 * action and begins executing it. StateChanged, attached to every action, starts a new one when
 * the current one ends, after waiting up to five seconds or until Signal sets the event. Stop sets
 * the stopped flag under a lock and requests cancellation of the running action. The flag is
 * checked before and after the wait, so no new action starts once Stop has run.
 */
using System;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using System.Threading;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.Printers.Adapter
{
    public class StatusRequestBase
    {
        /// <summary>
        /// Executor of the most recent action; each restart replaces it, and Stop reads it.
        /// </summary>
        protected IActionExecutor _executer;
        /// <summary>
        /// Volatile because event callbacks read it without taking the lock.
        /// </summary>
        protected volatile bool _stopped;
        private AdapterBase _adapter;
        /// <summary>
        /// Auto-reset, so each Signal releases at most one wait.
        /// </summary>
        private EventWaitHandle _statusServerEvent = new AutoResetEvent(false);
        private ICapAvailableStatusRequest _availableRequest;
        private EventHandler<ChangedEventArgs<IcpResponse>> _updateHandler;
        private object _stoppedLock = new object();

        public StatusRequestBase(AdapterBase adapter, ICapAvailableStatusRequest availableRequest, EventHandler<ChangedEventArgs<IcpResponse>> updateHandler)
        {
            _adapter = adapter;
            _availableRequest = availableRequest;
            _updateHandler = updateHandler;
        }

        public virtual void StartRequest()
        {
            // Clearing the flag lets an instance that was stopped start again.
            _stopped = false;
            Restart();
        }

        private void Restart()
        {
            try
            {
                var printer = _adapter.InstalledPrinter;
                var action = printer.CreateStatusRequest(_availableRequest);
                Logger.LogMessage(string.Format("[Action New] ID={0}  STATE={1,-15}", action.Ticket.Current.ID, action.State));

                // Handlers are attached before BeginExecute so events raised as soon as execution
                // begins still reach them.
                action.Response.Changed +=_updateHandler;
                action.StateChanged += StateChanged;

                _executer = printer.BeginExecute(action);
            }
            catch
            {
                // A failure is swallowed only when Stop has run meanwhile; otherwise it is
                // rethrown to the caller.
                if (!this._stopped)
                {
                    throw;
                }
            }
        }

        public virtual void Signal()
        {
            _statusServerEvent.Set();
        }

        public virtual void Stop()
        {
            // The lock and flag make Stop idempotent; a second call returns without cancelling
            // again.
            lock (_stoppedLock)
            {
                if (_stopped)
                {
                    return;
                }
                _stopped = true;

                // Only an action that has not ended is cancelled; its end then reaches
                // StateChanged, where the stopped flag prevents a restart.
                if (_executer != null && !_executer.Action.IsInEndState())
                {
                    Logger.LogMessage("[ActionTerm] ID={0}  STATE={1,-15}", _executer.Action.Ticket.Current.ID, _executer.Action.State);

                    _executer.Action.RequestCancel();
                }
            }
        }

        protected void StateChanged(object sender, QUARORIO.PrnShared.Common.CpAction.StateChangedEventArgs<CpActionState> e)
        {
            try
            {
                // The sender is the action that changed. _executer can still hold the previous,
                // already ended action while a new one starts, so it is not inspected here.
                IcpAction action = sender as IcpAction;
                if (action == null)
                {
                    return;
                }

                if (action.Ticket != null && action.Ticket.Current != null)
                {
                    Logger.LogMessage("[Action changed] ID={0}  STATE={1,-15}", action.Ticket.Current.ID, action.State);
                }

                if (action.IsInEndState() && !_stopped)
                {
                    // Waits up to 5000 ms between requests; Signal ends the wait early.
                    _statusServerEvent.WaitOne(5000);

                    // Stop may have been called during the wait, so the flag is checked again.
                    if (!_stopped)
                    {
                        if (action.Ticket.Current != null)
                        {
                            Logger.LogMessage("[Action End] ID={0}  STATE={1,-15}", action.Ticket.Current.ID, action.State);
                        }
                        Restart();
                    }
                }

                // Clears a Signal that arrived while no wait was pending so it cannot shorten the
                // next wait.
                _statusServerEvent.Reset();
            }
            catch (NullReferenceException ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

    }
}
