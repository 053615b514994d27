/*
 * Shared printer logic for a model family whose concrete classes only supply measurement-device
 * limits. ReConnectPrinter starts one status request, and its StatusChanged callback forwards each
 * parsed status to the status, error, ink and paper updaters. The nested JobSettings keep their
 * values in the first page's hardware settings. The caliset print-mode configuration derives print
 * modes, printing direction and ink color domain from the selected paper and print mode. The
 * FactoryProductVariant attributes tell the factory to substitute these nested types for the
 * generic ones. The two static ink color domains are shared by all instances and are rebuilt by
 * every constructor call.
 */
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.Printer.Epson;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Epson;
using QUARORIO.PrnShared.Epson.SCPx300.CpAction;
using QUARORIO.PrnShared.Epson.SCPx300.Capabilities;
using QUARORIO.BasicTypes.States;
using QUARORIO.Printers.Adapter;
using QUARORIO.Tools.Attributes;
using System.Collections.Generic;
using System.Reflection;
using QUARORIO.Printers.Epson.SC_Px300;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.CPTypes;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.PrnShared.Printer;
using System;

namespace QUARORIO.Printers
{
    /// <summary>
    /// EpsonSCPx300 printer base.
    /// </summary>
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.InstanceConfigurationForCaliset), typeof(ESCPx300base.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.JobSettings), typeof(ESCPx300base.JobSettings))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrintmodeConfigurationForCaliset), typeof(ESCPx300base.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(ESCPx300base.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(IcpPrintJobPageCalisetHwSettings), typeof(EpCpPrintJobPageCalisetHwSettings))]
    [FactoryProductVariant(typeof(IcpPrintJobPageHwSettings), typeof(EpCpPrintJobPageHwSettings))]
    [FactoryProductVariant(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaper), typeof(EpsonSCPx300AdvancedPaper))]
    [FactoryProductVariant(typeof(IAdvancedPaperContainer), typeof(EpCpAdvancedPaper))]
    abstract class ESCPx300base : EpsonAdapterBase, IInternalMeasDevPrinter, QUARORIO.CPTypes.Printer.Epson.IAutomatedPaperFeedAdjustment
    {
        /// <summary>
        /// Inks the models offer.
        /// </summary>
        protected enum InkTypes
        {
            /// <summary>
            /// Single ink choice; GetInks offers it as the only selectable value.
            /// </summary>
            UltraChromePro10Ink
        }

        /// <summary>
        /// Holds SNMP settings that IsForceUpdateNecessary compares against the active SNMPv3
        /// connection.
        /// </summary>
        private SnmpProperties _snmpProperties;
        /// <summary>
        /// Static, so every instance and every capabilities object shares it. It is reassigned by
        /// each constructor and read by PrinterModelCapabilities.InkColorDomain and by the caliset
        /// fallback when no matching print mode is set.
        /// </summary>
        protected static IInkColorDomain s_inkColorDomain;
        /// <summary>
        /// Static domain built with the factory's default arguments, replaced on each construction.
        /// </summary>
        protected static IInkColorDomain s_inkColorDomainEpson;
        /// <summary>
        /// Backing field for PreLinearizationMaxDeltaE; the setter clamps negative values to 0.
        /// </summary>
        protected double mMaxPreLinDeltaE = 4;  // Default as "4" according to Manual
        /// <summary>
        /// Backing field for PreLinearizationAverageDeltaE; negative values are clamped to 0.
        /// </summary>
        protected double mAveragePreLinDeltaE = 3; // Default as "3" according to Manual
        /// <summary>
        /// Backing field for MaxCaliIterations; the setter never stores less than 1.
        /// </summary>
        protected int mMaxCaliIterations = 5;

        /// <summary>
        /// Both calibration template IDs point to the same job template. InfoRequestList starts
        /// empty so that ReConnectPrinter knows it still has to register the status request.
        /// </summary>
        public ESCPx300base()
        {
            _autoCalibrationJobTID = JobTemplateIDs.Ex500CalibrationJobTID;
            _calibrationJobTID = JobTemplateIDs.Ex500CalibrationJobTID;

            InfoRequestList = new List<StatusRequestBase>();
            // These calls overwrite the shared static domains, so creating any printer instance
            // replaces the objects that all existing instances and capabilities return.
            s_inkColorDomain = InkColorDomainFactory.Create(new string[] {"v"});
            s_inkColorDomainEpson = InkColorDomainFactory.Create();
            _snmpProperties = new SnmpProperties();
        }

        /// <summary>
        /// Serialized under the printer-specific node; optional, so a missing node leaves the field
        /// unset and the getter builds the default.
        /// </summary>
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", IsSubXML = true, IsOptional = true)]
        public override List<PrinterMaintenanceBase> MaintenanceList
        {
            get
            {
                // Built lazily on the first read with one maintenance entry bound to this printer.
                // If the setter assigns null, the next read rebuilds this default.
                if (_maintenanceList == null)
                {
                    _maintenanceList = new List<PrinterMaintenanceBase>();
                    _maintenanceList.Add(new ESCPx300Maintenance(this));
                }
                return _maintenanceList;
            }
            set
            {
                _maintenanceList = value;
            }
        }

        /*
         * Extra properties start here
         */
        /// <summary>
        /// In connection with sepo we need this property. It is only used in case of calibration on the mapper side
        ///  or Update on the printer side over Gang
        /// </summary>
        [QUARORIODisplay("Maximum dE for Pre-Linearization", "Auto Calibration", "The maximum dE for Pre-Linearization.", Priority = 4,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "MaxDeltaEForPreLin",
            CategoryNameSearchValue = "AutoCalibration_PropertyGroup",
            DisplayDescriptionSearchValue = "MaxDeltaEForPreLinearization")]
        [QUARORIOEnumGroup("PreLinearization")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "PreLinearizationMaxDeltaE")]
        public override double PreLinearizationMaxDeltaE
        {
            get
            {
                return mMaxPreLinDeltaE;
            }
            set
            {
                // Example: a value of -2 is stored as 0, while 6.5 is stored unchanged; there is
                // no upper bound.
                if (value < 0)
                    mMaxPreLinDeltaE = 0;
                else
                    mMaxPreLinDeltaE = value;
            }
        }

        /// <summary>
        /// In connection with sepo we need this property. It is only used in case of calibration on the mapper side
        ///  or Update on the printer side over Gang
        /// </summary>
        [QUARORIODisplay("Maximum Average dE for Pre-Linearization", "Auto Calibration", "The average dE for Pre-Linearization.", Priority = 3,
        ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
        DisplayNameSearchValue = "MaxAverageDeltaEForPreLin",
        CategoryNameSearchValue = "AutoCalibration_PropertyGroup",
        DisplayDescriptionSearchValue = "AverageDeltaEForPreLinearization")]
        [QUARORIOEnumGroup("PreLinearization")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "PreLinearizationAverageDeltaE")]
        public override double PreLinearizationAverageDeltaE
        {
            get
            {
                return mAveragePreLinDeltaE;
            }
            set
            {
                // Same clamp as the maximum: negatives become 0. Nothing forces the average to
                // stay at or below the maximum.
                if (value < 0)
                    mAveragePreLinDeltaE = 0;
                else
                    mAveragePreLinDeltaE = value;
            }
        }


        /// <summary>
        /// In connection with sepo we need this property. It is only used in case of calibration on the mapper side
        ///  or Update on the printer side over Gang
        /// </summary>
        [QUARORIODisplay("Max. Iterations", "Auto Calibration", "The maximum number of auto calibration iterations.", Priority = 1,
        ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
        DisplayNameSearchValue = "MaxIterations",
        CategoryNameSearchValue = "AutoCalibration_PropertyGroup",
        DisplayDescriptionSearchValue = "MaxNumberOfAutoCaliIterations")]
        [QUARORIOEnumGroup("AutoCalibration")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "MaxCaliIterations")]
        public override int MaxCaliIterations
        {
            get
            {
                return mMaxCaliIterations;
            }
            set
            {
                // Example: 0 or -3 become 1, and 7 is kept, so at least one calibration iteration
                // always runs.
                if (value < 1)
                    mMaxCaliIterations = 1;
                else
                    mMaxCaliIterations = value;
            }
        }
        
        #region IPrinter impl

        /// <summary>
        /// Builds the list only once. The spooler connection goes at index 0 and the TCP/IP SNMPv3
        /// connection at index 1. Both forward ConnectionChanged to OnConnectionChanged. Later
        /// calls return the same list and leave the current connection alone.
        /// </summary>
        public override List<IPrinterConnectionBase> GetConnectionList()
        {
            if (_conList == null)
            {
                PrinterSpoolerConnection com = new PrinterSpoolerConnection();
                PrinterTcpipConnection ether = new PrinterTcpIpSnmpV3Connection();
                com.ConnectionChanged += OnConnectionChanged;
                ether.ConnectionChanged += OnConnectionChanged;
                _conList = new List<IPrinterConnectionBase>();
                _conList.Add(com);
                _conList.Add(ether);
                // Index 1 is the network connection added second; reordering the Add calls would
                // change the default.
                _currentConnection = _conList[1]; // Default ether
            } // if

            return this._conList;
        } // GetConnectionList

        /// <summary>
        /// True only when the current connection is the SNMPv3 TCP/IP type, SNMPv3 is enabled on
        /// it, and CompareTo reports a difference from the stored SNMP properties. Spooler
        /// connections, or SNMPv3 switched off, always give false.
        /// </summary>
        private bool IsForceUpdateNecessary()
        {
            if (CurrentConnection is PrinterTcpIpSnmpV3Connection)
            {
                PrinterTcpIpSnmpV3Connection curPrinterTcp = (PrinterTcpIpSnmpV3Connection)CurrentConnection;
                if (curPrinterTcp.EnableSnmpV3)
                {
                    return _snmpProperties.CompareTo(curPrinterTcp) != 0;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the base reconnect first so InstalledPrinter reflects the new connection. Then it
        /// sets up status polling and, for non-server connections, resets status.
        /// </summary>
        protected override void ReConnectPrinter()
        {
            base.ReConnectPrinter();

            // Registers at most one status request. The Count check stops repeated reconnects from
            // starting duplicate pollers; with no installed printer, none is started and a later
            // reconnect can try again.
            if (InstalledPrinter != null && InfoRequestList.Count == 0)
            {
                StatusRequestBase srb = new StatusRequestBase(this, InstalledPrinter.GetStatusRequestCapabilities().PrinterStatus, StatusChanged);
                srb.StartRequest();
                InfoRequestList.Add(srb);
            }

            // Any connection type other than Server is assumed reachable, so the status is forced
            // to Online and every error is cleared on each reconnect.
            if (CurrentConnection.ConnectType != ConnectionType.Server)
            {
                _printStatus = PrinterStatusEnum.Online;
                ClearAllErrors();
            }
        }

        /// <summary>
        /// This method is called when the printer status changes.
        /// The result from the response will be bound to the _printStatus, _paperStaus, _inkStatus and _errorsAlternative.
        /// Look for more details in the <see cref=" QUARORIO.PrnShared.Epson.EpPrinterStatus "/> class.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">The detected printer status<see cref=" QUARORIO.PrnShared.Epson.EpPrinterStatus "/></param>        
        protected void StatusChanged(object sender, ChangedEventArgs<IcpResponse> e)
        {
            // The as-cast makes responses of any other type a no-op. Status is applied before
            // error, ink and paper, in that order, on every callback.
            EpPrinterStatus printerStatus = e.Current as EpPrinterStatus;
            if (printerStatus != null)
            {
                UpdateStatus(printerStatus.Status);
                UpdateError(printerStatus.Error);
                UpdateInk(printerStatus.InkStatus);
                UpdatePaper(printerStatus.PaperStatus);
            } // if
        } // StatusChanged

        #region IPrinter Members

        /// <summary>
        /// The base data is copied first. The cast requires the source to be of this family,
        /// otherwise an InvalidCastException is thrown. The paper dimensions are copied before
        /// UpdatePaperSize, which works from them.
        /// </summary>
        public override void CopyData(PrinterBase from)
        {
            base.CopyData(from);

            _printerPaperWidth = ((ESCPx300base)from)._printerPaperWidth;
            _printerPaperHeight = ((ESCPx300base)from)._printerPaperHeight;
            UpdatePaperSize();
        }
        #endregion

        /// <summary>
        /// The as-cast yields null when the base settings are of another type;
        /// IsAutoCalibrationEnabled and GetInternalMeasurementDevices dereference it without a
        /// check.
        /// </summary>
        public JobSettings CurrentJobSettings
        {
            get 
            {
                return base.CurrentJobSettings as JobSettings;
            } 
        }

        /// <summary>
        /// A Server connection selects EPSONExtAutomatic; every other connection type, such as the
        /// spooler or TCP/IP, selects EPSONInternalExtPc.
        /// </summary>
        public override MeasurementDeviceType PrinterInstanceMeasDev
        {
            get {
                 if (ConnectionType.Server == CurrentConnection.ConnectType)
                   return MeasurementDeviceType.EPSONExtAutomatic;
                 return MeasurementDeviceType.EPSONInternalExtPc;
            }
        }

        /// <summary>
        /// True only when a device other than NoDevice is chosen and the connection is Server.
        /// Example: ILS30_M1 over the spooler connection gives false; the same device over a Server
        /// connection gives true.
        /// </summary>
        public bool IsAutoCalibrationEnabled()
        {
            if (CurrentJobSettings.MeasurementDevice == QUARORIO.CPTypes.Types.InternalMeasurementDevices.NoDevice)
                return false;
            if (PrinterInstanceMeasDev == MeasurementDeviceType.EPSONInternalExtPc)
                return false;  // Is just allowed if the driver is serve. The PC QUARORIO Printing doesn't support that autocalibration
            return true;
        }

        /// <summary>
        /// Returns the job settings' device; it is never null here despite the nullable return
        /// type, but the call throws if CurrentJobSettings is null.
        /// </summary>
        public QUARORIO.CPTypes.Types.InternalMeasurementDevices? GetInternalMeasurementDevices()
        {
            return CurrentJobSettings.MeasurementDevice;
        }

        /// <summary>
        /// Virtual; this family reports no automated paper-feed adjustment unless a subclass
        /// overrides it.
        /// </summary>
        public virtual bool SupportAutoPaperFeedAdjustment()
        {
            return false;
        }

        /// <summary>
        /// String.Contains with a string argument is ordinal and case-sensitive, so "unidir" or
        /// "1200x1200" fails. With is8c true the required token is "8c" instead of "11c".
        /// </summary>
        public virtual bool IsValidCali(string caliName, bool is8c)
        {
            // All four substrings must be present. For example, with is8c false the name needs
            // "11c", "1200 x 1200", "Unidir" and "QUARORIO Driver". A null name throws.
            if (caliName.Contains("QUARORIO Driver")
                && caliName.Contains(((is8c == true) ? "8" : "11") + "c")
                && caliName.Contains("1200 x 1200")
                   && caliName.Contains("Unidir")
                )
                return true;
            return false;
        }

        #endregion  

        

        #region nested types
        /// <summary>
        /// The instance based configurations for Calisets
        /// </summary>
        public class InstanceConfigurationForCaliset : QUARORIO.Printers.Adapter.AdapterBase.InstanceConfigurationForCaliset
        {
            #region IInstanceConfigurationForCaliset Members
            
            /// <summary>
            /// Editor which shows the available type of Inks
            /// </summary>
            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                // The only entry maps the localized label to the single InkTypes value; the
                // arguments do not affect the result.
                return new QUARORIOPropertyItemCollection()
                { 
                    {QUARORIO.Localized.Resources.Properties.Resources.EpsonUltraChromePro10Ink, InkTypes.UltraChromePro10Ink}
                };               
            }
            #endregion
        }

        /// <summary>
        /// The print based configuration for Calisets.
        /// </summary>
        public class PrintmodeConfigurationForCaliset : EpsonAdapterBase.PrintmodeConfigurationForCaliset
        {

            #region Use PrelinType dependent on CaliType

            /// <summary>
            /// The prelin type based on the current profile, <see cref="IcpPrintJobPageCalisetHwSettings.Profile"/> and <see cref="IcpPrintJobPageCalisetHwSettings.Measurement"/>
            /// </summary>
            protected override PreLinType RequiredPrelinTypeInternal
            {
                get
                {
                    // Only gamut calibration needs a prelinearization, of monitor-calibration
                    // type; every other calibration type gets None.
                    if (this.GetRequiredCalibrationType() == CaliType.GamutCali) // For MonitorCali
                        return PreLinType.MonitorCalibration;

                    return PreLinType.None;
                    
                }
            }
            #endregion Use PrelinType dependent on CaliType
            /*
             * Extra properties start here
             */
            [QUARORIODisplay("Printing", "Printer Settings", "Printing direction.", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), CategoryNameSearchValue = "PrinterSettings", 
                        DisplayNameSearchValue = "PrintingDirection", 
                        DisplayDescriptionSearchValue = "UniOrBiDirPrinting", Priority = 4, SourceName = "GetPrintingDirections", ShortDescSource = "GetPrintingDirectionShortDesc")]
            [QUARORIOEnumGroup("Settings")]
            public string BiDirectionActive
            {
                get
                {
                    // Exposes the hardware BiDirection enum as its name string for the property
                    // editor. The setter parses case-insensitively, so "on" and "ON" are the same.
                    // Enum.Parse throws on null or on a name that is not a member.
                    return this.EpHwCalisetSettings.BiDirection.ToString();
                }
                set
                {
                    this.EpHwCalisetSettings.BiDirection = (BiDirection)Enum.Parse(typeof(BiDirection), value, true);
                }
            }

            public string GetPrintingDirectionShortDesc()
            {
                // Any direction other than OFF, compared without regard to case, is shown as
                // bidirectional.
                if (!BiDirectionActive.Equals(BiDirection.OFF.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    return QUARORIO.Localized.Resources.Properties.Resources.Bidir;
                }
                return QUARORIO.Localized.Resources.Properties.Resources.Unidir;
            }

            /// <summary>
            /// Named as the SourceName of BiDirectionActive. Its values "OFF" and "ON" come back
            /// through that setter, so they must match BiDirection member names.
            /// </summary>
            public QUARORIOPropertyItemCollection GetPrintingDirections(object target, PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection() 
                { 
                    {QUARORIO.Localized.Resources.Properties.Resources.Unidirectional, "OFF"},
                    {QUARORIO.Localized.Resources.Properties.Resources.Bidirectional, "ON"} 
                };
            }

            /// <summary>
            /// An explicitly chosen paper wins; otherwise the fallback paper list is used and only
            /// its first entry counts. An empty fallback array makes the index throw.
            /// </summary>
            public override ICapPrintmode[] GetPrintmodesWithFallback()
            {
                //Fill the cali modes for the current selected printing direction
                ICapPrinting capLSPrinting = this.InstanceConfiguration.GetPrintingCapabilitiesWithFallback();
                //get the corresponding papers
                ICapPaper[] caliPapers = this.EpHwCalisetSettings.Paper != null ? new ICapPaper[] { this.EpHwCalisetSettings.Paper }
                    :this.Media.GetPapersWithFallback();

                //Get the appropriate print settings from the selected paper.Selected paper means if a paper is selected the prints != null otherwise get papers value from fallback ( from papers to the resolutions are all filled, atm it takes always the first on for the calisets )
                //that's regarding the usablility of the client, to always have something set, in order to be able to increase the fallback level very flexibly

                return capLSPrinting.GetPrintmodes(caliPapers[0]);
            }

            /// <summary>
            /// True only when a print mode is selected, it carries the QuarorioPrintMode flag, and
            /// the DOTPRInkOptimization license is available; any missing condition gives false.
            /// </summary>
            public override bool IsDotProofAvailable()
            {
                ICapPrintmode prm = HwCalisetSettings.Printmode;
                if (prm != null && prm.QuarorioPrintMode && this.Environment.ProductInfo.IsLicenseAvailable(QUARORIO.CPTypes.ProductInfo.Licenses.DOTPRInkOptimization))
                {
                    //If the selected print mode is dot proof stopper and the dot proof license is available, the printmode might be set
                    return true;
                }
                return false;
            }

            public override IInkColorDomain CurrentChoosenInkColorDomain
            {
                get
                {
                    // When the print mode is missing or not an EpPrintMode, the shared static
                    // domain is returned. Otherwise a new domain is created on each read: the "v"
                    // variant for QuarorioPrintMode modes, the default variant for the others,
                    // matching how the two static fields are built.
                    EpPrintMode epMode = EpHwCalisetSettings.Printmode as EpPrintMode;
                    if (epMode == null)
                        return ESCPx300base.s_inkColorDomain;

                    IInkColorDomain result = null;

                    if (epMode.QuarorioPrintMode)
                    {
                        result = InkColorDomainFactory.Create(new string[] {"v"});
                    }
                    else
                    {
                        result =InkColorDomainFactory.Create();
                    }
                    return result;
                }
            }

            /// <summary>
            /// As-cast of the generic caliset settings; null when they are of another type, and
            /// callers such as BiDirectionActive dereference it directly.
            /// </summary>
            public EpCpPrintJobPageCalisetHwSettings EpHwCalisetSettings
            {
                get
                {
                    return this.HwCalisetSettings as EpCpPrintJobPageCalisetHwSettings;
                }
            }

            /// <summary>
            /// Typed view of the environment's instance configuration, used by
            /// GetPrintmodesWithFallback; null if the configuration is of another type.
            /// </summary>
            protected ESCPx300base.InstanceConfigurationForCaliset InstanceConfiguration
            {
                get
                {
                    return this.Environment.InstanceConfiguration as ESCPx300base.InstanceConfigurationForCaliset;
                }
            }

        }
        #endregion nested types
        #region Custom ctor calls

        /// <summary>
        /// Each concrete model must implement CreateMeasureDeviceConstraints; everything else about
        /// the family's capabilities is fixed here.
        /// </summary>
        public abstract class PrinterModelCapabilities : QUARORIO.Printers.Adapter.AdapterBase.PrinterModelCapabilities
        {
            /// <summary>
            /// Relative path, without a leading separator, under which this family's calibration
            /// sets are looked up.
            /// </summary>
            private const string RELATIVE_PRINTER_CALISET_DIR = @"Calibrations\Epson\SCPx300";

            /// <summary>
            /// Create the measurement device constraints.
            /// </summary>
            /// <returns></returns>
            protected abstract IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints();

            public override string GetRelativePrinterCalisetDirectory()
            {
                return RELATIVE_PRINTER_CALISET_DIR;
            }

            #region override boolean

            /// <summary>
            /// Borderless printing is horizontal only: edges along the paper width can be
            /// borderless without the vertical ones.
            /// </summary>
            public override bool HorizBorderlessWithoutVertical
            {
                get
                {
                    return true; // Horizontal borderless
                }
            }
            #endregion override boolean

            #region IPrinterModelCapabilities Members

            public override bool IsAdvancedPaperSupported()
            {
                return true;
            }


            /// <summary>
            /// Type-level measuring device, in contrast to the per-instance value
            /// ESCPx300base.PrinterInstanceMeasDev derives from the connection.
            /// </summary>
            public override MeasurementDeviceType PrinterTypeMeasDev
            {
                get
                {
                    return MeasurementDeviceType.FD9_19_CMYK;
                }
            }

            /// <summary>
            /// Returns the shared static field, so it reflects whichever printer instance was
            /// constructed last.
            /// </summary>
            public override IInkColorDomain InkColorDomain
            {
                get
                {
                    return ESCPx300base.s_inkColorDomain;
                }
            }

            /// <summary>
            /// Calls the model factory on every read, so each caller gets a new object and changes
            /// made to it are not kept.
            /// </summary>
            public override IPrinterInternalMeasurementDeviceConstraints MeasureDeviceConstraints
            {
                get { return this.CreateMeasureDeviceConstraints(); }
            }

            /// <summary>
            /// The printer type always asks for monitor-calibration prelinearization, while the
            /// caliset configuration requests it only for gamut calibration.
            /// </summary>
            public override PreLinType PrinterTypeNeedsPreLinForCalibration
            {
                get
                {
                    return PreLinType.MonitorCalibration;
                }
            }
            #endregion IPrinterModelCapabilities Members
        }


        /// <summary>
        /// jobSetting implementation for the SCPx300 Printers
        /// </summary>
        public class JobSettings : QUARORIO.Printers.Adapter.AdapterBase.JobSettings, QUARORIO.CPTypes.Printer.IInternalEpsonBaseJobSettings
        {
            /// <summary>
            /// Starts empty and is not filled by the code shown, so GetDevice returns its fixed
            /// fallback list while it stays empty.
            /// </summary>
            private List<QUARORIOPropertyItem> _connectedMeassureDevices = new List<QUARORIOPropertyItem>();

            /// <summary>
            /// New job settings default to the roll path until GetPaperPathes adjusts it to the
            /// media.
            /// </summary>
            public JobSettings()
            {
                _paperPath = PaperPath.Roll;
            }

            /// <summary>
            /// Listing the choices also corrects _paperPath to match the paper. No paper size
            /// (Guid.Empty) offers Roll and Manual and resets to Roll. A roll size offers only
            /// Roll. Any other size offers only ManualFeed and switches to it. Example: a saved
            /// Roll job with a sheet size becomes ManualFeed the next time the list is built.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection result = new QUARORIOPropertyItemCollection();

                if (Media.PaperSize == System.Guid.Empty)
                {
                    result.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Roll, PaperPath.Roll);
                    result.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Manual, PaperPath.ManualFeed);
                    _paperPath = PaperPath.Roll;
                    return result;
                }
                
                if (this.Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize))
                {
                    result.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Roll, PaperPath.Roll);
                    _paperPath = PaperPath.Roll;
                }
                else
                {
                    result.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Manual, PaperPath.ManualFeed);
                    // The guard only skips a redundant write; the result is ManualFeed either way.
                    if (_paperPath != PaperPath.ManualFeed)
                    {
                        _paperPath = PaperPath.ManualFeed;
                    }
                }

                return result;
            }

            /// <summary>
            /// Gets all the available measure devices shown in the Combobox in the PrinterSettings tab in the printer dialog.
            /// </summary>
            /// <param name="target"></param>
            /// <param name="property"></param>
            /// <returns></returns>
            public QUARORIOPropertyItemCollection GetDevice(object target, PropertyInfo property)
            {
                // When no connected devices are known, the fixed fallback offers NoDevice and the
                // three ILS30 modes M0, M1 and M2, in that order. Otherwise only the known items
                // are copied, in their stored order.
                QUARORIOPropertyItemCollection result = new QUARORIOPropertyItemCollection();

                if (this._connectedMeassureDevices.Count == 0)
                {
                    //Fallback
                    result.Add(new QUARORIOPropertyItem(QUARORIO.Localized.Resources.Properties.Resources.NoInternalDevice, CPTypes.Types.InternalMeasurementDevices.NoDevice));
                    result.Add(new QUARORIOPropertyItem(QUARORIO.Localized.Resources.Properties.Resources.InternalDeviceILS30M0, CPTypes.Types.InternalMeasurementDevices.ILS30_M0));
                    result.Add(new QUARORIOPropertyItem(QUARORIO.Localized.Resources.Properties.Resources.InternalDeviceILS30M1, CPTypes.Types.InternalMeasurementDevices.ILS30_M1));
                    result.Add(new QUARORIOPropertyItem(QUARORIO.Localized.Resources.Properties.Resources.InternalDeviceILS30M2, CPTypes.Types.InternalMeasurementDevices.ILS30_M2));
                }
                else
                {
                    foreach (QUARORIOPropertyItem prop in _connectedMeassureDevices)
                    {
                        result.Add(prop);
                    }
                }
                return result;
            }

            /// <summary>
            /// Gets a collection of items that determine the backing. Is shown in the PrinterSettings tab on the printerDialog
            /// if an external measure device is selected and the according driver is installed correctly.
            /// </summary>
            /// <param name="target"></param>
            /// <param name="property"></param>
            /// <returns></returns>
            public QUARORIOPropertyItemCollection GetBacking(object target, PropertyInfo property)
            {
                // Both backings are always offered; nothing here depends on which device is
                // selected.
                return new QUARORIOPropertyItemCollection() 
                {
                    {QUARORIO.Localized.Resources.Properties.Resources.MeasurementDevice_BlackBacking, CPTypes.Types.InternalMeasurementDeviceBackings.BlackBacking},
                    {QUARORIO.Localized.Resources.Properties.Resources.MeasurementDevice_WhiteBacking, CPTypes.Types.InternalMeasurementDeviceBackings.WhiteBacking}
                };
            }

            /// <summary>
            /// Gets and sets the measurement device
            /// </summary>
            [QUARORIODisplay("Default Measuring Device", "Printer Settings", "Type of measurementDevice.", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), CategoryNameSearchValue = "PrinterSettings",
                        DisplayNameSearchValue = "PrinterDialog_PropertyEditorField_DefaultMeasuringDevice", 
                        DisplayDescriptionSearchValue = "MeasurementDeviceDescription", Priority = 5, SourceName = "GetDevice")]
            [QUARORIOEnumGroup("InternalMeasurementDevice")]
            [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodePath = "ExpectedMeasurementDevice", NodeName = "MeasurementDevice")]
            public CPTypes.Types.InternalMeasurementDevices MeasurementDevice
            {
                get
                {
                    // Everything is stored in the first page's hardware settings. If that page is
                    // of another type, the getter reports NoDevice and the setter silently drops
                    // the value. An empty page list throws on index 0.
                    if (HwJobSettings.HwPageSettings[0] is EpCpPrintJobPageHwSettings)
                    {
                        return ((EpCpPrintJobPageHwSettings)HwJobSettings.HwPageSettings[0]).MeasurementDevice;
                    }
                    return CPTypes.Types.InternalMeasurementDevices.NoDevice;
                }
                set
                {
                    if (HwJobSettings.HwPageSettings[0] is EpCpPrintJobPageHwSettings)
                    {
                        ((EpCpPrintJobPageHwSettings)HwJobSettings.HwPageSettings[0]).MeasurementDevice = value;
                    }
                }
            }


            /// <summary>
            /// Gets and sets the measurement backing
            /// </summary>
            [QUARORIODisplay("Measurement Device Backing", "Printer Settings", "Measurement Device Backing.", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), CategoryNameSearchValue = "PrinterSettings",
                        DisplayNameSearchValue = "MeasurementDeviceBacking", 
                        DisplayDescriptionSearchValue = "MeasurementDeviceBackingDescription", Priority = 4, SourceName = "GetBacking")]
            [QUARORIOEnumGroup("HardwareInternalDevice")]
            [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodePath = "ExpectedMeasurementDevice", NodeName = "Backing")]
            public CPTypes.Types.InternalMeasurementDeviceBackings MeasurementDeviceBacking
            {
                // Same first-page storage; the default is WhiteBacking when the page settings are
                // of another type.
                get
                {
                    if (HwJobSettings.HwPageSettings[0] is EpCpPrintJobPageHwSettings)
                    {
                        return ((EpCpPrintJobPageHwSettings)HwJobSettings.HwPageSettings[0]).MeasurementDeviceBacking;
                    }
                    return CPTypes.Types.InternalMeasurementDeviceBackings.WhiteBacking;
                }
                set
                {
                    if (HwJobSettings.HwPageSettings[0] is EpCpPrintJobPageHwSettings)
                    {
                        ((EpCpPrintJobPageHwSettings)HwJobSettings.HwPageSettings[0]).MeasurementDeviceBacking = value; 
                    }
                }
            }

            #region customPerPrinter Exstra-Properties

            /// <summary>
            /// Gets and sets the 'Automatic Cut'-property.
            /// </summary>
            [QUARORIODisplay("Automatic Cut", "Paper", "Enables the printer to cut the paper automatically after printing.", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), CategoryNameSearchValue = "Paper",
                        DisplayNameSearchValue = "AutomaticCut", 
                        DisplayDescriptionSearchValue = "EnablesPrinterToCutPaper", Priority = 11)]
            [QUARORIOEnumGroup("Processing")]
            [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "AutoCut")]
            public virtual bool AutoCut
            {
                get 
                {
                    // Defaults to true, so automatic cutting is reported as on when the first
                    // page's settings are of another type; writes are then ignored.
                    if (HwJobSettings.HwPageSettings[0] is EpCpPrintJobPageHwSettings)
                    {
                        return ((EpCpPrintJobPageHwSettings)HwJobSettings.HwPageSettings[0]).AutoCut;
                    }
                    return true;
                }
                set 
                {
                    if (HwJobSettings.HwPageSettings[0] is EpCpPrintJobPageHwSettings)
                    {
                        ((EpCpPrintJobPageHwSettings) HwJobSettings.HwPageSettings[0]).AutoCut = value; 
                    }
                }
            }

            /// <summary>
            /// Auto-detection is never reported, and the setter discards any assigned value.
            /// </summary>
            public bool AutoDetectMeasureDevice
            {
               get
               {
                   return false;
               }
               set { }
            }

            #endregion
        }
        #endregion Custom ctor calls
    }

}
