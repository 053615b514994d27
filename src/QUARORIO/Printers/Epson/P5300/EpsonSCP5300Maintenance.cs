/*
 * Exposes print-head maintenance actions for the printer behind an adapter as string properties
 * that the QUARORIOView attributes mark as buttons. Writing a non-empty string to CleanHeads,
 * NozzleTest or CheckCleanHeads looks up the matching capability in the printer's EpMaintenance
 * capabilities, creates a maintenance job for it and starts it without waiting. Reading any of
 * these properties returns an empty string. RunMaintenance starts nothing and reports false for
 * every function.
 */
using System;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.CP.Printer;
using QUARORIO.Printers.Adapter;
using QUARORIO.PrnShared.Api.Capabilities;

using QUARORIO.Tools.Attributes;

using QUARORIO.PrnShared.Epson.SCP5300.Capabilities;

namespace QUARORIO.Printers.Epson.P5300
{
    internal class EpsonSCP5300Maintenance : PrinterMaintenanceBase
    {
        #region Data Members
        /// <summary>
        /// Kept so the setters can fetch InstalledPrinter at the moment a button fires, not at
        /// construction.
        /// </summary>
        AdapterBase _adapter = null;
        #endregion

        #region Constructors
        public EpsonSCP5300Maintenance(AdapterBase adapter) : base(adapter)
        {
            _adapter = adapter;
        }
        #endregion

        #region Methods
        public override string ToString()
        {
            return QUARORIO.Localized.Resources.Properties.Resources.MaintenanceServices;
        }

        public override bool RunMaintenance(MaintenanceFunctions fct)
        {
            // Returns false for any function without touching the printer; actions run only
            // through the property setters below.
            return false;
        }

        [QUARORIO.Tools.Attributes.QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CleanHeadsNormal")]
        [QUARORIO.Tools.Attributes.QUARORIODisplay("Clean Heads", "Utilities", "Clean the print heads.", Priority = 4, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "CleanHeadsNormal", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("Maintenance")]
        public string CleanHeads
        {
            // Always empty, so the property acts only as a trigger when written.
            get { return string.Empty; }
            set 
            {
                // A null or empty write is ignored; any other text starts the job.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                // Any failure in the lookup, job creation or start is caught and dropped, so the
                // caller gets no error.
                try
                {
                    IInstalledPrinter iPrinter = _adapter.InstalledPrinter;
                    // Needs the installed printer to be an IConfiguredPrinter whose capabilities
                    // are EpMaintenance; otherwise the cast throws, or the null from "as" throws
                    // on the member access, and the catch discards it.
                    ICapAvailableMaintenance capCurrent = (((IConfiguredPrinter)iPrinter).GetMaintenanceCapabilities() as EpMaintenance).HeadClean;
                    IcpMaintenance job = iPrinter.CreateMaintenanceJob(capCurrent);
                    // BeginExecute starts the job and returns, so the traced state is whatever the
                    // job reports right after that call.
                    iPrinter.BeginExecute(job);
                    System.Diagnostics.Trace.WriteLine(String.Format("Reached state '{0}'", job.State));
                }
                catch (Exception)
                {
                }
            }
        }

        [QUARORIO.Tools.Attributes.QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=NozzleTest")]
        [QUARORIO.Tools.Attributes.QUARORIODisplay("Nozzle Test", "Utilities", "Test the nozzle pattern.", Priority = 5, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "NozzleTest", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("Maintenance")]
        public string NozzleTest
        {
            get { return string.Empty; }
            set 
            { 
                if(string.IsNullOrEmpty(value))
                {
                    return;
                }

                try
                {
                    IInstalledPrinter iPrinter = _adapter.InstalledPrinter;
                    // Same sequence as CleanHeads, using the NozzleCheck capability.
                    ICapAvailableMaintenance capCurrent = (((IConfiguredPrinter)iPrinter).GetMaintenanceCapabilities() as EpMaintenance).NozzleCheck;
                    IcpMaintenance job = iPrinter.CreateMaintenanceJob(capCurrent);
                    iPrinter.BeginExecute(job);
                    System.Diagnostics.Trace.WriteLine(String.Format("Reached state '{0}'", job.State));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Unlike the other two buttons, this one also carries the Maintenance attribute for
        /// CheckCleanHeads; its setter runs the AutoNozzleCheck capability in the same way.
        /// </summary>
        [QUARORIO.Tools.Attributes.QUARORIOView("QuarorioButtonViewControl", true, 20, "Name=CheckCleanHeads")]
        [QUARORIO.Tools.Attributes.QUARORIODisplay("Automatic Nozzle Clean", "Utilities", "Automatically check and clean the print heads.", Priority = 5, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "AutoNozzleClean", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "")]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("Maintenance")]
        [Maintenance(MaintenanceFunctions.No | MaintenanceFunctions.CheckCleanHeads)]
        public string CheckCleanHeads
        {
            get { return string.Empty; }
            set 
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                try
                {
                    IInstalledPrinter iPrinter = _adapter.InstalledPrinter;
                    ICapAvailableMaintenance capCurrent = (((IConfiguredPrinter)iPrinter).GetMaintenanceCapabilities() as EpMaintenance).AutoNozzleCheck;
                    IcpMaintenance job = iPrinter.CreateMaintenanceJob(capCurrent);
                    iPrinter.BeginExecute(job);
                    System.Diagnostics.Trace.WriteLine(String.Format("Reached state '{0}'", job.State));
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion
    }
}
