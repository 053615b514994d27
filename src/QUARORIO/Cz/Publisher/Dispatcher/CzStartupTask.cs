using QUARORIO.Cz.Publisher.Interfaces;
using QUARORIO.Cz.Publisher.Controller;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    [System.Runtime.InteropServices.ComVisible(false)]
    class CzStartupTask : CzTask
    {
        /// <summary>
        /// Constructor of class
        /// </summary>
        /// <param name="env"></param>
        public CzStartupTask(IControllerEnvironment env) : base(env) 
        {
            //need to give a similar error time as the alive task
            ErrorWaitingTime = env.VirtualSession.AliveErrorWaitingTime;
        }

        /// <summary>
        /// Creates the pairing controller when a pairing code is set and pairing is enabled,
        /// otherwise the startup controller
        /// </summary>
        /// <returns></returns>
        protected override ICzSubController CreateController()
        {
            // Pairing is chosen only when a pairing code is present and pairing is enabled.
            if (!string.IsNullOrEmpty(_env.VirtualSession.CzAutenticationData.GalvaFenPairingCode) &&
                _env.VirtualSession.CzAutenticationData.GalvaFenUsePairing)
            {
                return new CzSubControllerPairing();
            }
            return new CzSubControllerStartup();
        }
    }
}
