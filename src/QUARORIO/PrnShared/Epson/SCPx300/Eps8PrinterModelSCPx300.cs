/*
 * Defines the SCPx300 printer model and the installed-printer types bound to it. EpModelSCPx300
 * answers most capability queries from static objects built once per process. Only the printing
 * capabilities are created per call and configured with the installed options, and the persistent
 * state is held per instance. Each of the two concrete installed-printer classes carries an
 * Initialization attribute naming the model type and an extender type name, and gets its model
 * from DriverFactory by its own type.
 */
using System;
using System.Collections.Generic;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Epson.SCPx300
{
	/// <summary>
	/// One instance serves both SC-P7300 and SC-P9300 installed printers; its capability objects
	/// other than the configured printing object are static and shared by every printer of this model.
	/// </summary>
	class EpModelSCPx300 : IPrinterModel
    {
		/// <summary>
		/// Passed as the model name to each EpPrinting that GetPrintingCapabilities creates.
		/// </summary>
		private static string ModelNameConstStr = "SCPx300";
        #region static member 

        /// <summary>
        /// By now all supported connections are known. Contains list of capabilities.
        /// </summary>
        private static readonly ICapConnection[] s_supportedConnections = new ICapConnection[] { 
				ConnectionFactory.SpoolerConnection, ConnectionFactory.TcpConnection,
            };

        /// <summary>
        /// The only supported option is one EpInkSet created without a name.
        /// </summary>
        private static readonly ICapOption[] s_supportedOptions = new ICapOption[] { 
				new Capabilities.EpInkSet() 
            };

        private static readonly ICapStatusRequest s_statusRequest = new Capabilities.EpStatusRequest();

        private static readonly ICapCopyCreator s_copyCreator = new Printer.HostBasedCopyCreator();
        private static readonly ICapMaintenance s_maintenanceCapabilities = new Capabilities.EpMaintenance();

        #endregion
        #region IPrinterModel Members

        public ICapConnection[] SupportedConnections
        {
            get { return s_supportedConnections; }
        }


        public ICapOption[] SupportedOptions
        {
            get { return s_supportedOptions; }
        }


        /// <summary>
        /// Each call builds a new EpPrinting and applies the installed options to it, unlike the
        /// other capability getters, which return shared static objects.
        /// </summary>
        public ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            var p = new Capabilities.EpPrinting(ModelNameConstStr);
            p.SetOption(installed);
            return p;
        }


        public ICapMaintenance GetMaintenanceCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_maintenanceCapabilities;
        }

        /// <summary>
        /// Always returns null, so callers must handle a model that offers no measurement
        /// capabilities.
        /// </summary>
        public ICapMeasurement GetMeasurementCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return null;
        }

        public ICapStatusRequest GetStatusRequestCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_statusRequest;
        }

        /// <summary>
        /// Stores the given state and returns it; PersistentState stays null until this method is
        /// called.
        /// </summary>
        public CPTypes.Printer.IPrinterModelPersistentState MeetPersistentState(CPTypes.Printer.IPrinterModelPersistentState state)
        {
            return _persistentState = state;
        }

        public CPTypes.Printer.IPrinterModelPersistentState PersistentState
        {
            get { return _persistentState; }
        }

        private CPTypes.Printer.IPrinterModelPersistentState _persistentState;

        #endregion
    }

	/// <summary>
    /// Assigned by custom attribute 
    /// </summary>
    public abstract class EpModelSCPx300InstalledPrinter : Epson.EpInstalledPrinter
    {
        /// <summary>
        /// Fixed at 70 for both concrete installed-printer classes below.
        /// </summary>
        public override int SchedulerPrintJobWeight
        {
            get { return 70; }
        }

    }

	[Serializable]
    [Common.Initialization("020552C6-B0AC-44ED-B612-59561A17726C",
        typeof(EpModelSCPx300), "QUARORIO.PrnService.Driver.Epson.SCPx300.EpInstalledPrinterExtender+Extender")]
    public class EpModelSCP7300InstalledPrinter : EpModelSCPx300InstalledPrinter
    {
        /// <summary>
        /// The cast throws InvalidCastException if DriverFactory returns a model of another type
        /// for this installed-printer type.
        /// </summary>
        protected override IPrinterModel CreatePrinterModel()
        {
            return (EpModelSCPx300)QUARORIO.PrnShared.Common.DriverFactory.ModelByInstalledPrinter(typeof(EpModelSCP7300InstalledPrinter));
        }
    }

    [Serializable]
    [Common.Initialization("9198E29E-0260-4DE6-9D08-6DACD8735082",
        typeof(EpModelSCPx300), "QUARORIO.PrnService.Driver.Epson.SCPx300.EpInstalledPrinterExtender+Extender")]
    public class EpModelSCP9300InstalledPrinter : EpModelSCPx300InstalledPrinter
    {
		protected override IPrinterModel CreatePrinterModel()
        {
            return (EpModelSCPx300)QUARORIO.PrnShared.Common.DriverFactory.ModelByInstalledPrinter(typeof(EpModelSCP9300InstalledPrinter));
        }
    }
}
