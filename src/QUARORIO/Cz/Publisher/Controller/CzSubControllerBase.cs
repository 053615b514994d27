using QUARORIO.Cz.Network;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.Cz.Network.Data;
using QUARORIO.Cz.Publisher.Dispatcher;
using QUARORIO.Cz.Publisher.Interfaces;
using BasicTools.Logging;
using System;

namespace QUARORIO.Cz.Publisher.Controller
{
    /// <summary>
    /// The base class for GalvaFen Sub Controllers. 
    /// </summary>
    /// <typeparam name="T">The GalvaFen task that will be processed</typeparam>
    [System.Runtime.InteropServices.ComVisible(false)]
    [LogAttribute("GalvaFen")]
    internal abstract class CzSubControllerBase<T> : CommunicationController<T>, ICzSubController where T : Task
    {
        #region Properties

        /// <summary>
        /// Environment of Controller
        /// </summary>
        private IControllerEnvironment _env;

        /// <summary>
        /// Gets the Environment
        /// </summary>
        protected IControllerEnvironment Environment
        {
            get { return _env; }
        }

        #endregion Properties

        #region Methods

        #region Interface methods

        /// <summary>
        /// Explicit interface implementation so the dispatcher can pass an untyped Task, while the
        /// generic base does the typed processing.
        /// </summary>
        TaskResult ICzSubController.Process(Task task)
        {
            return base.Process(task);
        }

        /// <summary>
        /// The init function
        /// </summary>
        /// <param name="env">The subcontroller environment</param>
        public void Init(IControllerEnvironment env)
        {
            Trace(TraceLevels.Info, "Init");

            // JCSystem is checked but not used here; a missing Dispatcher or GalvaFenDb is not
            // caught and only fails later on first use.
            if (env.JCSystem == null || env.VirtualSession == null)
            {
                throw new ArgumentNullException();
            }

            // init base class
            base.Init(env.VirtualSession);

            // Set only after base.Init succeeds, so a failed Init leaves Environment null.
            _env = env;
        }

        #endregion Interface methods

        #region Private Methods

        /// <summary>
        /// Sets the last communication State by base class result
        /// </summary>
        /// <param name="czDispatcherTask"></param>
        /// <returns></returns>
        protected override CzResultData Transmission(T czDispatcherTask)
        {
            CzResultData result = null;
            try
            {
                result = base.Transmission(czDispatcherTask);
            }
            catch (Exception)
            {
                // Gives the finally block a result to read; without it result would still be null
                // when the transmission throws and the state update would fail.
                result = new CzResultData();
                result.Result = CzResult.ERROR;
                // The exception still propagates after the connection state has been set to ERROR.
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the stored connection state always reflects
                // the latest transmission.
                _env.GalvaFenDb.GalvaFenConnectionState = GetMappedState(result.Result);
            }
            return result;
        }

        /// <summary>
        /// restart the Task
        /// </summary>
        protected override void RestartTask()
        {
            _env.Dispatcher.Restart();
        }

        /// <summary>
        /// Maps result codes from transmission to corresponding GalvaFenConnectionState
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private CPTypes.GalvaFen.GalvaFenConnectionState GetMappedState(CzResult result)
        {
            // Any result not listed below maps to the enum's default value.
            GalvaFenConnectionState state = default(GalvaFenConnectionState);

            switch (result)
            {
                case CzResult.EMAIL_NOT_AUTHENTICATED:
                    state = GalvaFenConnectionState.EMAIL_UNAUTHENTICATED;
                    break;

                case CzResult.OPERATORID_EXISTS:
                    state = GalvaFenConnectionState.OPERATORID_EXISTS;
                    break;

                case CzResult.ERROR:
                    state = GalvaFenConnectionState.ERROR;
                    break;

                case CzResult.LOGIN:
                    state = GalvaFenConnectionState.LOGIN;
                    break;

                case CzResult.OFFLINE:
                    state = GalvaFenConnectionState.Disconnected;
                    break;

                case CzResult.ONLINE:
                    state = GalvaFenConnectionState.Connected;
                    break;

                case CzResult.READY:
                    state = GalvaFenConnectionState.READY;
                    break;

                case CzResult.REBOOT:
                    state = GalvaFenConnectionState.REBOOT;
                    break;
            }

            return state;
        }

        #endregion Private Methods

        #endregion Methods
    }
}
