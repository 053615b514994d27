using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.Threading;
using System.IO;
using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;
using BasicTools.Util;
using BasicTools.Logging;
using QUARORIO.CP.Job;
using QUARORIO.CP.CaliContainers;
using QUARORIO.BasicTypes.States;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.Geometrics;
using QUARORIO.CPTypes.JobTemplate;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.Printers.Epson.x900;
using QUARORIO.CPTypes;

namespace QUARORIO.Printers
{
	[FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(ESCPx0000Base.PrinterModelCapabilities))]
	[FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(ESCPx0000Base.InstanceConfigurationForCaliset))]
	[FactoryProductVariant(typeof(PrinterBase.MediaConfiguration), typeof(ESCPx0000Base.MediaConfiguration))]
	[FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(ESCPx0000Base.PrintmodeConfigurationForCaliset))]
	[FactoryProductVariant(typeof(IAdvancedPaper), typeof(Ex900AdvancedPaperNG))]
	[FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(EpsonBase.JobSettings))]

	public abstract class ESCPx0000Base : EpsonBase, IESCPx0000CalibrationData
	{
        #region Constants

		protected const string ORANGE_STR = "o";
		protected const string GREEN_STR = "g";
		protected const string VIOLET_STR = "v";

		#endregion

        #region Constructor

		public ESCPx0000Base()
		{
			_calibrationJobTID = JobTemplateIDs.Ex900CalibrationJobTID;
		}

		#endregion

        #region ESCPx0000 Spec Methods

		public bool IsCalibrationDataMissing(string appDataDir, string nameNoExtension)
		{
			// appDataDir is joined directly, so it must already end with a path separator. Both
			// calibration files must exist, otherwise the data counts as missing.
			string mainName = appDataDir + "Calibrations\\Epson\\SCPx0000\\" + nameNoExtension;
			string calibrateFile1 = mainName + ".HC1";
			string calibrateFile2 = mainName + ".BZ1";

			if ((!File.Exists(calibrateFile1)) || (!File.Exists(calibrateFile2)))
			{
				return true;		//data missing
			}
			return false;			//Existing
		}

		#endregion

        #region Printer Specific 

		/// <summary>
		/// Read the PrintMode ID from the printer specific xml
		/// </summary>
		/// <returns>A valid GUID or Guid.Empty if not found</returns>
		private static Guid GetPrintModeID(string printerSettingsXml)
		{
			XmlDocument xmlUtil = new XmlDocument();
			xmlUtil.LoadXml(printerSettingsXml);

			XmlNode printerSpecsNode = XmlTool.GetXmlNode(xmlUtil.DocumentElement, BraraNexXmlDoc.PrinterSpecsElement);
			// This only traces. A null node is passed on to ReadXmlNode as it is.
			StaticTraceIf(printerSpecsNode == null, TraceLevels.Verbose, "printerSpecsNode is null");

			string sPrintMode = XmlTool.ReadXmlNode(printerSpecsNode, "PrintMode");
			if (string.IsNullOrEmpty(sPrintMode))
			{
				return Guid.Empty;
			}

			// A value that is not empty but is malformed throws FormatException here. It is not
			// mapped to Guid.Empty.
			Guid parsedGuid = new Guid(sPrintMode);
			return parsedGuid;
		}

		#endregion

        #region Printer Specific (Connection)

		public override List<IPrinterConnectionBase> GetConnectionList()
		{
			if (_conList == null)
			{
				_conList = new List<IPrinterConnectionBase>();
				PrinterSpoolerConnection conSpooler = new PrinterSpoolerConnection();
				conSpooler.ConnectionChanged += OnConnectionChanged;
				PrinterTcpipConnection conTcpip = new PrinterTcpipConnection();
				conTcpip.ConnectionChanged += OnConnectionChanged;
				_conList.Add(conSpooler);
				_conList.Add(conTcpip);
				// The TCP/IP connection, the second entry, becomes the default connection for a
				// new list.
				_currentConnection = _conList[1];
			}
			return _conList;
		}

		public override void EstablishConnection()
		{
			if (InitStatus != PrinterInitStatus.InitializedAlright)
				return;

			if (CurrentConnection is PrinterTcpipConnection)
			{
				bool currentlyConnected = false;
				string currentAddress = string.Empty;
				lock (_biDiAccessLock)
				{
					currentlyConnected = (_biDiAccessObj != null);
					currentAddress = _biDiAdress;
				}

				// Reconnects and restarts both poll timers immediately, but only when there is no
				// live access object or the configured address has changed. Otherwise the running
				// connection is left alone.
				if (!(currentlyConnected) || currentAddress != ((PrinterTcpipConnection)CurrentConnection).TcpIpAddress)
				{
					RefreshConnection();
					lock (_statusLock)
					{
						if (_statusTimer == null)
							_statusTimer = new Timer(UpdateStatusData, null, 0, STATUS_UPDATE_TIME_MS);
						else
							_statusTimer.Change(0, STATUS_UPDATE_TIME_MS);
					}
					lock (_inkLock)
					{
						if (_inkTimer == null)
							_inkTimer = new Timer(UpdateInkData, null, 0, INK_UPDATE_TIME_MS);
						else
							_inkTimer.Change(0, INK_UPDATE_TIME_MS);
					}
				}
			}
			else
			{
				if (CurrentConnection is PrinterSpoolerConnection)
				{
					base.EstablishConnection();
					RefreshConnection();
				}

				// Any connection type other than TCP/IP stops polling, clears the error state and
				// drops the bidirectional object. The spooler path refreshes first and then closes
				// the object anyway.
				lock (_statusLock)
				{
					if (_statusTimer != null)
					{
						_statusTimer.Dispose();
						_statusTimer = null;
					}
				}
				lock (_inkLock)
				{
					if (_inkTimer != null)
					{
						_inkTimer.Dispose();
						_inkTimer = null;
					}
				}
				CheckErrorState(PrinterErrorStatus.NoError);
				CloseBiDiConnection();
			}
		}

		private void RefreshConnection()
		{
			BiDirInfoStatus status = CheckBiDiConnectionConditions(true);
			if (status != BiDirInfoStatus.Available)
			{
				// Only these four statuses close the connection. Other non-normal statuses leave
				// the existing access object in place.
				if (status == BiDirInfoStatus.StateDeviceSelectedButPrnPortNotInitialized ||
					status == BiDirInfoStatus.PortNameInPrnSettingsConflict ||
					status == BiDirInfoStatus.OpenPrinterFailed ||
					status == BiDirInfoStatus.SPLIOPathMissing)
				{
					CloseBiDiConnection();
				}
			}
			else
			{
				InitBiDiAccessObject(true);
			}

			//we have to update the communication object in the maintenance if we reectablished the connection
			if (_maintenanceList != null)
			for (int i = 0; i < _maintenanceList.Count; i++)
			{
				if (_maintenanceList[i] is ESCPx0000Maintenance)
				{
					if (CurrentConnection is PrinterSpoolerConnection)
					{
						((ESCPx0000Maintenance)_maintenanceList[i]).UpdateRemoteAccessObject(_remoteAccessObj);
					}else
					{
						((ESCPx0000Maintenance)_maintenanceList[i]).UpdateRemoteAccessObject(_biDiAccessObj);
					}
				}
			}
		}


		#endregion

        #region Printer Specific (Copy/Dispose)

		/// <summary>
		/// Copies the data to the current active Printer object.
		/// </summary>
		/// <param name="from">The source.</param>
		public override void CopyData(PrinterBase from)
		{
			base.CopyData(from);

			// The source must be an ESCPx0000Base. Any other type gives null and the next line
			// throws.
			ESCPx0000Base srcPrinter = from as ESCPx0000Base;

			// Both printer objects share the same communication instances after the copy. Nothing
			// is duplicated.
			_biDiAdress = srcPrinter._biDiAdress;
			_biDiAccessObj = srcPrinter._biDiAccessObj;
			_remoteAccessObj = srcPrinter._remoteAccessObj;

			_maintenanceFct = srcPrinter.MaintenanceFct;

			if (_maintenanceList != null)
			{
				for (int i = 0; i < _maintenanceList.Count; i++)
				{
					if (_maintenanceList[i] is ESCPx0000Maintenance)
					{
						if (CurrentConnection is PrinterSpoolerConnection)
						{
							((ESCPx0000Maintenance)_maintenanceList[i]).UpdateRemoteAccessObject(srcPrinter._remoteAccessObj);
						}else
						{
							((ESCPx0000Maintenance)_maintenanceList[i]).UpdateRemoteAccessObject(srcPrinter._biDiAccessObj);
						}
					}
				}
			}

		}

		/// <summary>
		/// Disposes the status and update ink timer.
		/// </summary>
		public override void DisposeStatusAndInkUpdateTimer()
		{
			lock (_statusLock)
			{
				if (_statusTimer != null)
				{
					_statusTimer.Dispose();
					_statusTimer = null;
				}
			}
			lock (_inkLock)
			{
				if (_inkTimer != null)
				{
					_inkTimer.Dispose();
					_inkTimer = null;
				}
			}
			base.DisposeStatusAndInkUpdateTimer();
		}

		#endregion

        #region Printer Specific (Open Device)

		protected override bool OpenDeviceByUSB(ref string initXML)
		{
			return true;
		}

		#endregion

        #region Printer Specific (Maintenance)

		[QUARORIODisplayAttribute("Maintenance Function", "Auto Calibration", "AutoCali Wizard maintenance function.", SourceName = "GetMaintenanceFct",
			Priority = 5, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "MaintencanceFct_MaintenanceFuction", CategoryNameSearchValue = "AutoCalibration_PropertyGroup",
			DisplayDescriptionSearchValue = "MaintencanceFct_MaintenanceFuctionDescription")]
		[QUARORIOEnumGroup("AutoCalibration")]
		[QUARORIOXmlSerializeProperty(NodePath = BraraNexXmlDoc.ExtraElement + "|" + BraraNexXmlDoc.PrinterSpecsElement, NodeName = "MaintenanceFunction")]
		public override MaintenanceFunctions MaintenanceFct
		{
			get
			{
				return _maintenanceFct;
			}
			set
			{
				_maintenanceFct = value;
			}
		}

		public override QUARORIOPropertyItemCollection GetMaintenanceFct(object target, PropertyInfo property)
		{
			return new QUARORIOPropertyItemCollection() { { Localized.Resources.Properties.Resources.MaintencanceFct_No, MaintenanceFunctions.No },
                                                                                        { Localized.Resources.Properties.Resources.AutoNozzleClean, MaintenanceFunctions.ClnInkAllFull },
                                                                                        { Localized.Resources.Properties.Resources.SmartNozzleClean, MaintenanceFunctions.SmartMaintenance } };
		}

		[QUARORIOXmlSerializeProperty(NodePath = BraraNexXmlDoc.ExtraElement + "|" + BraraNexXmlDoc.PrinterSpecsElement, IsSubXML = true, IsOptional = true)]
		public override List<PrinterMaintenanceBase> MaintenanceList
		{
			get
			{
				// On first access this creates one maintenance object, bound to the communication
				// object of the current connection type. The init result is ignored, so the object
				// passed in may be null.
				if (_maintenanceList == null)
				{
					InitBiDiAccessObject(false);
					_maintenanceList = new List<PrinterMaintenanceBase>();
					if (CurrentConnection is PrinterSpoolerConnection)
					{
						_maintenanceList.Add(new ESCPx0000Maintenance(this, PrinterPool, _remoteAccessObj));
					}
					else
					{
						_maintenanceList.Add(new ESCPx0000Maintenance(this, PrinterPool, _biDiAccessObj));
					}
				}

				return _maintenanceList;
			}
			set
			{
				_maintenanceList = value;
			}
		}

		#endregion

        #region Printer Specific (BiDirectional Acess)

		protected bool InitBiDiAccessObject(bool force)
		{
			BiDirInfoStatus status = CheckBiDiConnectionConditions(true);

			// Any non-normal status closes the bidirectional object and returns false. For a
			// spooler connection with a spooler name set, a remote object is still created for
			// maintenance.
			if (status != BiDirInfoStatus.Available)
			{
				CloseBiDiConnection();
				if (CurrentConnection is PrinterSpoolerConnection)
				{
					string spooler = (CurrentConnection as PrinterSpoolerConnection).Spooler;
					if (string.IsNullOrEmpty(spooler))
					{
						return false;
					}

					_remoteAccessObj = new QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote();
					_remoteAccessObj.init(GetInitXML(), true);
				}
				return false;

			}

			lock (_biDiAccessLock)
			{
				// Without force, an existing object is reused. With force, the old one is
				// cancelled and closed before being replaced.
				if (force || _biDiAccessObj == null)
				{
					try
					{
						if (_biDiAccessObj != null)
						{
							_biDiAccessObj.cancel();
							_biDiAccessObj.close();
						}

						_biDiAccessObj = new QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote();
						_biDiAccessObj.init(GetInitXML(), true);
						return true;
					}
					catch (Exception ex)
					{
						Trace(TraceLevels.Error, "Ex900Base::InitBiDiAccessObject(): " + ex.Message);
						// A failed init leaves no object and marks communication as impossible, so
						// the ink poll stops sending.
						_biDiAccessObj = null;
						_biDiOnlineStatus = BiDirInfoOnlineStatus.NoConnection;
						return false;
					}
				}
			}
			return true;
		}

		private void CloseBiDiConnection()
		{
			lock (_biDiAccessLock)
			{
				// Cancel comes before close so that a pending async command is stopped first.
				if (_biDiAccessObj != null)
				{
					_biDiAccessObj.cancel();
					_biDiAccessObj.close();
				}

				_biDiAccessObj = null;
			}
		}

		#endregion

        #region Status Handling

		private void UpdateStatusData(object state)
		{
			if (Thread.CurrentThread.Name == null)
				Thread.CurrentThread.Name = @"StatusDataThread";

			lock (_statusLock)
			{
				if (_statusTimer != null)
				{
					// The timer is stopped while the poll runs, so a slow device call cannot
					// overlap the next tick. It is only re-armed here when the update fails. On
					// success it stays stopped, presumably until the status callback restarts it.
					_statusTimer.Change(-1, -1);
				}
			}

			// On failure the state is forced to internal or IO error under the status lock before
			// the error is raised, so readers never see a half-updated pair.
			if (!UpdateStatus())	//if update fails - performs e.g. after close device
			{
				lock (_statusLock)
				{
					_printStatus = PrinterStatusEnum.InternalError;
					_printerError = PrinterErrorStatus.GeneralIOError;
					if (_statusTimer != null)
					{
						_statusTimer.Change(STATUS_UPDATE_TIME_MS, STATUS_UPDATE_TIME_MS);
					}
				}
				CheckErrorState(PrinterErrorStatus.GeneralIOError);
			}
		}

		protected virtual bool UpdateStatus()
		{
			if (!InitBiDiAccessObject(false))
				return false;

			// Up to 5 attempts, and any success returns at once. If the access object cannot be
			// initialized, no attempt is made.
			int retry = 5; // retry maximum 5 times
			while (retry-- > 0)
			{
				bool bRet = true;

				try
				{
					string comXml = GetCommandXML(PRINT_STATUS_EX_COMMAND, null);


					// The same lock guards the access object for the async callback and for
					// connect and close. Holding it here keeps the object from being replaced or
					// closed during the send.
					lock (_biDiAccessLock)	//we need to protect this call with a lock. The async callback also accesses the device
					{
						QUARORIO_PrinterRemote.QUARORIO_ERROR err = _biDiAccessObj.sendCmdEx(ref comXml, true, true, new fAsyncSend(StatusCallback), REMOTE_TIME_OUT);
						bRet = (err == QUARORIO_PrinterRemote.QUARORIO_ERROR.NO_QUARORIO_ERROR);
						TraceIf(err == QUARORIO_PrinterRemote.QUARORIO_ERROR.SNMP_NOT_AVAILABLE, TraceLevels.Verbose, _snmpErrorStr);
						TraceIf(!bRet && err != QUARORIO_PrinterRemote.QUARORIO_ERROR.SNMP_NOT_AVAILABLE, TraceLevels.Error, err.ToString());
					}
				}
				catch (QUARORIO_PrinterRemote.QUARORIO_Exception ex)
				{
					Trace(ex, "Ex900Base UpdateStatus() failed: " + ex.QUARORIO_Err.ToString());
					bRet = false;
				}
				catch (Exception ex)
				{
					Trace(ex, "Ex900Base UpdateStatus() failed");         // se we can also test without Ouput devices ...
					bRet = false;
				}

				if (bRet)
				{
					return true;
				}
			}
			return false;
		}
        
		private void UpdateInkData(object state)
		{
			if (Thread.CurrentThread.Name == null)
				Thread.CurrentThread.Name = @"InkDataThread";

			lock (_inkLock)
			{
				if (_inkTimer != null)
				{
					_inkTimer.Change(-1, -1);
				}
			}
			// Same stop-then-rearm pattern as the status poll. The timer is re-armed only when the
			// ink request could not be sent.
			if (!UpdateInkAmount())
				lock (_inkLock)
				{
					if (_inkTimer != null)
					{
						_inkTimer.Change(INK_UPDATE_TIME_MS, INK_UPDATE_TIME_MS);
					}
				}
		}

		private bool UpdateInkAmount()
		{
			try
			{
				lock (_biDiLock)
				{ if (_biDiOnlineStatus != BiDirInfoOnlineStatus.OnLine) return false; }

				string comXml = GetCommandXML(INK_STATUS_COMMAND, null);

				lock (_biDiAccessLock)
				{ if (_biDiAccessObj.sendCmdEx(ref comXml, true, true, new fAsyncSend(InkAmountCallback), REMOTE_TIME_OUT) != QUARORIO_PrinterRemote.QUARORIO_ERROR.NO_QUARORIO_ERROR) return false; }
			}
			catch (QUARORIO_PrinterRemote.QUARORIO_Exception ex)
			{
				Trace(ex, "Ex900Base UpdateInkAmount() failed");
				return false;
			}
			catch (Exception ex)
			{
				Trace(ex, "Ex900Base UpdateInkAmount() failed");	// se we can also test without Ouput devices ...
				return false;
			}
			return true;
		}

		#endregion

        #region Printer Specific (Get Values)

		/// <summary>
		/// Gets the current printers print status.
		/// </summary>
		/// <value>The current printers print status.</value>
		public override PrinterStatusEnum PrintStatus
		{
			get
			{
				lock (_statusLock)
				{ return _printStatus; }
			}
		}

		/// <summary>
		/// Gets the current printers error status.
		/// Always converst the value to global PrinterError codes.
		/// </summary>
		/// <value>The current printers error code.</value>
		public override PrinterErrorStatus PrinterError
		{
			get
			{
				lock (_statusLock)
				{
					return _printerError;
				}
			}
		}

		/// <summary>
		/// Gets the serial number of the printer device.
		/// </summary>
		/// <value>The printer device serial number.</value>
		public override string PrinterSerialNumber
		{
			get
			{
				lock (_statusLock)
				{
					return _serialNumber;
				}
			}
		}

		/// <summary>
		/// Gets the firmware version of the printer device.
		/// </summary>
		/// <value>The current firmware version as string.</value>
		public override string PrinterFirmwareVersion
		{
			get
			{
				lock (_statusLock)
				{
					return _firmwareVersion;
				}
			}
		}

		#endregion

        #region Printer Specific (BiDirectional MonitoringData)

		/// <summary>
		/// Determines whether the current printer is online or not.
		/// </summary>
		/// <returns>
		/// Online if the communication status is normal; otherwise, NoCommunicationPossible.
		/// </returns>
		public override BiDirInfoOnlineStatus GetOnLineStatus()
		{
			BiDirInfoOnlineStatus returnValue = BiDirInfoOnlineStatus.NoConnection;

			// Only the TCP/IP path with a live object reports Online. A spooler connection never
			// does, because GetStatus reports it as not initialized.
			if (GetStatus() == BiDirInfoStatus.Available)
			{
				return BiDirInfoOnlineStatus.OnLine;
			}

			return returnValue;

		}

		/// <summary>
		/// Return the bi directional communication status from the current printer.
		/// Allows to check if the communication istablished or not.
		/// </summary>
		/// <returns></returns>
		public override BiDirInfoStatus GetStatus()
		{
			BiDirInfoStatus returnValue = BiDirInfoStatus.OpenPrinterFailed;

			// A spooler connection is checked first, so it always reports as not initialized even
			// if an access object exists.
			if (CurrentConnection is PrinterSpoolerConnection)
			{
				returnValue = BiDirInfoStatus.StateDeviceSelectedButPrnPortNotInitialized;
			}
			else if (_biDiAccessObj != null)
			{
				returnValue = BiDirInfoStatus.Available;
			}

			return returnValue;
		}

        /// <summary>
		/// Gets the current ink file from the printer.
		/// </summary>
		/// <returns>Null or a list of strings</returns>
		public override List<InkBiDirItem> GetInks()
		{
			lock (_inkLock)
			{
				return _inkInfo;
			}
		}

		#endregion

        #region Printer Specific (Xml Values)

		/// <summary>
		/// Gets a value indicating whether [sheet supported].
		/// </summary>
		/// <value><c>true</c> if [sheet supported]; otherwise, <c>false</c>.</value>
		[QUARORIOXmlSerializeProperty(NodePath = BraraNexXmlDoc.ExtraElement + "|" + BraraNexXmlDoc.PrinterSpecsElement + "|MeasurementDevice", NodeName = "SheetSupported")]
		public bool SheetSupported
		{
			get
			{
				return Model.MeasureDeviceConstraints.SheetSupported;
			}
		}

		/// <summary>
		/// Gets a value indicating whether [roll supported].
		/// </summary>
		/// <value><c>true</c> if [roll supported]; otherwise, <c>false</c>.</value>
		[QUARORIOXmlSerializeProperty(NodePath = BraraNexXmlDoc.ExtraElement + "|" + BraraNexXmlDoc.PrinterSpecsElement + "|MeasurementDevice", NodeName = "RollSupported")]
		public bool RollSupported
		{
			get
			{
				return Model.MeasureDeviceConstraints.RollSupported;
			}
		}

		/// <summary>
		/// Gets the cali check job limits XML.
		/// </summary>
		/// <value>The cali check job limits XML.</value>
		[QUARORIOXmlSerializeProperty(NodePath = BraraNexXmlDoc.ExtraElement + "|" + BraraNexXmlDoc.PrinterSpecsElement + "|MeasurementDevice", NodeName = "StripLimitsForCaliCheckJob", IsOptional = true)]
		public StripPositionLimits CaliCheckJobLimitsXml
		{
			get
			{
				return Model.MeasureDeviceConstraints.CaliCheckJobLimits as StripPositionLimits;
			}
		}

		/// <summary>
		/// Gets the proof job limits XML.
		/// </summary>
		/// <value>The proof job limits XML.</value>
		[QUARORIOXmlSerializeProperty(NodePath = BraraNexXmlDoc.ExtraElement + "|" + BraraNexXmlDoc.PrinterSpecsElement + "|MeasurementDevice", NodeName = "StripLimitsForProofJob", IsOptional = true)]
		public StripPositionLimits ProofJobLimitsXml
		{
			get
			{
				return Model.MeasureDeviceConstraints.ProofJobLimits as StripPositionLimits;
			}
		}

		#endregion

        #region Printer Specific (Status Translation)

		protected override void SetPrinterStateAndError(int deviceState, int printerState, int additionalError)
		{
			PrinterStatusEnum status = PrinterStatusEnum.InternalError;
			PrinterExtendedErrorStatus btmError = PrinterExtendedErrorStatus.NoError;

			// transform global status and error to values used within this plugin
			switch (printerState)
			{
				case 0: status = PrinterStatusEnum.Error; // error
					break;
				case 3: status = PrinterStatusEnum.Cleaning; // printer cleaning
					break;
				case 4: status = PrinterStatusEnum.Initializing; // printer initializing
					break;
				case 6: status = PrinterStatusEnum.WarmingUp; // printer warming up
					break;
				case 7: status = PrinterStatusEnum.AdjustDrying; // drying
					break;
				case 12: status = PrinterStatusEnum.Paused; // printer paused
					break;
				case 15: status = PrinterStatusEnum.Shutdown;  // printer shutting down
					break;
				case 19: status = PrinterStatusEnum.GoingOffline; // printer is going offline
					break;

			}

			// printer status is error state, so we have to set the corresponding error
			if (status == PrinterStatusEnum.Error)
			{
				// set additional Error
				switch (additionalError)
				{

					case 0: btmError = PrinterExtendedErrorStatus.UnspecifiedError; // unspecified error
						break;
					case 1: btmError = PrinterExtendedErrorStatus.NoPaperLoaded; // no paper loaded
						break;
					case 2:  // paper size difference
						btmError = PrinterExtendedErrorStatus.PaperSizeDifference;
						break;
					case 4: btmError = PrinterExtendedErrorStatus.SpoolFull; // spool full
						break;
					case 5: btmError = PrinterExtendedErrorStatus.PaperJam; // paper jam
						break;
					case 6: btmError = PrinterExtendedErrorStatus.PaperOut; // paper empty
						break;
					case 7: btmError = PrinterExtendedErrorStatus.OriginalPaperedge; // original edge
						break;
					case 9:  // no task data
						btmError = PrinterExtendedErrorStatus.NoTaskData;
						break;
					case 10:  // incorrect paper type
						btmError = PrinterExtendedErrorStatus.IncorrectPaperType;
						break;
					case 14:  // incorrect paper size
						btmError = PrinterExtendedErrorStatus.IncorrectPapersize;
						break;
					case 16: // no print command: should be an ERROR!
						btmError = PrinterExtendedErrorStatus.NoPrintCommandPulled;
						break;
					// Code 46 maps to the same value as code 16.
					case 46:  // Check cart status: should be an ERROR!
						btmError = PrinterExtendedErrorStatus.NoPrintCommandPulled;
						break;
					case 20:  // carriage type doesn't match between driver and printer
						btmError = PrinterExtendedErrorStatus.NotMatchCarriageTypeBetweenDriverAndPrinter;
						break;
					case 21:  // cover open
						btmError = PrinterExtendedErrorStatus.CoverOpen;
						break;
					case 22:  // matte board level high
						btmError = PrinterExtendedErrorStatus.MatteBoardLevelerHigh;
						break;
					case 23:  // Remaining ink amount has been reset during cartridge replacing.
						btmError = PrinterExtendedErrorStatus.RemainingInkAmountIsReset;
						break;
					case 24:  // Waste Ink Was Full in the middle of cleaning.
						btmError = PrinterExtendedErrorStatus.WasteInkIFullFailure;
						break;
					case 26:  // USB connection check error occurred.
						btmError = PrinterExtendedErrorStatus.UsbConnectionCheckError;
						break;
					case 30:  // The printing was halted by the time that a user had entered
						btmError = PrinterExtendedErrorStatus.PringingTimeoutError;
						break;
					case 34:  // More Sheets in Feeder
						btmError = PrinterExtendedErrorStatus.MoreSheetsInFeeder;
						break;
					case 45:  // More Sheets in Feeder
						btmError = PrinterExtendedErrorStatus.MoreSheetsInFeeder;
						break;
					case 36:  // Waste Ink Empty Warning
						btmError = PrinterExtendedErrorStatus.wasteInkEndSoon;
						break;
					case 38:  // Waste Ink Full Indication
						btmError = PrinterExtendedErrorStatus.wasteInkFull;
						break;
					case 39:  // Maintencance Not Executed
						btmError = PrinterExtendedErrorStatus.MaintencanceNotExecuted;
						break;
					case 40:  // Printer Needs To Be Stopped
						btmError = PrinterExtendedErrorStatus.printerNeedsToBeStopped;
						break;
					case 59:  // Input Channel Error
						btmError = PrinterExtendedErrorStatus.inputChannelError;
						break;
					case 60:  // Preparation Heater Error
						btmError = PrinterExtendedErrorStatus.prepAndLoadTemp;
						break;
					case 61:  // Cleaning Dry Failure
						btmError = PrinterExtendedErrorStatus.ClnDryFailure;
						break;
					case 62:  // OUT OF PAPER
						btmError = PrinterExtendedErrorStatus.PaperOut;
						break;
					case 66:  // Print Duration Too Long
						btmError = PrinterExtendedErrorStatus.PrintDurationTooLong;// Print Halted by the time entered by the user
						break;
					case 67:  // Head maintenance timeout
						btmError = PrinterExtendedErrorStatus.HdrMaintTimeOut;
						break;
					case 57:  // Spot Color restriction.
						btmError = PrinterExtendedErrorStatus.SpotColorRestriction;
						break;
					case 54:  // Ink Not Enough Go To Print Cunifuration.
						btmError = PrinterExtendedErrorStatus.InkNotEnoughGoToPrpConf;
						break;
					case 56:  // Replace cart not completed.
						btmError = PrinterExtendedErrorStatus.ReplaceCartNotCompleted;
						break;
					case 58:  // OTHER Errors are not translateable.
						btmError = PrinterExtendedErrorStatus.OtherError;
						break;
					case 63:  // Printer cutting progress.
						btmError = PrinterExtendedErrorStatus.CuttingProgreess;
						break;
					case 64:  // Replacing a cartridge will start soon, wait.
						btmError = PrinterExtendedErrorStatus.ReplaceCartStartSoon;
						break;
					case 72: // remove sheet from paper guide
						btmError = PrinterExtendedErrorStatus.RemoveSheetFromPaperGuide;
						break;
					case 80: // if paper is not set, the unknown error is set instantly by the printer
						btmError = PrinterExtendedErrorStatus.PaperNotSet;
						break;
					case 91:
						btmError = PrinterExtendedErrorStatus.CustomMedia;
						break;
					// An unknown additional error maps to NoError, so no new error entry is
					// created for it.
					default: // unexpected errors will be removed from the error log automatically
						btmError = PrinterExtendedErrorStatus.NoError;
						break;
				}

				// The trace only fires when SwitchToError returns true.
				if (base.SwitchToError(btmError))
				{
					Trace(TraceLevels.Error, "new error set: " + btmError.ToString());
				}
			}
			else
			{
				Trace(TraceLevels.Verbose, "no error, so cleaning up error list...");
				base.ClearAllErrors();

			}

			lock (_statusLock)
			{
				_printStatus = status;
			}
		}

		#endregion

        #region protected members

		protected new PrinterModelCapabilities Model { get { return (base.Model as PrinterModelCapabilities); } }
		public new IMediaConfiguration Media { get { return (base.Media as IMediaConfiguration); } }
		public new JobSettings CurrentJobSettings { get { return (base.CurrentJobSettings as JobSettings); } }
		public new PrintmodeConfigurationForCaliset CurrentPrintmodeConfigurationForCaliset { get { return (base.CurrentPrintmodeConfigurationForCaliset as PrintmodeConfigurationForCaliset); } }

		#endregion

        #region Members

		private static IInkColorDomain s_inkColorDomain = InkColorDomainFactory.Create(null), s_inkColorDomainHTM = InkColorDomainFactory.Create(null);

		#endregion

        #region Nested types

		public abstract class PrinterModelCapabilities : EpsonBase.PrinterModelCapabilities
		{
            #region Abstract Methods

			protected abstract PaperPrintmodesContainer PaperPrintModeContainer { get; }

			protected abstract IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints();

			#endregion

            #region Printer-OID-Specific Stuff

			public IPrintmodesQuery AllPrintModes { get { return LazyLoadPaparPrintmodes(); } }

			public IPaperPrintmodesQuery PaperPrintModes { get { return LazyLoadPaparPrintmodes(); } }

			public IPaperPrintmodesAdmin PaperPrintModesAdmin { get { return LazyLoadPaparPrintmodes(); } }

			/// <summary>
			/// Determines whether this instance is a bi dir printer.
			/// </summary>
			/// <returns></returns>
			public override bool IsBiDirPrinter()
			{
				return true;
			}

			/// <summary>
			/// Gets a value indicating whether the current pinter Job settings has horizontel borderless type and does not have vertical borderless type.
			/// <para>I.e the printer can print horizontal borderless only </para>
			/// </summary>
			/// <value>
			/// <c>true</c> if printer has horizontal borderless property and does not have vertical borderless property; otherwise, <c>false</c>.
			/// </value>
			public override bool HorizBorderlessWithoutVertical
			{
				get
				{
					return true;
				}
			}
			/// <summary>
			/// Gets the ink color domain.
			/// </summary>
			/// <value>The ink color domain.</value>
			public override IInkColorDomain InkColorDomain
			{
				get
				{
					return s_inkColorDomain;
				}
			}

			/// <summary>
			/// Gets the type of the printers type measure device.
			/// </summary>
			/// <value>The type of the printers type measure device.</value>
			public override MeasurementDeviceType PrinterTypeMeasDev
			{
				get
				{
					return MeasurementDeviceType.Desktype;
				}
			}

			/// <summary>
			/// Gets the measure device constraints.
			/// </summary>
			/// <value>The measure device constraints.</value>
			public override IPrinterInternalMeasurementDeviceConstraints MeasureDeviceConstraints
			{
				get
				{
					// A new constraints object is created on every read. The MeasurementDevice
					// serialization properties each call this separately.
					return CreateMeasureDeviceConstraints();
				}
			}

			/// <summary>
			/// Gets the type of the printer and/or calibration devices type need pre Lin calibration before actual calibration chart measurement.
			/// </summary>
			/// <value>The type of the printer type needs pre lin for calibration.</value>
			public override PreLinType PrinterTypeNeedsPreLinForCalibration
			{
				get
				{
					return PreLinType.None;
				}
			}
			#endregion
	
            #region Lazy load implementation

			private PaperPrintmodesContainer LazyLoadPaparPrintmodes()
			{
				PaperPrintmodesContainer paperPrintmodes = PaperPrintModeContainer;

				// Every access to the three query views goes through here, so the container is
				// loaded at most once, on first use.
				if (!paperPrintmodes.IsLoaded)
					paperPrintmodes.Load(PrinterTypeID);

				return paperPrintmodes;
			}

			#endregion

            #region Nested types

			protected class PaperPrintmodesContainer : IPaperPrintmodesQuery, IPaperPrintmodesAdmin, IPrintmodesQuery
			{
                #region Members

				private IDictionary<Guid, Ex900PaperPrintMode> _content = new Dictionary<Guid, Ex900PaperPrintMode>();
				private IDictionary<Guid, Ex900Printmode> _printmodes = new Dictionary<Guid, Ex900Printmode>();
                private bool _isLoaded;

				#endregion

                #region IPrintmodesFactoryTarget Members

				public bool IsLoaded { get { return _isLoaded; } }

				public void Load(Guid printerTypeID)
				{
					// The flag is set before loading, so a failed or empty load is not retried on
					// the next access.
					_isLoaded = true;
					LoadFromCapsServer(printerTypeID);
				}

				#endregion

                #region IPaperPrintmodesProvider Members

				bool IPaperPrintmodesQuery.ContainsKey(Guid key)
				{
					return _content.ContainsKey(key);
				}

				bool IPaperPrintmodesQuery.TryGetValue(Guid key, out Ex900PaperPrintMode value)
				{
					return _content.TryGetValue(key, out value);
				}

				IEnumerable<Ex900PaperPrintMode> IPaperPrintmodesQuery.Values
				{
					get
					{
						return _content.Values;
					}
				}

				Ex900PaperPrintMode IPaperPrintmodesQuery.this[Guid key]
				{
					get
					{
						return _content[key];
					}
					set
					{
						_content[key] = value;
					}
				}

				int IPaperPrintmodesQuery.Count { get { return _content.Count; } }

				#endregion

                #region IEnumerable<KeyValuePair<string,Ex900PaperPrintMode> Members

				IEnumerator<KeyValuePair<Guid, Ex900PaperPrintMode>> IPaperPrintmodesQuery.GetEnumerator()
				{
					return _content.GetEnumerator();
				}

				#endregion

                #region Advanced Paperprintmodes

				public void Add(Guid key, Ex900PaperPrintMode value)
				{
					// Throws if the key is already present. CustomizePaperList and SetCurrentPaper
					// only call this for IDs that are not already in the container.
					_content.Add(key, value);

					//we're adding an ink factory capable media then use the first generic media print modes
					if (value.PrintModeList.Count == 0)
					{
						Ex900PaperPrintMode genericPapers;
						if (_content.TryGetValue(Guid.Parse("3D2AD119-9238-4D65-8427-F4DD53B64E03"), out genericPapers))
						{
							value.PrintModeList.AddRange(genericPapers.PrintModeList);
						}
						else
						{
							value.PrintModeList.AddRange(_printmodes.Values);
						}
					}
				}

				#endregion

                #region Help related stuff

				bool IPrintmodesQuery.TryGetValue(Guid key, out Ex900Printmode value)
				{
					return _printmodes.TryGetValue(key, out value);
				}

				Ex900Printmode IPrintmodesQuery.this[Guid key]
				{
					get
					{
						return _printmodes[key];
					}
					set
					{
						_printmodes[key] = value;
					}
				}

				#endregion

                #region Load From Caps (Simple and Stupid)

				private void LoadFromCapsServer(Guid printerTypeID)
				{
					QUARORIO.PrinterCapabilities cap = new QUARORIO.PrinterCapabilities();
					Guid paperId = Guid.Empty;

					string capabilities = "";
					if (cap.allPrintModesAndMediaXML(ref capabilities, printerTypeID) >= 0)
					{
						// Only the paper map is cleared. _printmodes keeps earlier entries, and
						// the ContainsKey check further down stops duplicate adds from throwing.
						_content.Clear();

						XmlDocument doc = new XmlDocument();
						doc.LoadXml(capabilities);

						// Walks siblings only while they are still named "Paper". The first
						// sibling with any other name ends the loop, even if more Paper nodes come
						// after it.
						for (XmlNode paper = XmlTool.GetXmlNode(doc.DocumentElement, "Paper"); paper != null && paper.Name == "Paper"; paper = paper.NextSibling)
						{
							// XmlConvert.ToGuid throws on a missing or malformed ID, and that
							// aborts the whole load. _isLoaded is already true by then, so no
							// reload is attempted.
							Guid paperID = XmlConvert.ToGuid(XmlTool.ReadXmlNode(paper, "ID"));
							string paperName = XmlTool.ReadXmlNode(paper, "Name");

							if (paperId == Guid.Empty)
							{
								paperId = paperID;
							}

							Ex900PaperPrintMode paperPrntMode = new Ex900PaperPrintMode(paperID, paperName);
							for (XmlNode printMode = XmlTool.GetXmlNode(paper, "Print_Mode"); printMode != null && printMode.Name == "Print_Mode"; printMode = printMode.NextSibling)
							{
								Ex900Printmode printmode = new Ex900Printmode(printMode);
								if (CheckValidPrintMode(printmode))
								{
									paperPrntMode.PrintModeList.Add(printmode);
									if (!_printmodes.ContainsKey(printmode.Id))
									{
										_printmodes.Add(printmode.Id, printmode);
									}
								}
							}

							// Dictionary.Add throws if the capabilities XML lists the same paper
							// ID twice.
							_content.Add(paperID, paperPrntMode);
						}
					}

					// Dispose runs on both branches, but it is skipped if parsing throws.
					cap.Dispose();

				}

				//on demand remove of the ID related to printmode 1440 normal color 10 ink
				private bool CheckValidPrintMode(Ex900Printmode newPrintMode)
				{
					// Drops only the one print mode ID that also has 1440 x 1440 resolution. The
					// same ID at any other resolution is kept.
					return !((newPrintMode.Id == new Guid("0BCA4413-1D80-41F8-B98C-19D6371BD384") && newPrintMode.ResH == 1440 && newPrintMode.ResV == 1440));
				}
								
                
                #endregion
			}
            #endregion
		}

		public class InstanceConfigurationForCaliset : PrinterBase.InstanceConfigurationForCaliset
		{
            #region Printer Specific properties

			[QUARORIODisplayAttribute("Ink Set", "Printer Settings",
					"The type of the inks.", SourceName = "GetInks", Priority = 7,
					ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "InkSet",
					CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "TypeOfInk")]
			[QUARORIOEnumGroup("HardwareEx")]
			[QUARORIOXmlSerializeProperty(NodeName = "InkSet")]
			public override int InkSet
			{
				get
				{
					// The ink set is fixed at 0, matching the single entry in GetInks. Setting it
					// has no effect.
					return 0;
				}
				set
				{
				}
			}

			/// <summary>
			/// Gets the inks.
			/// </summary>
			/// <param name="target">The target.</param>
			/// <param name="property">The property.</param>
			/// <returns></returns>
			public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
			{
				return new QUARORIOPropertyItemCollection() { { QUARORIO.Localized.Resources.Properties.Resources.EpsonUltraChromePro_Ink, 0 } };
			}

			#endregion
		}

		public class MediaConfiguration : PrinterBase.MediaConfiguration, IMediaConfiguration, PrinterBase.IMediaConfiguration
		{
            #region Printer Specific Properties

			protected Ex900PaperPrintMode _currentPaper;
			public Ex900PaperPrintMode CurrentPaper { get { return _currentPaper; } }

			#endregion

            #region Printer related stuff

			protected override void CustomizePaperList(QUARORIOPropertyItemCollection paperCollection)
			{
				foreach (QUARORIOPropertyItem i in paperCollection)
				{
					// Every item value must be a Guid, otherwise the unboxing cast throws. Papers
					// unknown to the model get an empty custom entry, which then inherits the
					// generic print modes.
					Guid paperID = (Guid)i.ItemValue;
					if (!Model.PaperPrintModes.ContainsKey(paperID))
					{
						CreateCustomPaper(paperID, i.DisplayName);
					}
				}
			}

			protected override List<string> GetNativePrinterPapers()
			{
				List<string> paperNames = new List<string>();
				foreach (KeyValuePair<Guid, Ex900PaperPrintMode> p in Model.PaperPrintModes)
				{
					paperNames.Add(p.Value.PaperName);
				}

				return paperNames;
			}

			protected override List<string> GetAssemblyPrinterPapers()
			{
				return GetNativePrinterPapers();
			}

			#endregion

            #region Xpert Specific

			public override void SaveModelMediaToDb(bool forceAdvancedPaperSettingsUpdate)
			{
				//reseting all available papers
				Dictionary<Guid, string> papers = new Dictionary<Guid, string>();
				foreach (Ex900PaperPrintMode curPaperMode in Model.PaperPrintModes.Values)
				{
					papers.Add(curPaperMode.PaperID, curPaperMode.PaperName);
				}
				base.UploadMediasToDb(papers, null, forceAdvancedPaperSettingsUpdate);
			}

			#endregion

            #region Misc Methods

			protected new ESCPx0000Base.PrinterModelCapabilities Model { get { return ((Environment as IInstanceConfigurationEnvironment).Model as ESCPx0000Base.PrinterModelCapabilities); } }

			#endregion

            #region Event Handlers

			protected override void OnPaperChanged(Guid newPaperType)
			{
				// The current paper is set before the base raises the change, so the
				// PaperTypeChanged handler sees the new paper.
				SetCurrentPaper(newPaperType);
				base.OnPaperChanged(newPaperType);
			}

			#endregion

            #region Help Methods

			private void SetCurrentPaper(Guid paperID)
			{
				// Cleared first, so an empty ID leaves no current paper. An unknown ID creates and
				// registers a custom paper.
				_currentPaper = null;

				if (paperID != Guid.Empty)
				{
					if (!Model.PaperPrintModes.TryGetValue(paperID, out _currentPaper))
					{
						_currentPaper = CreateCustomPaper(paperID, Environment.PaperPool.GetPaperTypeName(paperID));
					}
				}
			}

			private Ex900PaperPrintMode CreateCustomPaper(Guid id, string name)
			{
				Ex900PaperPrintMode paper = new Ex900PaperPrintMode(id, name);
				Model.PaperPrintModesAdmin.Add(id, paper);
				return paper;
			}
			#endregion
		}

		public class PrintmodeConfigurationForCaliset : EpsonBase.PrintmodeConfigurationForCaliset
		{
            #region Environment

			public override void SetEnvironment(QUARORIO.CP.Printer.PrinterFactoryUtil.IPrintmodeConfigurationEnvironment environment)
			{
				// Unsubscribes from the old media before switching the environment, so the handler
				// is never attached twice.
				if (Environment != null)
				{
					if (Media != null)
						Media.PaperTypeChanged -= Media_PaperTypeChanged;
				}
				base.SetEnvironment(environment);
				if (Environment != null)
				{
					if (Media != null)
						Media.PaperTypeChanged += Media_PaperTypeChanged;
				}

			}

			#endregion

            #region Printer Specific Properties

			[QUARORIODisplayAttribute("Print Mode", "Printer Settings",
				"The print mode of the printer.", SourceName = "GetModes", Priority = 8,
				ShortDescSource = "GetPrintModeDescription",
				ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "PrintMode",
				CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "PrintModeOfPrinter")]
			[QUARORIOEnumGroup("Settings")]
			[QUARORIOXmlSerializeProperty(NodePath = BraraNexXmlDoc.PrinterSpecsElement, NodeName = "PrintMode")]
			public override Guid PrintModeGuid
			{
				set
				{
					base.PrintModeGuid = value;
					// The choice is only stored per paper when a current paper exists. Otherwise
					// just the base value is kept.
					if (Media.CurrentPaper != null)
						SetCurrentPrintMode(Media.CurrentPaper.PaperID, value);
				}
				get
				{
					return base.PrintModeGuid;
				}
			}

			#endregion

            #region Printer related stuff

			public override int PrintMode
			{
				get
				{
					return 0;
				}
				set
				{
				}
			}

			private Dictionary<Guid, Ex900Printmode> _currentPrintModePerPaper = new Dictionary<Guid, Ex900Printmode>();

			#endregion

            #region Overrides

			public override ColorModes ColorMode
			{
				get
				{
					return _color;
				}
				set
				{
					_color = value;
				}
			}

			public override IInkColorDomain CurrentChoosenInkColorDomain { get { return ESCPx0000Base.s_inkColorDomain; } }

			public override QUARORIOPropertyItemCollection GetModes(object target, PropertyInfo property)
			{
				QUARORIOPropertyItemCollection list = new QUARORIOPropertyItemCollection();
				if (Media.PaperType != Guid.Empty)
				{
					if (Model.PaperPrintModes.ContainsKey(Media.PaperType))
					{
						int color = 0;
						foreach (Ex900Printmode curMode in Model.PaperPrintModes[Media.PaperType].PrintModeList)
						{
							// Modes whose name contains the product token get display color 10,
							// all others get 1.
							if (curMode.Name.Contains("QUARORIO"))
								color = 10;
							else
								color = 1;

							list.Add(curMode.Name, curMode.Id, color);

						}
					}
				}
				else
				{
					list.Add(Localized.Resources.Properties.Resources.PrintMode_PaperFirst, Guid.Empty);
				}
				// Sorted before the default is chosen, so a fallback default is the first mode
				// after sorting.
				list.Sort();
				SetDefaultModeGuid(list);

				return list;
			}

			public override void SetResolution(ref Resolution resObj)
			{
				if (resObj == null)
					return;
				resObj.Unit = ResUnit.dpi;

				if (Media.CurrentPaper != null)
				{
					if (_currentPrintModePerPaper.ContainsKey(Media.CurrentPaper.PaperID))
					{
						//Dot60 is changing the X/Y resp into XCmToleranceValue/YCmToleranceValue because of the new ColorEyeXL
						if (_currentPrintModePerPaper[Media.CurrentPaper.PaperID].CaliType == CaliType.Dot)	// equal to CALI_DEVICE_TYPE_DOTPROOF
						{
							// For dot calibration the resolution is the smaller of the horizontal
							// and vertical values, then capped at 600. Example: ResH 1440, ResV
							// 720 gives 720, and the cap lowers it to 600. Other calibration types
							// use ResH alone.
							resObj.Res = (double)System.Math.Min(_currentPrintModePerPaper[Media.CurrentPaper.PaperID].ResH, _currentPrintModePerPaper[Media.CurrentPaper.PaperID].ResV);

							//Dot60 for ColorEyeXL
							resObj.Res = System.Math.Min(resObj.Res, 600);
						}
						else
						{
							resObj.Res = (double)_currentPrintModePerPaper[Media.CurrentPaper.PaperID].ResH;
						}
						return;
					}
					StaticTrace(TraceLevels.Verbose, "Internal Error - no print mode for current paper (SetResolution())");
				}
				// Fallback of 600 dpi when no paper is selected or no print mode has been stored
				// for the current paper.
				resObj.Res = 600;
			}

			public override string GetResolutionString()
			{
				if (PrintModeGuid != Guid.Empty)
				{
					// The indexer throws if the stored GUID is not among the loaded print modes.
					return Model.AllPrintModes[PrintModeGuid].GetLocalizedResolutionString();
				}
				else
				{
					return String.Empty;
				}
			}

			/// <summary>
			/// Determines if the Formproofing is Available for the current Settings.
			/// </summary>
			/// <returns></returns>
			public override bool IsFormProofAvailable()
			{
				return false;
			}

			/// <summary>
			/// Determines if the Dotproofing is Available for the current Settings.
			/// </summary>
			/// <returns></returns>
			public override bool IsDotProofAvailable()
			{
				// With the dot license and a non-dot calibration type, dot proofing is allowed.
				// Otherwise it is allowed only for form calibration or when no paper is selected.
				if (Environment.ProductInfo.IsLicenseAvailable(QUARORIO.CPTypes.ProductInfo.Licenses.DotEmulation) && GetRequiredCalibrationType() != CaliType.Dot)
					return true;

				//For a new paper AND Dotproofing licence is not available -> we have to do form proof, but we are able to select dot proofs in the printer settings
				//because for manually added paper we don't have the required calitype information yet
				if ((GetRequiredCalibrationType() == CaliType.Form) || (Media.CurrentPaper == null))
					return true;

				return false;
			}
			public override QUARORIOPropertyItemCollection GetColors(object target, PropertyInfo property)
			{
				QUARORIOPropertyItemCollection list = new QUARORIOPropertyItemCollection();
				list.Add(QUARORIO.Localized.Resources.Properties.Resources.ColMode_10c, ColorModes.ColMode_10c);
				// Choosing the color list also forces the color mode to 10c, the only option
				// offered.
				_color = ColorModes.ColMode_10c;
				return list;
			}

			public override CaliType GetRequiredCalibrationType()
			{
				if (Media.CurrentPaper != null)
				{
					if (_currentPrintModePerPaper.ContainsKey(Media.CurrentPaper.PaperID))
					{
						return _currentPrintModePerPaper[Media.CurrentPaper.PaperID].CaliType;
					}
					StaticTrace(TraceLevels.Verbose, "Internal Error - no print mode for current paper (GetRequiredCalibrationType())");
				}
				// When no paper is selected, or no print mode is stored for it, the type falls
				// back to Dot. The trace only fires in the second case.
				return CaliType.Dot;
			}

			public override string RecommendedCaliSetPrefix()
			{
				string name = base.RecommendedCaliSetPrefix();

				// The formatted strings are tried in this fixed order. Only the first one found is
				// removed, at its first occurrence.
				string token = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ValueDashValueFormat,
					QUARORIO.Localized.Resources.Properties.Resources.EpsonUltraChromeHDX_Ink, string.Empty);
				int pos = name.IndexOf(token);

				if (pos < 0)
				{
					token = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ValueDashValueFormat,
					QUARORIO.Localized.Resources.Properties.Resources.EpsonUltraChromeHDRWhite_Ink, string.Empty);
					pos = name.IndexOf(token);
				}

				if (pos < 0)
				{
					token = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ValueDashValueFormat,
					QUARORIO.Localized.Resources.Properties.Resources.EpsonUltraChromeK3_VividMagenta, string.Empty);
					pos = name.IndexOf(token);
				}

				if (pos < 0)
				{
					token = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ValueDashValueFormat,
					QUARORIO.Localized.Resources.Properties.Resources.EpsonUltraChromePro_Ink, string.Empty);
					pos = name.IndexOf(token);
				}

				StaticTraceIf(pos == 0, TraceLevels.Verbose, "pos is 0");
				if (pos >= 0)
				{
					name = name.Remove(pos, token.Length);
				}

				return name;
			}

			#endregion

            #region Private methods

			protected override PreLinType RequiredPrelinTypeInternal
			{
				get
				{
					return PreLinType.None;
				}
			}

			protected new ESCPx0000Base.PrinterModelCapabilities Model { get { return ((Environment as IInstanceConfigurationEnvironment).Model as ESCPx0000Base.PrinterModelCapabilities); } }

			protected new IMediaConfiguration Media { get { return (Environment.Media as IMediaConfiguration); } }
			#endregion

            #region event handler

			private void Media_PaperTypeChanged(object source, EventArgs e)
			{
				if (Media.CurrentPaper != null)
				{
					Guid newPrintMode = SetCurrentPrintMode(Media.PaperType, PrintModeGuid);
					if (newPrintMode != PrintModeGuid)
					{
						// Assigning the property runs the setter again, which stores the same mode
						// for the current paper.
						PrintModeGuid = newPrintMode;
					}
				}
			}

			/// <summary>
			/// This method find and save printmode for given paper. It can be called when the user changes paper, or at setting print mode (only in init phase)
			/// </summary>
			/// <param name="paperID">current paper type</param>
			/// <param name="origPrintMode">current print mode</param>
			/// <returns>CurrentPrintMode</returns>
			private Guid SetCurrentPrintMode(Guid paperID, Guid origPrintMode)
			{
				bool printModeAvailable = false;
				Guid newPrintMode = origPrintMode;

				// When the requested mode is offered for this paper, it is stored as that paper's
				// mode. Otherwise the paper's first mode is stored and returned. A paper with no
				// modes keeps the original GUID and stores nothing.
				foreach (QUARORIO.Printers.Ex900Printmode curPM in Media.CurrentPaper.PrintModeList)
				{
					if (curPM.Id == origPrintMode)
					{
						printModeAvailable = true;

						if (_currentPrintModePerPaper.ContainsKey(paperID))
						{
							_currentPrintModePerPaper[paperID] = curPM;
						}
						else
						{
							_currentPrintModePerPaper.Add(paperID, curPM);
						}
						break;
					}
				}

				if (!printModeAvailable)
				{
					if (Media.CurrentPaper.PrintModeList != null && Media.CurrentPaper.PrintModeList.Count > 0)
					{

						if (_currentPrintModePerPaper.ContainsKey(paperID))
						{
							_currentPrintModePerPaper[paperID] = Media.CurrentPaper.PrintModeList[0];
						}
						else
						{
							_currentPrintModePerPaper.Add(paperID, Media.CurrentPaper.PrintModeList[0]);
						}

						newPrintMode = Media.CurrentPaper.PrintModeList[0].Id;
					}
				}

				return newPrintMode;
			}

			/// <summary>
			/// Fixes the the current print mode. (If it is empty, we'll set the first printmode of the list, or if it the set print mode is not in the available List, set it to the first list.)
			/// </summary>
			/// <param name="modes">The modes.</param>
			private void SetDefaultModeGuid(QUARORIOPropertyItemCollection modes)
			{
				if (modes == null || modes.Count <= 0)
					return;

				// An empty selection, or one missing from the list, is replaced by the first list
				// entry. That assignment triggers the PrintModeGuid setter.
				if (PrintModeGuid == Guid.Empty)
				{
					PrintModeGuid = (Guid)modes[0].ItemValue;
				}
				else
				{
					foreach (QUARORIOPropertyItem i in modes)
					{
						if ((Guid)i.ItemValue == PrintModeGuid)
							return;
					}
					PrintModeGuid = (Guid)modes[0].ItemValue;
				}
			}

			#endregion
		}
		public interface IMediaConfiguration : PrinterBase.IMediaConfiguration
		{
			Ex900PaperPrintMode CurrentPaper { get; }
		}
		#endregion
	}
}
