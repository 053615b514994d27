using QUARORIO.CPTypes.System;
using QUARORIO.Cz.Publisher.Interfaces;
using QUARORIO.Cz.Publisher.Controller;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    /// <summary>
    /// Task for processing of Colorgate workflows
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    class CzWorkflowTask : CzCollectorTask
    {
        /// <summary>
        /// When true, the workflow controller ignores the update items and re-checks every
        /// hotfolder workflow.
        /// </summary>
        private bool _isStartedByStartup;

        /// <summary>
        /// Constructor of class
        /// </summary>
        /// <param name="env"></param>
        /// <param name="items"></param>
        public CzWorkflowTask(IControllerEnvironment env, UpdateItem[] items)
            : base(env, items)
        {
        }

        /// <summary>
        /// Gets or sets the option if task is started by startup
        /// </summary>
        public bool IsStartedByStartup
        {
            get { return _isStartedByStartup; }
            set { _isStartedByStartup = value; }
        }

        protected override ICzSubController CreateController()
        {
            return new CzSubControllerWorkflow();
        }
    }
}
