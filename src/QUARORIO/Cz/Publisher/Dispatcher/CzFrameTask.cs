using QUARORIO.Cz.Publisher.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Cz.Publisher.Controller;
using QUARORIO.JobCreator.Common;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    /// <summary>
    /// Task that can be used to process frames/jobs/processes
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    class CzFrameTask : CzCollectorTask
    {
        private int _retry;

        // Maximum number of frames that should be processed at once
        public static int CzNumberFramesToProcess
        {
            get
            {
                return ConfigReader.ReadIntFromConfig("CzNumberFramesToProcess", 1);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="env">The controller environment</param>
        /// <param name="items">The frames to process</param>
        /// <param name="retry">The amount of times to retry in case an error occurs</param>
        public CzFrameTask(IControllerEnvironment env, UpdateItem[] items, int retry = 0)
            : base(env, items)
        {
            // set retry
            _retry = retry;
        }

        /// <summary>
        /// Gets or sets the retry count
        /// </summary>
        public int Retry
        {
            get { return _retry; }
            set { _retry = value; }
        }

        protected override ICzSubController CreateController()
        {
            return new CzSubControllerImage();
        }

        /// <summary>
        /// Merge the task with the given task together
        /// </summary>
        /// <param name="task">The task that should be merged together</param>
        /// <returns>True when tasks could be merged together otherwise false</returns>
        public override bool Merge(CollectorTask task)
        {
            if ((this.UpdateItems.Length + task.UpdateItems.Length) > CzNumberFramesToProcess)
            {
                return false;
            }

            this._retry = 0;

            return base.Merge(task);
        }
    }
}
