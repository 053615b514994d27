/*
 * Declares a factory that builds the channels controller.
 */
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Channels.Interfaces;
using QUARORIO.Caching.Interfaces;
using System.Windows.Forms;
namespace QUARORIO.CP.Channels.Controllers
{
    internal interface IChannelsViewControllerFactory
    {
        /// <summary>
        /// Takes a dialog controller over job elements and the WinForms parent control for the
        /// view.
        /// </summary>
        IChannelsController CreateChannelsViewController(IDialogController<IJobElement> dialogController, Control parentControl);
    }
}
