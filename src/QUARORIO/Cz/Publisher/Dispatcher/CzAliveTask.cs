using QUARORIO.Cz.Publisher.Interfaces;
using QUARORIO.Cz.Publisher.Controller;
using QUARORIO.JobCreator.Common;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    /// <summary>
    /// Timer task that calls AliveControlTask
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    class CzAliveTask : TimerTask
    {
        IControllerEnvironment _env;

        public CzAliveTask(IControllerEnvironment env, int interval) : base(interval)
        {
            _env = env;
        }

        /// <summary>
        /// Add the alive controller task to the Dispatcher
        /// </summary>
        /// <returns>TaskResult.Sucess</returns>
        protected override TaskResult ProcessInternal()
        {
            _env.Dispatcher.RegisterTask(new CzAliveControllerTask(_env));
            return TaskResult.Succedeed;
        }
    }

    /// <summary>
    /// Task that executes the Controller to check if server is alive
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    class CzAliveControllerTask : Task
    {
        IControllerEnvironment _env;

        public CzAliveControllerTask(IControllerEnvironment env)
        {
            _env = env;
        }

        protected override TaskResult ProcessInternal()
        {
            // The check controller runs only if the base processing succeeds.
            if (base.ProcessInternal() != TaskResult.Succedeed)
            {
                return TaskResult.Failed;
            }

            ICzSubController controller = new CzSubControllerAlive();
            controller.Init(_env);

            return controller.Process(this);
        }
    }
}
