using QUARORIO.CPTypes.System;
using System;
using System.Drawing;

namespace QUARORIO.CP.Dialogs.Interfaces
{
    public interface IDialogController
    {
        IMenuController MenuController { get; }
        ICPSystemPools Pools { get; }
        ICPSystem CPSystem { get; }
        Icon ProductIcon { get; }

        string ProductCaption { get; }

        CPTypes.ProductInfo.IProductInfo ProductInfo { get; }
        bool IsShowDeactivated { get; }
        CPTypes.Enums.DialogAccessLevel DialogAccessLvl { get; }
        bool IsAdminMode { get; }


        void Trace(Exception ex, string message);
        /// <summary>
        /// global:: starts the lookup at the root namespace, so a nested QUARORIO namespace of the
        /// same name cannot hide BasicTools.
        /// </summary>
        void Trace(global::BasicTools.Logging.TraceLevels level, string message);
    }
}
