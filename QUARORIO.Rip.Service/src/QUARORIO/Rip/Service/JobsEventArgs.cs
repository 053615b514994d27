/*
 * Carries a batch of RIP jobs with an event; QuarorioRipService receives it from the job fetcher's
 * added, canceled and deleted events.
 */
using System;
using System.Collections.ObjectModel;
using QUARORIO.SDK.RIP.RIPTypes;

namespace QUARORIO.Rip.Service
{
    public class JobsEventArgs : EventArgs
    {
        #region Private members

        private Collection<IRipJob> _jobs;

        #endregion Private members

        #region Public members

        /// <summary>
        /// Gets a collection of jobs.
        /// <value>An IRipJob collection.</value>
        /// </summary>
        public Collection<IRipJob> Jobs
        {
            get { return _jobs; }
        }

        #endregion Public memebers

        #region Constructor

        /// <summary>
        /// A null argument becomes an empty collection, so Jobs never returns null and handlers can
        /// read Count or iterate without a null check. A non-null collection is stored as the same
        /// instance.
        /// </summary>
        public JobsEventArgs(Collection<IRipJob> jobs)
        {
            if (jobs == null)
            {
                _jobs = new Collection<IRipJob>();
            }
            else
            {
                _jobs = jobs;
            }
        }

        #endregion Constructor
    }
}
