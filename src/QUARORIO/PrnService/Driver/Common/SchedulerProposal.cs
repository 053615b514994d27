/*
 * Holds one scheduling plan: the cost of actions already running, the total cost once the proposed
 * tickets are added, and those tickets in the order they should start. NewTicketsPlanned reports
 * true when the total exceeds the running cost.
 */
using System.Collections.Generic;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Common
{
  internal class SchedulerProposal : ISchedulerProposal
  {
    private int suggestedResourceUtilization;
    private int basicResourceUtilization;

    public int SuggestedResourceUtilization
    {
      get { return suggestedResourceUtilization; }
      set { suggestedResourceUtilization = value; }
    }



    public int BasicResourceUtilization
    {
      get { return basicResourceUtilization; }
      set { basicResourceUtilization = value; }
    }



    public bool NewTicketsPlanned()
    {
      return (this.SuggestedResourceUtilization > this.basicResourceUtilization);
    }


    public Queue<IcpTicket> ProposedTickets
    {
      get { return proposedTickets; }
    }

    private Queue<IcpTicket> proposedTickets = new Queue<IcpTicket>();
  }
}
