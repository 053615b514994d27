using System;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Printer connection via print spooler.
    /// </summary>
    public interface IPrinterSpoolerConnection : IPrinterConnectionBase
    {
        #region Properties (3)

        /// <summary>
        /// The name of the print spooler (e.g. "Canon s4000 PS 120", "japaneze spooler").
        /// </summary>
        /// <value>The name of the print spooler.</value>
        string Spooler { get; set; }
        
        /// <summary>
        /// Name of the default ICC profile.
        /// </summary>
        /// <value> The default ICC.</value>
        string DefaultICC { get; set; }
        
        /// <summary>
        /// Name of the custom ICC profile.
        /// </summary>
        /// <value> The custom ICC.</value>
        string CustomICC { get; set; }
        #endregion Properties

        #region events
        /// <summary>
        /// Signals the setup application that the user may edit the properties
        /// </summary>
        /// <value> Event that is raised when the properties should be displayed to the user.</value>
        event EventHandler<EventArgs> SpoolerDocumentPropertiesEditInvoked;
        #endregion
    }
}
