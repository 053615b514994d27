/*
 * Base for executors that run one action and keep its response and cancellation in step with it.
 * The constructor subscribes to the action's state changes, which copy the current state of _state
 * into the action's response, creating an empty response first if none exists. It also subscribes
 * to ticket changes, which pass a cancel request on the ticket on to the action. After the base
 * execution wrapper returns, the action is detached from the shared pool, and the executor
 * disposes itself if it implements IDisposable.
 */
using System;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Common.Db;

namespace QUARORIO.PrnService.Driver.Common
{
  internal abstract class ServerExecutorBase : ActionExecutorBase
  {
    public ServerExecutorBase(IcpAction action)
      : base(action)
    {
      action.StateChanged += new EventHandler<StateChangedEventArgs<CpActionState>>(actionState_StateChanged);
      action.Ticket.Changed += new EventHandler<ChangedEventArgs<IcpTicket>>(Ticket_Changed);
    }

    virtual protected void Ticket_Changed(object sender, QUARORIO.PrnShared.Api.CpAction.ChangedEventArgs<QUARORIO.PrnShared.Api.CpAction.IcpTicket> e)
    {
      if (action.Ticket.Current.CancelRequested)
      {
        action.RequestCancel();
      }
    }


    virtual protected void actionState_StateChanged(object sender, StateChangedEventArgs<CpActionState> e)
    {
      if (action.Response.Current == null)
        action.Response.Current = new CpResponseBase();

      if (_state != null)
        action.Response.Current.State = _state.CurrentState;
    }

    protected override void ExecuteWrapper(object dummy)
    {
      base.ExecuteWrapper(dummy);

      CpActionPoolSingleton.Pool.Detach(action);
      if(this is IDisposable)
        ((IDisposable)this).Dispose();
    }
  }
}
