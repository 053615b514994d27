/*
 * Delete variant of the job-state task. It is run by the delete controller and adds a command
 * ticket id to the inherited jobticket comparison.
 */
using QUARORIO.Cz.Publisher.Interfaces;
using QUARORIO.Cz.Publisher.Controller;
using System;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    [System.Runtime.InteropServices.ComVisible(false)]
    class CzJobTicketDeleteTask : CzJobStateTask
    {
        private Guid _commandTicketId;

        public CzJobTicketDeleteTask(IControllerEnvironment env)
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
            return new CzSubControllerJobTicketDelete();
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            // Only another delete task can match. Once the jobticket id and state checks pass, the
            // command ticket ids decide, and an id that was never set keeps its default
            // Guid.Empty.
            if (!(obj is CzJobTicketDeleteTask))
            {
                return false;
            }
            else
            {
                return _commandTicketId == (obj as CzJobTicketDeleteTask).CommandTicketId;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
