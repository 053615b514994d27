using System.Windows.Forms;
namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Delegate for adding a printer.
    /// </summary>
    public delegate void AddPrinterEvent(System.Guid id);

    /// <summary>
    /// Delegate for the "Diverse" menu action.
    /// </summary>
    public delegate void DiverseEvent();

    /// <summary>
    /// Delegate for shutting down.
    /// </summary>
    public delegate void ShutDownEvent();


    /// <summary>
    /// Exposes the main menu's actions as events. Init reports failure by returning False, so check
    /// its result before relying on MenuControl or expecting any of the events to be raised.
    /// </summary>
    public interface IMenuActionHandler
    {
        /// <summary>
        /// Initialises the object. 
        /// </summary>
        /// <returns>- System.Boolean.
        /// <para>True, if the object was initialised correctly, or False.</para>
        /// </returns>
        bool Init();

        /// <summary>
        /// The menu control.
        /// </summary>
        IMenuController MenuControl { get; }

        /// <summary>
        /// Event is called, when the "Add Printer" menu item is clicked.
        /// </summary>
        event AddPrinterEvent OnAddPrinter;

        /// <summary>
        /// Event is called, when the "Diverse" menu item is clicked.
        /// </summary>
        event DiverseEvent OnDiverse;

        /// <summary>
        /// Event is called, when the "E&xit" menu item is clicked.
        /// </summary>
        event ShutDownEvent OnShutDown;
    }
}
