/*
 * Gives dialogs one place to read the access level and show-deactivated flag, which are fixed when
 * the controller is built, along with system-wide values such as admin mode, product icon and
 * caption, pools and the menu controller, which are read through the factory's CPSystem on each
 * access rather than stored.
 */
using QUARORIO.CP.Dialogs.Interfaces;
using System.Drawing;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Enums;
using BasicTools;
using BasicTools.Logging;

namespace QUARORIO.CP.Controller
{
    [Log("UI")]
    public class DialogController : TraceBase<DialogController>, IDialogController 
    {
        ControllerFactory _factory;
        bool _isShowDeactivated;

        QUARORIO.CPTypes.Enums.DialogAccessLevel _dialogAccessLevel;
       
        /// <summary>
        /// Both flags are copied once here, and nothing in this class changes them later.
        /// </summary>
        public DialogController(ControllerFactory factory, DialogAccessLevel dialogAccessLevel, bool isShowDeactivated)
        {
            _factory = factory;
            _dialogAccessLevel = dialogAccessLevel;
            _isShowDeactivated = isShowDeactivated;
        }

        protected ControllerFactory Factory { get { return _factory; } }

		/// <summary>
		/// If true then also deactivated users will be shown on the Users Dialog.
		/// </summary>
        public bool IsShowDeactivated { get { return _isShowDeactivated; } }
        public DialogAccessLevel DialogAccessLvl { get { return _dialogAccessLevel; } }

        /// <summary>
        /// Read from CPSystem on each call, so the value matches the system state at the moment of
        /// the call.
        /// </summary>
        public bool IsAdminMode { get { return _factory.CPSystem.AdminMode; } }

        public Icon ProductIcon { get { return _factory.CPSystem.ProductInfo.ProductIcon;} }
        public string ProductCaption { get { return _factory.CPSystem.ProductInfo.ProductCaption;} }
        public IProductInfo ProductInfo { get { return _factory.CPSystem.ProductInfo; } }
        public ICPSystemPools Pools { get { return _factory.CPSystem.SystemPools; } }
        public ICPSystem CPSystem { get { return _factory.CPSystem; } }

        public IMenuController MenuController { get { return _factory.MenuController; } }
    }
}
