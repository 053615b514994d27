/*
 * Exposes print-head cleaning for a Mutoh printer as three string properties that the settings UI
 * shows as buttons. Writing any non-empty value to one of them fetches a maintenance capability
 * from the adapter's installed printer by a fixed list position, creates a job from it and hands
 * the job to BeginExecute. Reading any of them returns an empty string, so they hold no state.
 * RunMaintenance handles no function code, and any exception raised while starting a cleaning job
 * is caught and discarded.
 */
namespace QUARORIO.Printers.Mutoh
{
    using System.Runtime.InteropServices;
    using QUARORIO.CP.Printer;
    using QUARORIO.Tools.Attributes;
    using QUARORIO.PrnShared.Api.Capabilities;
    using QUARORIO.Localized.Resources;
    using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.Tools.XML;

    /// <summary>
    /// Provides basic services to maintain printers.
    /// </summary>
    [ComVisible(false), QUARORIOXmlSerializable("Maintenance")]
    class MutohMaintenance : PrinterMaintenanceBase
    {
        #region Private members

        /// <summary>
        /// Adapter given to the constructor; each setter reads its InstalledPrinter at click time
        /// instead of caching it, so the job goes to whichever printer is installed at that moment.
        /// </summary>
        private Adapter.AdapterBase _adapter;

        #endregion

        /// <summary>
        /// Class to handle maintenance functions.
        /// </summary>
        public MutohMaintenance(Adapter.AdapterBase adapter)
            : base(adapter)
        {
            _adapter = adapter;
        }

        /// <summary>
        /// Returns the display name of the maintenance services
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
        /// <param name="fct">Function to handle</param>
        /// <returns>Status of function</returns>
        public override bool RunMaintenance(MaintenanceFunctions fct)
        {
            // No function code is handled here; every request returns false, and cleaning runs
            // only through the property setters below.
            return false;
        }

        #region Maintenance GUI
       
        /// <summary>
        /// These attributes place the property as a button in the Utilities category of the
        /// Maintenance group, with the display name found by the search value in the given resource
        /// type.
        /// </summary>
        [QUARORIODisplay("Clean Heads A.",
            "Utilities",
            "Clean the print heads.",
            Priority = 3,
            ResourceType = typeof(CPTypes.Properties.Resources),
            DisplayNameSearchValue = "MaintenanceTask_CleanHeadsA",
            CategoryNameSearchValue = "Utilities",
            DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("Maintenance")]
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CleanHeadsA")]

        public string CleanHeadsA
        {
            get
            {
                // The getter always returns empty, so the button has no value to show and the
                // property works only as a trigger.
                return string.Empty;
            }
            set
            {
                // Null or empty writes return at once; only a non-empty value starts a cleaning
                // job.
                if (string.IsNullOrEmpty(value))
                    return;

                try
                {
                    var installedPrinter = _adapter.InstalledPrinter;

                    // Head A uses index 1 of the printer's available-maintenance list, which
                    // assumes the printer reports its entries in a fixed order (0 full clean, 1
                    // head A, 2 head B); an index out of range throws and ends in the empty catch.
                    ICapAvailableMaintenance cmd = installedPrinter.GetMaintenanceCapabilities().AvailableMaintenance[1];
                    IcpMaintenance maintenance = installedPrinter.CreateMaintenanceJob(cmd);
                    // The setter returns after handing the job to BeginExecute and does not wait
                    // for it.
                    installedPrinter.BeginExecute(maintenance);
                }
                catch { }
            }
        }

        [QUARORIODisplay("Clean Heads B.",
            "Utilities",
            "Clean the print heads.",
            Priority = 3,
            ResourceType = typeof(CPTypes.Properties.Resources),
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

                    // Head B uses index 2 of the same list, so the printer must report at least
                    // three maintenance entries.
                    ICapAvailableMaintenance cmd = installedPrinter.GetMaintenanceCapabilities().AvailableMaintenance[2];
                    IcpMaintenance maintenance = installedPrinter.CreateMaintenanceJob(cmd);
                    installedPrinter.BeginExecute(maintenance);
                }
                catch { }
            }
        }

        [QUARORIODisplay("Clean Heads",
           "Utilities",
           "Clean the print heads.",
           Priority = 4,
           ResourceType = typeof(CPTypes.Properties.Resources),
           DisplayNameSearchValue = "CleanHeads",
           CategoryNameSearchValue = "Utilities",
           DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroupAttribute("Maintenance")]
        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CleanHeads")]

        public string CleanHeads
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
                    // The full clean uses index 0, the first entry the printer reports.
                    ICapAvailableMaintenance cmd = installedPrinter.GetMaintenanceCapabilities().AvailableMaintenance[0];
                    IcpMaintenance maintenance = installedPrinter.CreateMaintenanceJob(cmd);
                    installedPrinter.BeginExecute(maintenance);
                }
                catch { }
            }
        }

        #endregion
    }
}
