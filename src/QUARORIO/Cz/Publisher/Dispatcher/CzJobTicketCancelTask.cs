/*
 * Cancel variant of the job-state task. It runs the cancel controller and adds a command ticket id
 * to equality, so two cancel tasks match only when the inherited jobticket check passes and both
 * carry the same command ticket id.
 */
using QUARORIO.Cz.Publisher.Interfaces;
using QUARORIO.Cz.Publisher.Controller;
using System;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    [System.Runtime.InteropServices.ComVisible(false)]
    class CzJobTicketCancelTask : CzJobStateTask
    {
        private Guid _commandTicketId = Guid.Empty;

        public CzJobTicketCancelTask(IControllerEnvironment env)
            : base(env)
        {
        }

        public Guid CommandTicketId
        {
            get { return _commandTicketId; }
            set { _commandTicketId = value; }
        }

        protected override ICzSubController CreateController()
        {
            return new CzSubControllerJobTicketCancel();
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            // base.Equals already rejects objects that are not job-state tasks; this check also
            // rejects job-state tasks of other kinds, such as a create task for the same ticket.
            if (!(obj is CzJobTicketCancelTask))
            {
                return false;
            }
            else
            {
               return _commandTicketId == (obj as CzJobTicketCancelTask).CommandTicketId;                
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
