/*
 * Keeps the advanced paper settings of one paper type: drying, fan, vacuum, platen gap, roll
 * tension, paper thickness and paper feed correction. Each value lives in a private field, often
 * as a scaled integer. It is exposed by an XML-serialized property that passes the field through,
 * and by a displayed property that converts and clamps it to the unit shown to the user.
 * PaperFeed, PaperFeedMilimeter and FeedingAdjustmentOffset all read and write _paperFeedOffset,
 * so a change through one shows in the others. The Is...Enabled methods derive which drying
 * controls apply from the active drying flag, and Clone and CopyData carry the fields between
 * instances.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using QUARORIO.Localized.Resources.Properties;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Epson.SCPx500.Api;
using QUARORIO.Printers.Adapter;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.Printers.Epson.SC_Px500
{
	class EpsonSCPx500AdvancedPaper : AdapterAdvancedPaper, IEpCpAdvancedPaper
	{

		/// <summary>
		/// Read only by IsFanDuringPrintingEnabled and set through IsCustomMedia; it has no XML
		/// attribute here and CopyData does not copy it.
		/// </summary>
		private bool		_isCustomMedia		          = false;

		/// <summary>
		/// Cleared whenever ActiveDryingEnabled is set to false; setting FanDuringPrintingEnabled
		/// does not check the drying flag.
		/// </summary>
		private bool        _fanEnabled                   = false;

		// 10/10000 seconds drying time
		private int         _dryScan				      = 0;
		// -- Platen Gap --------------------------
		private PlatenGap   _platenGap				      = PlatenGap.Default;
		/// <summary>
		/// Chooses between active drying (power and time apply) and air drying (air drying time
		/// applies), as the Is...Enabled methods report.
		/// </summary>
		private bool        _activeDrying = true;

		/// <summary>
		/// Percent of fan power; the setter keeps it a multiple of 10 between 40 and 80.
		/// </summary>
		private int         _activeDryingPower            = 80;
                            
		private int         _activeDryingTime             = 120;
                            
		private int         _airDryingTime                = 5;

		/// <summary>
		/// Paper feed percentage encoded so that 101 means 0%, 0 means -1% and 251 means +1.5%; the
		/// default 71 reads back through PaperFeed as -0.3.
		/// </summary>
		private int         _paperFeedOffset              = 71;
		/// <summary>
		/// Encoded as 101 plus tenths of a millimetre over 1000, so the default 101 reads as
		/// exactly 1000 through PaperFeedAdjust.
		/// </summary>
		private int         _paperFeedAdjust              = 101;

		/// <summary>
		/// Thickness in tenths of the displayed unit; the default 3 shows as 0.3.
		/// </summary>
		private int         _paperThickness               = 3;

		/// <summary>
		/// Raw vacuum strength from 0 to 168 as shown by VacuumDisplay; Vacuum rescales it by
		/// 1.168.
		/// </summary>
		private int         _vacuum                       = 50;

		// Roll tension adjustment
		private RollTension _rollTension = RollTension.Standard;

		private QUARORIO.CPTypes.PaperFeedAdjustmentMode _paperFeedAdjustmentMode = QUARORIO.CPTypes.PaperFeedAdjustmentMode.Default;
		
		/// <summary>
		/// Passes Guid.Empty to the base as the paper type.
		/// </summary>
		public EpsonSCPx500AdvancedPaper() : base(System.Guid.Empty) {
		}
		
		public EpsonSCPx500AdvancedPaper(Guid paperType) : base(paperType) {
		}

		public EpsonSCPx500AdvancedPaper(Guid paperType, QUARORIO.PrnShared.Api.CpAction.IcpAdvancedPaper orig) : base(paperType, orig) {
		}
		
		public EpsonSCPx500AdvancedPaper(Guid paperType, QUARORIO.PrnShared.Api.CpAction.IcpAdvancedPaperUiFrontend orig) : base(paperType, orig) {
		}		
		
		override public object Clone() {
			// The cast selects the base constructor that takes the UI frontend interface, so the
			// copy is built from this instance through that interface.
			return new EpsonSCPx500AdvancedPaper(PaperType, (IcpAdvancedPaperUiFrontend)this);
		}
		
		override public void CopyData(QUARORIO.CPTypes.Printer.IAdvancedPaperLegacy from) {
			// The base copies its own state first; the fields below are layered on top.
			base.CopyData(from);
			// A direct cast, so a source of another runtime type throws InvalidCastException
			// rather than reaching the null check.
			EpsonSCPx500AdvancedPaper src = (EpsonSCPx500AdvancedPaper)from;
			if (src == null) return;
			_paperFeedOffset   = src._paperFeedOffset;
			_paperFeedAdjust   = src._paperFeedAdjust;
			_vacuum            = src._vacuum;
			_paperThickness    = src._paperThickness;
			_dryScan           = src._dryScan;
			_paperFeedAdjustmentMode = src._paperFeedAdjustmentMode;
			                   
			_activeDrying          = src._activeDrying;
			_activeDryingPower     = src._activeDryingPower;
			_activeDryingTime      = src._activeDryingTime;
			_airDryingTime         = src._airDryingTime;
			_platenGap             = src._platenGap;
			_rollTension           = src._rollTension;
			_fanEnabled            = src._fanEnabled;
		}

		/// <summary>
		/// Power and time controls apply only while active drying is on.
		/// </summary>
		public bool IsActiveDryingPowerEnabled() {
		    return this._activeDrying;
		}

		public bool IsActiveDryingTimeEnabled()
		{
		    return this._activeDrying;
		}

		/// <summary>
		/// The air drying time applies only when active drying is off, the inverse of the two
		/// methods above.
		/// </summary>
		public bool IsAirDryingEnabled()
		{
		    return !this._activeDrying;
		}

		public bool IsCustomMedia
		{
			get => this._isCustomMedia;
			set => this._isCustomMedia = value;
		}

		/// <summary>
		/// Requires both custom media and active drying, whatever FanDuringPrintingEnabled holds.
		/// </summary>
		public virtual bool IsFanDuringPrintingEnabled()
		{
			return _isCustomMedia && _activeDrying;
		}
		
		[QUARORIODisplay("Active Drying", "Drying Method for Calibration, Test Charts and Control Strips", "Active drying (with fan) significantly reduces the ink drying time of measurement jobs. Test charts will be actively dried during printing.", Priority = 11, ResourceType = typeof(Resources), DisplayNameSearchValue = "ArtificialDrying", CategoryNameSearchValue = "UnifiedDrying_PropertyGroup", DisplayDescriptionSearchValue = "UseInternalFan")]
		[QUARORIOEnumGroup("UnifiedDrying_ActiveDrying")]
		[QUARORIOXmlSerializeProperty(NodeName="ActiveDryingEnabled")]
		[Instance("PrinterPaper")]
		public bool ActiveDryingEnabled
		{
		    get
		    {
		        return this._activeDrying;
		    }
		    set
		    {
		        this._activeDrying = value;
				// Turning drying off also turns the fan off; turning it back on leaves the fan off
				// until it is set again.
				if (!value) _fanEnabled = false;
		    }
		}
		
		[QUARORIODisplay("Fan During Printing", "Drying Method for Calibration, Test Charts and Control Strips", "Active drying (with fan) significantly reduces the ink drying time of measurement jobs. Test charts will be actively dried during printing.", Priority = 10, ResourceType = typeof(Resources), DisplayNameSearchValue = "FanDuringPrintingEnabled", CategoryNameSearchValue = "UnifiedDrying_PropertyGroup", DisplayDescriptionSearchValue = "UseInternalFan")]
		[QUARORIOEnumGroup("UnifiedDrying_FanDuringPrinting")]
		[QUARORIOXmlSerializeProperty(NodeName="FanDuringPrintingEnabled")]
		[Instance("PrinterPaper")]
		public bool FanDuringPrintingEnabled
		{
		    get
		    {
		        return this._fanEnabled;
		    }
		    set
		    {
		        this._fanEnabled = value;
		    }
		}

		[QUARORIODisplay("Active Drying Power", "Drying Method for Calibration, Test Charts and Control Strips", "Fan power (in percent of maximum) for active drying.", Priority = 9, ResourceType = typeof(Resources), DisplayNameSearchValue = "ArtificialDryingVolume", CategoryNameSearchValue = "UnifiedDrying_PropertyGroup", DisplayDescriptionSearchValue = "VolumeOfInternalFan", IncrementStep = "10")]
		[QUARORIOEnumGroup("UnifiedDrying_ActiveDryingPower")]
		[QUARORIOXmlSerializeProperty(NodeName="ActiveDryingPower")]
		[Instance("PrinterPaper")]
		public int ActiveDryingPower
		{
		    get
		    {
		        return this._activeDryingPower;
		    }
		    set
		    {
		        // Out-of-range input is clamped to 40 or 80 and returns early, so the rounding
		        // below only sees values from 40 to 80.
		        if (value < 40) 
		        {
		            this._activeDryingPower = 40;
		            return;
		        }
		        if (value > 80) 
		        {
		            this._activeDryingPower = 80;
		            return;
		        }
		        // Rounds to the nearest 10, with 5 going up: 64 gives 60, 65 gives 70, 79 gives
		        // 80.
		        int mod = value % 10;

		        if (mod >= 5)
		        {
		            this._activeDryingPower = value + (10 - mod);
		        }
		        else if (mod < 5)
		        {
		            this._activeDryingPower = value - mod;
		        }
		    }
		}
		[QUARORIODisplay("Active Drying Time [seconds]", "Drying Method for Calibration, Test Charts and Control Strips", "Recommended Active Drying time (with fan) for print mode 720 x 1440 BiDir are 120 seconds, if using a faster printmode value can be increased if necessary(possible value range 30 to 300 seconds).", Priority = 8, ResourceType = typeof(Resources), DisplayNameSearchValue = "ActiveDryingTime", CategoryNameSearchValue = "UnifiedDrying_PropertyGroup", DisplayDescriptionSearchValue = "ActiveDryingTimeDescription")]
		[QUARORIOEnumGroup("UnifiedDrying_ActiveDryingTime")]
		[QUARORIOXmlSerializeProperty(NodeName="ActiveDryingTime")]
		[Instance("PrinterPaper")]
		public int ActiveDryingTime
		{
		    get
		    {
		        return this._activeDryingTime;
		    }
		    set
		    {
		        // Clamped to 30..300; values inside pass through unchanged.
		        if (value < 30)
		        {
		            this._activeDryingTime = 30;
		        }
		        else if (value > 300)
		        {
		            this._activeDryingTime = 300;
		        }
		        else
		        {
		            this._activeDryingTime = value;
		        }
		    }
		}

		[QUARORIODisplay("Air Drying after Printing [min]", "Drying Method for Calibration, Test Charts and Control Strips", "Drying time (in seconds) for measuring device integrated into printer, for air drying (without fan). Printed test charts wait in the printer until the defined time has passed.", Priority = 7, ResourceType = typeof(Resources), DisplayNameSearchValue = "NaturalDryingTime", CategoryNameSearchValue = "UnifiedDrying_PropertyGroup", DisplayDescriptionSearchValue = "DryingTimeWhenNotUsingFan")]
		[QUARORIOEnumGroup("UnifiedDrying_AirDryingTime")]
		[QUARORIOXmlSerializeProperty(NodeName="AirDryingTime")]
		[Instance("PrinterPaper")]
		public int AirDryingTime
		{
		    get
		    {
		        return this._airDryingTime;
		    }
		    set
		    {
		        // Clamped to 1..1440; values inside pass through unchanged.
		        if (value < 1)
		        {
		            this._airDryingTime = 1;
		        }
		        else if (value > 1440)
		        {
		            this._airDryingTime = 1440;
		        }
		        else
		        {
		            this._airDryingTime = value;
		        }
		    }
		}

		// 10/10000 seconds drying time
		[QUARORIODisplay("Scan Drying Time", "Advanced Paper", "The drying time per scan in tenths of a second.", Priority = 12, ResourceType = typeof(Resources), DisplayNameSearchValue = "ScanDryingTime", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "DryingTimePerScan")]
		[QUARORIOEnumGroup("AdvancedPaper")]
		[Instance("PrinterTypePaper")]
		public int DryingScan
		{
			get
			{
				// Integer division drops the remainder, so a stored 2550 reads as 25.
				return _dryScan/ 100;
			}
			set
			{
				// Input 0..100 is stored times 100 (25 becomes 2500); negatives give 0 and
				// anything above 100 gives 10000, which reads back as 100.
				if (value < 0)		_dryScan = 0;
				else if (value > 100) _dryScan = 10000;
				else				_dryScan = value* 100;
			}
		}
		// -- Roll Tension ------------------------
		[QUARORIODisplay("Roll Tension", "Advanced Paper", "Tension for paper roll.", Priority = 9, SourceName = "GetRollTensions", ResourceType = typeof(Resources), DisplayNameSearchValue = "RollTension", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "RollTensionDescription")]
		[QUARORIOEnumGroup("AdvancedPaper")]
		[QUARORIOXmlSerializeProperty(NodeName="RollTension")]
		[Instance("PrinterPaper")]
		public virtual RollTension RollTension
		{
			get { return _rollTension; }
			set { _rollTension = value; }
		}
		[QUARORIOXmlSerializeProperty(NodeName="RollTensionInt")]
		public int RollTensionInt
		{
			// Exposes the enum's underlying integer for XML; the setter casts back without
			// checking that the number is a defined member.
			get { return (int)_rollTension; }
			set { _rollTension = (RollTension)value; }
		}

		[QUARORIOXmlSerializeProperty(NodeName="Vacuum")]
		public int Vacuum
		{
			get {
				// Division by a double gives a floating result that is rounded half up before
				// truncation: a stored 58 gives 58/1.168 = 49.66, plus 0.5, so 50.
				return (int)((_vacuum / 1.168) + 0.5);
			}
			set {
				// Inverse of the getter: 50 becomes 58.4 + 0.5 = 58.9, truncated to 58; there is
				// no clamp here, unlike VacuumDisplay.
				_vacuum = (int) ((value * 1.168) + 0.5);
			}
		}

		[QUARORIODisplay("Vacuum", "Advanced Paper", "The percentile strength of the vacuum.", Priority = 8, ResourceType = typeof(Resources), DisplayNameSearchValue = "Vacuum", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "VacuumDescription")]
		[QUARORIOEnumGroup("AdvancedPaper")]
		[Instance("PrinterPaper")]
		public int VacuumDisplay {
			get {
				return _vacuum;
			}
			set {
				// Clamped to the 0..168 range the Vacuum conversion scales from.
				if (value < 0) _vacuum = 0;
				else if (value > 168) _vacuum = 168;
				else _vacuum = value;
			}
		}
		
		// -- Platen Gap --------------------------
		[QUARORIODisplay("Platen Gap", "Advanced Paper", "The distance between print head and paper.", Priority = 6, SourceName = "GetPlatenGaps", ResourceType = typeof(Resources), DisplayNameSearchValue = "PlatenGap", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "PlatenGapDescription")]
		[QUARORIOEnumGroup("AdvancedPaper")]
		[QUARORIOXmlSerializeProperty(NodeName="PlatenGap")]
		[Instance("PrinterPaper")]
		public PlatenGap PlatenGap
		{
			get { return _platenGap; }
			set { _platenGap = value; }
		}
		[QUARORIOXmlSerializeProperty(NodeName="PlatenGapInt")]
		public int PlatenGapInt
		{
			get
			{
				// Maps the enum to integers for XML: Large 8, Medium 2, Small 3, Minimum 4, and
				// Default or any other value 0.
				switch (_platenGap)
				{
					case PlatenGap.Large:
						return 8;
					case PlatenGap.Medium:
						return 2;
					case PlatenGap.Small:
						return 3;
					case PlatenGap.Minimum:
						return 4;
					case PlatenGap.Default:
					default:
						return 0;
				}
			}
			set
			{
				// Only 8 is mapped explicitly; every other integer is cast straight to the enum.
				if (8 == value)
				{
					_platenGap = PlatenGap.Large;
					return;
				}

				_platenGap = (PlatenGap)value;
			}
		}
		public QUARORIOPropertyItemCollection GetPlatenGaps(object target, System.Reflection.PropertyInfo property)
		{
			// Supplies the choices for the PlatenGap property, whose display attribute names this
			// method as its SourceName.
			return new QUARORIOPropertyItemCollection
			{
				{Resources.PrinterDefaultSettings, PlatenGap.Default},
				{Resources.PlatenGap_Large, PlatenGap.Large},
				{Resources.PlatenGap_Medium, PlatenGap.Medium},
				{Resources.PlatenGap_Small, PlatenGap.Small},
				{Resources.PlatenGap_Minimum, PlatenGap.Minimum}
			};
		}

		// -- Paper Feed Adjustment Mode ----------
		[QUARORIODisplay("Paper Feed Adjustment Mode", "Advanced Paper", "You can either print out and evaluate test images and enter a value in percent or you can print out an image with a vertical length of 1000 mm and then measure the length of the printed image with a ruler to adjust the paper feed.", Priority = 5, ResourceType = typeof(Resources), DisplayNameSearchValue = "PaperFeedAdjustmentMode", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "PaperFeedAdjustmentModeDescription")]
		[QUARORIOEnumGroup("AdvancedPaper")]
		[QUARORIOXmlSerializeProperty(NodeName = "PaperFeedAdjustmentMode")]
		[Instance("PrinterPaper")]
		public QUARORIO.CPTypes.PaperFeedAdjustmentMode PaperFeedAdjustmentMode
		{
			get { return _paperFeedAdjustmentMode; }
			set { _paperFeedAdjustmentMode = value; }
		}

		[QUARORIOXmlSerializeProperty(NodeName="FeedingAdjustmentOffset")]
		public int FeedingAdjustmentOffset
		{
			get { return _paperFeedOffset; }
			set { _paperFeedOffset = value; }
		}

		[QUARORIODisplay("Paper Feed Adjustment [%]", "Advanced Paper", "Adjusts the amount of paper feed for each printhead pass in %.", Priority = 4, ResourceType = typeof(Resources), DisplayNameSearchValue = "PaperFeedAdjustmentPercent", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "AdjustmentOfPaperFeed", IncrementStep = "0.05")]
		[QUARORIOEnumGroup("PaperFeedAdjustmentPercent")]
		[Instance("PrinterPaper")]
		public double PaperFeed
		{
			get
			{
				// Turns the encoded offset into a value where 101 is 0: 126 gives (126 - 101) /
				// 100 = 0.25.
				double d = Math.Round((_paperFeedOffset - 101d) / 100, 2);
				// The endpoints are returned explicitly, so 0 reads as -1.0 rather than the
				// computed -1.01.
				if (_paperFeedOffset == 0) return -1.0;
				if (_paperFeedOffset == 251) return 1.5;
				return d;
			}
			set
			{
				// Rounds to two decimals, clamps below -1.0 to 0 and above 1.5 to 251, and
				// otherwise encodes as d * 100 + 101: 0.25 gives 126, -1.0 gives 1.
				double d = Math.Round(value, 2);
				if (d < -1.0) _paperFeedOffset = 0;
				else if (d > 1.5) _paperFeedOffset = 251;
				else _paperFeedOffset = (int)Math.Round((d * 100)+101, 0);
			}
		}

		[QUARORIOXmlSerializeProperty(NodeName="FeedingAdjustment")]
		public int FeedingAdjustment
		{
			get { return _paperFeedAdjust; }
			set { _paperFeedAdjust = value; }
		}

		public double PaperFeedAdjust
		{
			get
			{
				// Every step of 1 in the encoded value is 0.1 of the displayed length: 126 gives
				// 25 / 10 + 1000 = 1002.5.
				return ((_paperFeedAdjust - 101) / 10d) + 1000;
			}
			set
			{
				// Below 990 stores 0 and above 1015.3 stores 254; otherwise 1002.5 gives 25 + 101
				// = 126. The 6-digit rounding absorbs floating error before the int cast drops any
				// fraction of a tenth.
				if (value < 990) _paperFeedAdjust = 0;
				else if (value > 1015.3) _paperFeedAdjust = 254;
				else _paperFeedAdjust = (int)Math.Round((value - 1000) * 10d, 6) + 101;
			}
		}

		[QUARORIODisplay("Paper Feed Adjustment [mm]", "Advanced Paper", "Print out an image with a vertical length of 1000 mm and then measure the length of the printed image with a ruler. Enter the measured length in mm.", Priority = 4, ResourceType = typeof(Resources), DisplayNameSearchValue = "PaperFeedAdjustmentMilimeter", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "AdjustmentOfPaperFeedMilimeter", IncrementStep = "0.5")]
		[QUARORIOEnumGroup("PaperFeedAdjustmentMilimeter")]
		[Instance("PrinterPaper")]
		public double PaperFeedMilimeter
		{
			get
			{
				// Computes |10 * PaperFeed - 1000|: a PaperFeed of 0.25 gives |2.5 - 1000| =
				// 997.5, and 0 gives 1000.
				return Math.Abs(1000 * PaperFeed / 100d - 1000);
			}
			set
			{
				// Inverse of the getter through PaperFeed, which does the clamping: 997.5 gives
				// 100 - 99.75 = 0.25 and encodes to 126. A length above 1010 clamps to -1.0 and
				// reads back as 1010, and one below 985 clamps to 1.5 and reads back as 985.
				PaperFeed = Math.Round(100 - (value / 1000d * 100d), 2);
			}
		}
		
		[QUARORIOXmlSerializeProperty(NodeName="PaperThickness")]
		public int PaperThicknessForXml
		{
			get { return _paperThickness; }
			set { _paperThickness = value; }
		}

		[QUARORIODisplay("Paper Thickness", "Advanced Paper", "The thickness of the Paper in millimetres.", Priority = 3, ResourceType = typeof(Resources), DisplayNameSearchValue = "PaperThickness", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "ThicknessOfPaper")]
		[QUARORIOEnumGroup("AdvancedPaper")]
		[Instance("PrinterTypePaper")]
		public double PaperThickness
		{
			get
			{
				// Returns the stored tenths as a double: 3 gives 0.3.
				return _paperThickness / 10d;
			}
			set
			{
				// Clamped to 0..1.5; inside that range the cast truncates, so 0.35 becomes 3 and
				// reads back as 0.3.
				if (value < 0) _paperThickness = 0;
				else if (value > 1.5) _paperThickness = 15;
				else _paperThickness = (int)(value*10);
			}
		}
		
		//Epson SC-Px500

		public QUARORIOPropertyItemCollection GetRollTensions(object target, System.Reflection.PropertyInfo property)
		{
			// Supplies the choices for the RollTension property, whose display attribute names
			// this method as its SourceName.
			return new QUARORIOPropertyItemCollection
			{
				{Resources.PrinterDefaultSettings, RollTension.Default},
				{Resources.RollTension_Standard, RollTension.Standard},
				{Resources.RollTension_High, RollTension.High},
				{Resources.RollTension_Higher, RollTension.Higher}
			};
		}
	}
}
