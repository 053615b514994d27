using QUARORIO.Cz.Publisher.Interfaces;
using QUARORIO.JobCreator.Common;

namespace QUARORIO.Cz.Publisher.Dispatcher
{    
    /// <summary>
    /// Class for creation, processing of GalvaFen related tasks
    /// Hook for specific tasks to handle individual controller.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    abstract class CzTask : Task
    {
        /// <summary>
        /// Stores the controller environment
        /// </summary>
        protected IControllerEnvironment _env;

        /// <summary>
        /// Abstract method for creating a new task-controller
        /// Each task has has to implemented this method by its own
        /// </summary>
        /// <returns></returns>
        protected abstract ICzSubController CreateController();

        /// <summary>
        /// Constructor of class
        /// </summary>
        /// <param name="env"></param>
        public CzTask(IControllerEnvironment env) 
        {
            _env = env;
            // Defaults to 1000 when the config key is missing.
            ErrorWaitingTime = ConfigReader.ReadIntFromConfig("ErrorWaitingTime", 1000);
        }

        /// <summary>
        /// Do the processing of controller
        /// </summary>
        /// <returns>The result of the controller processing</returns>
        protected override TaskResult ProcessInternal()
        { 
            // create a new controller
            ICzSubController controller = CreateController();
            
            //initalie it
            controller.Init(_env);

            // execute the controller process
            return controller.Process(this);
        }        
    }
}
