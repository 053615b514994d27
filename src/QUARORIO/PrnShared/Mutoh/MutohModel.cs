/*
 * Capability set shared by Mutoh models. Every instance reports the same static connection list
 * (spooler and TCP), the one ink-set option, and the same status request and maintenance
 * capabilities, whatever connection or installed options are passed in. Printing capabilities are
 * left to each concrete model, and measurement is not offered. The persistent state is held per
 * instance and is replaced as a whole by MeetPersistentState.
 */
using System.Collections.Generic;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Mutoh.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mutoh
{
    internal abstract class MutohModel : IPrinterModel
    {
        #region Fields

        /// <summary>
        /// These static arrays are shared by all instances and returned directly by the properties,
        /// so a caller that writes into one changes it for every Mutoh model.
        /// </summary>
        static readonly ICapConnection[] s_supportedConnections =
        {
            ConnectionFactory.SpoolerConnection, ConnectionFactory.TcpConnection
        };

        static readonly ICapOption[] s_supportedOptions = {new MutohInkSet()};

        static readonly ICapStatusRequest s_statusRequest = new MutohStatusRequest();
        static readonly ICapCopyCreator s_copyCreator = new HostBasedCopyCreator();
        static readonly ICapMaintenance s_maintenanceCapabilities = new MutohMaintenance();

        #endregion

        #region Properties

        #endregion

        #region Properties

        public ICapConnection[] SupportedConnections
        {
            get { return s_supportedConnections; }
        }

        public ICapOption[] SupportedOptions
        {
            get { return s_supportedOptions; }
        }

        #endregion

        #region Methods

        public ICapMaintenance GetMaintenanceCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_maintenanceCapabilities;
        }

        /// <summary>
        /// These models offer no measurement capability, so callers must handle a null result.
        /// </summary>
        public ICapMeasurement GetMeasurementCapabilities(ICapConnection c,
                                                          IEnumerable<ICapOption> installed)
        {
            return null;
        }

        public ICapStatusRequest GetStatusRequestCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_statusRequest;
        }

        public abstract ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed);

        public IPrinterModelPersistentState PersistentState
        {
            get { return _persistentState; }
        }

        /// <summary>
        /// Stores the given state, null included, and returns it, so PersistentState then yields
        /// the same reference.
        /// </summary>
        public IPrinterModelPersistentState MeetPersistentState(IPrinterModelPersistentState state)
        {
            return _persistentState = state;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Null until MeetPersistentState is called.
        /// </summary>
        IPrinterModelPersistentState _persistentState;

        #endregion
    }
}
