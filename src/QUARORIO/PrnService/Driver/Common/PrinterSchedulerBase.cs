/*
 * Schedules tickets for one installed printer. Tickets wait in _toDo until ProposeUtilization
 * picks, in priority order, those that fit a resource budget. RealizeProposal then removes those
 * tickets, loads their actions, records them in _actionsInExecution and starts them on the
 * printer. Each action leaves that list through action_StateChanged once it reaches an end state.
 * The hold and cancel-all flags restrict what is proposed, and IsHeld and IsIdle report when
 * running work has drained. Every access to _actionsInExecution takes its lock; _toDo is used
 * without one.
 */
using System;
using System.Collections.Generic;

using BasicTools.Logging;

using QUARORIO.BasicTypes.States;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Common.Db;

namespace QUARORIO.PrnService.Driver.Common
{
  internal class PrinterSchedulerBase : IPrinterScheduler
  {
    private IInstalledPrinter _printer;

    private List<IcpTicket> _toDo;
    private List<IcpAction> _actionsInExecution;

    volatile private bool _holdRequested;
    volatile private bool _cancelAllRequested;

    private static TicketComparer ticketComparer = new TicketComparer();

    /// <summary>
    /// How long IsIdle waits after a cancel-all before it reports idle even though actions remain.
    /// </summary>
    static private TimeSpan __cancellationTimeout = new TimeSpan(0, 0, 1);
    private DateTime _cancellationTimestamp;

    /// <summary>
    /// Used as the IsHeld predicate: true for a running action whose ticket could not run on a held
    /// printer.
    /// </summary>
    protected virtual bool NeedsNonHeldPrinter(IcpAction x)
    {
      return !IsExecutableOnHeldPrinter(x.Ticket.Current);
    }



    /// <summary>
    /// Print jobs may run while held only when their purpose is calibration. Maintenance never may,
    /// status requests always may, and any other action type throws.
    /// </summary>
    protected virtual bool IsExecutableOnHeldPrinter(IcpTicket x)
    {
      if (typeof(IcpPrintJob).IsAssignableFrom(x.ActionType))
      {
        if(x.PrintJobType == global::QUARORIO.CPTypes.PrintJobPurpose.Calibration)
        {
          return true;
        }
        return false;
      }
      else
      {
        if (typeof(IcpMaintenance).IsAssignableFrom(x.ActionType))
        {
          return false;
        }
        else
        {
          if (typeof(IcpStatusRequest).IsAssignableFrom(x.ActionType))
          {
            return true;
          }
          else throw new ApplicationException("Unsupported action type");
        }
      }
    }

    public PrinterSchedulerBase(IInstalledPrinter printer)
    {
      _printer = printer;

      _toDo = new List<IcpTicket>();
      _actionsInExecution = new List<IcpAction>();
      _holdRequested = false;

      _cancelAllRequested = false;
      _cancellationTimestamp = DateTime.MaxValue;
    }



    public void Enqueue(IcpTicket ticket)
    {
      // A ticket already in the queue by Equals is not added a second time.
      if (!_toDo.Contains(ticket))
        _toDo.Add(ticket);
    }



    /// <summary>
    /// The IDs are returned in the queue's current order, which is whatever the last sort or
    /// enqueue left.
    /// </summary>
    public List<Guid> GetScheduledGuids()
    {
      List<Guid> scheduledGuids = new List<Guid>();

      foreach (IcpTicket ticket in _toDo)
      {
        scheduledGuids.Add(ticket.ID);
      }

      return scheduledGuids;
    }



    /// <summary>
    /// Updates the first queued ticket with a matching ID; the new priority takes effect at the
    /// next sort. If the setter throws, the exception is swallowed and the scan carries on.
    /// </summary>
    public void ActualizePriority(IcpTicket ticket)
    {
      foreach (IcpTicket item in _toDo)
        if (item.ID == ticket.ID)
          try
          {
            item.Priority = ticket.Priority;
            return;
          }
          catch (Exception)
          {
          }
    }



    public ISchedulerProposal ProposeUtilization(ISchedulerBudget budget)
    {
      SchedulerProposal result = new SchedulerProposal();
      int curResUtil = 0;
      // The basic load is the summed cost of tracked actions that have not yet reached an end
      // state.
      lock (_actionsInExecution)
      {
        foreach (IcpAction action in _actionsInExecution)
        {
          if (!action.IsInEndState())
          {
            curResUtil += CalculateTicketCost(action.Ticket.Current);
          }
        }
      }
      result.BasicResourceUtilization = curResUtil;

      int newResUtil = 0;

      // After a cancel-all nothing new is proposed, so the suggested load equals the basic load.
      if (!IsCancelAllRequested()) 
      {
        _toDo.Sort(ticketComparer);
        foreach (IcpTicket ticket in _toDo)
        {
          bool applicable = false;
          if (IsExecutableOnHeldPrinter(ticket))
          {
            applicable = true;
          }
          else
          {
            if (_holdRequested)
            {
              applicable = false;
            }
            else
            {
              // A ticket that cannot run while held qualifies only when no hold is requested and a
              // fresh hardware status request reports the device as ready.
              applicable = !(_printer.ConnectedTo.CreateHwPrinterStatusRequest(_printer.ConnectedTo.DeviceExecutionContext).IsNotReady);
            }
          }

          if (applicable)
          {
            int newCost = CalculateTicketCost(ticket);

            // The first ticket that does not fit stops the scan, so cheaper tickets later in the
            // order are not tried. With budget 10, 4 units running and a print job weight of 5,
            // the first job fits (9) and the second stops the scan (14).
            if (curResUtil + newResUtil + newCost > budget.Budget)
              break;

            result.ProposedTickets.Enqueue(ticket);
            newResUtil += newCost;
          }
        }
      }

      result.SuggestedResourceUtilization = curResUtil + newResUtil;
      return result;
    }



    /// <summary>
    /// Every proposed ticket must still be in _toDo; otherwise this throws, and tickets earlier in
    /// the proposal have already been started.
    /// </summary>
    public void RealizeProposal(ISchedulerProposal proposal, IActionLoader loader)
    {
      foreach (IcpTicket ticket in proposal.ProposedTickets)
      {
        if (!_toDo.Remove(ticket))
          throw new ApplicationException("Invalid proposal");

        IcpAction action = loader.GetActionByTicket(ticket);
        action.Printer = _printer;

        lock (_actionsInExecution)
        {
          // The action is tracked and subscribed before it starts, so an end-state event raised
          // during start still removes it.
          _actionsInExecution.Add(action);
        }
        action.StateChanged += new EventHandler<StateChangedEventArgs<CpActionState>>(action_StateChanged);
        try
        {
          // Maintenance and status requests start directly. A print job with a cancel request is
          // cancelled without starting, and other print jobs start. Any other type is cancelled if
          // requested, otherwise failed.
          if (action is IcpMaintenance)
            _printer.BeginExecute(action as IcpMaintenance);
          else
          {
            if (action is IcpStatusRequest)
              _printer.BeginExecute(action as IcpStatusRequest);
            else
            {
              if (action is IcpPrintJob && action.Ticket.Current.CancelRequested)
              {
                ExecutorForFailedScheduling.CancelAction(action);
              }
              else
              {
                if (action is IcpPrintJob)
                  _printer.BeginExecute(action as IcpPrintJob);
                else
                {
                  if (action.Ticket.Current.CancelRequested)
                  {
                    ExecutorForFailedScheduling.CancelAction(action);
                  }
                  else
                  {
                    ExecutorForFailedScheduling.FailAction(action, new ApplicationException("unsupported action type"));
                  }
                }
              }
            }
          }
        }
        catch (Exception ex)
        {
          // A start failure marks the action failed. If that also throws, it is only logged, so
          // the rest of the proposal is still processed.
          try
          {
            ExecutorForFailedScheduling.FailAction(action, ex);
          }
          catch (Exception ex1)
          {
            Logging.Log(ex1, ColorProofProductThread.None, "Execution start has failed. Marking of action as failed has failed too.");
          }
        }
      }
    }



    public void RequestHold() 
    {
      _holdRequested = true;
    }



    public bool IsHoldRequested()
    {
      return _holdRequested;
    }



    public bool IsHeld()
    {
      bool result = false;

      lock (_actionsInExecution)
      {
        // Held means a hold is requested and no running action still needs a non-held printer.
        result = _holdRequested && !_actionsInExecution.Exists(NeedsNonHeldPrinter);
      }
      return result;
    }



    public void RequestNormalOperation()
    {
      _holdRequested = false;
    }



    /// <summary>
    /// Returns a sorted copy of the queued tickets; the queue itself is left unchanged.
    /// </summary>
    public List<IcpTicket> ExtractAllEnqueuedTickets()
    {
      List<IcpTicket> result = new List<IcpTicket>();

      _toDo.Sort(ticketComparer);
      foreach (IcpTicket ticket in _toDo)
      {
        result.Add(ticket);
      }

      return result;
    }



    public void RequestCancelAll()
    {
      // The flag is only ever set here, so only the first call sends cancel requests and stamps
      // the time.
      if (!_cancelAllRequested)
      {
        _cancelAllRequested = true;
        lock (_actionsInExecution)
        {
          foreach (IcpAction action in _actionsInExecution)
          {
            if (!action.IsInEndState())
            {
              action.RequestCancel();
            }
          }
        }
        _cancellationTimestamp = DateTime.Now;
      }
    }



    public bool IsCancelAllRequested()
    {
      return _cancelAllRequested;
    }



    public bool IsIdle()
    {
      bool result = false;
      lock (_actionsInExecution)
      {
        if (_actionsInExecution.Count == 0)
          result = true;
      }

      // After a cancel-all, if actions remain more than one second later, their ticket IDs are
      // logged and idle is reported anyway; this repeats on each call.
      if (_cancelAllRequested && !result && ((DateTime.Now - _cancellationTimestamp) > __cancellationTimeout))
      {
        // take a dump
        PrnShared.Uitls.Logger.LogMessage("CANCELLATION TIMEOUT FOR ACTIONS");
        lock (_actionsInExecution)
        {
          foreach (IcpAction item in _actionsInExecution)
          {
            PrnShared.Uitls.Logger.LogMessage("{0}", item.Ticket.Current.ID);           
          }
        }
        result = true;
      }

      return result;
    }



    /// <summary>
    /// The cost is the printer's print job weight for print jobs, 10 for maintenance and 1 for
    /// status requests. Any other type throws.
    /// </summary>
    private int CalculateTicketCost(IcpTicket ticket)
    {
      if (typeof(IcpPrintJob).IsAssignableFrom(ticket.ActionType))
      {
        return _printer.SchedulerPrintJobWeight;
      }
      else
        if (typeof(IcpMaintenance).IsAssignableFrom(ticket.ActionType))
        {
          return 10;
        }
        else
          if (typeof(IcpStatusRequest).IsAssignableFrom(ticket.ActionType))
          {
            return 1;
          }
      throw new ApplicationException("Unsupported action type");
    }

    /// <summary>
    /// Actions are removed only on reaching an end state; intermediate state changes keep them
    /// counted in the load.
    /// </summary>
    private void action_StateChanged(object sender, StateChangedEventArgs<CpActionState> e)
    {
      IcpAction action = (IcpAction)sender;
      if (action.IsInEndState())
      {
        lock (_actionsInExecution)
        {
          _actionsInExecution.Remove(action);
        }
      }
    }


    /// <summary>
    /// Orders status requests first, then maintenance, then print jobs. Ties go to higher Priority,
    /// then older Created, then descending OptionalSerialNr, then ascending ID, then PrintJobType.
    /// </summary>
    private class TicketComparer : IComparer<IcpTicket>
    {
      private int TypePriority(IcpTicket x)
      {
        if (typeof(IcpPrintJob).IsAssignableFrom(x.ActionType))
        {
          return 0;
        }
        else
          if (typeof(IcpMaintenance).IsAssignableFrom(x.ActionType))
          {
            return 10;
          }
          else
            if (typeof(IcpStatusRequest).IsAssignableFrom(x.ActionType))
            {
              return 20;
            }
            else throw new ApplicationException("Unsupported action type");
      }


      public int Compare(IcpTicket x, IcpTicket y)
      {
        int result = 0;
        if (object.ReferenceEquals(x, y))
        {
          result = 0;
        }
        else
        {
          if (result == 0)
          {
            result = TypePriority(y).CompareTo(TypePriority(x));
          }
          if (result == 0)
          {
            result = y.Priority.CompareTo(x.Priority);
          }
          if (result == 0)
          {
            result = x.Created.CompareTo(y.Created);
          }
          if (result == 0)
          {
            result = string.Compare(y.OptionalSerialNr, x.OptionalSerialNr);
          }
          if (result == 0)
          {
            result = x.ID.CompareTo(y.ID);
          }
          if (result == 0)
          {
            result = x.PrintJobType.CompareTo(y.PrintJobType);
          }
        }
        return result;
      }
    }
  }
}
