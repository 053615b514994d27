using System;
using System.Windows.Forms;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Interface for all the main tab pages.
    /// </summary>
    public interface IMainTab
    {
        /// <summary>
        /// Returns the tab page controls.
        /// </summary>
        UserControl UserControl { get; }

        /// <summary>
        /// The tab page.
        /// </summary>
        UserControl TabPage { get; set; }

        /// <summary>
        /// The toolbar, that belongs to the tab-page, or 'null', if there is no toolbar for this tab page.
        /// </summary>
        UserControl ToolBar { get; }

        /// <summary>
        /// The event is called, when the toolbar changes. 
        /// </summary>
        event EventHandler<EventArgs> ToolBarChanged;

        /// <summary>
        /// Cleans up the tab page.
        /// </summary>
        void CleanUp();

        /// <summary>
        /// Activate the tab page.
        /// </summary>
        void Activate();
    }
}
