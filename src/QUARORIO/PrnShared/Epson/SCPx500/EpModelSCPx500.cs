using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.CPTypes.Printer;
using System.Collections.Generic;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Epson.SCPx500.Capabilities;

namespace QUARORIO.PrnShared.Epson.SCPx500
{
    /// <summary>
    /// Model shared by SC-P7500 and SC-P9500 installed printers; capability objects other than the
    /// configured printing object are static and shared between them.
    /// </summary>
    class EpModelSCPx500 : IPrinterModel
    {
        private static string ModelNameConstStr = "SCPx500";

        // supported connections by this type of device
        private static readonly ICapConnection[] s_supportedConnections = 
        { 
			ConnectionFactory.SpoolerConnection,
            ConnectionFactory.TcpConnection
        };

        // supported options by this type of device
        private static readonly ICapOption[] s_supportedOptions = 
        {
            new EpInkSet()
        };

        private static readonly ICapStatusRequest s_statusRequest = new EpStatusRequest();

        private static readonly ICapCopyCreator s_copyCreator = new HostBasedCopyCreator();

        private static readonly ICapMaintenance s_maintenanceCapabilities = new EpMaintenance();

        /// <summary>
        /// The only per-instance state; set through MeetPersistentState.
        /// </summary>
        private IPrinterModelPersistentState _persistentState = null;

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
        /// Returns a printing object configured with the given options, separate for each caller.
        /// </summary>
        public ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            var p = new EpPrinting(ModelNameConstStr);
            p.SetOption(installed);

            return p;
        }

        public ICapMaintenance GetMaintenanceCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_maintenanceCapabilities;
        }

        /// <summary>
        /// Returns null: this model has no measurement capability and callers must handle null.
        /// </summary>
        public ICapMeasurement GetMeasurementCapabilities(
            ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return null;
        }

        public ICapStatusRequest GetStatusRequestCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_statusRequest;
        }

        /// <summary>
        /// Stores the state and returns the same object.
        /// </summary>
        public IPrinterModelPersistentState MeetPersistentState(IPrinterModelPersistentState state)
        {
            return _persistentState = state;
        }

        public IPrinterModelPersistentState PersistentState
        {
            get { return _persistentState; }
        }

        #endregion
    }
}
