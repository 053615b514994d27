using System.Collections.Generic;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.HP.LFP.Capabilities;

namespace QUARORIO.PrnShared.HP.LFP
{
	/// <summary>
	/// Model of the HP DesignJet Z printers: network and spooler connection, the papers and print
	/// modes of the Z configuration, head clean and nozzle checks, printer status.
	/// </summary>
	class HPLFPZx : IPrinterModel
	{
		private static readonly ICapConnection[] s_supportedConnections =
				new ICapConnection[] { ConnectionFactory.TcpConnection, ConnectionFactory.SpoolerConnection };
		private static readonly ICapOption[] s_supportedOptions = new ICapOption[] { };
		private static readonly HPMaintenance s_maintenance = new HPMaintenance();
		private static readonly HPStatusRequest s_statusRequest = new HPStatusRequest();

		/// <summary>
		/// No model name: the configuration's model is taken.
		/// </summary>
		private static readonly HPPrinting s_printingCapabilities = new HPPrinting(null);

		private IPrinterModelPersistentState _persistentState;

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
			return s_printingCapabilities;
		}

		public ICapMaintenance GetMaintenanceCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
		{
			return s_maintenance;
		}

		/// <summary>
		/// The measurement is handled by the print service; the model offers none.
		/// </summary>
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
			return _persistentState = state;
		}

		public IPrinterModelPersistentState PersistentState
		{
			get { return _persistentState; }
		}
	}
}
