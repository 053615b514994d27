/*
 * Exposes Canon printer maintenance to a settings view as attribute-decorated properties of two
 * kinds. Scheduled-maintenance settings (the nozzle pattern flag and two job frequencies) are
 * plain values, and the XML attributes make them persistable. Action properties are string-typed
 * buttons whose setters start a maintenance job on the installed printer. Every action setter
 * follows the same path: it ignores null or empty input, reads InstalledPrinter from the adapter
 * kept by the constructor, picks one capability from the printer's maintenance capabilities,
 * creates a job for it and starts it with BeginExecute. Any exception inside an action setter is
 * caught there and not passed on to the caller.
 */
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Ipf;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.Printers.Adapter;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using System;
using System.Diagnostics;

namespace QUARORIO.Printers.Canon
{
    /// <summary>
    /// Persisted under the "Maintenance" XML node; properties marked with
    /// QUARORIOXmlSerializePropertyAttribute are what gets saved, exported and imported, so
    /// renaming a NodeName breaks reading existing files.
    /// </summary>
    [QUARORIOXmlSerializableAttribute("Maintenance")]
    class CanonMaintenanceBase : CP.Printer.PrinterMaintenanceBase
    {
        #region Fields

        /// <summary>
        /// Adapter for canon
        /// </summary>
        protected AdapterBase _adapter;
        /// <summary>
        /// Use two nozzle pattern
        /// </summary>
        protected bool _nozzlePattern2 = false;
        /// <summary>
        /// Frequency of nozzle tests in jobs
        /// </summary>
        protected int _nozzleTestFrequency = 0;
        /// <summary>
        /// Frequency of cleaning prints heads in jobs
        /// </summary>
        protected int _cleanHeadFrequency = 0;

        #endregion Fields

        #region QUARORIO.CP.Printer.PrinterBase members

        /// <summary>
        /// Create a canon maintenance base object
        /// </summary>
        /// <param name="adapter">adapter for the canon printer</param>
        public CanonMaintenanceBase(AdapterBase adapter)
            : base(adapter)
        {
            // The adapter is stored rather than the printer, so each action reads InstalledPrinter
            // again at the moment it runs.
            _adapter = adapter;
        }

        /// <summary>
        /// Setting whether to print a nozzle pattern after a print job
        /// </summary>
        [QUARORIODisplayAttribute("Nozzle Pattern After", "Automated Services", "Print nozzle pattern after print job.", ResourceType = typeof(Resources), DisplayNameSearchValue = "NozzlePatternAfter", CategoryNameSearchValue = "AutomatedServices",
                    DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup(new string[] { "ScheduledMaintenance" })]
        [QUARORIOXmlSerializePropertyAttribute(NodeName = "NozzlePattern2")]
        public virtual bool NozzlePattern2
        {
            // Returns the stored flag unchanged; unlike the frequency settings, it has no range
            // rule.
            get
            {
                return _nozzlePattern2;
            }
            set
            {
                // Any bool is accepted as is, including one read back from the persisted
                // "NozzlePattern2" node.
                _nozzlePattern2 = value;
            }
        }

        #endregion QUARORIO.CP.Printer.PrinterBase members

        #region Public Methods

        /// <summary>
        /// Lists and views show the localized resource text for this object instead of its type
        /// name.
        /// </summary>
        public override string ToString()
        {
            return Localized.Resources.Properties.Resources.MaintenanceServices;
        }

        /// <summary>
        /// Returns false for every MaintenanceFunctions value, whatever fct holds; this class
        /// starts jobs only through the action property setters below.
        /// </summary>
        public override bool RunMaintenance(MaintenanceFunctions fct)
        {
            return false;
        }

        #endregion Public Methods
            #region QUARORIO.CP.Printer.tools members

            /// <summary>
        /// Clean heads string from webserver
        /// </summary>
        [QUARORIOViewAttribute("QuarorioButtonViewControl", true, 20, "Name=CleanHeads")]
        [QUARORIODisplayAttribute("Clean Heads", "Utilities", "Clean the print heads.", ResourceType = typeof(Resources), DisplayNameSearchValue = "CleanHeads", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "", Priority = 4)]
        [QUARORIOEnumGroup(new string[] { "Maintenance" })]
        public string CleanHeads
        {
            // Always empty, so the view never holds a leftover value and each new non-empty write
            // acts as a fresh button press.
            get
            {
                return string.Empty;
            }
            set
            {
                // The written text itself is never read; any non-empty value, for example "x",
                // triggers a head clean, while null or "" does nothing.
                if (string.IsNullOrEmpty(value)) return;

                bool success = true;
                try
                {
                    // Read on every press, so the job goes to whichever printer the adapter holds
                    // right now.
                    IInstalledPrinter ip = _adapter.InstalledPrinter;
                    // The as-casts give null on a type mismatch; if the capabilities are not
                    // CanoniPF6000SMaintenanceCapabilities, the member access throws and the catch
                    // below absorbs it.
                    PrnShared.Api.Capabilities.ICapAvailableMaintenance cap = (ip.GetMaintenanceCapabilities() as CanoniPF6000SMaintenanceCapabilities).HeadClean as PrnShared.Api.Capabilities.ICapAvailableMaintenance;
                    // The job is built from the chosen capability, so the HeadClean choice here
                    // decides which operation runs.
                    IcpMaintenance maint = ip.CreateMaintenanceJob(cap);
                    // Hands the job to the printer; the state traced next is whatever the job
                    // reports once this call returns.
                    ip.BeginExecute(maint);
                    // Writes the job state to the trace listeners, the only output of this setter.
                    Trace.WriteLine(string.Format("Reached state '{0}'", maint.State));
                }
                catch (Exception)
                {
                    // Every exception type ends here, so a failed head clean leaves the caller
                    // with no error.
                    success = false;
                }
            }
        }

        /// <summary>
        /// Setting for frequency check and clean
        /// </summary>
        [QUARORIODisplayAttribute("Clean Head Frequency", "Automated Services", "Frequency of nozzle tests in jobs.", ResourceType = typeof(Resources), DisplayNameSearchValue = "CleanHeadFrequencyInJobs", CategoryNameSearchValue = "AutomatedServices",
                    DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup(new string[] { "ScheduledMaintenance" })]
        [QUARORIOXmlSerializePropertyAttribute(NodeName = "CheckAndCleanFrequency")]
        public int CleanHeadFrequency
        {
            get
            {
                // Returns the stored frequency, which the setter keeps at zero or above.
                return _cleanHeadFrequency;
            }
            set
            {
                // Negative values clamp to zero: -3 is stored as 0, while 5 stays 5; there is no
                // upper bound.
                _cleanHeadFrequency = value < 0 ? 0 : value;
            }
        }

        /// <summary>
        /// Clean Nozzle String from webserver
        /// </summary>
        [QUARORIOViewAttribute("QuarorioButtonViewControl", true, 20, "Name=NozzleTest")]
        [QUARORIODisplayAttribute("Nozzle Test", "Utilities", "Test the nozzle pattern.", ResourceType = typeof(Resources), DisplayNameSearchValue = "NozzleTest", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "", Priority = 5)]
        [QUARORIOEnumGroup(new string[] { "Maintenance" })]
        public string NozzleTest
        {
            get
            {
                // Always empty, so the view never holds a leftover value.
                return string.Empty;
            }
            set
            {
                // Any non-empty value starts a nozzle check; null or "" does nothing.
                if (string.IsNullOrEmpty(value)) return;

                bool success = true;

                try
                {
                    // Read on every press, so the check targets the printer the adapter holds at
                    // that moment.
                    IInstalledPrinter ip = _adapter.InstalledPrinter;
                    // Same lookup as the head clean but takes NozzleCheck; a capabilities object
                    // of another type makes this throw into the catch below.
                    PrnShared.Api.Capabilities.ICapAvailableMaintenance cap = (ip.GetMaintenanceCapabilities() as CanoniPF6000SMaintenanceCapabilities).NozzleCheck as PrnShared.Api.Capabilities.ICapAvailableMaintenance;
                    IcpMaintenance maint = ip.CreateMaintenanceJob(cap);
                    // Starts the check; the traced state is the one the job reports right after
                    // this call returns.
                    ip.BeginExecute(maint);
                    Trace.WriteLine(string.Format("Reached state '{0}'", maint.State));
                }
                catch (Exception)
                {
                    // Swallows every exception, so a failed nozzle check is invisible to the
                    // caller.
                    success = false;
                }
            }
        }

        /// <summary>
        /// Nozzle test before print job frequency setting
        /// </summary>
        [QUARORIODisplayAttribute("Nozzle Test Frequency (in Jobs)", "Automated Services", "Frequency of nozzle tests in jobs.", ResourceType = typeof(Resources), DisplayNameSearchValue = "NozzleTestFrequencyInJobs", CategoryNameSearchValue = "AutomatedServices",
                    DisplayDescriptionSearchValue = "")]
        [QUARORIOEnumGroup(new string[] { "ScheduledMaintenance" })]
        [QUARORIOXmlSerializePropertyAttribute(NodeName = "NozzleTestFrequency")]
        public int NozzleTestFrequency
        {
            get
            {
                // Returns the stored frequency, never negative because of the setter.
                return _nozzleTestFrequency;
            }
            set
            {
                // Same clamp as CleanHeadFrequency: -1 becomes 0, 10 stays 10.
                _nozzleTestFrequency = value < 0 ? 0 : value;
            }
        }

        /// <summary>
        /// Media feed amount adjustment
        /// </summary>
        [QUARORIOViewAttribute("QuarorioButtonViewControl", true, 20, "Name=MediaFeedAmountAdjustment")]
        [QUARORIODisplayAttribute("Media Feed Amount Adjustment", "Utilities", "Media Feed Amount Adjustment", ResourceType = typeof(Resources), DisplayNameSearchValue = "PaperFeedAdjustment", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "", Priority= 6)]
        [QUARORIOEnumGroup(new string[] { "Maintenance" })]
        public string MediaFeedAmountAdjustment
        {
            get
            {
                // Always empty, so the view never holds a leftover value.
                return string.Empty;
            }
            set
            {
                // Any non-empty value starts the media feed adjustment; null or "" does nothing.
                if (string.IsNullOrEmpty(value)) return;

                bool success = true;

                try
                {
                    // The printer is read on every press.
                    IInstalledPrinter ip = _adapter.InstalledPrinter;
                    // Takes the MediaFeedAmountAdjustment capability; a capabilities object of
                    // another type makes this throw into the catch.
                    PrnShared.Api.Capabilities.ICapAvailableMaintenance cap = (ip.GetMaintenanceCapabilities() as CanoniPF6000SMaintenanceCapabilities).MediaFeedAmountAdjustment as PrnShared.Api.Capabilities.ICapAvailableMaintenance;
                    IcpMaintenance maint = ip.CreateMaintenanceJob(cap);
                    // Starts the adjustment; the traced state is the one reported when
                    // BeginExecute returns.
                    ip.BeginExecute(maint);
                    Trace.WriteLine(string.Format("Reached state '{0}'", maint.State));
                }
                catch (Exception)
                {
                    // Any exception ends here and is not rethrown.
                    success = false;
                }
            }
        }

        /// <summary>
        /// Head Align Action, Mode is "Standard"
        /// </summary>
        [QUARORIOViewAttribute("QuarorioButtonViewControl", true, 20, "Name=HeadAlignStandard")]
        [QUARORIODisplayAttribute("Align Heads - Standard", "Utilities", "Align pring heads - Standard.", ResourceType = typeof(Resources), DisplayNameSearchValue = "HeadAlignStandardName", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "", Priority = 3)]
        [QUARORIOEnumGroup(new string[] { "Maintenance" })]
        public string HeadAlignStandard
        {
            get
            {
                // Always empty, so the view never holds a leftover value.
                return string.Empty;
            }
            set
            {
                // Any non-empty value starts a standard head alignment; null or "" does nothing.
                if (string.IsNullOrEmpty(value)) return;

                bool success = true;
                try
                {
                    // The printer is read on every press.
                    IInstalledPrinter ip = _adapter.InstalledPrinter;
                    // All three alignment actions share the HeadAlign capability and differ only
                    // in the Mode set below.
                    PrnShared.Api.Capabilities.ICapAvailableMaintenance cap = (ip.GetMaintenanceCapabilities() as CanoniPF6000SMaintenanceCapabilities).HeadAlign as PrnShared.Api.Capabilities.ICapAvailableMaintenance;
                    // The job is cast to CnMaintenanceHeadAlign to reach Mode; if the created job
                    // is another type the cast yields null, the next line throws, and the catch
                    // absorbs it.
                    CnMaintenanceHeadAlign alignMant = ip.CreateMaintenanceJob(cap) as CnMaintenanceHeadAlign;
                    // Mode must be set before BeginExecute so the job starts in Standard mode.
                    alignMant.Mode = HeadAlignType.Standard;
                    ip.BeginExecute(alignMant);
                    // Traces the state of the alignment job after BeginExecute returns.
                    Trace.WriteLine(string.Format("Reached state '{0}'", alignMant.State));
                }
                catch (Exception)
                {
                    // Any exception ends here and is not rethrown.
                    success = false;
                }
            }
        }

        /// <summary>
        /// Head Align Action, Mode is "Advanced"
        /// </summary>
        [QUARORIOViewAttribute("QuarorioButtonViewControl", true, 20, "Name=HeadAlignAdvanced")]
        [QUARORIODisplayAttribute("Align Heads - Advanced", "Utilities", "Align print heads - Advanced.", ResourceType = typeof(Resources), DisplayNameSearchValue = "HeadAlignAdvancedName", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "", Priority = 2)]
        [QUARORIOEnumGroup(new string[] { "Maintenance" })]
        public string HeadAlignAdvanced
        {
            get
            {
                // Always empty, so the view never holds a leftover value.
                return string.Empty;
            }
            set
            {
                // Any non-empty value starts an advanced head alignment.
                if (string.IsNullOrEmpty(value)) return;

                bool success = true;

                try
                {
                    IInstalledPrinter ip = _adapter.InstalledPrinter;
                    PrnShared.Api.Capabilities.ICapAvailableMaintenance cap = (ip.GetMaintenanceCapabilities() as CanoniPF6000SMaintenanceCapabilities).HeadAlign as PrnShared.Api.Capabilities.ICapAvailableMaintenance;
                    // The cast to CnMaintenanceHeadAlign is what exposes Mode; a null result makes
                    // the next line throw into the catch.
                    CnMaintenanceHeadAlign alignMant = ip.CreateMaintenanceJob(cap) as CnMaintenanceHeadAlign;
                    // Set before BeginExecute so the job runs in Advanced mode.
                    alignMant.Mode = HeadAlignType.Advanced;
                    ip.BeginExecute(alignMant);
                    Trace.WriteLine(string.Format("Reached state '{0}'", alignMant.State));
                }
                catch (Exception)
                {
                    // Any exception ends here and is not rethrown.
                    success = false;
                }
            }
        }

        /// <summary>
        /// Head Align Action, Mode is "Expansion"
        /// </summary>
        [QUARORIOViewAttribute("QuarorioButtonViewControl", true, 20, "Name=HeadAlignExpansion")]
        [QUARORIODisplayAttribute("Align Heads - Expansion", "Utilities", "Align print heads - Expansion.", ResourceType = typeof(Resources), DisplayNameSearchValue = "HeadAlignExpansionName", CategoryNameSearchValue = "Utilities", DisplayDescriptionSearchValue = "", Priority = 1)]
        [QUARORIOEnumGroup(new string[] { "Maintenance" })]
        public string HeadAlignExpansion
        {
            get
            {
                // Always empty, so the view never holds a leftover value.
                return string.Empty;
            }
            set
            {
                // Any non-empty value starts an expansion head alignment.
                if (string.IsNullOrEmpty(value)) return;

                bool success = true;

                try
                {
                    IInstalledPrinter ip = _adapter.InstalledPrinter;
                    PrnShared.Api.Capabilities.ICapAvailableMaintenance cap = (ip.GetMaintenanceCapabilities() as CanoniPF6000SMaintenanceCapabilities).HeadAlign as PrnShared.Api.Capabilities.ICapAvailableMaintenance;
                    // The same cast as the other alignment actions; a null result makes the next
                    // line throw into the catch.
                    CnMaintenanceHeadAlign alignMant = ip.CreateMaintenanceJob(cap) as CnMaintenanceHeadAlign;
                    // Set before BeginExecute so the job runs in Expansion mode.
                    alignMant.Mode = HeadAlignType.Expansion;
                    ip.BeginExecute(alignMant);
                    Trace.WriteLine(string.Format("Reached state '{0}'", alignMant.State));
                }
                catch (Exception)
                {
                    // Any exception ends here and is not rethrown.
                    success = false;
                }
            }
        }
            #endregion QUARORIO.CP.Printer.PrinterBase members
    }
}
