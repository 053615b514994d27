/*
 * Adds two head-cleaning buttons, one for each head, to the Roland Versa maintenance base for the
 * VersaUV LEC printers. Writing any non-empty value to CleanHeadsA or CleanHeadsB fetches the
 * installed printer's maintenance capability at position 1 or 2, creates a job from it and hands
 * the job to BeginExecute. Reading either property returns an empty string. RunMaintenance handles
 * no function and returns false, and exceptions in the setters are caught and discarded.
 */
namespace QUARORIO.Printers.Roland.VersaUV
{
    using QUARORIO.Tools.Attributes;
    using QUARORIO.PrnShared.Api.Capabilities;
    using QUARORIO.PrnShared.Api.CpAction;

    /// <summary>
    /// Provides maintenance functions for the VersaUV LEC printers
    /// </summary>
    class RolandLECMaintenance : Versa.RolandVersaMaintenance
    {
        #region Private memebers

        /// <summary>
        /// Adapter given to the constructor; the setters read its InstalledPrinter on each click
        /// rather than keeping a printer reference.
        /// </summary>
        private Adapter.AdapterBase _adapter;

        #endregion

        /// <summary>
        /// Class to handle maintenance functions.
        /// </summary>
        public RolandLECMaintenance(Adapter.AdapterBase adapter)
            : base(adapter)
        {
            _adapter = adapter;
        }

        /// <summary>
        /// Returns the display name of the maintenance services.
        /// </summary>
        /// <returns>Name of the maintenance services.</returns>
        public override string ToString()
        {
            // Display name comes from the shared localized resources, so it follows the current UI
            // culture.
            return Localized.Resources.Properties.Resources.MaintenanceServices;
        }

        /// <summary>
        /// Handle the maintenance functions
        /// </summary>
        /// <param name="fct">Function to handle.</param>
        /// <returns>Status of function.</returns>
        public override bool RunMaintenance(MaintenanceFunctions fct)
        {
            // Overrides the base handling so that no function code does anything here; cleaning
            // runs only through the property setters.
            return false;
        }

        #region Maintenance GUI

        /// <summary>
        /// Places the property as a button in the Utilities category of the Maintenance group, with
        /// its display name looked up in the localized resources.
        /// </summary>
        [QUARORIODisplay("Clean Heads A.",
            "Utilities",
            "Clean the print heads.",
            Priority = 3,
            ResourceType = typeof(Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "MaintenanceTask_CleanHeadsA",
            CategoryNameSearchValue = "Utilities",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("Maintenance")]
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CleanHeadsA")]

        public string CleanHeadsA
        {
            get
            {
                // Always empty, so the property works only as a trigger for the button.
                return string.Empty;
            }
            set
            {
                // Null or empty writes return at once; only a non-empty value starts a job.
                if (string.IsNullOrEmpty(value))
                    return;

                try
                {
                    var installedPrinter = _adapter.InstalledPrinter;
                    // Head A is taken as entry 1 of the reported maintenance list, which assumes a
                    // fixed order from the printer; a shorter list throws and the exception ends
                    // in the empty catch.
                    ICapAvailableMaintenance cmd = installedPrinter.GetMaintenanceCapabilities().AvailableMaintenance[1];
                    IcpMaintenance maintenance = installedPrinter.CreateMaintenanceJob(cmd);
                    // The setter returns as soon as BeginExecute accepts the job.
                    installedPrinter.BeginExecute(maintenance);
                }
                catch { }
            }
        }

        [QUARORIODisplay("Clean Heads B.",
            "Utilities",
            "Clean the print heads.",
            Priority = 3,
            ResourceType = typeof(Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "MaintenanceTask_CleanHeadsB",
            CategoryNameSearchValue = "Utilities",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("Maintenance")]
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CleanHeadsB")]

        public string CleanHeadsB
        {
            get
            {
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;

                try
                {
                    var installedPrinter = _adapter.InstalledPrinter;
                    // Head B is entry 2, so the printer must report at least three maintenance
                    // entries for this button to start a job.
                    ICapAvailableMaintenance cmd = installedPrinter.GetMaintenanceCapabilities().AvailableMaintenance[2];
                    IcpMaintenance maintenance = installedPrinter.CreateMaintenanceJob(cmd);
                    installedPrinter.BeginExecute(maintenance);
                }
                catch { }
            }
        }
        #endregion
    }
}
