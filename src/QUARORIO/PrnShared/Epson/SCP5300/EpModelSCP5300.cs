/*
 * Describes one printer model to the shared printer layer: the connections and options it
 * supports, and the capability objects for a given connection and option set. Connection, option,
 * maintenance and status-request objects are static and shared by every instance and caller.
 * Printing capabilities are built per call from the installed options. Each instance also holds
 * one persistent state object, set through MeetPersistentState and read back through
 * PersistentState.
 */
using System.Collections.Generic;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Epson.SCP5300.Capabilities;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Epson.SCP5300
{
    internal class EpModelSCP5300 : IPrinterModel
    {
        /// <summary>
        /// Passed to EpPrinting for every printing capability this class creates.
        /// </summary>
        private static string ModelNameConstStr = "SCP5300";

        #region member fields

        /// <summary>
        /// Both arrays are returned by reference from the properties below, so a caller that writes
        /// into one changes it for every instance.
        /// </summary>
        private static readonly ICapConnection[] s_supportedConnections = new ICapConnection[]
        {
            ConnectionFactory.SpoolerConnection,
            ConnectionFactory.TcpConnection
        };
        private static readonly ICapOption[] s_supportedOptions = new ICapOption[]
        {
            new EpInkSet(),
        };

        private static readonly ICapStatusRequest s_statusRequest = new EpStatusRequest();
        private static readonly ICapCopyCreator s_copyCreator = new HostBasedCopyCreator();

        /// <summary>
        /// Null until MeetPersistentState is called; each model instance keeps its own.
        /// </summary>
        IPrinterModelPersistentState _persistentState;

        static readonly ICapMaintenance s_maintenanceCapabilities = new EpMaintenance();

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

        public ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // The installed options are applied to a new instance, so each caller keeps its own
            // options.
            var printingcap = new EpPrinting(ModelNameConstStr);
            printingcap.SetOption(installed);
            return printingcap;
        }

        public ICapMaintenance GetMaintenanceCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // The connection and installed options are not consulted; every call gets the same
            // shared instance.
            return s_maintenanceCapabilities;
        }

        public ICapMeasurement GetMeasurementCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // This model offers no measurement capabilities; callers must handle null.
            return null;
        }

        public ICapStatusRequest GetStatusRequestCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_statusRequest;
        }

        #endregion

        public IPrinterModelPersistentState MeetPersistentState(IPrinterModelPersistentState state)
        {
            // Stores the state and returns it.
            return _persistentState = state;
        }

        public IPrinterModelPersistentState PersistentState
        {
            get { return _persistentState; }
        }
    }
}
