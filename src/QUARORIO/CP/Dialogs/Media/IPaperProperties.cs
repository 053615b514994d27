using QUARORIO.CP.Dialogs.Interfaces;

namespace QUARORIO.CP.Dialogs.Media
{
    /// <summary>
    /// Controller of the paper properties page: the page reads the system, the menu controller
    /// and whether deactivated entries are shown, all of them members of the dialog controller.
    /// </summary>
    public interface IPaperProperties : IDialogController
    {
    }
}
