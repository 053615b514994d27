/*
 * Moves print tickets from the database into per-printer schedulers and has each scheduler plan
 * their execution. ProcessDbChanges queues each new ticket on the printer whose ID matches it.
 * Only on a poll with no new tickets does it refresh the priorities of tickets already scheduled.
 * PlanTicketExecution then gives each scheduler a budget and carries out its proposal with this
 * poller passed in. PrinterPool must be set before either method runs, since both read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using QUARORIO.PrnService.Driver.Common.Db;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Common
{
    public class JobTicketPoller : CpActionServerPool
    {
        IPrinterPool pool;

        public JobTicketPoller(IDbAdapter IDb, IDbClientServerActions IDbActions) : base (IDb, IDbActions) {}

        public IPrinterPool PrinterPool
        {
            get { return this.pool; }
            set { this.pool = value; }
        }

        protected override void ProcessDbChanges()
        {
            IcpTicket[] tickets = GetNewTickets();
            dump(tickets);

            foreach (IcpTicket t in tickets)
            {
                // A ticket whose PrinterID is not in the pool is not queued; dump has still logged
                // it.
                if (pool.Printers.Keys.Contains(t.PrinterID))
                {
                    pool.Printers[t.PrinterID].Scheduler.Enqueue(t);
                }
            }

            // Priority updates wait for a poll that returns no new tickets, so a busy stream of
            // new tickets delays them.
            if (tickets == null || tickets.Length == 0)
            {
                foreach (IInstalledPrinter printer in pool.Printers.Values)
                {
                    List<Guid> guidsToCheck = printer.Scheduler.GetScheduledGuids();
                    if (guidsToCheck != null && guidsToCheck.Count > 0)
                    {
                        foreach (IcpTicket t in GetChangedTickets(guidsToCheck))
                        {
                            printer.Scheduler.ActualizePriority(t);
                        }
                    }
                }
            }
        }

        protected override void PlanTicketExecution()
        {
            foreach (IInstalledPrinter printer in this.pool.Printers.Values)
            {
                SchedulerBudget budget = new SchedulerBudget();
                // Each printer gets its own fresh budget of 100 on every planning pass.
                budget.Budget = 100;
                ISchedulerProposal proposal = printer.Scheduler.ProposeUtilization(budget);

                // A proposal that plans no new tickets is dropped without calling RealizeProposal.
                if (proposal.NewTicketsPlanned())
                {
                    printer.Scheduler.RealizeProposal(proposal, this);
                }
            }
        }
        
        /// <summary>
        /// Logs one line per new ticket, giving its action type and ID, whether or not its printer
        /// is in the pool.
        /// </summary>
        private void dump(IcpTicket[] tickets)
        {
            foreach (IcpTicket t in tickets)
            {
                Logger.LogMessage("New Ticket {0}: {1}", t.ActionType.ToString(), t.ID);
            }
        }
    }
}
