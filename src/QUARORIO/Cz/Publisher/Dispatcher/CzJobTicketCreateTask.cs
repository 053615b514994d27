/*
 * Create variant of the job-state task. The Create factory attaches a network jobticket, so the
 * equality inherited from CzJobStateTask compares that ticket's JobticketId, and processing runs
 * the create controller.
 */
using QUARORIO.Cz.Publisher.Interfaces;
using QUARORIO.Cz.Publisher.Controller;
using QUARORIO.Cz.Network.Data;
namespace QUARORIO.Cz.Publisher.Dispatcher
{
    [System.Runtime.InteropServices.ComVisible(false)]
    class CzJobTicketCreateTask : CzJobStateTask
    {
        public static CzJobTicketCreateTask Create(IControllerEnvironment env,  CzJobTicket ticket)
        {
            CzJobTicketCreateTask newCreateTask = new CzJobTicketCreateTask(env);
            newCreateTask.CzJobticket = ticket;
            return newCreateTask;
        }

        public CzJobTicketCreateTask(IControllerEnvironment env)
            : base(env)
        {
        }

        protected override ICzSubController CreateController()
        {
            return new CzSubControllerJobTicketCreate();
        }
    }
}
