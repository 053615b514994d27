/*
 * Describes the UJF-706 model to the driver layer: USB and spooler connections, no options, a
 * Mimaki status request and MiUjfPrinting capabilities, plus the persistent state given to it. The
 * capability fields are static and shared by all instances, and none of the getters vary with
 * their connection or option arguments.
 */
using System.Collections.Generic;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnShared.Mimaki.UJF706
{
    class MiModelUJF706 : IPrinterModel
    {
        private static readonly ICapConnection[] s_supportedConnections =
            {
                ConnectionFactory.UsbConnection,
                ConnectionFactory.SpoolerConnection
            };

        private static readonly ICapOption[] s_supportedOptions = { };

        private static readonly ICapStatusRequest s_statusRequest = new Capabilities.MiStatusRequest();

        private static readonly ICapCopyCreator s_copyCreator = new QUARORIO.PrnShared.Printer.HostBasedCopyCreator();

        private static readonly ICapPrinting s_printingCapabilities = new MiUjfPrinting();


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
        /// Always the shared MiUjfPrinting, which is why caliset code can cast the printer's
        /// printing capabilities to MiUjfPrinting.
        /// </summary>
        public ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_printingCapabilities;
        }

        /// <summary>
        /// Maintenance and measurement are not supported; both getters return null.
        /// </summary>
        public ICapMaintenance GetMaintenanceCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return null;
        }

        public ICapMeasurement GetMeasurementCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return null;
        }

        public ICapStatusRequest GetStatusRequestCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            return s_statusRequest;
        }

        public IPrinterModelPersistentState MeetPersistentState(IPrinterModelPersistentState state)
        {
            // The assignment's value is the stored state, returned unchanged; PersistentState
            // reads null before the first call.
            return _persistentState = state;
        }

        private IPrinterModelPersistentState _persistentState;
        public IPrinterModelPersistentState PersistentState
        {
            get { return _persistentState; }
        }

        #endregion
    }
}
