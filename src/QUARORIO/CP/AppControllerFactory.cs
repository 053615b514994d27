/*
 * Plugs the application's settings into the base controller factory. The settings come from the
 * GUI controlling object that is passed to the constructor.
 */
namespace QUARORIO.CP
{
    public class AppControllerFactory : QUARORIO.CP.Controller.ControllerFactory
    {
        QUARORIO.CP.GUIElements.GUIControling _controling = null;
        public AppControllerFactory(QUARORIO.CP.GUIElements.GUIControling controling, QUARORIO.CPTypes.System.ICPSystem cpSystem) : base(cpSystem)
        {
            _controling = controling;
        }

        /// <summary>
        /// The value is read from the controlling object on every access and not cached, so later
        /// changes to its GeneralSettings show through.
        /// </summary>
        public override QUARORIO.CP.Controller.IGeneralSettings Settings
        {
            get
            {
                return this._controling.GeneralSettings;
            }
        }
    }
}
