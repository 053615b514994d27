/*
 * Builds the shared Epson printer layer on top of PrinterBase. It keeps a remote-access object
 * created from GetInitXML, decodes status and ink reply XML into printer state, error flags and an
 * ink list, and exposes auto-calibration and maintenance settings for display and XML
 * serialization. GetConnectionList creates the single spooler connection and hooks its change
 * event, which leads through EstablishConnection to InitRemoteAccessObject; the new remote object
 * is then handed to each Epson maintenance object. StatusCallback and InkAmountCallback parse
 * REPLY nodes, publish results under _statusLock or _inkLock and re-arm their timers, and
 * StatusCallback routes each decoded reply through SetPrinterStateAndError. Nested types supply
 * Epson capabilities, job settings, calibration print mode settings and print mode lookup views.
 */
namespace QUARORIO.Printers
{
    /// <summary>
    /// The attribute list pairs three base types with the Epson types used in their place: the base
    /// PrinterModelCapabilities and JobSettings with the nested classes of the same names further
    /// down, which derive from them, and the advanced paper interface with EpsonAdvancedPaper.
    /// </summary>
    [
        QUARORIO.Tools.Attributes.FactoryProductVariantAttribute(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(QUARORIO.Printers.EpsonBase.PrinterModelCapabilities)),
        QUARORIO.Tools.Attributes.FactoryProductVariantAttribute(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaper), typeof(QUARORIO.Printers.EpsonAdvancedPaper)),
        QUARORIO.Tools.Attributes.FactoryProductVariantAttribute(typeof(QUARORIO.CP.Printer.PrinterBase.JobSettings), typeof(QUARORIO.Printers.EpsonBase.JobSettings))
    ]
    public abstract class EpsonBase : QUARORIO.CP.Printer.PrinterBase, IACWMaintenance
    {
        #region - Constants -
        #region SNMP OIDs

        // Device Status Values
        // (requires MIB2-User.mib and HOST-RESOURCE-MIB.mib)
        // reference http://www.oidview.com/mibs/0/HOST-RESOURCES-MIB.html
        // -----------------------------------------------------------------	  

        protected const int STATUS_UPDATE_TIME_MS = 6 * 1000;		// status update timer
        /// <summary>
        /// 5 * 60 * 1000 = 300000 ms. InkAmountCallback re-arms _inkTimer with this as both due
        /// time and period, so ink levels are polled far less often than the 6000 ms status poll.
        /// </summary>
        protected const int INK_UPDATE_TIME_MS = 5 * 60 * 1000;		// 5 min ink update timer (prevent printer showing instable status)
        public const int REMOTE_TIME_OUT = 5000;

        protected const string PRINT_STATUS_COMMAND = "GET_PRN_STATUS";
        protected const string PRINT_STATUS_EX_COMMAND = "GET_PRN_STATUS_EX";
        protected const string INK_STATUS_COMMAND = "GET_INK_AMOUNT_STATUS";

        /// <summary>
        /// These name the elements both callbacks read. A REPLY node holds an error code, a
        /// parameter count N and children PARAM1 to PARAMN, and each of those children carries a
        /// LABEL plus a value. GetCommandXML also writes NO_PARAM_STR as the count in outgoing
        /// commands.
        /// </summary>
        protected const string REPLY_STR = "REPLY";
        protected const string ERR_CODE_STR = "ERR_CODE";
        /// <summary>
        /// StatusCallback reads this element only for a parameterless SNMP error reply. It compares
        /// the element's text with the three error strings below to choose between authentication
        /// handling, sleep handling, or a plain state of 0.
        /// </summary>
        protected const string _errStr = "ERR";
        protected const string NO_PARAM_STR = "NO_PARAM";
        protected const string PARAM_STR = "PARAM";
        protected const string LABEL_STR = "LABEL";

        /// <summary>
        /// These texts are matched with exact, case-sensitive Equals against the ERR element. Any
        /// other text leaves printerState at 0 and printerError at 0.
        /// </summary>
        protected const string _socketReceiveTimeOut = "SOCKET_RECEIVE_TIMEOUT";
        protected const string _snmpErrorStr = "SNMP_DEVICE_ERROR";
        protected const string _snmpAuthentionFailed = "SNMP_AUTHETICATION_FAILED";

        /// <summary>
        /// This is the number of whole minutes during which SNMP or socket errors on a Sleeping
        /// printer are still reported as sleeping. The test is strict: 2 minutes 59 seconds
        /// truncates to 2 and stays sleeping, while 3 minutes does not.
        /// </summary>
        protected const int _sleepingMinConst = 3;
        /// <summary>
        /// IsSNMPError compares these codes after masking to the low 20 bits. A code whose low bits
        /// equal 9, 22 or 6 is treated as a communication failure rather than as printer data.
        /// </summary>
        protected const int _errorSNMPCode = 9;
        protected const int _errorSNMPAuthenticationCode = 22;
        protected const int _errorSOCKETRECEIVETIMEOUT = 6;

        /// <summary>
        /// RAW is read for ink levels, the serial number, the firmware and the three hr* labels.
        /// TEXT_ID is read for the Status, Error, PaperPath and MediaWidthInformation labels.
        /// </summary>
        protected const string RAW_STR = "RAW";
        protected const string TEXT_ID_STR = "TEXT_ID";
        /// <summary>
        /// StatusCallback matches these labels against a PARAM node's LABEL. The raw values of the
        /// three hr* labels become deviceState, printerState and printerError respectively.
        /// </summary>
        protected const string SERIAL_NO_STR = "Serial Number";
        protected const string FIRMWARE_STR = "Firmware";
        protected const string DEVICE_STATUS_STR = "hrDeviceStatus";
        protected const string PRINTER_STATUS_STR = "hrPrinterStatus";
        protected const string PRINTER_ERROR_STR = "hrPrinterDetectedErrorState";

        // Common color abbreviations
        protected const string C_INK_STR = "C";
        /// <summary>
        /// Each abbreviation is both a LABEL value in ink replies and a case in SetInkColorAndName.
        /// Apart from these and "V", InkAmountCallback keeps a label only when it names a
        /// maintenance tank or box.
        /// </summary>
        protected const string LC_INK_STR = "LC";
        protected const string M_INK_STR = "M";
        protected const string LM_INK_STR = "LM";
        protected const string Y_INK_STR = "Y";
        protected const string K_INK_STR = "K";
        protected const string PK_INK_STR = "PK";
        protected const string MK_INK_STR = "MK";
        protected const string LK_INK_STR = "LK";
        protected const string LLK_INK_STR = "LLK";
        protected const string G_INK_STR = "G";
        protected const string LG_INK_STR = "LG";
        protected const string DG_INK_STR = "DG";
        protected const string O_INK_STR = "O";
        protected const string GN_INK_STR = "GN";
        /// <summary>
        /// White ink is accepted under this label and under plain "W" in both switches, and both
        /// produce the same White item.
        /// </summary>
        protected const string W_INK_STR = "devu::white";
        protected const string CL_INK_STR = "CL";
        protected const string CL1_INK_STR = "CL1";
        protected const string CL2_INK_STR = "CL2";
        /// <summary>
        /// InkAmountCallback matches these two texts by substring, so longer labels that contain
        /// them are kept. Box text is rewritten to Tank text before the item is named.
        /// </summary>
        protected const string MAINTENANCE_TANK_STR = "Maintenance Tank";
        protected const string MAINTENANCE_BOX_STR = "Maintenance Box";
        #endregion
        #endregion

        #region - Members -

        #region Device status
        /// <summary>
        /// StatusCallback moves this timer's next tick to STATUS_UPDATE_TIME_MS after each reply it
        /// handles. It does so under _statusLock and only when the timer is not null.
        /// </summary>
        protected System.Threading.Timer _statusTimer;
        #endregion

        #region Ink level information
        /// <summary>
        /// InkAmountCallback re-arms this timer under _inkLock after every reply it parses. The
        /// timer must already exist by then.
        /// </summary>
        protected System.Threading.Timer _inkTimer;
        #endregion

        protected QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote _biDiAccessObj;
        protected string _biDiAdress;

        // enum value of current printer error status and printer state
        protected QUARORIO.CP.Printer.PrinterErrorStatus _printerError;

        // contains the current ink status of all cartriges in the proper order
        protected System.Collections.Generic.List<QUARORIO.CP.Printer.InkBiDirItem> _inkInfo;

        #region synchronizing
        protected object _biDiAccessLock = new object();
        /// <summary>
        /// This lock guards the _printStatus/_printerError pair, the serial number, the firmware
        /// version and the status timer re-arm, so a reader sees a state and an error from the same
        /// reply.
        /// </summary>
        protected object _statusLock = new object();
        /// <summary>
        /// This lock makes StatusCallback decode one reply at a time, which keeps the
        /// check-then-update of _sleepingTime consistent between overlapping callbacks.
        /// </summary>
        object _callbackLock = new object();
        #endregion

        #region Device info
        /// <summary>
        /// Both values start empty and are overwritten only by non-empty values from a status
        /// reply, so a reply without them keeps the previous values.
        /// </summary>
        protected string _serialNumber = string.Empty;
        protected string _firmwareVersion = string.Empty;

        #endregion

        /// <summary>
        /// This starts as UnDefinedState until the first decoded status reply. StatusCallback reads
        /// it outside _statusLock to decide whether SNMP errors belong to a sleeping printer.
        /// </summary>
        protected QUARORIO.CP.Printer.PrinterStatusEnum _printStatus = QUARORIO.CP.Printer.PrinterStatusEnum.UnDefinedState;

        /// <summary>
        /// This field holds exactly what was set; the MaintenanceFct getter reports every value
        /// except the nozzle-clean one as No.
        /// </summary>
        protected MaintenanceFunctions _maintenanceFct;

        #region Auto calibration
        /// <summary>
        /// These are the defaults for the auto-calibration settings below: a maximum dE of 4.0, an
        /// average dE of 3.0 and at most 5 iterations. The setters clamp out-of-range values
        /// instead of rejecting them.
        /// </summary>
        protected double mMaxPreLinDeltaE = 4.0;
        protected double mAveragePreLinDeltaE = 3.0;
        protected int mMaxCaliIterations = 5;
        #endregion

        #endregion

        #region - Properties -
        #region Ink Monitoring

        /// <summary>
        /// This lock guards the swap of _inkInfo and the re-arm of _inkTimer, so both happen
        /// atomically with respect to other holders of the lock.
        /// </summary>
        protected object _inkLock = new object();

        /// <summary>
        /// GetConnectionList builds _conList once. The MaintenanceList getter builds
        /// _maintenanceList lazily, or its setter assigns it.
        /// </summary>
        protected System.Collections.Generic.List<QUARORIO.CP.Printer.IPrinterConnectionBase> _conList;
        protected System.Collections.Generic.List<QUARORIO.CP.Printer.PrinterMaintenanceBase> _maintenanceList;

        #endregion
        #endregion

        #region - Remote Access -

        /// <summary>
        /// This remote-access object is shared with the Epson maintenance objects.
        /// InitRemoteAccessObject replaces it under _remoteAccessLock and leaves it null when
        /// initialisation throws.
        /// </summary>
        protected QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote _remoteAccessObj;
        protected System.Object _remoteAccessLock = new System.Object();
        /// <summary>
        /// DateTime.MinValue, the field default, means no sleep episode is being timed.
        /// StatusCallback stamps the time on the first SNMP or socket error seen while Sleeping,
        /// and clears it on the next reply that takes the normal parsing path.
        /// </summary>
        protected System.DateTime _sleepingTime;

        #endregion

        [QUARORIO.Tools.Attributes.QUARORIODisplay("Maximum dE for Pre-Linearization", "Auto Calibration", "The maximum dE for Pre-Linearization.", Priority = 4, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "MaxDeltaEForPreLin", CategoryNameSearchValue = "AutoCalibration_PropertyGroup", DisplayDescriptionSearchValue = "MaxDeltaEForPreLinearization"), QUARORIO.Tools.Attributes.QUARORIOEnumGroup("PreLinearization"), QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "PreLinearizationMaxDeltaE")]
        public override double PreLinearizationMaxDeltaE
        {
            get
            {
                return mMaxPreLinDeltaE;
            }
            set
            {
                // Negative values are clamped to 0 rather than rejected, so -1.5 is stored as 0.
                // Zero and positive values are kept unchanged.
                if (value < 0)
                {
                    mMaxPreLinDeltaE = 0;
                }
                else
                {
                    mMaxPreLinDeltaE = value;
                }
            }
        }

        [QUARORIO.Tools.Attributes.QUARORIODisplay("Maximum Average dE for Pre-Linearization", "Auto Calibration", "The average dE for Pre-Linearization.", Priority = 3, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "MaxAverageDeltaEForPreLin", CategoryNameSearchValue = "AutoCalibration_PropertyGroup", DisplayDescriptionSearchValue = "AverageDeltaEForPreLinearization"), QUARORIO.Tools.Attributes.QUARORIOEnumGroup("PreLinearization"), QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "PreLinearizationAverageDeltaE")]
        public override double PreLinearizationAverageDeltaE
        {
            get
            {
                return mAveragePreLinDeltaE;
            }
            set
            {
                // This uses the same clamping as the maximum dE: a negative average such as -0.2
                // is stored as 0. Nothing here keeps the average at or below the maximum.
                if (value < 0)
                {
                    mAveragePreLinDeltaE = 0;
                }
                else
                {
                    mAveragePreLinDeltaE = value;
                }
            }
        }

        [QUARORIO.Tools.Attributes.QUARORIODisplay("Max. Iterations", "Auto Calibration", "The maximum number of auto calibration iterations.", Priority = 1, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "MaxIterations", CategoryNameSearchValue = "AutoCalibration_PropertyGroup", DisplayDescriptionSearchValue = "MaxNumberOfAutoCaliIterations"), QUARORIO.Tools.Attributes.QUARORIOEnumGroup("AutoCalibration"), QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "MaxCaliIterations")]
        public override int MaxCaliIterations
        {
            get
            {
                return mMaxCaliIterations;
            }
            set
            {
                // Values below 1 become 1, so 0 or -3 is stored as 1 and the stored limit is never
                // below one iteration.
                if (value < 1)
                {
                    mMaxCaliIterations = 1;
                }
                else
                {
                    mMaxCaliIterations = value;
                }
            }
        }

        [QUARORIO.Tools.Attributes.QUARORIODisplay("Maintenance Function", "Auto Calibration", "AutoCali Wizard maintenance function.", SourceName = "GetMaintenanceFct", Priority = 5, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "MaintencanceFct_MaintenanceFuction", CategoryNameSearchValue = "AutoCalibration_PropertyGroup", DisplayDescriptionSearchValue = "MaintencanceFct_MaintenanceFuctionDescription"), QUARORIO.Tools.Attributes.QUARORIOEnumGroup("AutoCalibration"), QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "MaintenanceFunction")]
        public virtual MaintenanceFunctions MaintenanceFct
        {
            get
            {
                // Every stored value other than EpsonAutoNozzleCleanBeforePrint is reported as No.
                // Setting any other MaintenanceFunctions member therefore reads back as No, and
                // CopyData copies this reported value rather than the raw field.
                if (MaintenanceFunctions.EpsonAutoNozzleCleanBeforePrint != _maintenanceFct)
                {
                    return MaintenanceFunctions.No;
                }
                return _maintenanceFct;
            }
            set
            {
                _maintenanceFct = value;
            }
        }

        /// <summary>
        /// This is the item source named by SourceName on the MaintenanceFct attribute. It offers
        /// exactly two choices, No and the automatic nozzle clean, each paired with its localized
        /// label, and it ignores target and property.
        /// </summary>
        public virtual QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection GetMaintenanceFct(object target, System.Reflection.PropertyInfo property)
        {
            return new QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection
                                {
                                    { QUARORIO.Localized.Resources.Properties.Resources.MaintencanceFct_No, MaintenanceFunctions.No},
                                    { QUARORIO.Localized.Resources.Properties.Resources.AutoNozzleClean, MaintenanceFunctions.EpsonAutoNozzleCleanBeforePrint}
                                };
        }

        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", IsSubXML = true, IsOptional = true)]
        public override System.Collections.Generic.List<QUARORIO.CP.Printer.PrinterMaintenanceBase> MaintenanceList
        {
            get
            {
                // The first read builds the list. It re-creates the remote-access object, closing
                // any existing one, and wraps the result, which may be null after a failed init,
                // in a single EpsonMaintenanceObject. Later reads return the same list until the
                // setter replaces it.
                if (null == _maintenanceList)
                {
                    InitRemoteAccessObject();
                    _maintenanceList = new System.Collections.Generic.List<QUARORIO.CP.Printer.PrinterMaintenanceBase>();
                    // The maintenance object receives this printer, PrinterPool and the remote
                    // object as it is at this moment. That reference is captured here, which is
                    // why EstablishConnection pushes later replacements to it explicitly.
                    _maintenanceList.Add(new QUARORIO.Printers.EpsonMaintenanceObject(this, PrinterPool, _remoteAccessObj));
                }
                return _maintenanceList;
            }
            set
            {
                _maintenanceList = value;
            }
        }

        /// <summary>
        /// Replaces the remote-access object under _remoteAccessLock and returns whether
        /// initialisation succeeded. MaintenanceList and EstablishConnection ignore the result, so
        /// after a failure they carry on with a null object.
        /// </summary>
        public bool InitRemoteAccessObject()
        {
            // The cast requires CurrentConnection to be an IPrinterSpoolerConnection or null. Any
            // other connection type throws InvalidCastException here, before the lock is taken and
            // outside the try.
            QUARORIO.CP.Printer.IPrinterSpoolerConnection spool = (QUARORIO.CP.Printer.IPrinterSpoolerConnection)CurrentConnection;
            lock (_remoteAccessLock)
            {
                // An existing object is cancelled and closed before it is replaced. Holders of the
                // old reference, such as the maintenance objects, keep that closed object until
                // EstablishConnection passes them the new one.
                if (null != _remoteAccessObj)
                {
                    _remoteAccessObj.cancel();
                    _remoteAccessObj.close();
                }
                try
                {
                    _remoteAccessObj = new QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote();
                    string xml = GetInitXML();
                    // If construction, GetInitXML or init throws, the error is traced, the field
                    // is set to null and the method returns false. Later users of _remoteAccessObj
                    // must therefore tolerate null.
                    _remoteAccessObj.init(xml, true);
                }
                catch (System.Exception e)
                {
                    Trace(global::BasicTools.Logging.TraceLevels.Error, "EpsonBase::InitRemoteAccessObject(): " + e.Message);
                    _remoteAccessObj = null;
                    return false;
                }
            }
            return true;
        }

        protected delegate void fAsyncSend(string strXml);

        /// <summary>
        /// This lock is static, so measurement-device detection runs for one printer instance at a
        /// time across the whole process.
        /// </summary>
        private static System.Object s_measureDeviceLock = new System.Object();

        /// <summary>
        /// Returns a three-way result. Null means detection produced no text, including when it
        /// threw and the exception was logged. NoDevice means the text matched neither known
        /// device. Otherwise the result is ILS20, ILS20_Rel02 or ILS30, with the consumer flag
        /// choosing between the two ILS20 values.
        /// </summary>
        protected static QUARORIO.CPTypes.Types.InternalMeasurementDevices? GetMeasurementDeviceType(string printerModelName, string ipAddress)
        {
            string result = string.Empty;
            bool consumer = true;
            lock (s_measureDeviceLock)
            {
                try
                {
                    QUARORIO.PrinterCapabilities pCap = new QUARORIO.PrinterCapabilities();
                    pCap.GetEpsonMeasurementDeviceType(printerModelName, ipAddress, out result, out consumer);
                    pCap.Dispose();
                }
                catch (System.Exception e)
                {
                    global::BasicTools.Logging.Logging.Log(e);
                }
            }
            if (!string.IsNullOrEmpty(result))
            {
                // Matching is by substring, and the ILS20 string is tested first, so text that
                // contains both device strings maps to an ILS20 value. A true consumer flag gives
                // ILS20 and a false one gives ILS20_Rel02.
                if (result.Contains("X-Rite ILS20EP"))
                {
                    if (consumer)
                        return QUARORIO.CPTypes.Types.InternalMeasurementDevices.ILS20;
                    else
                        return QUARORIO.CPTypes.Types.InternalMeasurementDevices.ILS20_Rel02;
                }
                else if (result.Contains("X-Rite ILS30EP"))
                {
                    return QUARORIO.CPTypes.Types.InternalMeasurementDevices.ILS30;
                }
                // Non-empty but unrecognised text returns NoDevice. That is distinct from the null
                // returned below when detection produced no text at all.
                return QUARORIO.CPTypes.Types.InternalMeasurementDevices.NoDevice;
            }
            return null;
        }

        #region - Printer status information -

        /// <summary>
        /// Maps one decoded reply onto _printStatus and _printerError. printerState picks the base
        /// state, each of the eight low bits of additionalError adds error flags, and the
        /// maintenance bit overrides the state. For example, printerState 3 with additionalError
        /// 0x0024 gives Ready, flagged Error, Cancel and MediaOut.
        /// </summary>
        protected virtual void SetPrinterStateAndError(int deviceState, int printerState, int additionalError)
        {
            QUARORIO.CP.Printer.PrinterStatusEnum tmpState = CP.Printer.PrinterStatusEnum.UnDefinedState;
            QUARORIO.CP.Printer.PrinterErrorStatus tmpError = CP.Printer.PrinterErrorStatus.NoError;

            switch (printerState)
            {

                case 0:                     // other
                    tmpState = CP.Printer.PrinterStatusEnum.AuthorizationRequired;
                    break;

                case 1:                    // unknown
                case 2:                    // warning
                    tmpState = CP.Printer.PrinterStatusEnum.Offline;
                    break;

                case 3:                    // testing
                    tmpState = CP.Printer.PrinterStatusEnum.Ready;
                    break;

                case 4:                    // down
                    tmpState = CP.Printer.PrinterStatusEnum.DisconnectedState;
                    break;

                // Any value above 4, including the 19 that StatusCallback uses for sleeping, falls
                // through to UnDefinedState.
                default:                    // running
                    tmpState = CP.Printer.PrinterStatusEnum.UnDefinedState;
                    break;
            }

            // Only bits 0x0001 to 0x0080 are tested, and higher bits are ignored. So 0x0100 leaves
            // NoError, 0x0101 sets only Error and OutOfAdjustments, and 0x0102 only forces
            // Offline.
            if ((additionalError & 0x0001) != 0)						//Not ready, Not on line
            {
                tmpError |= CP.Printer.PrinterErrorStatus.Error | CP.Printer.PrinterErrorStatus.OutOfAdjustments;
            }

            // This check runs after the switch, so this bit overrides whatever state printerState
            // selected, AuthorizationRequired included.
            if ((additionalError & 0x0002) != 0)						// Maintenance Mode
            {
                tmpState = CP.Printer.PrinterStatusEnum.Offline;
            }

            if ((additionalError & 0x0004) != 0)						//Cover Open (Including Printer Cover Open)
            {
                tmpError |= CP.Printer.PrinterErrorStatus.Error | CP.Printer.PrinterErrorStatus.Cancel;
            }

            if ((additionalError & 0x0008) != 0)						//Cancel (Including Reset & Turn Power off)
            {
                tmpError |= CP.Printer.PrinterErrorStatus.Cancel;
            }

            if ((additionalError & 0x0010) != 0)						//Paper Jam (Including Multi Feeds)
            {
                tmpError |= CP.Printer.PrinterErrorStatus.Error | CP.Printer.PrinterErrorStatus.InternalMediaJam;
            }

            if ((additionalError & 0x0020) != 0)						// Out of Paper (Including Paper Out)
            {
                tmpError |= CP.Printer.PrinterErrorStatus.MediaOut;
            }

            if ((additionalError & 0x0040) != 0)						// Out of Ink (Ink End)
            {
                tmpError |= CP.Printer.PrinterErrorStatus.OutOfToner;
            }

            if ((additionalError & 0x0080) != 0)							//Service Call
            {
                tmpError |= CP.Printer.PrinterErrorStatus.Error | CP.Printer.PrinterErrorStatus.PrinterError;
            }

            // State and error are replaced together, so a reader holding _statusLock never pairs
            // the state from one reply with the error from another. CheckErrorState then runs
            // after the lock is released, with the same local error value.
            lock (_statusLock)
            {
                _printStatus = tmpState;
                _printerError = tmpError;
            }
            CheckErrorState(tmpError);
        }
        #endregion

        /// <summary>
        /// Masks the code to its low 20 bits and returns true only for 9, 22 or 6. Other positive
        /// results are logged as unhandled and return false, and 0 returns false without a log. The
        /// mask clears the sign bit, so -1 becomes 0xFFFFF and is logged, while 0x00100009 becomes
        /// 9 and counts as an SNMP error.
        /// </summary>
        private bool IsSNMPError(int errorCode)
        {
            // Cut the Deviceless Odering Status
            errorCode &= 0x000FFFFF;
            if (errorCode > 0)
            {
                switch (errorCode)
                {
                    case _errorSNMPCode:            //SNMP - Error
                        return true;
                    case _errorSNMPAuthenticationCode:            //SNMP - Authentication Failed
                        return true;
                    case _errorSOCKETRECEIVETIMEOUT:            //SOCKET - TIMEOUT
                        return true;
                    default:
                        global::BasicTools.Logging.Logging.LogMessage(string.Format("Unhandled Remote Access Error: {0}", errorCode));
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a command document whose root holds the printer type id and one command element.
        /// That element holds the command name, a parameter count and numbered PARAM children in
        /// list order. A null or empty list writes a count of 0 and no PARAM children; a list of
        /// "a" and "b" gives a count of 2, PARAM1 a and PARAM2 b.
        /// </summary>
        public string GetCommandXML(string command, System.Collections.Generic.List<string> parameters)
        {
            using (QUARORIO.Tools.XML.XmlTextWriterString xtw = new QUARORIO.Tools.XML.XmlTextWriterString())
            {
                xtw.WriteStartDocument();
                xtw.WriteStartElement("PRN_REMOTE_CMD");
                // The type id comes from PrinterTypeID, so every command built here names this
                // printer's type.
                xtw.WriteElementString("PRN_TYPE_ID", PrinterTypeID.ToString());
                xtw.WriteStartElement("PRN_CMD");
                xtw.WriteElementString("CMD", command);
                if (null != parameters && parameters.Count > 0)
                {
                    xtw.WriteElementString(NO_PARAM_STR, parameters.Count.ToString());
                    for (int i = 0; i < parameters.Count; i++)
                    {
                        // Numbering starts at 1 (i + 1), which matches how both callbacks read
                        // PARAM1 to PARAMN from replies.
                        xtw.WriteElementString(string.Format("PARAM{0}", i + 1), parameters[i]);
                    }
                }
                else
                {
                    xtw.WriteElementString(NO_PARAM_STR, "0");
                }
                xtw.WriteEndElement();
                xtw.WriteEndElement();
                xtw.WriteEndDocument();
                // The string is taken inside the using block, before the writer is disposed.
                return xtw.GetXml();
            }
        }

        #region Convert INK
        /// <summary>
        /// Fills an ink item from its abbreviation. InkType becomes the abbreviation itself, Status
        /// is reset to Stable on every call, and the switch sets the enum color, a drawing color
        /// and a localized name. K, PK and MK all map to Black and differ only in display name. An
        /// unknown abbreviation, such as a maintenance tank label, becomes Unknown, is drawn white
        /// and is named by the abbreviation itself.
        /// </summary>
        private void SetInkColorAndName(string inkAbbreviation, QUARORIO.CP.Printer.InkBiDirItem inkItem)
        {
            inkItem.InkType = inkAbbreviation;
            inkItem.Status = CP.Printer.InkStatus.Stable;
            switch (inkAbbreviation)
            {
                case C_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.Cyan;
                    inkItem.InkColor = System.Drawing.Color.Cyan;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Cyan; ;
                    break;

                case LC_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.LightCyan;
                    inkItem.InkColor = System.Drawing.Color.LightCyan;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_LightCyan;
                    break;

                case M_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.Magenta;
                    inkItem.InkColor = System.Drawing.Color.Magenta;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Magenta;
                    break;


                case LM_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.LightMagenta;
                    // Light magenta uses the fixed opaque value (255, 255, 224, 255) instead of a
                    // named system color.
                    inkItem.InkColor = System.Drawing.Color.FromArgb(255, 255, 224, 255);
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_LightMagenta;
                    break;

                case Y_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.Yellow;
                    inkItem.InkColor = System.Drawing.Color.Yellow;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Yellow;
                    break;

                case K_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.Black;
                    inkItem.InkColor = System.Drawing.Color.Black;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Black;
                    break;

                case PK_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.Black;
                    inkItem.InkColor = System.Drawing.Color.Black;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_PhotoBlack;
                    break;

                case MK_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.Black;
                    inkItem.InkColor = System.Drawing.Color.Black;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_MatteBlack;
                    break;

                case LK_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.LightBlack;
                    // Light black and gray share the Gray drawing color, and light light black
                    // shares LightGray with the cleaning entries, so drawing colors are not unique
                    // per ink.
                    inkItem.InkColor = System.Drawing.Color.Gray;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_LightBlack;
                    break;

                case LLK_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.LightLightBlack;
                    inkItem.InkColor = System.Drawing.Color.LightGray;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_LightLightBlack;
                    break;

                case O_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.Orange;
                    inkItem.InkColor = System.Drawing.Color.Orange;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Orange;
                    break;

                case GN_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.Green;
                    inkItem.InkColor = System.Drawing.Color.Green;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Green;
                    break;

                case W_INK_STR:
                case "W":
                    inkItem.Color = CP.Printer.InkColorEnum.White;
                    inkItem.InkColor = System.Drawing.Color.White;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_White;
                    break;

                case "V":
                    inkItem.Color = CP.Printer.InkColorEnum.Violet;
                    inkItem.InkColor = System.Drawing.Color.Violet;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Violet;
                    break;

                case CL_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.Cleaning;
                    // The three cleaning entries share the LightGray drawing color and differ only
                    // in enum value and display name.
                    inkItem.InkColor = System.Drawing.Color.LightGray;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Cleaning;
                    break;

                case CL1_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.Cleaning1;
                    inkItem.InkColor = System.Drawing.Color.LightGray;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Cleaning1;
                    break;

                case CL2_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.Cleaning2;
                    inkItem.InkColor = System.Drawing.Color.LightGray;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Cleaning2;
                    break;

                case G_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.Gray;
                    inkItem.InkColor = System.Drawing.Color.Gray;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Gray;
                    break;

                case LG_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.LightGray;
                    inkItem.InkColor = System.Drawing.Color.LightGray;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_LightGray;
                    break;

                case DG_INK_STR:
                    inkItem.Color = CP.Printer.InkColorEnum.DarkGray;
                    inkItem.InkColor = System.Drawing.Color.DarkGray;
                    inkItem.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_DarkGray;
                    break;

                default:
                    inkItem.Color = CP.Printer.InkColorEnum.Unknown;
                    inkItem.InkColor = System.Drawing.Color.White;
                    // Maintenance tank labels from InkAmountCallback reach this branch, so they
                    // keep their full label text as display name.
                    inkItem.DisplayName = inkAbbreviation; // show unknow ink abbreviation
                    break;
            }
        }
        #endregion

        // -------------------------------------------------------------------
        // Miscellaneous
        // -------------------------------------------------------------------

        #region - Event Handler -
        public void OnConnectionChanged(object sender, System.EventArgs e)
        {
            // GetConnectionList subscribes this handler to the spooler connection's
            // ConnectionChanged event. It only forwards to EstablishConnection, so the same
            // init-status and connection-type checks apply.
            EstablishConnection();
        }
        #endregion

        #region - Virtual Implementation -

        /// <summary>
        /// Does nothing until InitStatus is CompletelySet, and acts only for a
        /// PrinterSpoolerConnection. It then re-creates the remote-access object and passes the new
        /// reference to each EpsonMaintenanceObject in MaintenanceList, so that none of them keeps
        /// the closed object. Other maintenance entries are left untouched.
        /// </summary>
        public override void EstablishConnection()
        {
            if (InitStatus != CP.Printer.PrinterInitStatus.CompletelySet)
                return;

            if (CurrentConnection is QUARORIO.CP.Printer.PrinterSpoolerConnection)
            {
                InitRemoteAccessObject();
                MaintenanceList.FindAll(m => m is EpsonMaintenanceObject).ForEach(m => ((EpsonMaintenanceObject)m).UpdateRemoteAccessObject(_remoteAccessObj));
            }
        }

        /// <summary>
        /// decodes status
        /// </summary>
        public void StatusCallback(string replyXml)
        {
            // The log name is built per printer, so status messages from several printers are
            // written under separate names.
            string logName = PrinterName + "_Status";
            try
            {
                // Everything from parsing to re-arming the timer runs inside this lock. A
                // malformed reply throws from LoadXml, is logged by the catch below, and leaves
                // the status timer without a re-arm.
                lock (_callbackLock)
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.LoadXml(replyXml);
                    System.Xml.XmlNode reply = QUARORIO.Tools.XML.XmlTool.GetXmlNode(doc.DocumentElement, REPLY_STR);
                    // A reply without a REPLY node changes no state, but the timer is still
                    // re-armed below.
                    if (null != reply)
                    {
                        int errCode = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(reply, ERR_CODE_STR, 0);
                        int noParams = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(reply, NO_PARAM_STR, 0);

                        // These defaults matter. If no parameter sets printerState it stays 0,
                        // which maps to AuthorizationRequired and triggers the FatalError log.
                        // mediaPath and mediaWidth start at -1, so the media check further down
                        // fires only when both were reported.
                        int deviceState = 0;
                        int printerState = 0;
                        int printerError = 0;
                        int mediaPath = -1;
                        int mediaWidth = -1;

                        // The SNMP path is taken only for a parameterless reply. An SNMP error
                        // code that comes with parameters is parsed normally, and a parameterless
                        // reply without an SNMP error parses nothing and ends with state 0.
                        if ((noParams == 0) && (IsSNMPError(errCode)))
                        {
                            global::BasicTools.Logging.Logging.Log("Ignore SNMP error start", global::BasicTools.Logging.ColorProofProductThread.ProofMessenger, logName);

                            string command = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(reply, _errStr);
                            global::BasicTools.Logging.Logging.Log(string.Format("SNMP error: {0}", command), global::BasicTools.Logging.ColorProofProductThread.ProofMessenger, logName);
                            if (command.Equals(_snmpAuthentionFailed))
                            {
                                //failed
                                printerState = 0;
                                // With state 0 and error 0x0102, SetPrinterStateAndError first
                                // picks AuthorizationRequired, then bit 0x0002 overrides it to
                                // Offline. No error flags are set.
                                printerError = 0x0102;
                            }
                            else if (command.Equals(_snmpErrorStr) || command.Equals(_socketReceiveTimeOut))
                            {
                                // Sleep handling applies only when _printStatus already reads
                                // Sleeping. Otherwise the same errors give state 0 with no error
                                // bits.
                                if (_printStatus == CP.Printer.PrinterStatusEnum.Sleeping)
                                {
                                    // The first such error only stamps the start time. The stamp
                                    // is not cleared on this path, so later errors keep counting
                                    // from that first error until a normally parsed reply arrives.
                                    if (System.DateTime.MinValue == _sleepingTime)
                                    {
                                        global::BasicTools.Logging.Logging.Log(string.Format("SNMP Error Reset sleeping time {0}", System.DateTime.Now.ToString()), global::BasicTools.Logging.ColorProofProductThread.ProofMessenger, logName);
                                        _sleepingTime = System.DateTime.Now;
                                        //sleeping
                                        printerState = 19;
                                    }
                                    else
                                    {
                                        System.TimeSpan diff = System.DateTime.Now - _sleepingTime;
                                        // The cast truncates toward zero. If the stamp was set at
                                        // t, an error at t plus 2 min 40 s gives 2 and stays
                                        // sleeping, while one at t plus 3 min 5 s gives 3 and
                                        // drops to state 0.
                                        int minutes = (int)diff.TotalMinutes;
                                        global::BasicTools.Logging.Logging.Log(string.Format("SNMP Error Sleeping Time {0}", minutes), global::BasicTools.Logging.ColorProofProductThread.ProofMessenger, logName);
                                        // The value 19 is above 4, so SetPrinterStateAndError maps
                                        // it to UnDefinedState with no error flags rather than to
                                        // an error.
                                        if (_sleepingMinConst > (minutes))
                                        {
                                            //sleeping
                                            printerState = 19;
                                            global::BasicTools.Logging.Logging.Log(string.Format("Ignore SNMP error set to sleeping", replyXml), global::BasicTools.Logging.ColorProofProductThread.ProofMessenger, logName);
                                        }
                                        else
                                        {
                                            // Once the grace period has passed, the error is
                                            // reported as state 0, which logs the FatalError
                                            // message and maps to AuthorizationRequired.
                                            printerState = 0;
                                        }

                                    }
                                }

                                else
                                {
                                    // Outside sleep, SNMP and socket errors clear both values,
                                    // which gives AuthorizationRequired with NoError plus a
                                    // FatalError log entry.
                                    printerState = 0;
                                    printerError = 0x0000;
                                }
                            }
                        }
                        else
                        {
                            // The first normal reply after a timed sleep episode re-runs
                            // measurement-device detection before clearing the stamp. Detection
                            // therefore runs once per wake-up rather than on every poll.
                            if (System.DateTime.MinValue != _sleepingTime)
                            {
                                RecognizeAndSetMeasurementDeviceAndFilterWithRetry();
                                _sleepingTime = System.DateTime.MinValue;
                            }
                            string tmpSerialNo = string.Empty;
                            string tmpFirmwareVersion = string.Empty;
                            // Parameters are read in order from PARAM1 to PARAMN, and missing
                            // nodes are skipped. A later parameter that targets the same variable
                            // overwrites an earlier one; for example, a Status after
                            // hrPrinterStatus wins, and either can overwrite the 0 set by the ink
                            // check.
                            for (int i = 1; i <= noParams; i++)
                            {
                                System.Xml.XmlNode paramNode = QUARORIO.Tools.XML.XmlTool.GetXmlNode(reply, PARAM_STR + i.ToString());
                                if (null != paramNode)
                                {
                                    string label = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(paramNode, LABEL_STR);
                                    switch (label)
                                    {
                                        #region Serial No
                                        case SERIAL_NO_STR:
                                            {
                                                tmpSerialNo = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(paramNode, RAW_STR);
                                            }
                                            break;
                                        #endregion
                                        #region Firmware
                                        case FIRMWARE_STR:
                                            {
                                                tmpFirmwareVersion = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(paramNode, RAW_STR);
                                            }
                                            break;
                                        #endregion
                                        #region DeviceStatus;
                                        case DEVICE_STATUS_STR:
                                            {
                                                deviceState = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            }
                                            break;
                                        #endregion
                                        #region PrinterStatus
                                        case PRINTER_STATUS_STR:
                                            {
                                                printerState = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            }
                                            break;
                                        #endregion
                                        #region Printer Error
                                        case PRINTER_ERROR_STR:
                                            {
                                                printerError = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            }
                                            break;
                                        #endregion
                                        // Status and Error carry their value in TEXT_ID instead of
                                        // RAW, but they feed the same printerState and
                                        // printerError variables as the hr* labels.
                                        case "Status":
                                            {
                                                printerState = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, TEXT_ID_STR, 0);
                                            }
                                            break;

                                        case "Error":
                                            {
                                                printerError = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, TEXT_ID_STR, 0);
                                            }
                                            break;
                                        case "InkCartridgeAndInkInformation":
                                            {
                                                string inkInformation = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(paramNode, RAW_STR);
                                                // Checks the reported ink set against the concrete
                                                // class. Text ending in violet on one of the three
                                                // Llk classes, or ending in llk on one of the three
                                                // plain classes, forces state 0 with error 0x0100.
                                                // That value sets none of the bits
                                                // SetPrinterStateAndError tests, so the result is
                                                // AuthorizationRequired with NoError unless a later
                                                // parameter overwrites it. EndsWith is
                                                // case-sensitive here.
                                                if (inkInformation.EndsWith("violet"))
                                                {
                                                    if (this is ESCP5000Llk || this is ESCP7000Llk || this is ESCP9000Llk)
                                                    {
                                                        printerState = 0;
                                                        printerError = 0x0100;
                                                    }
                                                }
                                                else if (inkInformation.EndsWith("llk"))
                                                {
                                                    if (this is ESCP5000 || this is ESCP7000 || this is ESCP9000)
                                                    {
                                                        printerState = 0;
                                                        printerError = 0x0100;
                                                    }
                                                }
                                            }break;
                                        case "PaperPath":
                                            {
                                                mediaPath = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, TEXT_ID_STR, 0);
                                            }
                                            break;
                                        case "MediaWidthInformation":
                                            {
                                                mediaWidth = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, TEXT_ID_STR, 0);
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                            // Serial number and firmware are published under _statusLock only when
                            // non-empty. They are the only fields this branch writes directly;
                            // everything else goes through SetPrinterStateAndError.
                            lock (_statusLock)
                            {
                                if (!string.IsNullOrEmpty(tmpSerialNo))
                                {
                                    _serialNumber = tmpSerialNo;
                                }
                                if (!string.IsNullOrEmpty(tmpFirmwareVersion))
                                {
                                    _firmwareVersion = tmpFirmwareVersion;
                                }
                            }
                        }
                        // This check runs after both paths and overrides any printerError already
                        // read. A non-zero state with PaperPath id 2 and MediaWidthInformation 0
                        // gives 0x0101, which SetPrinterStateAndError turns into Error plus
                        // OutOfAdjustments.
                        if ((printerState != 0) && (mediaWidth == 0) && (mediaPath == 2))
                        {
                            printerError = 0x0101;
                        }
                        if (printerState == 0)
                        {
                            // Every reply that ends with state 0 is logged in full. That includes
                            // SNMP errors outside sleep, authentication failures, the ink mismatch
                            // and parameterless non-SNMP replies.
                            global::BasicTools.Logging.Logging.Log(string.Format("Status Callback FatalError: {0}", replyXml), global::BasicTools.Logging.ColorProofProductThread.ProofMessenger, logName);
                        }
                        // This call is made for every reply that has a REPLY node, the SNMP path
                        // included, so _printStatus always reflects the latest decoded reply.
                        SetPrinterStateAndError(deviceState, printerState, printerError);
                    }
                    lock (_statusLock)
                    {
                        if (null != _statusTimer)
                        {
                            // Both due time and period are reset to 6000 ms, which moves the next
                            // tick to 6 s after this reply was handled.
                            _statusTimer.Change(STATUS_UPDATE_TIME_MS, STATUS_UPDATE_TIME_MS);
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {                
                global::BasicTools.Logging.Logging.LogException(exc);
            }
        }
        /// <summary>
        /// decodes reported ink amounts
        /// </summary>
        public void InkAmountCallback(string replyXml)
        {
            // The thread language is set before any localized display name is read in
            // SetInkColorAndName.
            QUARORIO.CPTypes.LanguageUtil.SetThreadLanguage();
            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(replyXml);

                System.Xml.XmlNode reply = QUARORIO.Tools.XML.XmlTool.GetXmlNode(doc.DocumentElement, REPLY_STR);

                if (null != reply)
                {
                    int errCode = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(reply, ERR_CODE_STR, 0);
                    int noParams = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(reply, NO_PARAM_STR, 0);
                    // Only a reply with parameters and no SNMP error replaces the ink list. An
                    // error reply, or one with zero parameters, keeps the previous _inkInfo.
                    if ((noParams > 0) && !(IsSNMPError(errCode)))
                    {
                        QUARORIO.CP.Printer.InkBiDirItem tmpItem = null;

                        // The new list is built locally and swapped in whole, so readers under
                        // _inkLock see either the old list or the complete new one, in the order
                        // the reply listed its parameters.
                        System.Collections.Generic.List<QUARORIO.CP.Printer.InkBiDirItem> tmpList = new System.Collections.Generic.List<QUARORIO.CP.Printer.InkBiDirItem>();

                        for (int i = 1; i <= noParams; i++)
                        {
                            System.Xml.XmlNode paramNode = QUARORIO.Tools.XML.XmlTool.GetXmlNode(reply, PARAM_STR + i.ToString());
                            if (null != paramNode)
                            {
                                string label = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(paramNode, LABEL_STR);
                                switch (label)
                                {
                                    #region Cyan
                                    case C_INK_STR:
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            // Each recognised label creates a fresh item with its
                                            // RAW level, defaulting to 0, and takes color and name
                                            // from the same label. The cases below differ only in
                                            // the label they match.
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);

                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion Cyan

                                    #region Light Cyan
                                    case LC_INK_STR:
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion Light Cyan

                                    #region Magenta
                                    case M_INK_STR:
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion Magenta

                                    #region Light Magenta
                                    case LM_INK_STR:
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion Light Magenta

                                    #region Yellow
                                    case Y_INK_STR:
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion Yellow

                                    #region Black
                                    case K_INK_STR:
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion Black
                                    #region Photo
                                    case PK_INK_STR:
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion
                                    #region Matte
                                    case "MK":
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion
                                    #region Lk
                                    case "LK":
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion
                                    #region LLk
                                    case "LLK":
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion
                                    #region Orange
                                    case "O":
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion
                                    #region Green
                                    case "GN":
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion
                                    #region White
                                    case "devu::white":
                                    case "W":
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion
                                    #region Violet
                                    case "V":
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion
                                    #region Cleaning
                                    case "CL":
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    case "CL1":
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    case "CL2":
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion
                                    #region Gray
                                    case "G":
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion
                                    #region Light Gray
                                    case "LG":
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion
                                    #region Dark Gray
                                    case "DG":
                                        {
                                            tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                            tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                            SetInkColorAndName(label, tmpItem);
                                            tmpList.Add(tmpItem);
                                        }
                                        break;
                                    #endregion
                                    default:
                                        {
                                            if ((label.Contains(MAINTENANCE_TANK_STR)) || (label.Contains(MAINTENANCE_BOX_STR)))
                                            {
                                                // Maintenance tank
                                                tmpItem = new QUARORIO.CP.Printer.InkBiDirItem();
                                                // Unrecognised labels are dropped unless they
                                                // contain a maintenance tank or box text. A box
                                                // label is rewritten, so "Maintenance Box 2" becomes
                                                // "Maintenance Tank 2", then falls into the Unknown
                                                // branch of SetInkColorAndName and keeps that text
                                                // as display name.
                                                tmpItem.Level = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(paramNode, RAW_STR, 0);
                                                if (label.Contains(MAINTENANCE_BOX_STR))
                                                {
                                                    label = label.Replace(MAINTENANCE_BOX_STR, MAINTENANCE_TANK_STR);
                                                }
                                                SetInkColorAndName(label, tmpItem);
                                                tmpList.Add(tmpItem);
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                        lock (_inkLock)
                        {
                            // The field is replaced by reference, so a list handed out earlier
                            // stays unchanged and does not see later updates.
                            _inkInfo = tmpList;
                        }
                    }
                }
                lock (_inkLock)
                {
                    // The timer is re-armed after every reply that parsed, including error
                    // replies, while a LoadXml failure skips it. _inkTimer is not null-checked
                    // here, so it must exist before replies are decoded.
                    _inkTimer.Change(INK_UPDATE_TIME_MS, INK_UPDATE_TIME_MS);
                }
            }
            catch (System.Exception exc)
            {                
                global::BasicTools.Logging.Logging.LogException(exc);
            }
        }
        #endregion

        /// <inherit-doc />
        public override System.Collections.Generic.List<QUARORIO.CP.Printer.IPrinterConnectionBase> GetConnectionList()
        {
            // The list is created once: a single spooler connection, with ConnectionChanged wired
            // to OnConnectionChanged, that becomes CurrentConnection. Later calls return the same
            // list and leave CurrentConnection as it is.
            if (null == _conList)
            {
                QUARORIO.CP.Printer.PrinterSpoolerConnection spool = new QUARORIO.CP.Printer.PrinterSpoolerConnection();
                spool.ConnectionChanged += new System.EventHandler<System.EventArgs>(OnConnectionChanged);

                _conList = new System.Collections.Generic.List<QUARORIO.CP.Printer.IPrinterConnectionBase>();
                _conList.Add(spool);
                CurrentConnection = _conList[0];
            }
            return _conList;
        }

        /// <inherit-doc />
        public override bool IsMaintenanceSupported()
        {
            // Maintenance support is reported unconditionally at this level, and MaintenanceList
            // supplies the maintenance entries.
            return true;
        }

        protected EpsonBase() : base() { }

        /// <summary>
        /// Copies the data.
        /// </summary>
        public override void CopyData(CP.Printer.PrinterBase from)
        {
            // from must be an EpsonBase, because the result of the as-cast is used without a null
            // check and any other type throws NullReferenceException.
            base.CopyData(from);
            EpsonBase epFrom = from as EpsonBase;
            // The remote-access object is shared by reference, not re-created. Re-initialising
            // either printer therefore cancels and closes the object the other one still holds.
            _remoteAccessObj = epFrom._remoteAccessObj;
            // The copy goes through the MaintenanceFct getter, so any value other than the nozzle
            // clean arrives as No.
            _maintenanceFct = epFrom.MaintenanceFct;
        }

        
        /// <summary>
        /// Define the Model Capabilities
        /// </summary>
        public class PrinterModelCapabilities : QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities
        {
            /// <summary>
            /// Returns true for every model using these capabilities, which matches the advanced
            /// paper variant mapped to EpsonAdvancedPaper on the class attribute.
            /// </summary>
            public override bool IsAdvancedPaperSupported()
            {
                return true;
            }

            public override double RipDefaultResolution
            {
                get
                {
                    // The default RIP resolution for these capabilities is the constant 360.0.
                    return 360.0;
                }
            }
        }

        public abstract class PrintmodeConfigurationForCaliset : QUARORIO.CP.Printer.PrinterBase.PrintmodeConfigurationForCaliset
        {
            /// <summary>
            /// Printing starts unidirectional (false) until the value is set or loaded. The value
            /// is stored as a bool under the PrintDirectionIndex node.
            /// </summary>
            protected bool _bidirectional = false;
            [QUARORIO.Tools.Attributes.QUARORIODisplay("Printing", "Printer Settings", "Uni- or Bi-Directional printing.", SourceName = "GetDirections", ShortDescSource = "GetBidirectionalShort", Priority = 2, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "Printing", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "UniOrBiDirPrinting"), QUARORIO.Tools.Attributes.QUARORIOEnumGroup("Settings"), QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "PrintDirectionIndex")]
            public virtual bool Bidirectional
            {
                get
                {
                    return _bidirectional;
                }
                set
                {
                    _bidirectional = value;
                }
            }

            /// <summary>
            /// This is the item source for Bidirectional: true is shown with the bidirectional
            /// label and false with the unidirectional one. target and property are ignored.
            /// </summary>
            public QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection GetDirections(object target, System.Reflection.PropertyInfo property)
            {
                return new QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection {   { QUARORIO.Localized.Resources.Properties.Resources.Bidirectional, true },
        { QUARORIO.Localized.Resources.Properties.Resources.Unidirectional, false }};
            }

            public string GetBidirectionalShort()
            {
                // Reads the backing field directly to choose the short bidirectional or
                // unidirectional label named by ShortDescSource.
                if (_bidirectional)
                {
                    return QUARORIO.Localized.Resources.Properties.Resources.Bidir;
                }
                else
                {
                    return QUARORIO.Localized.Resources.Properties.Resources.Unidir;
                }
            }
        }

        public class JobSettings : QUARORIO.CP.Printer.PrinterBase.JobSettings
        {
            /// <summary>
            /// Builds the paper path choices for the current paper size and, as a side effect,
            /// forces _paperPath to a value in that list. With no paper size (Guid.Empty), both
            /// Roll and Sheet are offered and Roll is selected; a roll size offers only Roll; any
            /// other size offers only Sheet. Asking for the list can therefore change the job's
            /// paper path.
            /// </summary>
            public override QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection GetPaperPathes(object target, System.Reflection.PropertyInfo property)
            {
                QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection collection = new QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection();
                if (System.Guid.Empty == Media.PaperSize)
                {
                    collection.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Roll, QUARORIO.CP.Printer.PaperPath.Roll);
                    collection.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Manual, QUARORIO.CP.Printer.PaperPath.Sheet);
                    // When no paper size is chosen, Roll is selected even though both paths are
                    // listed, so a previously chosen Sheet is reset.
                    _paperPath = QUARORIO.CP.Printer.PaperPath.Roll;
                    return collection;
                }
                if (Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize))
                {
                    collection.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Roll, QUARORIO.CP.Printer.PaperPath.Roll);
                    _paperPath = QUARORIO.CP.Printer.PaperPath.Roll;
                }
                else
                {
                    collection.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Manual, QUARORIO.CP.Printer.PaperPath.Sheet);
                    if (_paperPath != QUARORIO.CP.Printer.PaperPath.Sheet)
                    {
                        _paperPath = QUARORIO.CP.Printer.PaperPath.Sheet;
                    }
                }
                return collection;
            }
            /// <summary>
            /// Automatic and optimized cutting default to on, and two-cut mode defaults to off.
            /// </summary>
            private bool _autoCut = true;
            private bool _optimizedCut = true;

            [QUARORIO.Tools.Attributes.QUARORIODisplay("Automatic Cut", "Paper", "Enables the printer to cut the paper automatically after printing.", Priority = 11, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "AutomaticCut", CategoryNameSearchValue = "Paper", DisplayDescriptionSearchValue = "EnablesPrinterToCutPaper"), QUARORIO.Tools.Attributes.QUARORIOEnumGroup("Processing"), QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "AutoCut")]
            public bool AutoCut
            {
                get
                {
                    return _autoCut;
                }
                set
                {
                    _autoCut = value;
                }
            }
            private bool _TwoCutMode;

            [QUARORIO.Tools.Attributes.QUARORIODisplay("2 Cut Mode", "Advanced", "Use two cut mode for borderless printing.", Priority = 15, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "TwoCutMode", CategoryNameSearchValue = "Advanced", DisplayDescriptionSearchValue = "UseTwoCutMode"), QUARORIO.Tools.Attributes.QUARORIOEnumGroup("Processing"), QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "TwoCutMode")]
            public virtual bool TwoCutMode
            {
                get
                {
                    return _TwoCutMode;
                }

                set
                {
                    _TwoCutMode = value;
                }
            }

            /// <summary>
            /// OptimizedCut is serialized under its own node name but, unlike its neighbours,
            /// carries no display attribute.
            /// </summary>
            [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "OptimizedCut")]
            public bool OptimizedCut
            {
                get
                {
                    return _optimizedCut;
                }
                set
                {
                    _optimizedCut = value;
                }
            }
        }

        #region interfaces

        /// <summary>
        /// This is a write-side view of a Guid-keyed map of paper print modes, exposing only Add.
        /// </summary>
        public interface IPaperPrintmodesAdmin
        {
            void Add(System.Guid key, Ex900PaperPrintMode value);
        }

        /// <summary>
        /// This is a read-side view of the same kind of map, with lookup, enumeration, count and an
        /// indexer. The indexer also has a setter, so holders of this view can replace entries.
        /// </summary>
        public interface IPaperPrintmodesQuery
        {
            bool ContainsKey(System.Guid key);
            bool TryGetValue(System.Guid key, out Ex900PaperPrintMode value);
            System.Collections.Generic.IEnumerable<Ex900PaperPrintMode> Values { get; }
            Ex900PaperPrintMode this[System.Guid key] { get; set; }
            int Count { get; }
            System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<System.Guid, Ex900PaperPrintMode>> GetEnumerator();
        }

        /// <summary>
        /// This is a minimal Guid-keyed lookup view of print modes, with TryGetValue and a settable
        /// indexer.
        /// </summary>
        public interface IPrintmodesQuery
        {
            bool TryGetValue(System.Guid key, out Ex900Printmode value);
            Ex900Printmode this[System.Guid key] { get; set; }
        }

        #endregion
    }
}
