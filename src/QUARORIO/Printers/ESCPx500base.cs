/*
 * Shared base for a family of printer adapters, with the nested job-settings, caliset and
 * capability classes that the factory attributes substitute for the generic ones.
 * GetConnectionList builds a spooler connection and a TCP/IP SNMPv3 connection the first time it
 * is called and makes the TCP/IP one current. The connection type in use then decides the
 * measurement device: a spooler connection means an external device, and any other connection
 * means the inbuilt one. Auto calibration is reported as enabled only with the inbuilt device.
 * Reconnecting starts one status request, whose responses feed status, error, ink and paper
 * updates. The job-settings properties read and write through the first hardware page settings
 * entry and fall back to fixed defaults when that entry is not the Epson type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.Printer.Epson;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Epson;
using QUARORIO.PrnShared.Epson.SCPx500;
using QUARORIO.PrnShared.Epson.SCPx500.Capabilities;
using QUARORIO.PrnShared.Epson.SCPx500.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.Printers.Adapter;
using QUARORIO.Printers.Epson.SC_Px500;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.Printers
{
	/// <summary>
	/// Each attribute maps a generic type to the family-specific type that the factory creates in
	/// its place for printers derived from this class.
	/// </summary>
	[FactoryProductVariant(typeof(IAdvancedPaper),typeof(QUARORIO.Printers.Epson.SC_Px500.EpsonSCPx500AdvancedPaper))]
    [FactoryProductVariant(typeof(IAdvancedPaperContainer),typeof(EpCpAdvancedPaper))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.JobSettings), typeof(ESCPx500base.JobSettings))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrintmodeConfigurationForCaliset), typeof(ESCPx500base.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.InstanceConfigurationForCaliset), typeof(ESCPx500base.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(ESCPx500base.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(IcpPrintJobPageCalisetHwSettings), typeof(EpCpPrintJobPageCalisetHwSettings))]
    [FactoryProductVariant(typeof(IcpPrintJobPageHwSettings), typeof(EpCpPrintJobPageHwSettings))]
    internal abstract class ESCPx500base : EpsonAdapterBase, IInternalMeasDevPrinter, IAutomatedPaperFeedAdjustment
    {
        #region Members
        /// <summary>
        /// Snapshot of SNMP settings that IsForceUpdateNecessary compares with the current TCP/IP
        /// connection; it is created once in the constructor.
        /// </summary>
        private SnmpProperties _snmpProperties;
        /// <summary>
        /// Static, so every constructor call replaces it and all instances share the latest value;
        /// it holds the three extra channels "o", "g" and "v" and is returned by the capabilities'
        /// InkColorDomain and as a fallback by CurrentChoosenInkColorDomain.
        /// </summary>
        protected static IInkColorDomain s_inkColorDomain;
        protected static IInkColorDomain s_inkColorDomainEpson;
        /// <summary>
        /// These defaults stay in effect until a setter or deserialization changes them; the
        /// setters below clamp input to their lower bounds.
        /// </summary>
        protected double mMaxPreLinDeltaE = 4.0;
        protected double mAveragePreLinDeltaE = 3.0;
        protected int mMaxCaliIterations = 5;

        #endregion

        #region Construction

        /// <summary>
        /// Both calibration template IDs point to the same template, so automatic and manual
        /// calibration print the same job.
        /// </summary>
        public ESCPx500base()
        {
            _autoCalibrationJobTID = JobTemplateIDs.Ex500CalibrationJobTID;
            _calibrationJobTID = JobTemplateIDs.Ex500CalibrationJobTID;
            // An empty list is the marker that ReConnectPrinter uses to start the status request
            // on its first run.
            InfoRequestList = new List<StatusRequestBase>();
            s_inkColorDomain = InkColorDomainFactory.Create(new string[] { "o", "g", "v" });
            s_inkColorDomainEpson = InkColorDomainFactory.Create(new string[0]);
            _snmpProperties = new SnmpProperties();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The getter builds the list lazily with one maintenance entry bound to this printer;
        /// assigning null makes the next read rebuild that default.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", IsSubXML = true, IsOptional = true)]
        public override List<PrinterMaintenanceBase> MaintenanceList
        {
            get
            {
                if (_maintenanceList == null)
                {
                    _maintenanceList = new List<PrinterMaintenanceBase>();
                    _maintenanceList.Add(new ESCPx500Maintenance(this));
                }

                return _maintenanceList;
            }

            set
            {
                _maintenanceList = value;
            }
        }

        [QUARORIODisplay("Maximum dE for Pre-Linearization", "Auto Calibration", "The maximum dE for Pre-Linearization.", ResourceType = typeof(Resources), Priority = 4, DisplayNameSearchValue = "MaxDeltaEForPreLin", CategoryNameSearchValue = "AutoCalibration_PropertyGroup", DisplayDescriptionSearchValue = "MaxDeltaEForPreLinearization")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "PreLinearizationMaxDeltaE")]
        [QUARORIOEnumGroup("PreLinearization")]
        public override double PreLinearizationMaxDeltaE
        {
            get
            {
                return mMaxPreLinDeltaE;
            }
            // Negative input is clamped to 0, so -1.5 is stored as 0, while 2.5 is stored
            // unchanged.
            set
            {
                if (value < 0)
                    mMaxPreLinDeltaE = 0;
                else
                    mMaxPreLinDeltaE = value;
            }
        }

        [QUARORIODisplay("Maximum Average dE for Pre-Linearization", "Auto Calibration", "The average dE for Pre-Linearization.", ResourceType = typeof(Resources), Priority = 3, DisplayNameSearchValue = "MaxAverageDeltaEForPreLin", CategoryNameSearchValue = "AutoCalibration_PropertyGroup", DisplayDescriptionSearchValue = "AverageDeltaEForPreLinearization")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "PreLinearizationAverageDeltaE")]
        [QUARORIOEnumGroup("PreLinearization")]
        public override double PreLinearizationAverageDeltaE
        {
            get
            {
                return mAveragePreLinDeltaE;
            }
            // Same clamping as the maximum: any negative value becomes 0.
            set
            {
                if (value < 0)
                    mAveragePreLinDeltaE = 0;
                else
                    mAveragePreLinDeltaE = value;
            }
        }

        [QUARORIODisplay("Max. Iterations", "Auto Calibration", "The maximum number of auto calibration iterations.", ResourceType = typeof(Resources), Priority = 1, DisplayNameSearchValue = "MaxIterations", CategoryNameSearchValue = "AutoCalibration_PropertyGroup", DisplayDescriptionSearchValue = "MaxNumberOfAutoCaliIterations")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "MaxCaliIterations")]
        [QUARORIOEnumGroup("AutoCalibration")]
        public override int MaxCaliIterations
        {
            get
            {
                return mMaxCaliIterations;
            }
            // Values below 1 become 1, so at least one calibration iteration is always allowed;
            // for example 0 or -3 is stored as 1.
            set
            {
                if (value < 1)
                    mMaxCaliIterations = 1;
                else
                    mMaxCaliIterations = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The list contains aviable connection for this printer.
        /// </summary>
        public override List<IPrinterConnectionBase> GetConnectionList()
        {
            // The list is built only once; later calls return the same list and do not reset the
            // current connection.
            if (_conList == null)
            {
                PrinterSpoolerConnection spoolerConnection = new PrinterSpoolerConnection();
                // The variable is declared with the base TCP/IP type but holds the SNMPv3 variant,
                // which IsForceUpdateNecessary tests for.
                PrinterTcpipConnection tcpConnection = new PrinterTcpIpSnmpV3Connection();

                // Both connections report changes to the same handler, so switching between them
                // is handled in one place.
                spoolerConnection.ConnectionChanged += OnConnectionChanged;
                tcpConnection.ConnectionChanged += OnConnectionChanged;

                _conList = new List<IPrinterConnectionBase>();
                _conList.Add(spoolerConnection);
                _conList.Add(tcpConnection);

                // Index 1 is the TCP/IP connection, so a newly built list defaults to the network
                // connection rather than the spooler.
                _currentConnection = _conList[1];
            }

            return _conList;
        }

        /// <summary>
        /// Returns true only when the current connection is the SNMPv3 TCP/IP type with SNMPv3
        /// enabled and its settings differ from the stored snapshot; spooler connections and
        /// disabled SNMPv3 always give false.
        /// </summary>
        private bool IsForceUpdateNecessary()
        {
            if (CurrentConnection is PrinterTcpIpSnmpV3Connection)
            {
                var tcpConnection = CurrentConnection as PrinterTcpIpSnmpV3Connection;
                if (tcpConnection.EnableSnmpV3)
                {
                    // A nonzero CompareTo result means the connection's SNMP settings no longer
                    // match the snapshot.
                    if ((_snmpProperties.CompareTo(tcpConnection) != 0))
                        return true;
       
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// The base reconnect runs first, then the one-time status request is set up, then
        /// non-spooler connections have their displayed state reset.
        /// </summary>
        protected override void ReConnectPrinter()
        {
            base.ReConnectPrinter();
            // if first run
            if (InstalledPrinter != null && InfoRequestList.Count == 0)
            {
                // PrinterStatus Request
                StatusRequestBase status = new StatusRequestBase(this, InstalledPrinter.GetStatusRequestCapabilities().PrinterStatus, StatusChanged);
                // The request reports each new response through StatusChanged.
                status.StartRequest();
                // Adding the request makes the list non-empty, so later reconnects do not start a
                // second status request.
                InfoRequestList.Add(status);
            }

            // On network connections the status is reset to Message and all errors are cleared,
            // leaving the status request to report the printer's real state again.
            if (CurrentConnection.ConnectType != ConnectionType.Spooler)
            {
                _printStatus = PrinterStatusEnum.Message;
                ClearAllErrors();
            }
        }

        /// <summary>
        /// Ignores any response that is not an EpPrinterStatus; otherwise it pushes status, error,
        /// ink and paper state in that order.
        /// </summary>
        protected void StatusChanged(object sender, ChangedEventArgs<IcpResponse> e)
        {
            if (e.Current is EpPrinterStatus)
            {
                EpPrinterStatus status = e.Current as EpPrinterStatus;

                UpdateStatus(status.Status);
                UpdateError(status.Error);
                UpdateInk(status.InkStatus);
                UpdatePaper(status.PaperStatus);
            }
        }

        /// <summary>
        /// The cast requires the source to be from this printer family; any other PrinterBase
        /// throws InvalidCastException after the base data has already been copied.
        /// </summary>
        public override void CopyData(PrinterBase from)
        {
            base.CopyData(from);
            _printerPaperWidth = ((ESCPx500base)from)._printerPaperWidth;
            _printerPaperHeight = ((ESCPx500base)from)._printerPaperHeight;

            // Recomputes the paper size from the two copied dimensions so derived values match the
            // source printer.
            UpdatePaperSize();
        }

        /// <summary>
        /// Yields null when the base job settings are not this family's JobSettings;
        /// IsAutoCalibrationEnabled and GetInternalMeasurementDevices dereference it without a
        /// check.
        /// </summary>
        public ESCPx500base.JobSettings CurrentJobSettings
        {
            get
            {
                return base.CurrentJobSettings as ESCPx500base.JobSettings;
            }
        }

        /// <summary>
        /// A spooler connection maps to PCUniColor; every other connection type maps to
        /// EPInbuiltILS.
        /// </summary>
        public override MeasurementDeviceType PrinterInstanceMeasDev
        {
            get
            {
                if (ConnectionType.Spooler == CurrentConnection.ConnectType)
                    return MeasurementDeviceType.PCUniColor;
                else
                    return MeasurementDeviceType.EPInbuiltILS;
            }
        }
        #region IMeasurementInterface Members
        /// <summary>
        /// For example, ILS30_M1 over the TCP/IP connection returns true, the same device over the
        /// spooler returns false, and NoDevice returns false on any connection.
        /// </summary>
        public bool IsAutoCalibrationEnabled()
        {
            // Auto calibration needs a chosen internal device and the inbuilt ILS, so in practice
            // it runs only over a network connection.
            if(CurrentJobSettings.MeasurementDevice == InternalMeasurementDevices.NoDevice)
                return false;

            if (PrinterInstanceMeasDev != MeasurementDeviceType.EPInbuiltILS)
                return false;

            return true;
        }

        /// <summary>
        /// The value comes from the non-nullable job-settings property, so the nullable result is
        /// never null here.
        /// </summary>
        public InternalMeasurementDevices? GetInternalMeasurementDevices()
        {
            return CurrentJobSettings.MeasurementDevice;
        }

        #endregion

        #region IAutomatedPaperFeedAdjustment
        /// <summary>
        /// Defaults to false for the whole family; a model can override it to advertise automatic
        /// paper feed adjustment.
        /// </summary>
        public virtual bool SupportAutoPaperFeedAdjustment()
        {
            return false;
        }
        #endregion

        #region IPrinter Members

        /// <summary>
        /// All checks are case-sensitive substring tests. For example, "QUARORIO Driver 8c 1200 x
        /// 1200 Unidir" is valid when is8c is true; when is8c is false the name needs "11c"
        /// instead, and a name without "Unidir" is always rejected.
        /// </summary>
        public virtual bool IsValidCali(string caliName, bool is8c)
        {
            if (caliName.Contains("QUARORIO Driver"))
            {
                if (caliName.Contains((is8c ? "8" : "11") + "c") && caliName.Contains("1200 x 1200"))
                {
                    return caliName.Contains("Unidir");
                }
            }

            return false;
        }
        #endregion

        #endregion

        #region Nested Classes

        #region ESCPx500JobSettings

        /// <summary>
        /// Job settings for this family. The paper path starts as Roll, and measurement device,
        /// backing and auto-cut are stored in the first hardware page settings entry.
        /// </summary>
        public class JobSettings : AdapterBase.JobSettings, IInternalEpsonBaseJobSettings
        {
            /// <summary>
            /// When this list is empty, GetDevice offers the fixed list of internal devices
            /// instead.
            /// </summary>
            private List<QUARORIOPropertyItem> _connectedMeassureDevices = new List<QUARORIOPropertyItem>();

            #region Construction
            /// <summary>
            /// Roll is the starting paper path until GetPaperPathes corrects it for the selected
            /// paper size.
            /// </summary>
            public JobSettings() : base()
            {
                _paperPath = PaperPath.Roll;
             }
          #endregion

            #region Methods
            /// <summary>
            /// Builds the paper-path choices from the selected paper size and also corrects the
            /// stored path to match. With no size selected, both Roll and ManualFeed are offered
            /// and Roll is chosen. A roll size allows only Roll, and any other size allows only
            /// ManualFeed.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection items = new QUARORIOPropertyItemCollection();

                if (Media.PaperSize == Guid.Empty)
                {
                    items.Add(Resources.PaperPath_Roll, PaperPath.Roll);
                    items.Add(Resources.PaperPath_Manual, PaperPath.ManualFeed);

                    // default
                    _paperPath = PaperPath.Roll;
                    return items;
                }

                // update allowed dropdown values
                if (Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize))
                {
                    items.Add(Resources.PaperPath_Roll, PaperPath.Roll);

                    // correct the current value
                    _paperPath = PaperPath.Roll;
                }
                else
                {
                    // reset the stored value
                    items.Add(Resources.PaperPath_Manual, PaperPath.ManualFeed);

                    if (_paperPath != PaperPath.ManualFeed)
                        _paperPath = PaperPath.ManualFeed;
                }

                return items;
            }

            /// <summary>
            /// The SourceName points the property editor at GetDevice for the allowed values.
            /// </summary>
            [QUARORIODisplay("Default Measuring Device", "Printer Settings", "Type of measurementDevice.", SourceName = "GetDevice", ResourceType = typeof(Resources), Priority = 5, DisplayNameSearchValue = "PrinterDialog_PropertyEditorField_DefaultMeasuringDevice", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "MeasurementDeviceDescription")]
            [QUARORIOXmlSerializeProperty(NodePath = "ExpectedMeasurementDevice", NodeName = "MeasurementDevice")]
            [QUARORIOEnumGroup("InternalMeasurementDevice")]
            public InternalMeasurementDevices MeasurementDevice
            {
                // Reads from the first hardware page settings entry and returns NoDevice when that
                // entry is not the Epson type.
                get
                {
                    // There is only on Hardware setting, hence the use of zero index
                    if (HwJobSettings.HwPageSettings[0] is EpCpPrintJobPageHwSettings)
                        return (HwJobSettings.HwPageSettings[0] as EpCpPrintJobPageHwSettings).MeasurementDevice;
                    else
                        return InternalMeasurementDevices.NoDevice;
                }
                // When the first entry is not the Epson type, the assignment is silently dropped.
                set
                {
                    if (HwJobSettings.HwPageSettings[0] is EpCpPrintJobPageHwSettings)
                    {
                        (HwJobSettings.HwPageSettings[0] as EpCpPrintJobPageHwSettings).MeasurementDevice = value;
                    }
                }
            }

            [QUARORIODisplay("Measurement Device Backing", "Printer Settings", "Measurement Device Backing.", SourceName = "GetBacking", ResourceType = typeof(Resources), Priority = 4, DisplayNameSearchValue = "MeasurementDeviceBacking", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "MeasurementDeviceBackingDescription")]
            [QUARORIOXmlSerializeProperty(NodePath = "ExpectedMeasurementDevice", NodeName = "Backing")]
            [QUARORIOEnumGroup("HardwareInternalDevice")]
            public InternalMeasurementDeviceBackings MeasurementDeviceBacking
            {
                // Falls back to WhiteBacking when the first hardware page settings entry is not
                // the Epson type.
                get
                {
                    // There is only on Hardware setting, hence the use of zero index
                    if (HwJobSettings.HwPageSettings[0] is EpCpPrintJobPageHwSettings)
                        return (HwJobSettings.HwPageSettings[0] as EpCpPrintJobPageHwSettings).MeasurementDeviceBacking;
                    else
                        return InternalMeasurementDeviceBackings.WhiteBacking;
                }
                // As with MeasurementDevice, the value is dropped when there is no Epson hardware
                // entry.
                set
                {
                    if (HwJobSettings.HwPageSettings[0] is EpCpPrintJobPageHwSettings)
                    {
                        (HwJobSettings.HwPageSettings[0] as EpCpPrintJobPageHwSettings).MeasurementDeviceBacking = value;
                    }
                }
            }

            /// <summary>
            /// Offers NoDevice and the three ILS30 modes when no connected devices are known;
            /// otherwise it copies the known items in their stored order.
            /// </summary>
            public QUARORIOPropertyItemCollection GetDevice(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection items = new QUARORIOPropertyItemCollection();

                if (_connectedMeassureDevices.Count == 0)
                {
                    items.Add(new QUARORIOPropertyItem(Resources.NoInternalDevice, InternalMeasurementDevices.NoDevice));
                    items.Add(new QUARORIOPropertyItem(Resources.InternalDeviceILS30M0, InternalMeasurementDevices.ILS30_M0));
                    items.Add(new QUARORIOPropertyItem(Resources.InternalDeviceILS30M1, InternalMeasurementDevices.ILS30_M1));
                    items.Add(new QUARORIOPropertyItem(Resources.InternalDeviceILS30M2, InternalMeasurementDevices.ILS30_M2));
                }
                else
                {
                    foreach (QUARORIOPropertyItem item in _connectedMeassureDevices)
                    {
                        items.Add(item);
                    }
                }

                return items;
            }

            /// <summary>
            /// Always offers exactly the black and white backing options, in that order.
            /// </summary>
            public QUARORIOPropertyItemCollection GetBacking(object target, PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection()
                {
                    new QUARORIOPropertyItem(Resources.MeasurementDevice_BlackBacking, InternalMeasurementDeviceBackings.BlackBacking),
                    new QUARORIOPropertyItem(Resources.MeasurementDevice_WhiteBacking, InternalMeasurementDeviceBackings.WhiteBacking)
                };
            }
            #endregion

            #region Properties

            [QUARORIODisplay("Automatic Cut", "Paper", "Enables the printer to cut the paper automatically after printing.", ResourceType = typeof(Resources), Priority = 11, DisplayNameSearchValue = "AutomaticCut", CategoryNameSearchValue = "Paper", DisplayDescriptionSearchValue = "EnablesPrinterToCutPaper")]
            [QUARORIOXmlSerializeProperty(NodeName = "AutoCut")]
            [QUARORIOEnumGroup("Processing")]
            public virtual bool AutoCut
            {
                // Returns true, meaning cut after printing, when there is no Epson hardware entry
                // to read from.
                get
                {
                    // There is only on Hardware setting, hence the use of zero index
                    if (HwJobSettings.HwPageSettings[0] is EpCpPrintJobPageHwSettings)
                        return (HwJobSettings.HwPageSettings[0] as EpCpPrintJobPageHwSettings).AutoCut;
                    else
                        return true;
                }
                set
                {
                    if (HwJobSettings.HwPageSettings[0] is EpCpPrintJobPageHwSettings)
                    {
                        (HwJobSettings.HwPageSettings[0] as EpCpPrintJobPageHwSettings).AutoCut = value;
                    }
                }
            }

            /// <summary>
            /// Always reports false, and assignments have no effect.
            /// </summary>
            public bool AutoDetectMeasureDevice
            {
                get
                {
                    return false;
                }
                set
                {

                }
            }
            #endregion
        }
        #endregion

        #region InstanceConfigurationForCaliset
        public class InstanceConfigurationForCaliset : AdapterBase.InstanceConfigurationForCaliset
        {
            /// <summary>
            /// Offers exactly one ink choice, with value 0.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection
                       {
                            new QUARORIOPropertyItem(
                                Resources.EpsonUltraChromePro12Ink,
                                0)

                       };
            }
        }
        #endregion

        #region PrintmodeConfigurationForCaliset
        public class PrintmodeConfigurationForCaliset : EpsonAdapterBase.PrintmodeConfigurationForCaliset
        {
            /// <summary>
            /// A required calibration type of CaliPrelin needs a user-defined pre-linearization;
            /// every other calibration type uses the printer's default linearization.
            /// </summary>
            protected override PreLinType RequiredPrelinTypeInternal
            {
                get { return (GetRequiredCalibrationType() == CaliType.CaliPrelin) ? PreLinType.UserDefinedCorrection : PreLinType.DefaultPrinterLinearization; }
            }

            [QUARORIODisplay("Printing", "Printer Settings", "Printing direction.", SourceName = "GetPrintingDirections", ShortDescSource = "GetPrintingDirectionShortDesc", ResourceType = typeof(Resources), Priority = 4, DisplayNameSearchValue = "PrintingDirection", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "UniOrBiDirPrinting")]
            [QUARORIOEnumGroup("Settings")]
            public string BiDirectionActive
            {
                get
                {
                    return EpHwCalisetSettings.BiDirection.ToString();
                }
                set
                {
                    EpHwCalisetSettings.BiDirection = (BiDirection)Enum.Parse(typeof(BiDirection), value, true);
                }
            }

            /// <summary>
            /// Any value other than OFF, compared case-insensitively, is shown as bidirectional.
            /// </summary>
            public string GetPrintingDirectionShortDesc()
            {
                return !BiDirectionActive.Equals(BiDirection.OFF.ToString(), StringComparison.InvariantCultureIgnoreCase) ? Resources.Bidir : Resources.Unidir;
            }

            /// <summary>
            /// The values "OFF" and "ON" must match BiDirection member names, because the
            /// BiDirectionActive setter parses them with Enum.Parse.
            /// </summary>
            public QUARORIOPropertyItemCollection GetPrintingDirections(object target, PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection
                           {
                               new QUARORIOPropertyItem(Resources.Unidirectional, "OFF"),
                               new QUARORIOPropertyItem(Resources.Bidirectional, "ON"),
                           };
            }

            /// <summary>
            /// Uses the caliset's own paper when one is set and otherwise the first paper from the
            /// media fallback list, then asks the printing capabilities for the modes allowed on
            /// that paper.
            /// </summary>
            public override PrnShared.Api.Capabilities.ICapPrintmode[] GetPrintmodesWithFallback()
            {
                PrnShared.Api.Capabilities.ICapPrinting printing = InstanceConfiguration.GetPrintingCapabilitiesWithFallback();
                PrnShared.Api.Capabilities.ICapPaper paper = EpHwCalisetSettings.Paper;

                if (paper == null)
                    paper = Media.GetPapersWithFallback()[0];

                return printing.GetPrintmodes(paper);
            }

            public override bool IsDotProofAvailable()
            {
                PrnShared.Api.Capabilities.ICapPrintmode printmode = HwCalisetSettings.Printmode;

                // Dot proofing needs a print mode marked as a QUARORIO mode and the dot-proofing
                // license as well; with no print mode it is unavailable.
                if (printmode != null && printmode.QuarorioPrintMode && Environment.ProductInfo.IsLicenseAvailable(QUARORIO.CPTypes.ProductInfo.Licenses.SCP_DOTPROOFING))
                    return true;

                return false;
            }

            /// <summary>
            /// With no Epson print mode, the shared static domain is returned. A QUARORIO print
            /// mode gets a new domain with "o", "g" and "v", and any other mode gets a new domain
            /// with no extra channels. The two non-null cases build a fresh object on every read.
            /// </summary>
            public override IInkColorDomain CurrentChoosenInkColorDomain
            {
                get
                {
                    EpPrintMode currentMode = EpHwCalisetSettings.Printmode as EpPrintMode;
                    if (currentMode == null)
                        return s_inkColorDomain;
                    else
                    {
                        IInkColorDomain returnValue = null;
                        // Is Dotproof or is normal printing
                        if (currentMode.QuarorioPrintMode)
                            returnValue = InkColorDomainFactory.Create(new string[] { "o", "g", "v" });
                        else
                            returnValue = InkColorDomainFactory.Create(new string[0]);

                        return returnValue;
                    }
                }
            }

            #region Properties

            /// <summary>
            /// Null when the hardware caliset settings are not the Epson type; BiDirectionActive
            /// and GetPrintmodesWithFallback dereference it without a check.
            /// </summary>
            public EpCpPrintJobPageCalisetHwSettings EpHwCalisetSettings
            {
                get
                {
                    return HwCalisetSettings as EpCpPrintJobPageCalisetHwSettings;
                }
            }

            /// <summary>
            /// Null when the environment's instance configuration is not this family's type.
            /// </summary>
            protected InstanceConfigurationForCaliset InstanceConfiguration
            {
                get
                {
                    return Environment.InstanceConfiguration as InstanceConfigurationForCaliset;
                }
            }

            #endregion
        }
        #endregion

        #region PrinterModelCapabilities
        /// <summary>
        /// Capabilities shared by the family; each model supplies only its measurement-device
        /// constraints.
        /// </summary>
        public abstract class PrinterModelCapabilities : AdapterBase.PrinterModelCapabilities
        {
            /// <summary>
            /// Relative directory that GetRelativePrinterCalisetDirectory returns for calibration
            /// sets.
            /// </summary>
            private const string RELATIVE_PRINTER_CALISET_DIR = "Calibrations\\Epson\\SCPx500";

            protected abstract Printers.IntegratedMeasurementDevices.IPrinterInternalMeasurementDeviceConstraints
              CreateMeasureDeviceConstraints();

            public override string GetRelativePrinterCalisetDirectory()
            {
                return RELATIVE_PRINTER_CALISET_DIR;
            }

            public override bool HorizBorderlessWithoutVertical
            {
                get
                {
                    return true;
                }
            }

            public override bool IsAdvancedPaperSupported()
            {
                return true;
            }

            #region IPrinter
            public override MeasurementDeviceType PrinterTypeMeasDev
            {
                get { return MeasurementDeviceType.SpectrolinoSpectroHeadII; }
            }

            public override IInkColorDomain InkColorDomain
            {
                // Returns the static domain, which reflects whichever instance of this family was
                // constructed most recently.
                get { return s_inkColorDomain; }
            }

            /// <summary>
            /// Builds a new constraints object on every read, so changes made to a returned object
            /// are not kept.
            /// </summary>
            public override Printers.IntegratedMeasurementDevices.IPrinterInternalMeasurementDeviceConstraints
            MeasureDeviceConstraints
            {
                get
                {
                    return CreateMeasureDeviceConstraints();
                }
            }

            /// <summary>
            /// Calibration on this printer type always asks for a user-defined pre-linearization.
            /// </summary>
            public override PreLinType PrinterTypeNeedsPreLinForCalibration
            {
                get { return PreLinType.UserDefinedCorrection; }
            }
            #endregion
        }
        #endregion

        #endregion
    }
}
