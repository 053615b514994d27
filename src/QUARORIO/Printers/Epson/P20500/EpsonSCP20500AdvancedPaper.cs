/*
 * Holds paper settings for the SC-P20500 printer model. Most values are kept as raw device
 * integers and exposed twice: once as raw XML-serialized properties and once as scaled, clamped
 * properties for display. The drying settings depend on one another. Turning ActiveDryingEnabled
 * off clears the fan flag, and the Is…Enabled methods derive their answers from the active-drying
 * flag. CopyData copies the device fields from another instance of this type after the base copy,
 * and Clone builds its copy through the UiFrontend constructor. GetPlatenGaps and GetRollTensions
 * supply the choice lists that the display attributes name through SourceName.
 */
using System;

using QUARORIO.CPTypes;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.SCP20500.Api;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.Printers.Adapter;
using QUARORIO.Tools.XML;

using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers.Epson.P20500
{
	internal class EpsonSCP20500AdvancedPaper : AdapterAdvancedPaper, IEpCpAdvancedPaper
	{
		/// <summary>
		/// Has no serialize attribute and is not copied by CopyData; only
		/// IsFanDuringPrintingEnabled reads it.
		/// </summary>
		private bool _isCustomMedia;
		private bool _fanEnabled;
		private int _mediaTypeId;
		private PlatenGap _platenGap;
		private PaperFeedAdjustmentMode _paperFeedAdjustmentMode;
		/// <summary>
		/// Raw feed offset; 71 reads as PaperFeed (71 - 101) / 100 = -0.30.
		/// </summary>
		private int _paperFeedOffset = 71;
		/// <summary>
		/// Raw feed adjust; 101 reads as PaperFeedAdjust 1000.0.
		/// </summary>
		private int _paperFeedAdjust = 101;
		/// <summary>
		/// Stored in tenths of a millimetre, so 3 reads as PaperThickness 0.3.
		/// </summary>
		private int _paperThickness = 3;
		/// <summary>
		/// Raw vacuum value; 50 reads back through Vacuum as (int)(50 / 1.168 + 0.5) = 43.
		/// </summary>
		private int _vacuum = 50;
		private string _timeStamp = "";
		private bool _activeDrying = true;
		private int _activeDryingPower = 80;
		private int _activeDryingTime = 120;
		private int _airDryingTime = 5;
		/// <summary>
		/// Stored as DryingScan times 100.
		/// </summary>
		private int _dryScan;
		
		private RollTension _rollTension = RollTension.Standard;
		
		public EpsonSCP20500AdvancedPaper() : base(Guid.Empty)
		{
		}
		
		public EpsonSCP20500AdvancedPaper(Guid paperType) : base(paperType)
		{
		}

		public EpsonSCP20500AdvancedPaper(Guid paperType, IcpAdvancedPaper orig) : base(paperType, orig)
		{
		}
	
		public EpsonSCP20500AdvancedPaper(Guid paperType, IcpAdvancedPaperUiFrontend orig) : base(paperType, orig)
		{
		}
		
		/// <summary>
		/// The cast selects the IcpAdvancedPaperUiFrontend constructor overload rather than the
		/// IcpAdvancedPaper one.
		/// </summary>
		public override object Clone()
		{
			return new EpsonSCP20500AdvancedPaper(base.PaperType, (IcpAdvancedPaperUiFrontend)this);
		}

		
		[QUARORIOXmlSerializeProperty(NodeName = "MediaTypeId")]
		[Instance("PrinterTypePaper")]
		public virtual int MediaTypeId
		{
			get
			{
				return this._mediaTypeId;
			}
			set
			{
				this._mediaTypeId = value;
			}
		}

		[QUARORIOXmlSerializeProperty(NodeName = "TimeStamp")]
		[Instance("PrinterTypePaper")]
		public virtual string TimeStamp
		{
			get
			{
				return this._timeStamp;
			}
			set
			{
				this._timeStamp = value;
			}
		}

		public override void CopyData(IAdvancedPaperLegacy from)
		{
			base.CopyData(from);
			// A direct cast throws when the source is another paper type, so the null check only
			// returns for a null source. _mediaTypeId and _timeStamp are not copied here.
			EpsonSCP20500AdvancedPaper epsonSCP20500AdvancedPaper = (EpsonSCP20500AdvancedPaper)from;
			if (epsonSCP20500AdvancedPaper == null)
			{
				return;
			}
			// _isCustomMedia is also left as it was on this instance.
			this._paperFeedOffset = epsonSCP20500AdvancedPaper._paperFeedOffset;
			this._paperFeedAdjust = epsonSCP20500AdvancedPaper._paperFeedAdjust;
			this._vacuum = epsonSCP20500AdvancedPaper._vacuum;
			this._paperThickness = epsonSCP20500AdvancedPaper._paperThickness;
			this._dryScan = epsonSCP20500AdvancedPaper._dryScan;
			this._paperFeedAdjustmentMode = epsonSCP20500AdvancedPaper._paperFeedAdjustmentMode;
			this._activeDrying = epsonSCP20500AdvancedPaper._activeDrying;
			this._activeDryingPower = epsonSCP20500AdvancedPaper._activeDryingPower;
			this._activeDryingTime = epsonSCP20500AdvancedPaper._activeDryingTime;
			this._airDryingTime = epsonSCP20500AdvancedPaper._airDryingTime;
			this._platenGap = epsonSCP20500AdvancedPaper._platenGap;
			this._rollTension = epsonSCP20500AdvancedPaper._rollTension;
			this._fanEnabled = epsonSCP20500AdvancedPaper._fanEnabled;
		}

		/// <summary>
		/// This method and IsActiveDryingTimeEnabled both follow _activeDrying, while
		/// IsAirDryingEnabled returns its opposite, so the active-drying pair and air drying are
		/// never enabled together.
		/// </summary>
		public bool IsActiveDryingPowerEnabled()
		{
			return this._activeDrying;
		}

		public bool IsActiveDryingTimeEnabled()
		{
			return this._activeDrying;
		}

		public bool IsAirDryingEnabled()
		{
			return !this._activeDrying;
		}

		public bool IsCustomMedia
		{
			get
			{
				return this._isCustomMedia;
			}
			set
			{
				this._isCustomMedia = value;
			}
		}
		/// <summary>
		/// Fan during printing counts as enabled only for custom media with active drying switched
		/// on.
		/// </summary>
		public virtual bool IsFanDuringPrintingEnabled()
		{
			return this._isCustomMedia && this._activeDrying;
		}
	
		[QUARORIODisplay("Active Drying", "Drying Method for Calibration, Test Charts and Control Strips", "Active drying (with fan) significantly reduces the ink drying time of measurement jobs. Test charts will be actively dried during printing.", Priority = 11, ResourceType = typeof (Resources), DisplayNameSearchValue = "ArtificialDrying", CategoryNameSearchValue = "UnifiedDrying_PropertyGroup", DisplayDescriptionSearchValue = "UseInternalFan")]
		[QUARORIOXmlSerializeProperty(NodeName = "ActiveDryingEnabled")]
		[Instance("PrinterPaper")]
		[QUARORIOEnumGroup("UnifiedDrying_ActiveDrying")]
		public bool ActiveDryingEnabled
		{
			get
			{
				return this._activeDrying;
			}
			set
			{
				this._activeDrying = value;
				// Turning active drying off also clears the fan flag, while turning it on leaves
				// that flag alone. The fan setter does not check active drying, so the final fan
				// value depends on which property is set last.
				if (!value)
				{
					this._fanEnabled = false;
				}
			}
		}

		[QUARORIODisplay("Fan During Printing", "Drying Method for Calibration, Test Charts and Control Strips", "Active drying (with fan) significantly reduces the ink drying time of measurement jobs. Test charts will be actively dried during printing.", Priority = 10, ResourceType = typeof (Resources), DisplayNameSearchValue = "FanDuringPrintingEnabled", CategoryNameSearchValue = "UnifiedDrying_PropertyGroup", DisplayDescriptionSearchValue = "UseInternalFan")]
		[QUARORIOXmlSerializeProperty(NodeName = "FanDuringPrintingEnabled")]
		[Instance("PrinterPaper")]
		[QUARORIOEnumGroup("UnifiedDrying_FanDuringPrinting")]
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

		[QUARORIODisplay("Active Drying Power", "Drying Method for Calibration, Test Charts and Control Strips", "Fan power (in percent of maximum) for active drying.", Priority = 9, ResourceType = typeof (Resources), DisplayNameSearchValue = "ArtificialDryingVolume", CategoryNameSearchValue = "UnifiedDrying_PropertyGroup", DisplayDescriptionSearchValue = "VolumeOfInternalFan", IncrementStep = "10")]
		[QUARORIOXmlSerializeProperty(NodeName = "ActiveDryingPower")]
		[Instance("PrinterPaper")]
		[QUARORIOEnumGroup("UnifiedDrying_ActiveDryingPower")]
		public int ActiveDryingPower
		{
			get
			{
				return this._activeDryingPower;
			}
			set
			{
				// Clamps the value to 40..80, then rounds to the nearest multiple of 10 with
				// halves going up: 44 becomes 40, 45 becomes 50 and 75 becomes 80. Clamping first
				// means the remainder is never negative.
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
				int remainder = value % 10;
				if (remainder >= 5)
				{
					this._activeDryingPower = value + (10 - remainder);
					return;
				}
				if (remainder < 5)
				{
					this._activeDryingPower = value - remainder;
				}
			}
		}

		[QUARORIODisplay("Active Drying Time [seconds]", "Drying Method for Calibration, Test Charts and Control Strips", "Recommended Active Drying time (with fan) for print mode 720 x 1440 BiDir are 120 seconds, if using a faster printmode value can be increased if necessary(possible value range 30 to 300 seconds).", Priority = 8, ResourceType = typeof (Resources), DisplayNameSearchValue = "ActiveDryingTime", CategoryNameSearchValue = "UnifiedDrying_PropertyGroup", DisplayDescriptionSearchValue = "ActiveDryingTimeDescription")]
		[QUARORIOXmlSerializeProperty(NodeName = "ActiveDryingTime")]
		[Instance("PrinterPaper")]
		[QUARORIOEnumGroup("UnifiedDrying_ActiveDryingTime")]
		public int ActiveDryingTime
		{
			get
			{
				return this._activeDryingTime;
			}
			set
			{
				// Clamps to 30..300; values inside that range are stored unchanged.
				if (value < 30)
				{
					this._activeDryingTime = 30;
					return;
				}
				if (value > 300)
				{
					this._activeDryingTime = 300;
					return;
				}
				this._activeDryingTime = value;
			}
		}
		
		[QUARORIODisplay("Air Drying after Printing [min]", "Drying Method for Calibration, Test Charts and Control Strips", "Drying time (in seconds) for measuring device integrated into printer, for air drying (without fan). Printed test charts wait in the printer until the defined time has passed.", Priority = 7, ResourceType = typeof (Resources), DisplayNameSearchValue = "NaturalDryingTime", CategoryNameSearchValue = "UnifiedDrying_PropertyGroup", DisplayDescriptionSearchValue = "DryingTimeWhenNotUsingFan")]
		[QUARORIOXmlSerializeProperty(NodeName = "AirDryingTime")]
		[Instance("PrinterPaper")]
		[QUARORIOEnumGroup("UnifiedDrying_AirDryingTime")]
		public int AirDryingTime
		{
			get
			{
				return this._airDryingTime;
			}
			set
			{
				// Clamps to 1..1440; values inside that range are stored unchanged.
				if (value < 1)
				{
					this._airDryingTime = 1;
					return;
				}
				if (value > 1440)
				{
					this._airDryingTime = 1440;
					return;
				}
				this._airDryingTime = value;
			}
		}

		[QUARORIODisplay("Scan Drying Time", "Advanced Paper", "The drying time per scan in tenths of a second.", Priority = 12, ResourceType = typeof (Resources), DisplayNameSearchValue = "ScanDryingTime", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "DryingTimePerScan")]
		[Instance("PrinterTypePaper")]
		[QUARORIOEnumGroup("AdvancedPaper")]
		public int DryingScan
		{
			get
			{
				// Integer division undoes the times-100 storage, so 700 reads back as 7. The
				// setter clamps input to 0..100, which stores 0..10000.
				return this._dryScan / 100;
			}
			set
			{
				if (value < 0)
				{
					this._dryScan = 0;
					return;
				}
				if (value > 100)
				{
					this._dryScan = 10000;
					return;
				}
				this._dryScan = value * 100;
			}
		}
	
		[QUARORIODisplay("Roll Tension", "Advanced Paper", "Tension for paper roll.", Priority = 9, ResourceType = typeof (Resources), SourceName = "GetRollTensions", DisplayNameSearchValue = "RollTension", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "RollTensionDescription")]
		[QUARORIOXmlSerializeProperty(NodeName = "RollTension")]
		[Instance("PrinterPaper")]
		[QUARORIOEnumGroup("AdvancedPaper")]
		public virtual RollTension RollTension
		{
			get
			{
				return this._rollTension;
			}
			set
			{
				this._rollTension = value;
			}
		}
		
		/// <summary>
		/// Writes the same field as RollTension through a plain enum cast with no range check. Both
		/// properties are serialized, so whichever one is loaded last wins.
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "RollTensionInt")]
		public int RollTensionInt
		{
			get
			{
				return (int)this._rollTension;
			}
			set
			{
				this._rollTension = (RollTension)value;
			}
		}

		[QUARORIOXmlSerializeProperty(NodeName = "Vacuum")]
		public int Vacuum
		{
			get
			{
				// Converts the raw value by dividing by 1.168 and adding 0.5 before truncating.
				// Raw 50 gives 43, and setting 43 stores (int)(50.224 + 0.5) = 50, so the value
				// round-trips. This setter does no clamping.
				return (int)(this._vacuum / 1.168 + 0.5);
			}
			set
			{
				this._vacuum = (int)(value * 1.168 + 0.5);
			}
		}

		public int VacuumDisplay
		{
			get
			{
				// Reads and writes the raw value directly, clamped to 0..168.
				return this._vacuum;
			}
			set
			{
				if (value < 0)
				{
					this._vacuum = 0;
					return;
				}
				if (value > 168)
				{
					this._vacuum = 168;
					return;
				}
				this._vacuum = value;
			}
		}

		[QUARORIODisplay("Platen Gap", "Advanced Paper", "The distance between print head and paper.", Priority = 6, ResourceType = typeof (Resources), SourceName = "GetPlatenGaps", DisplayNameSearchValue = "PlatenGap", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "PlatenGapDescription")]
		[QUARORIOXmlSerializeProperty(NodeName = "PlatenGap")]
		[Instance("PrinterPaper")]
		[QUARORIOEnumGroup("AdvancedPaper")]
		public PlatenGap PlatenGap
		{
			get
			{
				return this._platenGap;
			}
			set
			{
				this._platenGap = value;
			}
		}
	
		[QUARORIOXmlSerializeProperty(NodeName = "PlatenGapInt")]
		public int PlatenGapInt
		{
			get
			{
				// Maps the enum to device codes: Large 8, Medium 2, Small 3, Minimum 4, Default 0.
				// The setter maps only 8 explicitly and casts every other integer straight to
				// PlatenGap, so it undoes the getter only where PlatenGap's own numeric values
				// equal those codes.
				switch (this._platenGap)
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
				if (8 == value)
				{
					this._platenGap = PlatenGap.Large;
					return;
				}
				this._platenGap = (PlatenGap)value;
			}
		}

		public PaperFeedAdjustmentMode PaperFeedAdjustmentMode
		{
			get
			{
				return this._paperFeedAdjustmentMode;
			}
			set
			{
				this._paperFeedAdjustmentMode = value;
			}
		}
		/// <summary>
		/// Raw access to the same field that PaperFeed scales, with no clamping.
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "FeedingAdjustmentOffset")]
		public int FeedingAdjustmentOffset
		{
			get
			{
				return this._paperFeedOffset;
			}
			set
			{
				this._paperFeedOffset = value;
			}
		}

		public double PaperFeed
		{
			get
			{
				// Converts linearly as (offset - 101) / 100, rounded to two places. Offset 0 is
				// pinned to -1.0 instead of the formula's -1.01, and offset 251 gives 1.5.
				double paperFeed = Math.Round((this._paperFeedOffset - 101) / 100.0, 2);
				double result;
				if (this._paperFeedOffset == 0)
				{
					result = -1.0;
				}
				else
				{
					if (this._paperFeedOffset == 251)
					{
						result = 1.5;
					}
					else
					{
						result = paperFeed;
					}
				}
				return result;
			}
			set
			{
				// Rounds to two places, then clamps. Values below -1.0 store 0 and values above
				// 1.5 store 251. Anything else stores round(value * 100 + 101), so -0.3 stores 71
				// and exactly -1.0 stores 1, which still reads back as -1.0.
				double roundedValue = Math.Round(value, 2);
				if (roundedValue < -1.0)
				{
					this._paperFeedOffset = 0;
					return;
				}
				if (roundedValue > 1.5)
				{
					this._paperFeedOffset = 251;
					return;
				}
				this._paperFeedOffset = (int)Math.Round(roundedValue * 100.0 + 101.0, 0);
			}
		}

		/// <summary>
		/// Raw access to the same field that PaperFeedAdjust scales, with no clamping.
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "FeedingAdjustment")]
		public int FeedingAdjustment
		{
			get
			{
				return this._paperFeedAdjust;
			}
			set
			{
				this._paperFeedAdjust = value;
			}
		}

		public double PaperFeedAdjust
		{
			get
			{
				// Converts as (raw - 101) / 10 + 1000, so raw 101 gives 1000.0, raw 0 gives 989.9
				// and raw 254 gives 1015.3.
				return (this._paperFeedAdjust - 101) / 10.0 + 1000.0;
			}
			set
			{
				if (value < 990.0)
				{
					this._paperFeedAdjust = 0;
					return;
				}
				if (value > 1015.3)
				{
					this._paperFeedAdjust = 254;
					return;
				}
				// Rounding to six places before the int cast removes floating-point error. For
				// 1000.3, (value - 1000) * 10 comes out just under 3, which would truncate to 2;
				// rounding first gives 3, so raw becomes 104.
				this._paperFeedAdjust = (int)Math.Round((value - 1000.0) * 10.0, 6) + 101;
			}
		}

		public double PaperFeedMilimeter
		{
			get
			{
				// Computes |10 * PaperFeed - 1000|, so PaperFeed -0.3 gives 1003 and PaperFeed 0
				// gives 1000. Larger millimetre values mean a lower PaperFeed.
				return Math.Abs(1000.0 * this.PaperFeed / 100.0 - 1000.0);
			}
			set
			{
				// Inverts the getter: 1003 gives 100 - 100.3 = -0.3. Because PaperFeed clamps to
				// -1.0..1.5, the millimetre values that take effect span 985..1010.
				this.PaperFeed = Math.Round(100.0 - value / 1000.0 * 100.0, 2);
			}
		}

		/// <summary>
		/// Raw tenths-of-a-millimetre value for XML, with no clamping.
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "PaperThickness")]
		public int PaperThicknessForXml
		{
			get
			{
				return this._paperThickness;
			}
			set
			{
				this._paperThickness = value;
			}
		}

		[QUARORIODisplay("Paper Thickness", "Advanced Paper", "The thickness of the Paper in millimetres.", Priority = 3, ResourceType = typeof (Resources), DisplayNameSearchValue = "PaperThickness", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "ThicknessOfPaper")]
		[Instance("PrinterTypePaper")]
		[QUARORIOEnumGroup("AdvancedPaper")]
		public double PaperThickness
		{
			get
			{
				// Divides by 10 on read. The setter clamps to 0..1.5 and then truncates, so 0.25
				// stores 2 and reads back 0.2.
				return this._paperThickness / 10.0;
			}
			set
			{
				if (value < 0.0)
				{
					this._paperThickness = 0;
					return;
				}
				if (value > 1.5)
				{
					this._paperThickness = 15;
					return;
				}
				this._paperThickness = (int)(value * 10.0);
			}
		}

		/// <summary>
		/// Returns the same five choices, starting with Default, regardless of the target and
		/// property passed in.
		/// </summary>
		public QUARORIOPropertyItemCollection GetPlatenGaps(object target, System.Reflection.PropertyInfo property)
		{
			return new QUARORIOPropertyItemCollection
			{
				{
					Resources.PrinterDefaultSettings,
					PlatenGap.Default
				},
				{
					Resources.PlatenGap_Large,
					PlatenGap.Large
				},
				{
					Resources.PlatenGap_Medium,
					PlatenGap.Medium
				},
				{
					Resources.PlatenGap_Small,
					PlatenGap.Small
				},
				{
					Resources.PlatenGap_Minimum,
					PlatenGap.Minimum
				}
			};
		}

		/// <summary>
		/// Returns the same four choices regardless of arguments. The field itself starts at
		/// Standard, not Default.
		/// </summary>
		public QUARORIOPropertyItemCollection GetRollTensions(object target, System.Reflection.PropertyInfo property)
		{
			return new QUARORIOPropertyItemCollection
			{
				{
					Resources.PrinterDefaultSettings,
					RollTension.Default
				},
				{
					Resources.RollTension_Standard,
					RollTension.Standard
				},
				{
					Resources.RollTension_High,
					RollTension.High
				},
				{
					Resources.RollTension_Higher,
					RollTension.Higher
				}
			};
		}
	}
}
