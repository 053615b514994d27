/*
 * Describes the printer model: its connections, options, status requests, maintenance and printing
 * capabilities. Every getter except GetPrintingCapabilities returns a static object or null and
 * ignores its connection and option arguments. GetPrintingCapabilities builds a fresh EpPrinting
 * named with the model name string. The persistent state is the one per-instance value, set by
 * MeetPersistentState and read back by PersistentState.
 */
using System.Collections.Generic;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Capabilities;

using ConnectionFactory = QUARORIO.PrnShared.Common.Capabilities.ConnectionFactory;

namespace QUARORIO.PrnShared.Epson.SCP20500
{
    /// <summary>
    /// Model definition for SCP20500. Its capability objects other than the configured printing
    /// object are static and shared by every printer of this model.
    /// </summary>
    class EpModelSCP20500 : IPrinterModel
    {
        /// <summary>
        /// Passed as the model name to each new EpPrinting.
        /// </summary>
        private static string ModelNameConstStr = "SCP20500";

        private static readonly ICapConnection[] s_supportedConnections = new[] { ConnectionFactory.SpoolerConnection, ConnectionFactory.TcpConnection };
        /// <summary>
        /// The one option offered is an EpInkSet built with the parameterless constructor, so no
        /// name is set on it here.
        /// </summary>
        private static readonly ICapOption[] s_supportedOptions = new[] { new Capabilities.EpInkSet() };
        private static readonly ICapStatusRequest s_statusRequest = new Capabilities.EpStatusRequest();
        private static readonly ICapCopyCreator s_copyCreator = new Printer.HostBasedCopyCreator();
        private static readonly ICapMaintenance s_maintenanceCapabilities = new Capabilities.EpMaintenance();
        private IPrinterModelPersistentState _persistentState;

        #region IPrinterModel

        public ICapConnection[] SupportedConnections
        {
            get { return s_supportedConnections; }
        }

        public ICapOption[] SupportedOptions
        {
            get { return s_supportedOptions; }
        }

        /// <summary>
        /// Sets the installed options on a new EpPrinting instance, so each caller gets its own
        /// options.
        /// </summary>
        public ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            Capabilities.EpPrinting printingCap = new Capabilities.EpPrinting(ModelNameConstStr);
            printingCap.SetOption(installed);
            return printingCap;
        }

        public ICapMaintenance GetMaintenanceCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_maintenanceCapabilities;
        }

        /// <summary>
        /// This model reports no measurement capability; callers get null and must handle it.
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
        /// Stores the given state and returns that same object, so passing null clears it;
        /// PersistentState stays null until this is called.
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
