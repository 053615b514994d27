/*
 * Defines the printer models of the LEC2 family and the installed-printer types that produce them.
 * Rl2Model returns shared static objects for connections, options, status requests and
 * maintenance, and null for measurement. Each concrete model builds its own printing capabilities
 * from its model name and the installed options. Each installed-printer class gets its model from
 * DriverFactory.ModelByInstalledPrinter, keyed by its own type, and casts the result to the
 * matching model class. Persistent state is the one per-instance member; it stays null until
 * MeetPersistentState is called.
 */
#region Namespaces

using System;
using System.Collections.Generic;

using PNSC = QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using QUARORIO.PrnShared.Roland.Capabilities;

#endregion

namespace QUARORIO.PrnShared.Roland.VersaUV
{
	/// <summary>
	/// Shared base for the LEC2 models. Every member except the printing capabilities comes from
	/// static instances, so all models and instances share them.
	/// </summary>
	internal abstract class Rl2Model : PNSC.IPrinterModel
	{
		#region Static Members                                                      
		/// <summary>
		/// SupportedConnections returns this array itself rather than a copy, so every model
		/// instance and every caller sees the same elements.
		/// </summary>
		private static readonly PNSC.ICapConnection[] s_supportedConnections = { ConnectionFactory.SpoolerConnection, ConnectionFactory.TcpConnection };
		private static readonly PNSC.ICapOption[] s_supportedOptions = { new Rl2InkSet() };
		private static readonly PNSC.ICapStatusRequest s_statusRequest = new Rl2StatusRequest();
		private static readonly PNSC.ICapCopyCreator s_copyCreator = new Printer.HostBasedCopyCreator();
		private static readonly PNSC.ICapMaintenance s_maintenanceCapabilities = new Rl2Maintenance();		
		#endregion

		#region IPrinterModel     
		public PNSC.ICapConnection[] SupportedConnections { get { return s_supportedConnections; } }
		public PNSC.ICapOption[] SupportedOptions { get { return s_supportedOptions; } }

		/// <summary>
		/// The connection and the installed options are ignored here, so every caller gets the same
		/// maintenance object whatever its setup.
		/// </summary>
		public PNSC.ICapMaintenance 
		GetMaintenanceCapabilities(PNSC.ICapConnection c, IEnumerable<PNSC.ICapOption> installed) { return s_maintenanceCapabilities; }
		/// <summary>
		/// Each concrete model implements this by building an Rl2Printing from its own model name.
		/// </summary>
		public abstract PNSC.ICapPrinting 
		GetPrintingCapabilities(PNSC.ICapConnection c, IEnumerable<PNSC.ICapOption> installed);
		/* No measurement */ public PNSC.ICapMeasurement 
		GetMeasurementCapabilities(PNSC.ICapConnection c, IEnumerable<PNSC.ICapOption> installed) { return null; /* No colorimeter */ }
		/// <summary>
		/// Like maintenance, the status request object is shared across all models and does not
		/// depend on the arguments.
		/// </summary>
		public PNSC.ICapStatusRequest 
		GetStatusRequestCapabilities(PNSC.ICapConnection c, IEnumerable<PNSC.ICapOption> installed) { return s_statusRequest; }
		#endregion

	  #region PersistentStateSupport - Member Variables		
		private QUARORIO.CPTypes.Printer.IPrinterModelPersistentState _persistentState = null; // remains null when not used
		/// <summary>
		/// Stores the given state and returns it, replacing any earlier one; passing null clears
		/// it.
		/// </summary>
		public QUARORIO.CPTypes.Printer.IPrinterModelPersistentState 
		MeetPersistentState(QUARORIO.CPTypes.Printer.IPrinterModelPersistentState state)	{ return _persistentState = state; }	
		public QUARORIO.CPTypes.Printer.IPrinterModelPersistentState
		PersistentState { get { return _persistentState; } }
		#endregion
	}

  [Serializable]
  [QUARORIO.PrnShared.Common.Initialization("7A669FD3-AB18-4915-B698-7820CA63C42B", typeof(Rl2Model_300), "QUARORIO.PrnService.Driver.Roland.VersaUV.LEC2.RlInstalledPrinterExtender+Extender")]
  public class Rl2Model_300InstalledPrinter : RlInstalledPrinter
  {
      /// <summary>
      /// The explicit cast throws InvalidCastException if the factory returns a model of another
      /// type for this key; a null result passes through as null.
      /// </summary>
      protected override PNSC.IPrinterModel CreatePrinterModel()
      {
          return
              (Rl2Model_300)DriverFactory.ModelByInstalledPrinter(typeof(Rl2Model_300InstalledPrinter));
      }
  }

	internal class Rl2Model_300 : Rl2Model
	{
    #region Static Members
    /// <summary>
    /// This name is passed to every Rl2Printing built by GetPrintingCapabilities, so it decides
    /// which model's printing setup is used.
    /// </summary>
    private static string ModelNameConstStr = "LEC2-300";
    #endregion 
					
    #region ModelAbstractIf Overrides      
    public override PNSC.ICapPrinting
    GetPrintingCapabilities(PNSC.ICapConnection c, IEnumerable<PNSC.ICapOption> installed)
    {
      Rl2Printing
        be = new Rl2Printing(ModelNameConstStr);
      // A new capabilities object is built on each call, so SetOption changes it for this caller
      // only, and concurrent calls with different options do not interfere.
      be.SetOption(installed);
      return be;
    } 
    #endregion 
  }

  [Serializable]
  [QUARORIO.PrnShared.Common.Initialization("B8329913-AC64-406E-9F31-76887C66AC57", typeof(Rl2Model_330), "QUARORIO.PrnService.Driver.Roland.VersaUV.LEC2.RlInstalledPrinterExtender+Extender")]
	public class Rl2Model_330InstalledPrinter : RlInstalledPrinter
	{
        /// <summary>
        /// Same lookup as the 300 model, keyed by this installed-printer type and cast to
        /// Rl2Model_330.
        /// </summary>
        protected override PNSC.IPrinterModel CreatePrinterModel() { return (Rl2Model_330)DriverFactory.ModelByInstalledPrinter(typeof(Rl2Model_330InstalledPrinter)); }
	}

	internal class Rl2Model_330 : Rl2Model
	{
        #region Static Members                                                      
        /// <summary>
        /// This name is handed to each Rl2Printing built below, as in the 300 model.
        /// </summary>
        private static string ModelNameConstStr = "LEC2-330";
		#endregion 
					
        #region ModelAbstractIf Overrides      
		public override PNSC.ICapPrinting
		GetPrintingCapabilities(PNSC.ICapConnection c, IEnumerable<PNSC.ICapOption> installed)
		{
			Rl2Printing be = new Rl2Printing(ModelNameConstStr);
			// A new instance as in the 300 model, so installed options set here are seen only by
			// this caller.
			be.SetOption(installed);
			return be;
		} 
		#endregion 
	}

  [Serializable]
  [QUARORIO.PrnShared.Common.Initialization("2C18DED8-2531-4652-A1A6-19491916C342", typeof(Rl2Model_640), "QUARORIO.PrnService.Driver.Roland.VersaUV.LEC2.RlInstalledPrinterExtender+Extender")]
  public class Rl2Model_640InstalledPrinter : RlInstalledPrinter
  { protected override PNSC.IPrinterModel CreatePrinterModel() { return (Rl2Model_640)DriverFactory.ModelByInstalledPrinter(typeof(Rl2Model_640InstalledPrinter)); } }
}
