using System.Collections.Generic;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Api
{
  /// <summary>
  /// A scheduler's offer for running tickets; proposals from different queues are compared by
  /// BasicResourceUtilization.
  /// </summary>
  public interface ISchedulerProposal
  {
    /// <summary>
    /// returns a tick count generated
    /// </summary>
    int SuggestedResourceUtilization { get; }

    /// <summary>
    /// Used to compare two proposals of different queues. The less bigger proposal gets the job done
    /// </summary>
    int BasicResourceUtilization { get; }

    /// <summary>
    /// True when ProposedTickets holds newly planned tickets.
    /// </summary>
    bool NewTicketsPlanned();

    Queue<IcpTicket> ProposedTickets { get; }
  }
}
