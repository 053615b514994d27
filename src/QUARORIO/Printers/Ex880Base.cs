/*
 * Shared behaviour for an Epson printer family that reports status over a bidirectional channel.
 * GetConnectionList offers a spooler and a TCP/IP connection; EstablishConnection then either
 * opens the channel and starts timers polling status and ink, or defers to the base class and
 * stops polling. The timer callbacks send commands through _biDiAccessObj under _biDiAccessLock,
 * with replies going to StatusCallback and InkAmountCallback. Maintenance entries are kept
 * pointing at the access object that matches the current connection.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using BasicTools.Logging;
using QUARORIO.CP.Printer;
using QUARORIO.Localized.Resources;
using QUARORIO_PrinterRemote;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;


namespace QUARORIO.Printers
{
	using Resources = QUARORIO.Localized.Resources.Properties.Resources;

	[FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities))]
	[FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(InstanceConfigurationForCaliset))]
	[FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(PrintmodeConfigurationForCaliset))]
	[FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(JobSettings))]
	public abstract class Ex880Base : EpsonBase
	{
		/// <summary>
		/// Built lazily: InitBiDiAccessObject(false) runs first so an access object can exist
		/// before the Ex880Maintenance entry captures it. RefreshConnection and CopyData index
		/// _maintenanceList directly, so this getter or the setter must have run before them.
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", IsSubXML = true, IsOptional = true)]
		public override List<PrinterMaintenanceBase> MaintenanceList
		{
			get
			{
				if( _maintenanceList == null )
				{
					InitBiDiAccessObject(false);

					_maintenanceList = new List<PrinterMaintenanceBase>();
					if( CurrentConnection is PrinterSpoolerConnection )
						_maintenanceList.Add(new Ex880Maintenance(this, PrinterPool, _remoteAccessObj));
					else
						_maintenanceList.Add(new Ex880Maintenance(this, PrinterPool, _biDiAccessObj));
				}

				return _maintenanceList;
			}
			set { _maintenanceList = value; }
		}
		#region Connection and update status handling

		/// <summary>
		/// Built once and cached. The spooler sits at index 0 and TCP/IP at index 1; only the first
		/// call selects TCP/IP, so later calls keep whatever connection was chosen since.
		/// </summary>
		public override List<IPrinterConnectionBase> GetConnectionList()
		{
			if( _conList == null )
			{
				PrinterSpoolerConnection psc = new PrinterSpoolerConnection();
				PrinterTcpipConnection ptc   = new PrinterTcpipConnection();
				psc.ConnectionChanged      += new EventHandler<EventArgs>(OnConnectionChanged);
				ptc.ConnectionChanged      += new EventHandler<EventArgs>(OnConnectionChanged);
				
				_conList = new List<IPrinterConnectionBase>();
				_conList.Add(psc);
				_conList.Add(ptc);	
				
				// TCIPIP is primary connection, spooler is redundant connection
				_currentConnection = _conList[1];
			}
			return _conList;
		}

		/// <summary>
		/// Does nothing until InitStatus is Finished. Over TCP/IP the channel is rebuilt only when
		/// no access object exists or the address differs from _biDiAdress; otherwise the timers
		/// are left as they are. Any other connection falls through to stop both timers and close
		/// the channel, so the spooler path gets no polling.
		/// </summary>
		public override void EstablishConnection()
		{
			if( InitStatus != PrinterInitStatus.Finished )
				return;

			// Start or restart biDirectional channel and status update thread
			if( CurrentConnection is PrinterTcpipConnection )
			{
				bool biDirNotInitialised = false;
				string currentAddress = string.Empty;
				// Both values are taken in one lock so the null check and the address describe the
				// same state.
				lock( _biDiAccessLock )
				{
					biDirNotInitialised = (_biDiAccessObj == null);
					currentAddress = _biDiAdress;
				}

				// Init first or address changed
				if( biDirNotInitialised || (currentAddress != (CurrentConnection as PrinterTcpipConnection).TcpIpAddress) )
				{
					RefreshConnection();

					lock( _statusLock )
					{
						// Due time 0 makes the first poll run at once; an existing timer is
						// restarted rather than replaced, so only one status timer exists.
						if( _statusTimer == null )
							_statusTimer = new Timer(UpdateStatusData, null, 0, STATUS_UPDATE_TIME_MS);
						else
							_statusTimer.Change(0, STATUS_UPDATE_TIME_MS);
					}

					lock( _inkLock )
					{
						if( _inkTimer == null )
                           _inkTimer = new Timer(UpdateInkData, null, 0, INK_UPDATE_TIME_MS);
                       else
                           _inkTimer.Change(0, INK_UPDATE_TIME_MS); 
					}
				}
				return;
			}
			else if( CurrentConnection is PrinterSpoolerConnection )
			{
				// Handled by base class
				base.EstablishConnection();
				RefreshConnection();
			}

			// Stop status update thread
			lock( _statusLock )
			{
				if( _statusTimer != null )
				{
					_statusTimer.Dispose();
					_statusTimer = null;
				}
			}
			lock( _inkLock )
			{
				if( _inkTimer != null )
				{
					_inkTimer.Dispose();
					_inkTimer = null;
				}
			}

			CheckErrorState(PrinterErrorStatus.NoError);

			// Close biDirectional channel
			CloseBiDiConnection();
		}

		/// <summary>
		/// BiDirMode forces a fresh access object, the four listed statuses close it, and any other
		/// status leaves it alone. Each Ex880Maintenance entry is then handed the object for the
		/// current connection, which after a close is null.
		/// </summary>
		private void RefreshConnection()
		{
			var biDirInfoStatus = CheckBiDiConnectionConditions(true);
			if( biDirInfoStatus == BiDirInfoStatus.BiDirMode )
			{
				InitBiDiAccessObject(true);
			}
			else if( biDirInfoStatus == BiDirInfoStatus.RemoteAccessMode ||
					 biDirInfoStatus == BiDirInfoStatus.Unknown ||
					 biDirInfoStatus == BiDirInfoStatus.ErrorState ||
					 biDirInfoStatus == BiDirInfoStatus.NoStatusInfoAvailable )
			{
				// Close biDirectional channel
				CloseBiDiConnection();
			}

			for(int i = 0; i < _maintenanceList.Count; i++)
			{
				if(_maintenanceList[i] is Ex880Maintenance)
				{
					if( CurrentConnection is PrinterSpoolerConnection )
				    {
						(_maintenanceList[i] as Ex880Maintenance).UpdateRemoteAccessObject(_remoteAccessObj);
				    }
					else
					{
						(_maintenanceList[i] as Ex880Maintenance).UpdateRemoteAccessObject(_biDiAccessObj);
					}
				}
			}
		}

		/// <summary>
		/// Expects from to be an Ex880Base. A duplicate keeps its own bidirectional object but
		/// still takes the address and remote object; maintenance entries get the source's objects,
		/// not this instance's fields.
		/// </summary>
		public override void CopyData(PrinterBase from)
		{
			base.CopyData(from);

			// Copy values
			Ex880Base fromPrinter = from as Ex880Base;
			_biDiAdress = fromPrinter._biDiAdress;

			if( !_isDuplicate )
				_biDiAccessObj = fromPrinter._biDiAccessObj;
			
			_remoteAccessObj = fromPrinter._remoteAccessObj;
			
			for(int i = 0; i < _maintenanceList.Count; i++)
			{
				if(_maintenanceList[i] is Ex880Maintenance)
				{
					if( CurrentConnection is PrinterSpoolerConnection )
				    {
						(_maintenanceList[i] as Ex880Maintenance).UpdateRemoteAccessObject(fromPrinter._remoteAccessObj);
				    }
					else
					{
						(_maintenanceList[i] as Ex880Maintenance).UpdateRemoteAccessObject(fromPrinter._biDiAccessObj);
					}
				}
			}
		}

		/// <summary>
		/// Nulling each timer after Dispose lets EstablishConnection create a new one later instead
		/// of calling Change on a disposed timer.
		/// </summary>
		public override void DisposeStatusAndInkUpdateTimer()
		{
			lock( _statusLock )
			{
				if( _statusTimer != null )
				{
					_statusTimer.Dispose();
					_statusTimer = null;
				}
			}
			lock( _inkLock )
			{
				if( _inkTimer != null )
				{
					_inkTimer.Dispose();
					_inkTimer = null;
				}
			}
			base.DisposeStatusAndInkUpdateTimer();
		}

		protected override Boolean OpenDeviceByUSB( ref String initXML )
		{
			return true;
		}
		#endregion

		#region Helper methods for BiDir communication

		/// <summary>
		/// Returns true only in BiDirMode with an access object present afterwards; without force
		/// an existing object is reused, so each status tick can call this cheaply. On an exception
		/// the object is cleared, the online status becomes OfflineByError and false is returned.
		/// Outside BiDirMode every path returns false, and a spooler with a non-empty name gets a
		/// new _remoteAccessObj on each call.
		/// </summary>
		private bool InitBiDiAccessObject(bool force)
		{
			var biDirInfoStatus = CheckBiDiConnectionConditions(true);
			if (biDirInfoStatus == BiDirInfoStatus.BiDirMode)
			{
				lock( _biDiAccessLock )
				{
					if( force || _biDiAccessObj == null )
					{
						try
						{
							if( _biDiAccessObj != null )
							{
								_biDiAccessObj.cancel();
								_biDiAccessObj.close();
							}

							_biDiAccessObj = new QUARORIO_CPrinterRemote();
							_biDiAccessObj.init(GetInitXML(), true);
						}
						catch( Exception e )
						{
							this.Trace(TraceLevels.Error, "Ex880Base::InitBiDiAccessObject(): " + e.Message);
							_biDiAccessObj = null;
							_biDiOnlineStatus = BiDirInfoOnlineStatus.OfflineByError;
							
							return false;
						}
					}
				}
			}
			else
			{
				CloseBiDiConnection();
				if (CurrentConnection is PrinterSpoolerConnection)
				{
					if (String.IsNullOrEmpty((CurrentConnection as PrinterSpoolerConnection).Spooler))
					{
						return false;
					}

					_remoteAccessObj = new QUARORIO_CPrinterRemote();
					_remoteAccessObj.init(GetInitXML(), true);
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// Cancel precedes close; the field is nulled either way, so repeated calls have no further
		/// effect.
		/// </summary>
		private void CloseBiDiConnection()
		{
			lock( _biDiAccessLock )
			{
				if( _biDiAccessObj != null )
				{
					_biDiAccessObj.cancel();
					_biDiAccessObj.close();
				}
				_biDiAccessObj = null;
			}
		}
		#endregion

		#region Helper methods for printer status and ink data

		/// <summary>
		/// The timer is stopped with Change(-1, -1) so ticks cannot overlap while a command is
		/// pending. On failure the printer is marked offline and the timer rearmed after
		/// STATUS_UPDATE_TIME_MS; on success this method leaves it stopped.
		/// </summary>
		private void UpdateStatusData(object state)
		{
			if (Thread.CurrentThread.Name == null)
				Thread.CurrentThread.Name = "PingStatusThread";

			lock( _statusLock )
				if( _statusTimer != null ) _statusTimer.Change(-1, -1);

			if( !UpdateStatus() )
			{
				// Error Path
				lock( _statusLock )
				{
					_printStatus   = PrinterStatusEnum.NotConnectedOffline;
					_printerError  = PrinterErrorStatus.NoCommunicationToPrinter;
					if( _statusTimer != null ) _statusTimer.Change(STATUS_UPDATE_TIME_MS,STATUS_UPDATE_TIME_MS);
				}

				CheckErrorState(PrinterErrorStatus.NoCommunicationToPrinter);
			}
		}

		/// <summary>
		/// Sends the status command asynchronously while holding _biDiAccessLock, so no close or
		/// other send runs in between. Every failure, exceptions included, returns false so the
		/// caller's error path runs.
		/// </summary>
		private bool UpdateStatus()
		{
			try
			{
				if( !InitBiDiAccessObject(false) )
					return false;

				String commandData = GetCommandXML(PRINT_STATUS_COMMAND, null);
				lock( _biDiAccessLock )
				{
					QUARORIO_ERROR err = _biDiAccessObj.sendCmdEx(ref commandData, true, true, new fAsyncSend(StatusCallback), REMOTE_TIME_OUT);
					if( err != QUARORIO_ERROR.QUARORIO_SUCCESS )
					{
						TraceIf(err == QUARORIO_ERROR.QUARORIO_RET_NO_STATUS_INFO, TraceLevels.Info, _snmpErrorStr);
						TraceIf(err != QUARORIO_ERROR.QUARORIO_RET_NO_STATUS_INFO, TraceLevels.Error, err.ToString());
						return false;
					}
				}
			}
			catch( QUARORIO_Exception e )
			{
				Trace(e, string.Format("Ex880Base UpdateStatus() failed: {0}", e.QUARORIO_Err));

				return false;
			}
			catch( Exception e )
			{
				Trace(e, "Ex880Base UpdateStatus() failed");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Same stop-and-rearm pattern as the status timer, but a failure only rearms the timer and
		/// changes no printer status.
		/// </summary>
		private void UpdateInkData(object state)
		{
			if (Thread.CurrentThread.Name == null)
				Thread.CurrentThread.Name = "InkDataThread";
			lock( _inkLock )
				if( _inkTimer != null ) _inkTimer.Change(-1, -1);

			if( !UpdateInkAmount() )
			{
				// Error Path
				lock( _inkLock )
				{
					if( _inkTimer != null )
						_inkTimer.Change(INK_UPDATE_TIME_MS, INK_UPDATE_TIME_MS);
				}
			}
		}

		/// <summary>
		/// Sends only when _biDiOnlineStatus is OnLine. It never creates the access object, so ink
		/// polling depends on the status path having done so; a null object at send time throws and
		/// is caught as false.
		/// </summary>
		private bool UpdateInkAmount()
		{
			try
			{
				lock( _biDiLock )
				{
					if( _biDiOnlineStatus != BiDirInfoOnlineStatus.OnLine )
						return false;
				}

				// Start update ink data
				String commandData = GetCommandXML(INK_STATUS_COMMAND, null);
				lock( _biDiAccessLock )
				{
					QUARORIO_ERROR err = _biDiAccessObj.sendCmdEx(ref commandData, true, true, new fAsyncSend(InkAmountCallback), REMOTE_TIME_OUT);
					if( err != QUARORIO_ERROR.QUARORIO_SUCCESS )
					{
						return false;
					}
				}
			}
			catch( QUARORIO_Exception e )
			{
				Trace(e, "Ex880Base UpdateInkAmount() failed");
				return false;
			}
			catch( Exception e )
			{
				Trace(e, "Ex880Base UpdateInkAmount() failed");
				return false;
			}

			// Default Return Path
			return true;
		}

		/// <summary>
		/// This and the next three getters read under _statusLock, the lock UpdateStatusData holds
		/// when it writes _printStatus and _printerError.
		/// </summary>
		public override PrinterStatusEnum PrintStatus
		{
			get
			{
				lock( _statusLock ) return _printStatus;
			}
		}

		public override PrinterErrorStatus PrinterError
		{
			get
			{
				lock( _statusLock ) return _printerError;
			}
		}

		public override string PrinterSerialNumber
		{
			get
			{
				lock( _statusLock ) return _serialNumber;
			}
		}

		public override string PrinterFirmwareVersion
		{
			get
			{
				lock( _statusLock ) return _firmwareVersion;
			}
		}

		/// <summary>
		/// Derived only from GetStatus, not from _biDiOnlineStatus: BiDirMode gives OnLine, every
		/// other status OfflineByError.
		/// </summary>
		public override BiDirInfoOnlineStatus GetOnLineStatus()
		{
			BiDirInfoOnlineStatus bios = BiDirInfoOnlineStatus.OfflineByError;
			if( GetStatus() == BiDirInfoStatus.BiDirMode )
				bios = BiDirInfoOnlineStatus.OnLine;

			return bios;
		}

		/// <summary>
		/// The spooler yields RemoteAccessMode whether or not an object exists; otherwise BiDirMode
		/// just when _biDiAccessObj is set, else ErrorState.
		/// </summary>
		public override BiDirInfoStatus GetStatus()
		{
			BiDirInfoStatus bis = BiDirInfoStatus.ErrorState;
			if( CurrentConnection is PrinterSpoolerConnection )
				bis = BiDirInfoStatus.RemoteAccessMode;
			else
				if( _biDiAccessObj != null )
				bis = BiDirInfoStatus.BiDirMode;
			return bis;
		}

		/// <summary>
		/// Returns the _inkInfo list itself, not a copy; the lock only covers reading the
		/// reference.
		/// </summary>
		public override List<InkBiDirItem> GetInks()
		{
			lock( _inkLock )
				return _inkInfo;
		}
		#endregion

		#region BiDir PrinterModelCapabilities discriptive class
		public new class PrinterModelCapabilities : EpsonBase.PrinterModelCapabilities
		{
			public override bool IsBiDirPrinter()
			{
				return true;
			}

            public override bool HorizBorderlessWithoutVertical
			{
				get {return true;}
			}
		}

		#endregion

		#region BiDir InstanceConfigurationForCaliset discriptive class

		public new class InstanceConfigurationForCaliset : PrinterBase.InstanceConfigurationForCaliset
		{
			/// <summary>
			/// As a side effect an out-of-range _ink is reset to 0, e.g. 3 becomes 0.
			/// </summary>
			public override QUARORIOPropertyItemCollection GetInks(object target, System.Reflection.PropertyInfo property)
			{
				QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();
				ret.Add(Resources.InkCol_PhotoBlack, 0);
				ret.Add(Resources.InkCol_MatteBlack, 1);

				if( _ink < 0 || _ink > 1 )
					_ink = 0;

				return ret;
			}

		}
		#endregion

		#region BiDir PrintmodeConfigurationForCaliset discriptive class

		public new class PrintmodeConfigurationForCaliset : EpsonBase.PrintmodeConfigurationForCaliset
		{
			/// <summary>
			/// A _mode of 2, 3, below 0 or above 5 is reset to 1 before SetDefaultMode sees the
			/// list, e.g. 3 becomes 1.
			/// </summary>
			public override QUARORIOPropertyItemCollection GetModes(object target, System.Reflection.PropertyInfo property)
			{
				QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();
				ret.Add(Resources.Resolution_360dpi, 0);
				ret.Add(Resources.Resolution_360x720dpi, 4);
				ret.Add(Resources.Resolution_720dpi, 1);
				ret.Add(Resources.Resolution_1440x720dpi, 5);

				if( _mode < 0 || _mode > 5 || _mode == 2 || _mode == 3 )
					_mode = 1;

				SetDefaultMode(ret);

				return ret;
			}

			/// <summary>
			/// Four colours are offered only in mode 1; _color falls back to eight colours when it
			/// is neither value or is four colours outside mode 1, e.g. mode 5 with four colours.
			/// </summary>
			public override QUARORIOPropertyItemCollection GetColors(object target, System.Reflection.PropertyInfo property)
			{
				QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();

				if( _mode == 1 )
					ret.Add(Resources.ColMode_4c, ColorModes.mode4Colors);

				ret.Add(Resources.ColMode_8c, ColorModes.mode8Colors);

				if( (_color != ColorModes.mode8Colors && _color != ColorModes.mode4Colors) || ((_mode != 1) && (_color == ColorModes.mode4Colors)) )
					_color = ColorModes.mode8Colors;

				return ret;
			}

			/// <summary>
			/// Res holds one value, so mode 4 (360x720) reports 360 and mode 5 (1440x720) reports
			/// 720; unlisted modes also report 720.
			/// </summary>
			public override void SetResolution(ref Resolution resObj)
			{
				if( resObj == null ) return;
				resObj.Unit = ResUnit.dpi;

				switch( _mode )
				{
					case 0: case 4:
						resObj.Res = 360.0; return;
					case 1: case 5:
						resObj.Res = 720.0; return;
					default:
						resObj.Res = 720.0; return;
				}
			}

			public override bool IsFormProofAvailable()
			{
				return false;
			}

			public override bool IsDotProofAvailable()
			{
				if( _mode == 1 )
					return true;
				else
					return false;
			}

		}
		#endregion

		#region biDirectional JobSettings discriptive class
		/// <summary>
		/// Adds nothing to EpsonBase.JobSettings; it exists so the class attribute can register a
		/// JobSettings type for this family.
		/// </summary>
		public new class JobSettings : EpsonBase.JobSettings
		{
		}

		#endregion
	}
}
