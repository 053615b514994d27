/*
 * Provides the Roland Versa maintenance entry for the property grid. Its only action is the
 * CleanHeads button property, whose setter asks the installed printer for its maintenance
 * capabilities and starts a job for the first available entry; RunMaintenance handles no function
 * and returns false.
 */
using System;
using QUARORIO.CP.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Printers.Adapter;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.Printers.Roland.Versa
{
    class RolandVersaMaintenance : PrinterMaintenanceBase
    {
        private AdapterBase _adapter;

        public RolandVersaMaintenance(AdapterBase adapter)
            : base(adapter)
        {
            _adapter = adapter;
        }

        public override string ToString()
        {
            return Resources.MaintenanceServices;
        }

        /// <summary>
        /// Every MaintenanceFunctions value returns false here; head cleaning runs only through the
        /// CleanHeads property.
        /// </summary>
        public override bool RunMaintenance(MaintenanceFunctions fct)
        {
            return false;
        }

        #region Properties

        [QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CleanHeads")]
        [QUARORIODisplay("Clean Heads", "Utilities", "Clean the print heads.", Priority = 4, ResourceType = typeof(Resources), DisplayNameSearchValue = "CleanHeads", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup(new string[] { "Maintenance" })]
        public string CleanHeads
        {
            get
            {
                return string.Empty;
            }
            set
            {
                // The getter always returns empty, so a null or empty value is ignored and any
                // other text starts a job.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                try
                {
                    IInstalledPrinter printer = _adapter.InstalledPrinter;

                    ICapMaintenance maintenanceCap = printer.GetMaintenanceCapabilities();

                    // Uses the first available maintenance entry. An empty list or any other
                    // failure is caught below and discarded, so the setter reports nothing.
                    ICapAvailableMaintenance maintainCap = maintenanceCap.AvailableMaintenance[0];

                    IcpMaintenance maintenanceCommand = printer.CreateMaintenanceJob(maintainCap);
                    printer.BeginExecute(maintenanceCommand);
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion
    }
}
