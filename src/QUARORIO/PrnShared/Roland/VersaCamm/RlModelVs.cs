/*
 * Describes a VersaCamm printer model by handing out capability objects. The printing, maintenance
 * and status getters each return one static instance shared by all model objects, and none of them
 * reads the connection or installed options passed in, while the measurement getter returns null.
 * Only the persistent state belongs to each instance: MeetPersistentState stores it,
 * PersistentState reads it back, and it stays null until that call.
 */
using System.Collections.Generic;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Roland.Capabilities;
using QUARORIO.PrnShared.Roland.VersaCamm.Capabilities;

namespace QUARORIO.PrnShared.Roland.VersaCamm
{
    class RlModelVs : IPrinterModel
    {
        public ICapConnection[] SupportedConnections
        {
            get { return s_supportedConnections; }
        }
        public ICapOption[] SupportedOptions
        {
            get { return s_supportedOptions; }
        }
        /// <summary>
        /// This is the only virtual getter; here it returns the shared RlPrinting instance whatever
        /// the arguments.
        /// </summary>
        public virtual ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }
        public ICapMaintenance GetMaintenanceCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_maintenanceCapabilities;
        }
        public ICapMeasurement GetMeasurementCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // no special one
            return null;
        }
        public ICapStatusRequest GetStatusRequestCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_statusRequest;
        }

        /// <summary>
        /// Assigns the field and returns the stored value, so the caller gets back the object it
        /// passed, null included.
        /// </summary>
        public IPrinterModelPersistentState MeetPersistentState(IPrinterModelPersistentState state)
        {
            return _persistentState = state;
        }

        public IPrinterModelPersistentState PersistentState
        {
            get { return _persistentState; }
        }
        IPrinterModelPersistentState _persistentState;

        /// <summary>
        /// Spooler and TCP are the connections offered, and SupportedOptions lists no options.
        /// </summary>
        static readonly ICapConnection[] s_supportedConnections = {
            ConnectionFactory.SpoolerConnection,
            ConnectionFactory.TcpConnection
            };
        static readonly ICapOption[] s_supportedOptions = { };
        static readonly ICapStatusRequest s_statusRequest = new RlStatusRequest();
        static readonly ICapCopyCreator s_copyCreator = new HostBasedCopyCreator();

        static readonly ICapPrinting s_printingCapabilities = new RlPrinting();
        static readonly ICapMaintenance s_maintenanceCapabilities = new RlMaintenance();
    }
}
