/*
 * Runs the alive exchange with the Cz server through the base controller's preprocessing and
 * postprocessing overrides. Before sending, it builds the request with the session's ticket
 * timestamp token and fails the task if the session connection is broken. After the reply, it
 * queues a create task for each returned job ticket, turns cancel and delete commands into stored
 * tickets with matching dispatcher tasks, and saves the new token. When the stored token is still
 * zero, it also reconciles the local GalvaFen database against the server's lists. Pending command
 * tickets the server no longer reports are removed, and such job tickets are set to an error state
 * and queued for deletion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.Cz.Publisher.Dispatcher;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.Cz.Network.Data;
using QUARORIO.CPTypes.GalvaFen;

namespace QUARORIO.Cz.Publisher.Controller
{
    /// <summary>
    /// Subcontroller for GalvaFen alive messages to receive commands and tickets
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class CzSubControllerAlive : CzSubControllerBase<CzAliveControllerTask>
    {
        #region Methods

        protected override bool Preprocessing(CzAliveControllerTask task)
        {
            // A new data object is built on every call and takes the session token as it stands
            // now, before Postprocessing overwrites that token.
            _dataObject = new Network.Data.CpAliveDataObject();
            ((CpAliveDataObject)_dataObject).JobTicketsTimestampToken = Environment.VirtualSession.TicketsTimestampToken;

            // The check runs after the data object is replaced, so a broken connection still
            // leaves a fresh request object. Returning false stops processing with the task marked
            // Failed.
            if (Environment.VirtualSession.IsConnectionBroken)
            {
                task.Result = TaskResult.Failed;
                return false; //Timeout detected
            }

            task.Result = TaskResult.Succedeed;
            return true; //Continue with Processing

        }

        protected override bool Postprocessing(CzAliveControllerTask task, CzResultData result)
        {

            // The cast assumes the alive reply is ticket result data; any other result type throws
            // InvalidCastException here.
            CzTicketsResultData ticketResult = (CzTicketsResultData)result;

            foreach (var jobTicket in ticketResult.Jobtickets)
            {
                Environment.Dispatcher.RegisterTask(CzJobTicketCreateTask.Create(Environment,jobTicket));
            }

            foreach (var commandTicket in ticketResult.Commands)
            {
                CommandTicketProcessing(commandTicket);
            }

            // This must run before the token is overwritten below, since a zero token is the only
            // sign used here for the first call. For example, with token 0 the tickets are
            // reconciled first and then the server's token is stored, so later calls skip this
            // step.
            if (Environment.VirtualSession.TicketsTimestampToken == 0) //First Alive call
            {
                RemoveMissingTickets(ticketResult);
            }

            // The token is stored only after every job and command ticket in the reply has been
            // handled.
            Environment.VirtualSession.TicketsTimestampToken = ticketResult.TicketsTimestampToken;

            return true; //continue with normal processing

        }

        public override string ToString()
        {
            return "Alive";
        }

        /// <summary>
        /// Check current pending jobTickets/cancelTickets/deleteTickets on GalvaFen db with ticketResult
        /// which come from Cz server.
        /// For ex: Ticket exist on Cz server is cancelTicket 12312321,
        /// but Ticket dont' exist on GalvaFen DB. So so this method will remove this ticket also.
        /// </summary>
        /// <param name="ticketResult"></param>
        private void RemoveMissingTickets(CzTicketsResultData ticketResult)
        {
            List<DTOGalvaFenTicket> currentPendingCommandTickets = null;
            // The list comes back through an out parameter, and the loop below assumes it is not
            // null.
            Environment.GalvaFenDb.GetGalvaFenCommandTickets(out currentPendingCommandTickets);

            bool found = false;
            foreach (var ticket in currentPendingCommandTickets)
            {
                found = false;
                foreach (CzCommandTicket commandTicket in ticketResult.Commands)
                {
                    // A local ticket matches only a server command of the same kind for the same
                    // job ticket id. Local tickets of any other type never match and are removed.
                    if ((ticket is DTOGalvaFenCancelTicket && commandTicket is CzCancelTicket && (ticket as DTOGalvaFenCancelTicket).JobticketId == commandTicket.JobticketId) ||
                        (ticket is DTOGalvaFenDeleteTicket && commandTicket is CzDeleteTicket && (ticket as DTOGalvaFenDeleteTicket).JobticketId == commandTicket.JobticketId))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    Environment.GalvaFenDb.RemoveGalvaFenTicket(ticket.ID);
                }
            }

            List<DTOGalvaFenTicket> currentPendingJobTickets = null;
            Environment.GalvaFenDb.GetGalvaFenJobTickets(out currentPendingJobTickets);

            foreach (var ticket in currentPendingJobTickets)
            {
                // This hard cast throws if the job ticket list holds any entry that is not a
                // DTOGalvaFenJobTicket.
                DTOGalvaFenJobTicket jt = (DTOGalvaFenJobTicket)ticket;

                found = false;
                foreach (CzJobTicket jobTicket in ticketResult.Jobtickets)
                {
                    if (jt.ID == jobTicket.JobticketId)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    // The state is set before the delete task is registered, so that task receives
                    // the job ticket already marked as an error.
                    jt.State = JobTicketState.STATE_ERROR_UNKNOWN;
                    //ID can be empty as this is not related to a command that initiate this delete
                    Environment.Dispatcher.RegisterJobTicketDeleteTask(jt, new Guid());
                }
            }
        }

        private void CommandTicketProcessing(CzCommandTicket command)
        {
            DTOGalvaFenTicket galvaFenTicket = null;
            // Commands whose job ticket is unknown locally, or is not a job ticket, are ignored
            // without any message.
            Environment.GalvaFenDb.GetGalvaFenTicket(command.JobticketId, out galvaFenTicket);

            if (galvaFenTicket != null && galvaFenTicket is DTOGalvaFenJobTicket)
            {
                if (command is CzCancelTicket)
                {
                    DTOGalvaFenCancelTicket cancelTicket = new DTOGalvaFenCancelTicket();
                    // The fresh ID ties the stored cancel ticket to the cancel task registered
                    // below.
                    cancelTicket.ID = Guid.NewGuid();
                    cancelTicket.JobticketId = command.JobticketId;
                    cancelTicket.Created = DateTime.Now;
                    Environment.GalvaFenDb.AddOrUpdateGalvaFenTicket(cancelTicket);
                    Environment.Dispatcher.RegisterJobTicketCancelTask((DTOGalvaFenJobTicket)galvaFenTicket, cancelTicket.ID);
                }
                // This is a separate if, not else-if; a command takes whichever branch matches its
                // type.
                if (command is CzDeleteTicket)
                {
                    DTOGalvaFenDeleteTicket deleteTicket = new DTOGalvaFenDeleteTicket();
                    deleteTicket.ID = Guid.NewGuid();
                    deleteTicket.JobticketId = command.JobticketId;
                    deleteTicket.Created = DateTime.Now;
                    Environment.GalvaFenDb.AddOrUpdateGalvaFenTicket(deleteTicket);
                    Environment.Dispatcher.RegisterJobTicketDeleteTask((DTOGalvaFenJobTicket)galvaFenTicket, deleteTicket.ID);
                }
            } 

        }

        #endregion Methods
    }
}
