/*
 * Common contract for a printer action: bound to a printer and an executor, it reports state
 * changes, signals cancellation through a wait handle and tracks its response and ticket through
 * change trackers.
 */
using System;
using System.Threading;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Api.CpAction
{
  public interface IcpAction
  {
    IInstalledPrinter Printer { get; set; }

    CpActionState State { get; }

    bool IsInEndState();

    void MeetExecutor(IActionExecutor executor);

    event EventHandler<StateChangedEventArgs<CpActionState>> StateChanged;

    ManualResetEvent CancelEvent { get; }

    bool RequestCancel();

    ChangeTracker<IcpResponse> Response { get; }

    ChangeTracker<IcpTicket> Ticket { get; }
  }
}
