/*
 * Carries one jobticket state change to the dispatcher. It holds the stored jobticket, the network
 * jobticket and a message. CreateController supplies the job-state controller, which
 * CzTask.ProcessInternal initializes and runs with this task. Equals treats two tasks as the same
 * work when they refer to the same jobticket id and, if both hold a stored jobticket, the same
 * state.
 */
using QUARORIO.Cz.Publisher.Interfaces;
using QUARORIO.Cz.Publisher.Controller;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.Cz.Network.Data;
using System;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    [System.Runtime.InteropServices.ComVisible(false)]
    class CzJobStateTask : CzTask
    {
        /// <summary>
        /// Db GalvaFen jobticket
        /// </summary>
        private DTOGalvaFenJobTicket _jobticket;

        /// <summary>
        /// GalvaFen network jobticket
        /// </summary>
        private CzJobTicket _czJobticket;

        /// <summary>
        /// jobticket message from GalvaFen
        /// </summary>
        private string _jobticketMessage;

        public CzJobStateTask(IControllerEnvironment env)
            : base(env)
        {
        }

        /// <summary>
        /// Gets or sets Db GalvaFen jobticket
        /// </summary>
        public DTOGalvaFenJobTicket Jobticket
        {
            get { return _jobticket; }
            set { _jobticket = value; }
        }

        /// <summary>
        /// Gets or sets GalvaFen network jobticket
        /// </summary>
        public CzJobTicket CzJobticket
        {
            get { return _czJobticket; }
            set { _czJobticket = value; }
        }

        /// <summary>
        /// Gets or sets jobticket message
        /// </summary>
        public string JobticketMessage
        {
            get { return _jobticketMessage; }
            set { _jobticketMessage = value; }
        }

        protected override ICzSubController CreateController()
        {
            return new CzSubControllerJobState<CzJobStateTask>();
        }

        public override bool Equals(object other)
        {
            CzJobStateTask otherCzJobState = other as CzJobStateTask;
            if (otherCzJobState == null)
            {
                return false;
            }

            // The id comes from the network ticket first and is then overwritten by the stored
            // ticket's ID when that is set, so the stored ticket wins. When neither ticket is set,
            // the id stays Guid.Empty, so two tasks without tickets pass this check.
            var thisJobticketId = Guid.Empty;
            var otherJobticketID = Guid.Empty;

            if (CzJobticket != null)
            {
                thisJobticketId = CzJobticket.JobticketId;
            }
            if (Jobticket != null)
            {
                thisJobticketId = Jobticket.ID;
            }

            if (otherCzJobState.CzJobticket != null)
            {
                otherJobticketID = otherCzJobState.CzJobticket.JobticketId;
            }
            if (otherCzJobState.Jobticket != null)
            {
                otherJobticketID = otherCzJobState.Jobticket.ID;
            }

            // Different ids end the comparison here. Matching ids go on to the state check, which
            // runs only when both sides hold a stored jobticket, so a task carrying only a network
            // ticket matches a same-id task in any state.
            if (thisJobticketId != otherJobticketID)
            {
                return false;
            }
            
            
            // check the state
            if (otherCzJobState.Jobticket != null && Jobticket != null && otherCzJobState.Jobticket.State != Jobticket.State)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
