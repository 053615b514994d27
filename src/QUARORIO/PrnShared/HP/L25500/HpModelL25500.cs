/*
 * Describes what the L25500 model offers: TCP and spooler connections, no options, and fixed
 * printing and status-request capabilities. Maintenance and measurement capabilities come back
 * null. All capability objects are static and shared by every instance, and the only per-instance
 * state is the persistent state handed in through MeetPersistentState.
 */
using QUARORIO.CPTypes.Printer;

using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;

using QUARORIO.PrnShared.HP.L25500.Capabilities;

namespace QUARORIO.PrnShared.HP.L25500
{
	class HpModelL25500 : IPrinterModel
	{
		private IPrinterModelPersistentState _persistentState;

		private static readonly ICapConnection[] s_supportedConnections = 
				new ICapConnection[] { ConnectionFactory.TcpConnection, ConnectionFactory.SpoolerConnection };

		private static readonly ICapOption[] s_supportedOptions = new ICapOption[] { };
		private static readonly HpStatusRequest s_statusRequest = new HpStatusRequest();
		private static readonly HpCopyCreator s_copyCreator = new HpCopyCreator();
		private static readonly HpPrinting s_printingCapabilities = new HpPrinting();
		public static readonly string s_printerModel = "HP Designjet L25500 60";

		#region IPrinterModel Members

		/// <summary>
		/// Returns the shared static array itself, so a change to one of its elements is seen by
		/// every instance.
		/// </summary>
		public ICapConnection[] SupportedConnections
		{
			get
			{
				return s_supportedConnections;
			}
		}

		public ICapOption[] SupportedOptions
		{
			get
			{
				return s_supportedOptions;
			}
		}

		/// <summary>
		/// Neither the connection nor the installed options are consulted, so every call gets the
		/// same shared object.
		/// </summary>
		public ICapPrinting GetPrintingCapabilities(ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
		{
			return s_printingCapabilities;
		}

		public ICapMaintenance GetMaintenanceCapabilities(ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
		{
			return null;
		}

		public ICapMeasurement GetMeasurementCapabilities(ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
		{
			return null;
		}

		public ICapStatusRequest GetStatusRequestCapabilities(ICapConnection c, System.Collections.Generic.IEnumerable<ICapOption> installed)
		{
			return s_statusRequest;
		}

		/// <summary>
		/// Stores the state and returns that same object, which PersistentState then reports.
		/// Before the first call, PersistentState is null.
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
