/*
 * Abstract printer base for one printer family that wires connections, status polling,
 * auto-calibration limits and its nested configuration variants together. The constructor fixes
 * the calibration job template, rebuilds the shared static ink color domains and creates an SNMP
 * property snapshot. GetConnectionList builds a spooler and a TCP/IP connection once and makes the
 * TCP/IP one current. ReConnectPrinter starts a single status request whose StatusChanged callback
 * feeds status, error, ink and paper updates. The nested caliset, media, model and job-settings
 * classes read and write their values through the page hardware settings objects and the
 * environment's paper pools.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Tools;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.Printer.Epson;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Printers.Adapter;
using QUARORIO.Printers.HP;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.HP;
using QUARORIO.PrnShared.HP.LFP.Capabilities;
using QUARORIO.PrnShared.HP.LFP.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.Printers
{
	/// <summary>
	/// Each attribute pairs a base configuration, settings or paper type with the variant listed
	/// second for this printer family.
	/// </summary>
	[FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(HPDJZ9bbase.InstanceConfigurationForCaliset))]
	[FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(HPDJZ9bbase.JobSettings))]
	[FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(HPDJZ9bbase.PrintmodeConfigurationForCaliset))]
	[FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(HPDJZ9bbase.PrinterModelCapabilities))]
	[FactoryProductVariant(typeof(IcpPrintJobPageCalisetHwSettings), typeof(HPCpPrintJobPageCalisetHwSettings))]
	[FactoryProductVariant(typeof(IcpPrintJobPageHwSettings), typeof(HPCpPrintJobPageHwSettings))]
	[FactoryProductVariant(typeof(IAdvancedPaper), typeof(HPDJZ9AdvancedPaper))]
	[FactoryProductVariant(typeof(IAdvancedPaperContainer), typeof(HPCpAdvancedPaper))]
	[FactoryProductVariant(typeof(PrinterBase.MediaConfiguration), typeof(HPDJZ9bbase.MediaConfiguration))]
	internal abstract class HPDJZ9bbase : HPLFPbase, IInternalMeasDevPrinter, IAutomatedPaperFeedAdjustment
	{
		#region Attributes

		/// <summary>
		/// Snapshot of SNMP settings that IsForceUpdateNecessary compares against the current
		/// SNMPv3 connection; any nonzero CompareTo result counts as a change.
		/// </summary>
		private SnmpProperties _snmpProperties;

		/// <summary>
		/// These are static, so all instances share them, and every instance constructor replaces
		/// them with newly created domains.
		/// </summary>
		protected static IInkColorDomain s_inkColorDomain;
		protected static IInkColorDomain s_inkColorDomainHP;
		#endregion

		#region Constructors

		public HPDJZ9bbase()
			: base()
		{
			// Automatic and manual calibration use the same job template ID.
			_autoCalibrationJobTID = JobTemplateIDs.Ex500CalibrationJobTID;
			_calibrationJobTID = JobTemplateIDs.Ex500CalibrationJobTID; // same job as for autocalibration
			// Starts empty because ReConnectPrinter adds a status request only while this list has
			// no entries, so repeated reconnects do not start a second one.
			InfoRequestList = new List<StatusRequestBase>();

			// The three-entry domain is returned by PrinterModelCapabilities.InkColorDomain and is
			// the fallback in CurrentChoosenInkColorDomain; the other domain is created with no
			// entries.
			s_inkColorDomain = InkColorDomainFactory.Create(new string[] { "o", "g", "v" });
			s_inkColorDomainHP = InkColorDomainFactory.Create(new string[0]);

			_snmpProperties = new SnmpProperties();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Default maximum dE of 4; the property setter clamps negative values to 0.
		/// </summary>
		protected double mMaxPreLinDeltaE = 4;

		[QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", IsSubXML = true, IsOptional = true)]
		public override List<PrinterMaintenanceBase> MaintenanceList
		{
			get
			{
				// Created on first read with one maintenance entry bound to this printer; if the
				// setter stores null, the next read builds this default list again.
				if (_maintenanceList == null)
				{
					_maintenanceList = new List<PrinterMaintenanceBase>();
					HPDJZ9Maintenance maintenance = new HPDJZ9Maintenance(this);
					_maintenanceList.Add(maintenance);
				}
				return _maintenanceList;
			}
			set
			{
				_maintenanceList = value;
			}
		}

		[QUARORIODisplay("Maximum dE for Pre-Linearization", "Auto Calibration", "The maximum dE for Pre-Linearization.", Priority = (ushort)4, ResourceType = typeof(Resources), DisplayNameSearchValue = "MaxDeltaEForPreLin", CategoryNameSearchValue = "AutoCalibration_PropertyGroup", DisplayDescriptionSearchValue = "MaxDeltaEForPreLinearization")]
		[QUARORIOEnumGroup(new string[] { "PreLinearization" })]
		[QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "PreLinearizationMaxDeltaE")]
		public override double PreLinearizationMaxDeltaE
		{
			get { return mMaxPreLinDeltaE; }
			set
			{
				// Negative input is stored as 0, so -1.5 becomes 0 while 2.5 is kept as is.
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

		/// <summary>
		/// Default average dE of 3, clamped the same way as the maximum.
		/// </summary>
		protected double mAveragePreLinDeltaE = 3;

		[QUARORIODisplay("Maximum Average dE for Pre-Linearization", "Auto Calibration", "The average dE for Pre-Linearization.", Priority = (ushort)3, ResourceType = typeof(Resources), DisplayNameSearchValue = "MaxAverageDeltaEForPreLin", CategoryNameSearchValue = "AutoCalibration_PropertyGroup", DisplayDescriptionSearchValue = "AverageDeltaEForPreLinearization")]
		[QUARORIOEnumGroup(new string[] { "PreLinearization" })]
		[QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "PreLinearizationAverageDeltaE")]
		public override double PreLinearizationAverageDeltaE
		{
			get { return mAveragePreLinDeltaE; }
			set
			{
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

		/// <summary>
		/// Default of 5 iterations; the setter raises anything below 1 to 1, so 0 or -3 still
		/// allows one iteration.
		/// </summary>
		protected int mMaxCaliIterations = 5;

		[QUARORIODisplay("Max. Iterations", "Auto Calibration", "The maximum number of auto calibration iterations.", Priority = (ushort)1, ResourceType = typeof(Resources), DisplayNameSearchValue = "MaxIterations", CategoryNameSearchValue = "AutoCalibration_PropertyGroup", DisplayDescriptionSearchValue = "MaxNumberOfAutoCaliIterations")]
		[QUARORIOEnumGroup(new string[] { "AutoCalibration" })]
		[QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "MaxCaliIterations")]
		public override int MaxCaliIterations
		{
			get { return mMaxCaliIterations; }
			set
			{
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

		#endregion

		#region Public functions

		public override List<IPrinterConnectionBase> GetConnectionList()
		{
			// Built only once; later calls return the same list and current connection choice.
			if (_conList == null)
			{
				// Setup the list of connections the printer supports
				PrinterSpoolerConnection spoolCon = new PrinterSpoolerConnection();
				// Declared as the TCP/IP base type but created as the SNMPv3 HTTP variant, which
				// IsForceUpdateNecessary recognizes as PrinterTcpIpSnmpV3Connection.
				PrinterTcpipConnection tcpCon = new PrinterTcpIpSnmpV3ConnectionHttp();

				//add event handlings
				spoolCon.ConnectionChanged += OnConnectionChanged;
				// Both connections report changes through the same OnConnectionChanged handler.
				tcpCon.ConnectionChanged += OnConnectionChanged;

				_conList = new List<IPrinterConnectionBase>();
				_conList.Add(spoolCon);
				// Index 0 is the spooler and index 1 the TCP/IP connection, so the TCP/IP
				// connection becomes current when the list is first built.
				_conList.Add(tcpCon);

				// Set the current connection
				_currentConnection = _conList[1];
			}

			return _conList;
		}

		/// <summary>
		/// Returns true only when the current connection is an SNMPv3 connection with EnableSnmpV3
		/// set and its settings differ from the stored snapshot; every other connection type, or
		/// SNMPv3 disabled, gives false.
		/// </summary>
		private bool IsForceUpdateNecessary()
		{
			if (CurrentConnection is PrinterTcpIpSnmpV3Connection)
			{
				PrinterTcpIpSnmpV3Connection snmpConnection = CurrentConnection as PrinterTcpIpSnmpV3Connection;
				if (snmpConnection.EnableSnmpV3)
				{
					int difference = _snmpProperties.CompareTo(snmpConnection);
					return (difference != 0);
				}
			}

			return false;
		}

		#endregion

		/// <summary>
		/// Runs the base reconnect first, then starts the status request with StatusChanged as its
		/// callback, then adjusts status for non-spooler connections.
		/// </summary>
		protected override void ReConnectPrinter()
		{
			base.ReConnectPrinter();

			if (InstalledPrinter != null && InfoRequestList.Count == 0)
			{
				StatusRequestBase statusReq = new StatusRequestBase(this, InstalledPrinter.GetStatusRequestCapabilities().PrinterStatus, StatusChanged);
				statusReq.StartRequest();

				InfoRequestList.Add(statusReq);
			}

			// For non-spooler connections the status is forced to Ready and all errors are
			// cleared; a spooler connection keeps what the base reconnect and status polling set.
			if (CurrentConnection.ConnectType != ConnectionType.Spooler)
			{
				_printStatus = PrinterStatusEnum.Ready;
				ClearAllErrors();
				return;
			}
		}

		/// <summary>
		/// Responses that are not HPPrinterStatus are ignored; otherwise status, error, ink and
		/// paper are updated in that order from the same response.
		/// </summary>
		protected void StatusChanged(object sender, ChangedEventArgs<IcpResponse> e)
		{
			HPPrinterStatus hpeStatus = e.Current as HPPrinterStatus;

			if (hpeStatus != null)
			{
				UpdateStatus(hpeStatus.Status);
				UpdateError(hpeStatus.Error);
				UpdateInk(hpeStatus.InkStatus);
				UpdatePaper(hpeStatus.PaperStatus);
			}
		}

		/// <summary>
		/// The source must be an HPDJZ9bbase, because the casts throw InvalidCastException for any
		/// other printer type. The paper width and height are copied after the base data, and
		/// UpdatePaperSize then recalculates from the copied values.
		/// </summary>
		public override void CopyData(PrinterBase from)
		{
			base.CopyData(from);
			_printerPaperWidth = ((HPDJZ9bbase)from)._printerPaperWidth;
			_printerPaperHeight = ((HPDJZ9bbase)from)._printerPaperHeight;
			UpdatePaperSize();
		}

		/// <summary>
		/// Hides the base property; the as-cast yields null when the base job settings are not this
		/// class's JobSettings variant.
		/// </summary>
		public new HPDJZ9bbase.JobSettings CurrentJobSettings
		{
			get { return base.CurrentJobSettings as HPDJZ9bbase.JobSettings; }
		}

		public override MeasurementDeviceType PrinterInstanceMeasDev
		{
			get
			{
				// Only a spooler connection reports an internal measurement device; any other
				// connection returns None, which makes IsAutoCalibrationEnabled return false.
				if (ConnectionType.Spooler == CurrentConnection.ConnectType)
				{
					return MeasurementDeviceType.GretagMacbethISis;
				}
				return MeasurementDeviceType.None;
			}
		}

		#region IPrinterInternalMeasurementDevice Members

		/// <summary>
		/// Auto-calibration needs both a selected device other than NoDevice in the job settings
		/// and a connection that reports a measurement device, which here means the spooler.
		/// </summary>
		public bool IsAutoCalibrationEnabled()
		{
			if (CurrentJobSettings.MeasurementDevice == InternalMeasurementDevices.NoDevice)
				return false;
			if (PrinterInstanceMeasDev == MeasurementDeviceType.None)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Return the internal Measurement Devices type
		/// </summary>
		/// <returns></returns>
		public InternalMeasurementDevices? GetInternalMeasurementDevices()
		{
			// The value comes from JobSettings.MeasurementDevice, which reads NoDevice when the
			// first page's hardware settings are not of the expected type.
			return CurrentJobSettings.MeasurementDevice;
		}

		#endregion

		#region IPrinterAutomatedPaperFeedAdjustment

		/// <summary>
		/// Returns false here; derived printers can override it because it is virtual.
		/// </summary>
		public virtual bool SupportAutoPaperFeedAdjustment()
		{
			return false;
		}

		/// <summary>
		/// Accepts a name only when it contains the case-sensitive texts "QUARORIO Driver", "8c" or
		/// "11c" depending on is8c, "1200 x 1200" and "Unidir". For example, "QUARORIO Driver 11c
		/// 1200 x 1200 Unidir" passes with is8c false but fails with is8c true, because it has no
		/// "8c".
		/// </summary>
		public virtual bool IsValidCali(string caliName, bool is8c)
		{
			if (caliName.Contains("QUARORIO Driver"))
			{
				if (caliName.Contains((is8c ? "8" : "11") + "c") && caliName.Contains("1200 x 1200") && caliName.Contains("Unidir"))
				{
					return true;
				}
			}

			return false;
		}

		#endregion

		#region InstanceConfigurationForCaliset

		public class InstanceConfigurationForCaliset : AdapterBase.InstanceConfigurationForCaliset
		{
			public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
			{
				// Offers exactly one ink set entry, with the value 0.
				return new QUARORIOPropertyItemCollection { new QUARORIOPropertyItem(Resources.InkSet_HPLFPZ9, 0) };
			}
		}

		#endregion

		#region PrintmodeConfigurationForCaliset

		public new class PrintmodeConfigurationForCaliset : HPLFPbase.PrintmodeConfigurationForCaliset
		{
			protected override PreLinType RequiredPrelinTypeInternal
			{
				get
				{
					// The pre-linearization requirement follows the calibration type: DotGainStep
					// needs the MTM gray balance pre-linearization, and every other type needs
					// none.
					if (this.GetRequiredCalibrationType() == CaliType.DotGainStep)
						return PreLinType.PrelinMTMgrayBalance;
					else
						return PreLinType.None;
				}
			}

			#region Printing direction

			[QUARORIODisplay("Printing", "Printer Settings", "Printing direction.",
				Priority = (ushort)4,
				SourceName = "GetPrintingDirections",
				ShortDescSource = "GetPrintingDirectionShortDesc",
				ResourceType = typeof(Resources),
				CategoryNameSearchValue = "PrinterSettings",
				DisplayNameSearchValue = "PrintingDirection",
				DisplayDescriptionSearchValue = "UniOrBiDirPrinting")]
			[QUARORIOEnumGroup(new string[] { "Settings" })]
			public string BiDirectionActive
			{
				// Kept as a string for the UI; the setter parses it ignoring case, so "on" and
				// "ON" give the same value, while text that names no BiDirection member makes
				// Enum.Parse throw.
				get { return HPHwCalisetSettings.BiDirection.ToString(); }
				set { HPHwCalisetSettings.BiDirection = (BiDirection)Enum.Parse(typeof(BiDirection), value, true); }
			}

			/// <summary>
			/// Any value other than OFF, ignoring case, is described as bidirectional.
			/// </summary>
			public string GetPrintingDirectionShortDesc()
			{
				// Return a short description for the combobox
				if (!BiDirectionActive.Equals(BiDirection.OFF.ToString(), StringComparison.InvariantCultureIgnoreCase))
				{
					return Resources.Bidir;
				}
				else
				{
					return Resources.Unidir;
				}
			}

			/// <summary>
			/// The item values "OFF" and "ON" are passed to the BiDirectionActive setter, which
			/// parses them as BiDirection names ignoring case.
			/// </summary>
			public QUARORIOPropertyItemCollection GetPrintingDirections(object target, PropertyInfo property)
			{
				return new QUARORIOPropertyItemCollection
				{
					new QUARORIOPropertyItem(Resources.Unidirectional, (object)"OFF"),
					new QUARORIOPropertyItem(Resources.Bidirectional, (object)"ON")
				};
			}

			#endregion

			public override ICapPrintmode[] GetPrintmodesWithFallback()
			{
				// Available print modes depend on the paper: the caliset's selected paper is used,
				// or the first fallback paper when none is selected.
				var printingCaps = InstanceConfiguration.GetPrintingCapabilitiesWithFallback();

				ICapPaper paper = HPHwCalisetSettings.Paper;
				if (paper == null)
					paper = Media.GetPapersWithFallback()[0];
				return printingCaps.GetPrintmodes(paper);
			}

			#region DotProof functionality

			public override bool IsDotProofAvailable()
			{
				// DotProof needs a print mode that is an HpPrintMode, is a QUARORIO print mode and
				// has DpAvailable set, plus the ProofingQuarorioDirect license.
				HpPrintMode printmode = HwCalisetSettings.Printmode as HpPrintMode;

				return printmode != null && printmode.QuarorioPrintMode && printmode.DpAvailable && Environment.ProductInfo.IsLicenseAvailable(QUARORIO.CPTypes.ProductInfo.Licenses.ProofingQuarorioDirect);
			}

			#endregion

			#region Properties

			public override IInkColorDomain CurrentChoosenInkColorDomain
			{
				get
				{
					// Without an HpPrintMode the shared static domain is returned; otherwise a new
					// domain is built on every read, with r, g and b for QUARORIO print modes and
					// no entries for all others.
					HpPrintMode printmode = HPHwCalisetSettings.Printmode as HpPrintMode;
					if (printmode == null)
						return HPDJZ9bbase.s_inkColorDomain;

					IInkColorDomain inkDomain = null;
					if (printmode.QuarorioPrintMode)
					{
						inkDomain = InkColorDomainFactory.Create(new string[] { "r", "g", "b" });
					}
					else
					{
						inkDomain = InkColorDomainFactory.Create(new string[0]);
					}

					return inkDomain;
				}
			}

			public HPCpPrintJobPageCalisetHwSettings HPHwCalisetSettings
			{
				get { return HwCalisetSettings as HPCpPrintJobPageCalisetHwSettings; }
			}

			/// <summary>
			/// Null when the environment's instance configuration is not this class's
			/// InstanceConfigurationForCaliset.
			/// </summary>
			protected InstanceConfigurationForCaliset InstanceConfiguration
			{
				get { return Environment.InstanceConfiguration as InstanceConfigurationForCaliset; }
			}

			#endregion
		}

		#endregion

		#region MediaConfiguration

		public new class MediaConfiguration : AdapterBase.MediaConfiguration
		{
			/// <summary>
			/// Looks up the paper capability whose Id equals mediaKey and creates advanced paper
			/// settings through the model, copying capability data into them only when a match
			/// exists. It then reuses the pooled instance paper for this media and printer type, or
			/// builds a new one with fresh Guids, and attaches the advanced settings to it.
			/// </summary>
			protected override IPrinterPaper CreatePaperAssignment(string mediaName, Guid mediaKey)
			{
				HpPaper paperCap = GetPapersWithFallback().OfType<HpPaper>().FirstOrDefault(x => x.Id == mediaKey);
				HPDJZ9AdvancedPaper advancedPaperSettings = Model.CreateAdvancedPaperUiFrontend(mediaKey) as HPDJZ9AdvancedPaper;
				if (paperCap != null)
				{
					advancedPaperSettings.CopyData(paperCap);
				}

				// At the first start the type is assigned to its papers after they are stored: until
				// then the type's paper has default values.
				IPrinterPaper printerPaper = Environment.PrinterPaperPool.GetPrinterInstancePaper(mediaKey, Model.PrinterTypeID, Guid.Empty)
					?? new PrinterInstancePaper(PrinterPaper.CreatePrinterPaper(Guid.NewGuid(), PrinterTypePaper.Create(Guid.NewGuid(), Model.PrinterTypeID, mediaKey, null), Guid.Empty, null), Environment.PrinterPaperPool);
				printerPaper.AdvancedSettings = advancedPaperSettings;
				return printerPaper;
			}

			public bool IsCustomPaper(Guid paperType)
			{
				// Delegates the custom-paper check to the environment's paper pool.
				return Environment.PaperPool.IsCustom(paperType);
			}
		}

		#endregion

		#region PrinterModelCapabilities

		public abstract class PrinterModelCapabilities : AdapterBase.PrinterModelCapabilities
		{
			#region Relative printer caliset directory

			/// <summary>
			/// Relative the HP printer caliset directory
			/// </summary>
			private const string RELATIVE_PRINTER_CALISET_DIR = @"Calibrations\HP\HPDJZ9";

			/// <summary>
			/// Derived models must supply the constraints; MeasureDeviceConstraints calls this on
			/// every read instead of caching the result.
			/// </summary>
			protected abstract IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints();

			/// <summary>
			/// Returns the relative the printer specific caliset directory
			/// </summary>
			public override string GetRelativePrinterCalisetDirectory()
			{
				return RELATIVE_PRINTER_CALISET_DIR;
			}

			#endregion

			/// <summary>
			/// Always true for this model family.
			/// </summary>
			public override bool HorizBorderlessWithoutVertical
			{
				get { return true; }
			}

			#region As Advanced Paper Provider

			public override bool IsAdvancedPaperSupported()
			{
				return true;
			}

			/// <summary>
			/// The base class creates the settings object, and the result is used as
			/// HPDJZ9AdvancedPaper. Name and custom flag are filled only when the paper pool knows
			/// the type; otherwise the base defaults stay.
			/// </summary>
			public override AdvancedPaperBase CreateAdvancedPaperUiFrontend(Guid paperType)
			{
				CPTypes.PaperSettings.PaperTypeClass paperClass = Environment.PaperPool.GetPaperType(paperType);
				HPDJZ9AdvancedPaper paperSettings = base.CreateAdvancedPaperUiFrontend(paperType) as HPDJZ9AdvancedPaper;
				if (paperClass != null)
				{
					paperSettings.Name = paperClass.Name;
					paperSettings.IsCustomMedia = Environment.PaperPool.IsCustom(paperType);
				}
				return paperSettings;
			}

			#endregion

			#region Overrides of PrinterModelCapabilities
			public override MeasurementDeviceType PrinterTypeMeasDev
			{
				get { return MeasurementDeviceType.GretagMacbethISis; }
			}

			public override IInkColorDomain InkColorDomain
			{
				// Returns the static domain that the most recently constructed printer instance
				// created.
				get { return s_inkColorDomain; }
			}

			public override IPrinterInternalMeasurementDeviceConstraints MeasureDeviceConstraints
			{
				get { return CreateMeasureDeviceConstraints(); }
			}

			/// <summary>
			/// We need PreLinDeviceLink that provides als well minimum Ink values when
			/// color ink optimization is active
			/// </summary>
			public override PreLinType PrinterTypeNeedsPreLinForCalibration
			{
				// The model always requires the MTM gray balance pre-linearization, while the
				// print mode configuration asks for it only with DotGainStep calibration.
				get { return PreLinType.PrelinMTMgrayBalance; }
			}

			#endregion
		}

		#endregion

		#region JobSettings

		public new class JobSettings : AdapterBase.JobSettings, IInternalHPLFPBaseJobSettings
		{
			public JobSettings()
				: base()
			{
				// Roll is the starting paper path until GetPaperPathes adjusts it to the selected
				// paper size.
				_paperPath = CP.Printer.PaperPath.Roll;
			}

			#region IXmlCP Members

			#region Paper Path

			/// <summary>
			/// Builds the paper path choices from the selected paper size and also resets
			/// _paperPath so the stored path is always one of them. With no size selected, both
			/// Roll and Manual are offered and the path becomes Roll; a roll size offers only Roll;
			/// any other size offers only Manual and forces ManualFeed.
			/// </summary>
			public override QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property)
			{
				QUARORIOPropertyItemCollection results = new QUARORIOPropertyItemCollection();
				if (Media.PaperSize == Guid.Empty)
				{
					// Position of media type in printer.
					results.Add(Resources.PaperPath_Roll, CP.Printer.PaperPath.Roll);
					results.Add(Resources.PaperPath_Manual, CP.Printer.PaperPath.ManualFeed);
					_paperPath = CP.Printer.PaperPath.Roll;
					return results;
				}

				if (Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize))
				{
					results.Add(Resources.PaperPath_Roll, CP.Printer.PaperPath.Roll);
					_paperPath = CP.Printer.PaperPath.Roll;
				}
				else
				{
					results.Add(Resources.PaperPath_Manual, CP.Printer.PaperPath.ManualFeed);

					if (_paperPath != CP.Printer.PaperPath.ManualFeed)
					{
						_paperPath = CP.Printer.PaperPath.ManualFeed;
					}
				}

				return results;
			}

			#endregion

			#region Measurement Device

			private List<QUARORIOPropertyItem> _connectedMeassureDevices = new List<QUARORIOPropertyItem>();

			[QUARORIOEnumGroup(new string[] { "InternalMeasurementDevice" })]
			[QUARORIOXmlSerializeProperty(NodePath = "ExpectedMeasurementDevice", NodeName = "MeasurementDevice")]
			public InternalMeasurementDevices MeasurementDevice
			{
				// Reads and writes go to the first page's hardware settings, so at least one page
				// must exist; when that page is not HPCpPrintJobPageHwSettings, reads give
				// NoDevice and writes are ignored.
				get
				{
					if (HwJobSettings.HwPageSettings[0] is HPCpPrintJobPageHwSettings)
						return (HwJobSettings.HwPageSettings[0] as HPCpPrintJobPageHwSettings).MeasurementDevice;
					return InternalMeasurementDevices.NoDevice;
				}
				set
				{
					if (HwJobSettings.HwPageSettings[0] is HPCpPrintJobPageHwSettings)
						(HwJobSettings.HwPageSettings[0] as HPCpPrintJobPageHwSettings).MeasurementDevice = value;
				}
			}

			public QUARORIOPropertyItemCollection GetDevice(object target, PropertyInfo property)
			{
				QUARORIOPropertyItemCollection results = new QUARORIOPropertyItemCollection();

				// With no connected devices recorded, the fixed no-device and internal-device
				// choices are offered; otherwise the recorded items are returned in their stored
				// order.
				if (_connectedMeassureDevices.Count == 0)
				{
					results.Add(new QUARORIOPropertyItem(Resources.NoInternalDevice, InternalMeasurementDevices.NoDevice));
					results.Add(new QUARORIOPropertyItem(Resources.InternalDevice, InternalMeasurementDevices.iSis));
				}
				else
				{
					foreach (QUARORIOPropertyItem iteminlist in _connectedMeassureDevices)
					{
						results.Add(iteminlist);
					}
				}

				return results;
			}

			#endregion

			#region InternalMeasurementDeviceBacking

			[QUARORIOEnumGroup(new string[] { "HardwareInternalDevice" })]
			[QUARORIOXmlSerializeProperty(NodePath = "ExpectedMeasurementDevice", NodeName = "Backing")]
			public InternalMeasurementDeviceBackings MeasurementDeviceBacking
			{
				get
				{
					// Forwarded to the first page like MeasurementDevice; Orange is the fallback
					// read when the page settings are of another type.
					if (HwJobSettings.HwPageSettings[0] is HPCpPrintJobPageHwSettings)
						return (HwJobSettings.HwPageSettings[0] as HPCpPrintJobPageHwSettings).MeasurementDeviceBacking;
					return InternalMeasurementDeviceBackings.Orange;
				}
				set
				{
					if (HwJobSettings.HwPageSettings[0] is HPCpPrintJobPageHwSettings)
						(HwJobSettings.HwPageSettings[0] as HPCpPrintJobPageHwSettings).MeasurementDeviceBacking = value;
				}
			}

			public QUARORIOPropertyItemCollection GetBacking(object target, PropertyInfo property)
			{
				// Only BlackBacking is offered, although the fallback value read above is Orange.
				return new QUARORIOPropertyItemCollection { new QUARORIOPropertyItem(Resources.MeasurementDevice_BlackBacking, InternalMeasurementDeviceBackings.BlackBacking) };
			}

			#endregion

			private bool _automaticCutEnabled;

			/// <summary>
			/// Disables/Enables the auto cut feature
			/// and initializes related properties.
			/// </summary>
			[QUARORIODisplay("Automatic Cut", "Paper", "Enables the printer to cut the paper automatically after printing.",
				Priority = (ushort)11,
				ResourceType = typeof(Resources),
				DisplayNameSearchValue = "AutomaticCut",
				CategoryNameSearchValue = "Paper",
				DisplayDescriptionSearchValue = "EnablesPrinterToCutPaper")]
			[QUARORIOEnumGroup(new string[] { "Processing" })]
			[QUARORIOXmlSerializeProperty(NodeName = "AutoCut")]
			public virtual bool AutoCut
			{
				get
				{
					// Forwarded to the first page's hardware settings; reads default to true and
					// writes are ignored when those settings are of another type.
					if (HwJobSettings.HwPageSettings[0] is HPCpPrintJobPageHwSettings)
						return (HwJobSettings.HwPageSettings[0] as HPCpPrintJobPageHwSettings).AutoCut;
					return true;
				}
				set
				{
					if (HwJobSettings.HwPageSettings[0] is HPCpPrintJobPageHwSettings)
						(HwJobSettings.HwPageSettings[0] as HPCpPrintJobPageHwSettings).AutoCut = value;
				}
			}
			/// <summary>
			/// Always reports false, and the setter discards any value.
			/// </summary>
			public bool AutoDetectMeasureDevice
			{
				get
				{
					return false;
				}
				set
				{
					// do nothing because IIS head can not be removed
					// by this procedure
				}
			}

			#endregion
		}

		#endregion
	}
}
