using BasicTools;
using BasicTools.Logging;
using QUARORIO.Cz.Network.Data;
using QUARORIO.Cz.Publisher.Dispatcher;

namespace QUARORIO.Cz.Network
{
    /// <summary>
    /// One exchange with the GalvaFen service for a task: Preprocessing fills _dataObject,
    /// Transmission sends it, Postprocessing works in the answer. Without a data object nothing is
    /// sent and Postprocessing gets a successful empty answer. An answer that did not reach the
    /// service goes to ErrorProcessing; when it is the first after a working connection, the task
    /// chain is restarted (RestartTask).
    /// </summary>
    /// <typeparam name="T">The task the controller processes</typeparam>
    [Log("GalvaFen")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class CommunicationController<T> : TraceBase<CommunicationController<T>> where T : Task
    {
        private ICommunicationSession _session;

        /// <summary>The data to send, set by Preprocessing.</summary>
        protected object _dataObject;

        protected ICommunicationSession Session
        {
            get { return _session; }
        }

        public void Init(ICommunicationSession session)
        {
            _session = session;
        }

        public TaskResult Process(Task task)
        {
            T typedTask = (T)task;
            _dataObject = null;

            if (!Preprocessing(typedTask))
            {
                return TaskResult.Failed;
            }

            bool wasBroken = _session.IsConnectionBroken;
            CzResultData result = _dataObject == null
                ? new CzResultData { Result = CzResult.Success }
                : Transmission(typedTask);

            if (result.Result == CzResult.ERROR || result.Result == CzResult.OFFLINE)
            {
                Trace(TraceLevels.Warning, ToString() + ": transmission failed " + result.Message);
                if (!wasBroken)
                {
                    RestartTask();
                }
                return ErrorProcessing(result);
            }

            return Postprocessing(typedTask, result) ? TaskResult.Succedeed : TaskResult.Failed;
        }

        protected virtual bool Preprocessing(T task)
        {
            return true;
        }

        protected virtual CzResultData Transmission(T task)
        {
            return _session.Transmit(_dataObject);
        }

        protected virtual bool Postprocessing(T task, CzResultData result)
        {
            return true;
        }

        protected virtual TaskResult ErrorProcessing(CzResultData result)
        {
            return TaskResult.Failed;
        }

        /// <summary>
        /// Starts the exchange with the service over again after the connection broke.
        /// </summary>
        protected abstract void RestartTask();
    }
}
