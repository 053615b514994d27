using QUARORIO.CPTypes.System;
using QUARORIO.Cz.Publisher.Interfaces;
using QUARORIO.Cz.Publisher.Controller;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    [System.Runtime.InteropServices.ComVisible(false)]
    abstract class CzCollectorTask : CollectorTask
    {
        private IControllerEnvironment _env;

        /// <summary>
        /// Abstract method for creating a new task-controller
        /// Each task has has to implemented this method by its own
        /// </summary>
        /// <returns>The created controller for this kind of task</returns>
        protected abstract ICzSubController CreateController();

        public CzCollectorTask(IControllerEnvironment env, UpdateItem[] items)
            : base(items)
        {
            _env = env;
        }

        /// <summary>
        /// A new controller is created and initialised for every run, so no controller state
        /// carries over between runs.
        /// </summary>
        protected override TaskResult ProcessInternal()
        {
            // create task-controller
            ICzSubController controller = CreateController();
            // init the controller with the environment settings
            controller.Init(_env);

            // process the task...
            return controller.Process(this);
        }
    }
}
