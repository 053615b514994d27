/*
 * Supplies the capability objects shared by Epson SCS printer models: a fixed list of connections
 * and options, one status request object, one maintenance object, and no measurement support. Each
 * concrete model must provide its own printing object. The capability getters ignore the
 * connection and the installed options and return the same static instances for every model, so
 * any change to those objects is seen by all models. Persistent state is the only data held per
 * instance.
 */
using System.Collections.Generic;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Epson.HTM2.Capabilities;
using QUARORIO.PrnShared.Epson.SCS.Capabilities;

namespace QUARORIO.PrnShared.Epson.SCS
{
    /// <summary>
    /// generic Model class
    /// implements IPrinterModel
    /// contains platform depending printing object on demand
    /// instantiates only Maintenance and StatusRequest functionality
    /// </summary>
    abstract class EpModelSCS : IPrinterModel
    {
        #region IPrinterModel: Members
        /// <summary>
        /// The spooler connection comes first and the TCP connection second, and this order is the
        /// order callers see.
        /// </summary>
        static readonly ICapConnection[] s_supportedConnections =
            new ICapConnection[] { ConnectionFactory.SpoolerConnection, ConnectionFactory.TcpConnection };
        public ICapConnection[] SupportedConnections { get { return s_supportedConnections; } }

        /// <summary>
        /// The single supported option is one shared EpInkSet instance.
        /// </summary>
        static readonly ICapOption[] s_supportedOptions = new ICapOption[] { new Capabilities.EpInkSet() };
		public ICapOption[] SupportedOptions { get { return s_supportedOptions; } }

        static readonly ICapStatusRequest s_statusRequest = new EpStatusRequest();

        private static readonly ICapCopyCreator s_copyCreator = new Printer.HostBasedCopyCreator();

        /// <summary>
        /// Returns the same maintenance object whatever connection or options are passed in.
        /// </summary>
        public ICapMaintenance GetMaintenanceCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_maintenanceCapabilities;
        }
        static readonly ICapMaintenance s_maintenanceCapabilities = new EpMaintenance();

        public ICapMeasurement GetMeasurementCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // Returns null for every connection and option set.
            return null;
        }

        public ICapStatusRequest GetStatusRequestCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_statusRequest;
        }
         
        /// <summary>
        /// This is the one capability that each subclass supplies itself, possibly depending on the
        /// connection and installed options.
        /// </summary>
        public abstract ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed);

        #endregion


        #region IPrinterModel (persistentstate)
        private IPrinterModelPersistentState _persistentState;
        /// <summary>
        /// Stores the given state and returns that same state. PersistentState stays null until
        /// this method is first called, and each later call replaces the stored state.
        /// </summary>
        public IPrinterModelPersistentState MeetPersistentState(IPrinterModelPersistentState state)
        {
            return _persistentState = state;
        }
        public IPrinterModelPersistentState PersistentState { get { return _persistentState; } }
        #endregion
    }
}
