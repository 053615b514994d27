/*
 * Stores per-paper printer settings (drying, roll tension, vacuum, platen gap, paper feed,
 * thickness) as raw integers and exposes them through properties that clamp, round and convert
 * between stored codes and display values. Several properties share one field: Vacuum and
 * VacuumDisplay both use _vacuum, while FeedingAdjustmentOffset, PaperFeed and PaperFeedMilimeter
 * all reach _paperFeedOffset. RollTensionInt and PlatenGapInt mirror the enum properties, so
 * setting any of these changes its partners. Attributes mark which properties the settings UI
 * shows and which are written to XML, and GetPlatenGaps and GetRollTensions supply the choice
 * lists that the display attributes name. CopyData and Clone carry settings from one instance to
 * another.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Printers.Adapter;
using QUARORIO.PrnShared.Api.CpAction;


namespace QUARORIO.Printers.Epson.P5300
{
    internal class EpsonSCP5300AdvancedPaper : AdapterAdvancedPaper,
                                               QUARORIO.PrnShared.Epson.SCP5300.Api.IEpCpAdvancedPaper,
                                               IAdvancedPaperWithParent,
                                               IAdvancedPaperLegacy
    {
        #region Data Members
        /// <summary>
        /// Not copied by CopyData; together with _activeDrying it decides
        /// IsFanDuringPrintingEnabled.
        /// </summary>
        private bool _isCustomMedia;
        /// <summary>
        /// Single switch between active (fan) drying and air drying: the Is...Enabled methods read
        /// it, and turning it off through ActiveDryingEnabled also clears _fanEnabled.
        /// </summary>
        private bool _activeDrying = true;
        private bool _fanEnabled;
        /// <summary>
        /// Percent value that ActiveDryingPower keeps in 40..80 in steps of 10.
        /// </summary>
        private int _activeDryingPower = 80;
        private int _activeDryingTime = 120;
        private int _airDryingTime = 5;
        /// <summary>
        /// Raw offset code where 101 means a feed of 0.00, so the default 71 reads back through
        /// PaperFeed as -0.30.
        /// </summary>
        private int _paperFeedOffset = 71;
        /// <summary>
        /// Raw adjust code where 101 reads as 1000.0 through PaperFeedAdjust; that setter keeps it
        /// in 0..254.
        /// </summary>
        private int _paperFeedAdjust = 101;
        /// <summary>
        /// Stored in tenths of the value PaperThickness reports, so the default 3 reads as 0.3.
        /// </summary>
        private int _paperThickness = 3;
        /// <summary>
        /// Holds 100 times the DryingScan value; DryingScan integer-divides by 100 on read.
        /// </summary>
        private int _dryScan = 0;
        /// <summary>
        /// Raw vacuum code, kept in 0..168 when set through VacuumDisplay; Vacuum converts it by
        /// the factor 1.168.
        /// </summary>
        private int _vacuum = 50;
        private RollTension _rollTension = RollTension.Standard;
        private PlatenGap _platenGap;
        private PaperFeedAdjustmentMode _paperFeedAdjustmentMode;
        private int _mediaTypeId;
        private string _timeStamp = "";
        #endregion

        #region Constructors
        public EpsonSCP5300AdvancedPaper() : base(System.Guid.Empty) { }

        public EpsonSCP5300AdvancedPaper(System.Guid paperType) : base(paperType) { }
        
        public EpsonSCP5300AdvancedPaper(System.Guid paperType, QUARORIO.PrnShared.Api.CpAction.IcpAdvancedPaper orig) : base(paperType, orig) { }

        public EpsonSCP5300AdvancedPaper(System.Guid paperType, QUARORIO.PrnShared.Api.CpAction.IcpAdvancedPaperUiFrontend orig) : base(paperType, orig) { }
        #endregion

        #region ICloneable
        public override object Clone()
        {
            // Hands this instance as the source to the base constructor overload taking
            // IcpAdvancedPaperUiFrontend, keeping the same PaperType; the cast picks that overload
            // over the IcpAdvancedPaper one.
            return new EpsonSCP5300AdvancedPaper(PaperType, (IcpAdvancedPaperUiFrontend)this);
        }
        #endregion

        #region IAdvancedPassWithParent
        /// <summary>
        /// Serialized as MediaTypeId and copied by CopyData; no range is enforced.
        /// </summary>
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "MediaTypeId")]
        [QUARORIO.Tools.Attributes.Instance("PrinterTypePaper")]
        public virtual int MediaTypeId
        {
            get { return this._mediaTypeId; }
            set { this._mediaTypeId = value; }
        }

        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "TimeStamp")]
        [QUARORIO.Tools.Attributes.Instance("PrinterTypePaper")]
        public virtual string TimeStamp
        {
            get { return this._timeStamp; }
            set { this._timeStamp = value; }
        }
        #endregion IAdvancedPassWithParent

        #region IAdvancedPaper
        /// <summary>
        /// Copies the base data first, then every field of this class except _isCustomMedia. The
        /// source must be an EpsonSCP5300AdvancedPaper: the direct cast throws InvalidCastException
        /// for any other type, while a null source passes the cast and the method returns after
        /// base.CopyData.
        /// </summary>
        public override void CopyData( IAdvancedPaperLegacy from )
        {
            base.CopyData(from);
            EpsonSCP5300AdvancedPaper fromTyped = (EpsonSCP5300AdvancedPaper)from;

            if (fromTyped == null)
            {
                return;
            }

            this._paperFeedOffset            = fromTyped._paperFeedOffset;
            this._paperFeedAdjust            = fromTyped._paperFeedAdjust;
            this._vacuum                     = fromTyped._vacuum;
            this._paperThickness             = fromTyped._paperThickness;
            this._dryScan                    = fromTyped._dryScan;
            this._paperFeedAdjustmentMode    = fromTyped._paperFeedAdjustmentMode;
            this._activeDrying               = fromTyped._activeDrying;
            this._activeDryingPower          = fromTyped._activeDryingPower;
            this._activeDryingTime           = fromTyped._activeDryingTime;
            this._airDryingTime              = fromTyped._airDryingTime;
            this._platenGap                  = fromTyped._platenGap;
            this._rollTension                = fromTyped._rollTension;
            this._fanEnabled                 = fromTyped._fanEnabled;
            this._mediaTypeId                = fromTyped._mediaTypeId;
            this._timeStamp                  = fromTyped._timeStamp;
        }
        #endregion

        #region IEpCpAdvancedPaper

        #region Unified Drying
        /// <summary>
        /// This and IsActiveDryingTimeEnabled return the same flag, and IsAirDryingEnabled returns
        /// its inverse, so exactly one drying mode reports enabled.
        /// </summary>
        public bool IsActiveDryingPowerEnabled()
        {
            return _activeDrying;
        }

        public bool IsActiveDryingTimeEnabled()
        {
            return _activeDrying;
        }

        public bool IsAirDryingEnabled()
        {
            return !_activeDrying;
        }

        public bool IsCustomMedia
        {
            get { return this._isCustomMedia; }
            set { this._isCustomMedia = value; }
        }

        /// <summary>
        /// Requires both custom media and active drying; virtual, so a subclass can replace the
        /// rule.
        /// </summary>
        public virtual bool IsFanDuringPrintingEnabled()
        {
            return (this.IsCustomMedia && this._activeDrying);
        }

        /// <summary>
        /// Setting false also clears FanDuringPrintingEnabled; setting true leaves the fan flag as
        /// it was, so the fan has to be switched on separately.
        /// </summary>
        [QUARORIO.Tools.Attributes.QUARORIODisplay("Active Drying", "Drying Method for Calibration, Test Charts and Control Strips", "Active drying (with fan) significantly reduces the ink drying time of measurement jobs. Test charts will be actively dried during printing.", Priority = 11, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "ArtificialDrying", CategoryNameSearchValue = "UnifiedDrying_PropertyGroup", DisplayDescriptionSearchValue = "UseInternalFan")]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("UnifiedDrying_ActiveDrying")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "ActiveDryingEnabled")]
        [QUARORIO.Tools.Attributes.Instance("PrinterPaper")]
        public bool ActiveDryingEnabled
        {
            get { return this._activeDrying; }
            set 
            {
                this._activeDrying = value;
                if (!value)
                {
                    this._fanEnabled = false;
                }
            }
        }

        /// <summary>
        /// This setter does not look at active drying; only the ActiveDryingEnabled setter resets
        /// the fan flag.
        /// </summary>
        [QUARORIO.Tools.Attributes.QUARORIODisplay("Fan During Printing", "Drying Method for Calibration, Test Charts and Control Strips", "Active drying (with fan) significantly reduces the ink drying time of measurement jobs. Test charts will be actively dried during printing.", Priority = 10, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "FanDuringPrintingEnabled", CategoryNameSearchValue = "UnifiedDrying_PropertyGroup", DisplayDescriptionSearchValue = "UseInternalFan")]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("UnifiedDrying_FanDuringPrinting")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "FanDuringPrintingEnabled")]
        [QUARORIO.Tools.Attributes.Instance("PrinterPaper")]
        public bool FanDuringPrintingEnabled
        {
            get { return this._fanEnabled; }
            set { this._fanEnabled = value; }
        }

        [QUARORIO.Tools.Attributes.QUARORIODisplay("Active Drying Power", "Drying Method for Calibration, Test Charts and Control Strips", "Fan power (in percent of maximum) for active drying.", Priority = 9, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "ArtificialDryingVolume", CategoryNameSearchValue = "UnifiedDrying_PropertyGroup", DisplayDescriptionSearchValue = "VolumeOfInternalFan", IncrementStep = "10")]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("UnifiedDrying_ActiveDryingPower")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "ActiveDryingPower")]
        [QUARORIO.Tools.Attributes.Instance("PrinterPaper")]
        public int ActiveDryingPower
        {
            get { return this._activeDryingPower; }
            set 
            {
                //set in steps of 10 between 40 and 80
                if (value < 40)
                {
                    this._activeDryingPower = 40;
                }
                else if(value > 80)
                {
                    this._activeDryingPower = 80;
                }
                else
                {
                    // Rounds to the nearest multiple of 10 with halves going up: 64 gives 60, 65
                    // gives 70, and 75 gives 80. The clamps above keep the result within 40..80.
                    int modulo = value % 10; 
                    if (modulo >= 5)
                    {
                        this._activeDryingPower = value + (10 - modulo);
                    }
                    else if(modulo < 5)
                    {
                        this._activeDryingPower = value - modulo;
                    }
                }
            }
        }

        /// <summary>
        /// Clamps to 30..300 and stores values inside that range unchanged: 25 becomes 30, 120
        /// stays 120 and 400 becomes 300.
        /// </summary>
        [QUARORIO.Tools.Attributes.QUARORIODisplay("Active Drying Time [seconds]", "Drying Method for Calibration, Test Charts and Control Strips", 
            "Recommended Active Drying time (with fan) for print mode 720 x 1440 BiDir are 120 seconds, if using a faster printmode value can be increased if necessary(possible value range 30 to 300 seconds).", 
            Priority = 8, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "ActiveDryingTime", CategoryNameSearchValue = "UnifiedDrying_PropertyGroup", DisplayDescriptionSearchValue = "ActiveDryingTimeDescription")]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("UnifiedDrying_ActiveDryingTime")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "ActiveDryingTime")]
        [QUARORIO.Tools.Attributes.Instance("PrinterPaper")]
        public int ActiveDryingTime
        {
            get { return this._activeDryingTime; }
            set 
            {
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

        /// <summary>
        /// Clamps to 1..1440, so 0 or any negative value becomes 1.
        /// </summary>
        [QUARORIO.Tools.Attributes.QUARORIODisplay("Air Drying after Printing [min]", "Drying Method for Calibration, Test Charts and Control Strips", "Drying time (in seconds) for measuring device integrated into printer, for air drying (without fan). Printed test charts wait in the printer until the defined time has passed.", Priority = 7, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "NaturalDryingTime", CategoryNameSearchValue = "UnifiedDrying_PropertyGroup", DisplayDescriptionSearchValue = "DryingTimeWhenNotUsingFan")]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("UnifiedDrying_AirDryingTime")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "AirDryingTime")]
        [QUARORIO.Tools.Attributes.Instance("PrinterPaper")]
        public int AirDryingTime
        {
            get { return this._airDryingTime; }
            set 
            {
                if (value < 1)
                {
                    this._airDryingTime = 1;
                }
                else if(value > 1440)
                {
                    this._airDryingTime = 1440;
                }
                else
                {
                    this._airDryingTime = value;
                }
            }
        }
        #endregion Unified Drying

        #region Roll Tension

        /// <summary>
        /// Not XML-serialized, but _dryScan is still carried by CopyData.
        /// </summary>
        [QUARORIO.Tools.Attributes.QUARORIODisplay("Scan Drying Time", "Advanced Paper", "The drying time per scan in tenths of a second.", Priority = 12, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "ScanDryingTime", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "DryingTimePerScan")]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIO.Tools.Attributes.Instance("PrinterTypePaper")]
        public int DryingScan
        {
            // Integer division undoes the factor of 100 applied by the setter.
            get { return this._dryScan / 100; }

            set
            {
                // Negative values store 0, values above 100 store 10000 (which reads as 100), and
                // anything else is scaled by 100, so 7 stores 700.
                if (value < 0)
                {
                    this._dryScan = 0;
                    return;
                }
                else if (value > 100)
                {
                    this._dryScan = 10000;
                    return;
                }

                this._dryScan = value * 100;
            }
        }

        /// <summary>
        /// The selectable values come from GetRollTensions through SourceName.
        /// </summary>
        [QUARORIO.Tools.Attributes.QUARORIODisplay("Roll Tension", "Advanced Paper", "Tension for paper roll.", Priority = 9, SourceName = "GetRollTensions", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "RollTension", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "RollTensionDescription")]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "RollTension")]
        [QUARORIO.Tools.Attributes.Instance("PrinterPaper")]
        public virtual RollTension RollTension
        {
            get { return _rollTension; }
            set { _rollTension = value; }
        }

        /// <summary>
        /// Integer view of the same field, used for XML; the setter casts without checking that the
        /// number is a defined RollTension.
        /// </summary>
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "RollTensionInt")]
        public int RollTensionInt
        {
            get { return (int)_rollTension; }
            set { _rollTension = (RollTension)value; }
        }
        #endregion

        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "Vacuum")]
        public int Vacuum
        {
            // Divides the raw value by 1.168 and rounds half up through the truncating cast: the
            // default raw 50 reads as 43, and raw 168 reads as 144.
            get { return (int)((double)_vacuum / 1.168 + 0.5); }
            // Reverse conversion, with no clamping: 50 gives 58.4 + 0.5, truncated to 58, which
            // reads back as 50.
            set { _vacuum = (int)((double)value * 1.168 + 0.5); }
        }

        /// <summary>
        /// Works on the raw value directly, clamped to 0..168, and is not serialized; the XML
        /// carries Vacuum instead.
        /// </summary>
        public int VacuumDisplay
        {
            get { return _vacuum; }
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

        /// <summary>
        /// The selectable values come from GetPlatenGaps through SourceName.
        /// </summary>
        [QUARORIO.Tools.Attributes.QUARORIODisplay("Platen Gap", "Advanced Paper", "The distance between print head and paper.", Priority = 6, SourceName = "GetPlatenGaps", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "PlatenGap", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "PlatenGapDescription")]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "PlatenGap")]
        [QUARORIO.Tools.Attributes.Instance("PrinterPaper")]
        public PlatenGap PlatenGap
        {
            get { return _platenGap; }
            set { _platenGap = value; }
        }

        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "PlatenGapInt")]
        public int PlatenGapInt
        {
            get 
            {
                // Maps each named gap to the integer written to XML; Default and any unlisted
                // value give 0.
                switch (_platenGap)
                {
                    case QUARORIO.Printers.PlatenGap.Large: return 8;
                    case QUARORIO.Printers.PlatenGap.Medium: return 2;
                    case QUARORIO.Printers.PlatenGap.Small: return 3;
                    case QUARORIO.Printers.PlatenGap.Minimum: return 4;
                    case QUARORIO.Printers.PlatenGap.Default:
                    default:
                        return 0;
                }
            }
            set
            {
                // 8 is mapped to Large explicitly; every other number is cast straight to
                // PlatenGap without validation.
                if (8 == value)
                {
                    _platenGap = QUARORIO.Printers.PlatenGap.Large;
                    return;
                }

                _platenGap = (PlatenGap)value;
            }
        }

        public PaperFeedAdjustmentMode PaperFeedAdjustmentMode
        {
            get{ return _paperFeedAdjustmentMode; }
            set{ _paperFeedAdjustmentMode = value; }
        }

        /// <summary>
        /// Raw offset as stored and serialized, with no range check, unlike PaperFeed.
        /// </summary>
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "FeedingAdjustmentOffset")]
        public int FeedingAdjustmentOffset
        {
            get { return _paperFeedOffset; }
            set { _paperFeedOffset = value; }
        }

        public double PaperFeed
        {
            get
            {
                // Offset 101 is 0.00 and each step is 0.01: the default 71 gives -0.30 and 126
                // gives 0.25.
                double paperFeed = Math.Round(((double)_paperFeedOffset - 101) / 100, 2);

                // check for out of range
                if (_paperFeedOffset == 0)
                {
                    // The formula would give -1.01 for raw 0, so the lower end reads as -1.00; raw
                    // 251 reads as the upper bound 1.50.
                    return -1.00;
                }
                if (_paperFeedOffset == 251)
                {
                    return 1.50;
                }

                return paperFeed;
            }
            set
            {
                // The value is rounded to two decimals first, so 0.254 is treated as 0.25 and
                // stores 126; anything below -1.00 stores 0 and anything above 1.50 stores 251.
                double paperFeed = Math.Round(value, 2);

                if (paperFeed < -1.00)
                {
                    _paperFeedOffset = 0;
                    return;
                }
                if (paperFeed > 1.50)
                {
                    this._paperFeedOffset = 251;
                    return;
                }

                // -1.00 gives 1, so raw 0 and raw 1 both read back as -1.00; 1.50 gives 251.
                this._paperFeedOffset = (int)Math.Round((paperFeed * 100 + 101), 0);
            }
        }

        /// <summary>
        /// Raw adjust code as stored and serialized, with no range check, unlike PaperFeedAdjust.
        /// </summary>
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "FeedingAdjustment")]
        public int FeedingAdjustment
        {
            get { return _paperFeedAdjust; }
            set { _paperFeedAdjust = value; }
        }

        public double PaperFeedAdjust
        {
            // Raw 101 is 1000.0 and each step adds 0.1: 126 reads 1002.5, 0 reads 989.9, and 254
            // reads 1015.3.
            get{ return ((double)this._paperFeedAdjust - 101) / 10 + 1000; }
            set 
            {
                // Below 990 stores 0, above 1015.30 stores 254, and exactly 990 falls through and
                // stores 1.
                if (value < 990)
                {
                    this._paperFeedAdjust = 0;
                    return;
                }
                else if (value > 1015.30)
                {
                    this._paperFeedAdjust = 254;
                    return;
                }

                // Scales the distance from 1000 to tenths and adds 101, so 1002.5 stores 126.
                // Rounding to six decimals before the truncating cast stops a product just under a
                // whole number from losing a step, and anything finer than 0.1 is cut off, so
                // 1002.57 also stores 126.
                this._paperFeedAdjust = ((int)Math.Round((value - 1000) * 10, 6)) + 101;
            }
        }

        public double PaperFeedMilimeter
        {
            // Gives 1000 minus ten times PaperFeed, taken absolute: a feed of -0.30 reads 1003,
            // 0.00 reads 1000, and 1.50 reads 985.
            get{ return Math.Abs((1000 * PaperFeed) / 100 - 1000); }
            // Goes through the PaperFeed setter, so its rounding and clamping apply: 1003 gives
            // 100 - 100.3 = -0.30, which is raw offset 71.
            set{ PaperFeed = Math.Round(100.00 - (value / 1000 * 100), 2); }
        }

        /// <summary>
        /// Raw tenths as stored and serialized, with no range check, unlike PaperThickness.
        /// </summary>
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "PaperThickness")]
        public int PaperThicknessForXml
        {
            get { return this._paperThickness; }
            set { this._paperThickness = value; }
        }

        [QUARORIO.Tools.Attributes.QUARORIODisplay("Paper Thickness", "Advanced Paper", "The thickness of the Paper in millimetres.", Priority = 3, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "PaperThickness", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "ThicknessOfPaper")]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIO.Tools.Attributes.Instance("PrinterTypePaper")]
        public double PaperThickness
        {
            get { return ((double)this._paperThickness / 10); }
            set 
            {
                if (value < 0)
                {
                    this._paperThickness = 0;
                    return;
                }
                else if (value > 1.50)
                {
                    this._paperThickness = 15;
                    return;
                }

                // The cast truncates, so 0.37 stores 3 and reads back as 0.3; the branches above
                // clamp the input to 0..1.50, which is raw 0..15.
                this._paperThickness = (int)(value * 10); 
            }
        }
        #endregion


        #region Utilities
        /// <summary>
        /// Choice list for the PlatenGap property, named by SourceName in its display attribute; it
        /// pairs a localized label with each enum value, Default first. Neither parameter is read.
        /// </summary>
        public QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection GetPlatenGaps(Object target, PropertyInfo property)
        {
            QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection items = new QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection
            { 
                { QUARORIO.Localized.Resources.Properties.Resources.PrinterDefaultSettings, QUARORIO.Printers.PlatenGap.Default },
                { QUARORIO.Localized.Resources.Properties.Resources.PlatenGap_Large, QUARORIO.Printers.PlatenGap.Large },
                { QUARORIO.Localized.Resources.Properties.Resources.PlatenGap_Medium, QUARORIO.Printers.PlatenGap.Medium },
                { QUARORIO.Localized.Resources.Properties.Resources.PlatenGap_Small, QUARORIO.Printers.PlatenGap.Small },
                { QUARORIO.Localized.Resources.Properties.Resources.PlatenGap_Minimum, QUARORIO.Printers.PlatenGap.Minimum }
            };
            return items;
        }

        /// <summary>
        /// Choice list for RollTension in the same form, from Default through Higher; neither
        /// parameter is read.
        /// </summary>
        public QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection GetRollTensions(Object target, PropertyInfo property)
        {
            QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection items = new QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection
            { 
                { QUARORIO.Localized.Resources.Properties.Resources.PrinterDefaultSettings, QUARORIO.Printers.RollTension.Default },
                { QUARORIO.Localized.Resources.Properties.Resources.RollTension_Standard, QUARORIO.Printers.RollTension.Standard },
                { QUARORIO.Localized.Resources.Properties.Resources.RollTension_High, QUARORIO.Printers.RollTension.High },
                { QUARORIO.Localized.Resources.Properties.Resources.RollTension_Higher, QUARORIO.Printers.RollTension.Higher }
            };
            return items;
        }
        #endregion Utilities
    }
}
