/*
 * Holds the per-paper settings for an Epson SC-P x300 driver adapter: drying mode and timing, fan,
 * vacuum, platen gap, roll tension, paper feed correction and paper thickness. Each setting lives
 * in one private field, often in a scaled integer form. Properties marked for display clamp or
 * round user input into that form. Properties marked for XML serialization usually read and write
 * the stored integer directly. CopyData runs the base copy first and then transfers every drying
 * and media field from another instance of the same class, and Clone builds a fresh instance
 * through the base UI-frontend constructor.
 */
using System;
using System.Reflection;
using QUARORIO.CPTypes;
using QUARORIO.PrnShared.Epson.SCPx300.Api;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.Printers.Adapter;

namespace QUARORIO.Printers.Epson.SC_Px300
{
    /// <summary>
    /// Several settings are exposed twice over one shared field: once as a display property that
    /// clamps input, and once as an XML property that skips the clamps. A value loaded from XML can
    /// therefore lie outside the display range.
    /// </summary>
    internal class EpsonSCPx300AdvancedPaper : AdapterAdvancedPaper, IEpCpAdvancedPaper, IAdvancedPaperWithParent,
        IAdvancedPaperLegacy, IEpSCPx300AdvancedPaperUnifiedDryingSettings, IEx300AdvancedPaper, IPaperFeed
    {
        /// <summary>
        /// Only reachable through IsCustomMedia. It gates IsFanDuringPrintingEnabled, and CopyData
        /// does not copy it, so a copy target keeps its own value.
        /// </summary>
        private bool _isCustomMedia;

        /// <summary>
        /// True selects active (fan) drying and false selects air drying. The three Is*Enabled
        /// queries below derive from this single flag.
        /// </summary>
        private bool _activeDrying = true;
        private bool _fanEnabled;

        /// <summary>
        /// Stored already clamped and rounded to a multiple of 10 within 40..80 whenever it is set
        /// through ActiveDryingPower.
        /// </summary>
        private int _activeDryingPower = 80;
        private int _activeDryingTime = 120;
        private int _airDryingTime = 5;
        /// <summary>
        /// Holds one hundred times the DryingScan value, so 0..10000 when set through that
        /// property.
        /// </summary>
        private int _dryScan;

        /// <summary>
        /// Encoded as 101 plus the feed percentage times 100. The default 71 reads back through
        /// PaperFeed as -0.30.
        /// </summary>
        private int _paperFeedOffset = 71;
        /// <summary>
        /// Encoded as 101 plus tenths of a millimetre above 1000 mm. The default 101 reads back
        /// through PaperFeedAdjust as 1000.0.
        /// </summary>
        private int _paperFeedAdjust = 101;

        /// <summary>
        /// Paper thickness in tenths of a millimetre, so the default 3 reads as 0.3 through
        /// PaperThickness.
        /// </summary>
        private int _paperThickness = 3;
        /// <summary>
        /// Raw vacuum on the 0..168 scale used by VacuumDisplay. The XML property Vacuum rescales
        /// it.
        /// </summary>
        private int _vacuum = 50;

        private RollTension _rollTension = RollTension.Standard;

        private PlatenGap _platenGap;
        private PaperFeedAdjustmentMode _paperFeedAdjustmentMode;

        public EpsonSCPx300AdvancedPaper() : base(System.Guid.Empty)
        { }

        public EpsonSCPx300AdvancedPaper(Guid paperType) : base(paperType)
        { }

        public EpsonSCPx300AdvancedPaper(Guid paperType, IcpAdvancedPaper orig) : base(paperType, orig)
        { }

        public EpsonSCPx300AdvancedPaper(Guid paperType, IcpAdvancedPaperUiFrontend orig) : base(paperType, orig)
        { }

        public override object Clone()
        {
            // The new instance is built through the base constructor that takes the UI frontend
            // interface. Which values it carries over depends on that base constructor, not on
            // CopyData.
            return new EpsonSCPx300AdvancedPaper(PaperType, (IcpAdvancedPaperUiFrontend) this);
        }

        public override void CopyData(IAdvancedPaperLegacy from)
        {
            // The base part is copied before the subclass fields, so base state is already updated
            // if the cast below throws.
            base.CopyData(from);

            // A null source casts to null and returns after the base copy. A source of any other
            // runtime type makes this explicit cast throw InvalidCastException.
            var cast = (EpsonSCPx300AdvancedPaper)from;
            if (cast == null)
                return;

            _paperFeedOffset = cast._paperFeedOffset;
            _paperFeedAdjust = cast._paperFeedAdjust;

            _vacuum = cast._vacuum;
            _paperThickness = cast._paperThickness;

            _dryScan = cast._dryScan;

            _paperFeedAdjustmentMode = cast._paperFeedAdjustmentMode;

            // The drying flag and the fan flag are copied straight into the fields. The
            // ActiveDryingEnabled setter does not run, so a source whose fan is on while drying is
            // off keeps that pairing.
            _activeDrying = cast._activeDrying;
            _activeDryingPower = cast._activeDryingPower;
            _activeDryingTime = cast._activeDryingTime;
            _airDryingTime = cast._airDryingTime;

            _platenGap = cast._platenGap;

            _rollTension = cast._rollTension;
            _fanEnabled = cast._fanEnabled;
        }

        public bool IsActiveDryingPowerEnabled()
        {
            // Both active-drying queries return the same flag, and IsAirDryingEnabled returns its
            // negation, so exactly one drying mode reports as enabled.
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
            get { return _isCustomMedia; }
            set { _isCustomMedia = value; }
        }

        public virtual bool IsFanDuringPrintingEnabled()
        {
            // Needs both custom media and active drying. It does not read the
            // FanDuringPrintingEnabled field.
            return _isCustomMedia && _activeDrying;
        }

        [QUARORIODisplay("Active Drying",
            "Drying Method for Calibration, Test Charts and Control Strips",
            "Active drying (with fan) significantly reduces the ink drying time of measurement jobs. Test charts will be actively dried during printing.",
            Priority = 11,
            ResourceType = typeof (Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "ArtificialDrying",
            CategoryNameSearchValue = "UnifiedDrying_PropertyGroup",
            DisplayDescriptionSearchValue = "UseInternalFan")]
        [QUARORIOEnumGroup(new[] {"UnifiedDrying_ActiveDrying"})]
        [QUARORIOXmlSerializeProperty(NodeName = "ActiveDryingEnabled")]
        [Instance("PrinterPaper")]
        public bool ActiveDryingEnabled
        {
            get { return _activeDrying; }
            set
            {
                _activeDrying = value;

                // Turning active drying off also switches the fan off. Turning it back on does not
                // restore the earlier fan state.
                if (!value)
                {
                    _fanEnabled = false;
                }
            }
        }

        [QUARORIODisplay("Fan During Printing",
            "Drying Method for Calibration, Test Charts and Control Strips",
            "Active drying (with fan) significantly reduces the ink drying time of measurement jobs. Test charts will be actively dried during printing.",
            Priority = 10,
            ResourceType = typeof (Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "FanDuringPrintingEnabled",
            CategoryNameSearchValue = "UnifiedDrying_PropertyGroup",
            DisplayDescriptionSearchValue = "UseInternalFan")]
        [QUARORIOEnumGroup(new[] {"UnifiedDrying_FanDuringPrinting"})]
        [QUARORIOXmlSerializeProperty(NodeName = "FanDuringPrintingEnabled")]
        [Instance("PrinterPaper")]
        public bool FanDuringPrintingEnabled
        {
            get { return _fanEnabled; }
            set
            {
                // No check against ActiveDryingEnabled here, so the fan flag can be set true while
                // active drying is off.
                _fanEnabled = value;
                
            }
        }

        [QUARORIODisplay("Active Drying Power",
            "Drying Method for Calibration, Test Charts and Control Strips",
            "Fan power (in percent of maximum) for active drying.",
            Priority = 9,
            ResourceType = typeof (Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "ArtificialDryingVolume",
            CategoryNameSearchValue = "UnifiedDrying_PropertyGroup",
            DisplayDescriptionSearchValue = "VolumeOfInternalFan",
            IncrementStep = "10")]
        [QUARORIOEnumGroup(new[] {"UnifiedDrying_ActiveDryingPower"})]
        [QUARORIOXmlSerializeProperty(NodeName = "ActiveDryingPower")]
        [Instance("PrinterPaper")]
        public int ActiveDryingPower
        {
            get { return _activeDryingPower; }
            set
            {
                // Clamps to 40..80 first. This means the modulo below only ever sees values from
                // 40 to 80, and never a negative remainder.
                if (value < 40)
                {
                    _activeDryingPower = 40;
                    return;
                }
                if (value > 80)
                {
                    _activeDryingPower = 80;
                    return;
                }

                // Rounds to the nearest 10 with halves going up: 65 has last digit 5 and becomes
                // 70, 44 becomes 40, and 78 becomes 80. An in-range value can never round past 80.
                var lastdigit = value % 10;
                if (lastdigit >= 5)
                {
                    _activeDryingPower = value + (10 - lastdigit);
                    return;
                }

                // Always true when reached, because the >= 5 case has already returned.
                if (lastdigit < 5)
                {
                    _activeDryingPower = value - lastdigit;
                    return;
                }
            }
        }

        [QUARORIODisplay("Active Drying Time [seconds]",
            "Drying Method for Calibration, Test Charts and Control Strips",
            "Recommended Active Drying time (with fan) for print mode 720 x 1440 BiDir are 120 seconds, if using a faster printmode value can be increased if necessary(possible value range 30 to 300 seconds).",
            Priority = 8,
            ResourceType = typeof (Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "ActiveDryingTime",
            CategoryNameSearchValue = "UnifiedDrying_PropertyGroup",
            DisplayDescriptionSearchValue = "ActiveDryingTimeDescription")]
        [QUARORIOEnumGroup(new[] {"UnifiedDrying_ActiveDryingTime"})]
        [QUARORIOXmlSerializeProperty(NodeName = "ActiveDryingTime")]
        [Instance("PrinterPaper")]
        public int ActiveDryingTime
        {
            get { return _activeDryingTime; }
            set
            {
                // Clamps to 30..300; values inside that range are stored unchanged.
                if (value < 30)
                {
                    _activeDryingTime = 30;
                    return;
                }
                if (value > 300)
                {
                    _activeDryingTime = 300;
                    return;
                }
                _activeDryingTime = value;
            }
        }

        [QUARORIODisplay("Air Drying after Printing [min]",
            "Drying Method for Calibration, Test Charts and Control Strips",
            "Drying time (in seconds) for measuring device integrated into printer, for air drying (without fan). Printed test charts wait in the printer until the defined time has passed.",
            Priority = 7,
            ResourceType = typeof (Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "NaturalDryingTime",
            CategoryNameSearchValue = "UnifiedDrying_PropertyGroup",
            DisplayDescriptionSearchValue = "DryingTimeWhenNotUsingFan")]
        [QUARORIOEnumGroup(new[] {"UnifiedDrying_AirDryingTime"})]
        [QUARORIOXmlSerializeProperty(NodeName = "AirDryingTime")]
        [Instance("PrinterPaper")]
        public int AirDryingTime
        {
            get { return _airDryingTime; }
            set
            {
                // Clamps to 1..1440, so zero or negative input becomes 1.
                if (value < 1)
                {
                    _airDryingTime = 1;
                    return;
                }
                if (value > 1440)
                {
                    _airDryingTime = 1440;
                    return;
                }
                _airDryingTime = value;
            }
        }

        [QUARORIODisplay("Scan Drying Time",
            "Advanced Paper",
            "The drying time per scan in tenths of a second.",
            Priority = 12,
            ResourceType = typeof (Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "ScanDryingTime",
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayDescriptionSearchValue = "DryingTimePerScan")]
        [QUARORIOEnumGroup(new[] {"AdvancedPaper"})]
        [Instance("PrinterTypePaper")]
        public int DryingScan
        {
            // Integer division drops any remainder, so a field value of 2550 loaded elsewhere
            // would read as 25. Values written by this setter are exact multiples of 100 and
            // round-trip.
            get { return _dryScan/100; }
            set
            {
                if (value < 0)
                {
                    _dryScan = 0;
                    return;
                }
                // Input above 100 stores 10000, which reads back as 100. Negative input stores 0.
                if (value > 100)
                {
                    _dryScan = 10000;
                    return;
                }
                _dryScan = value*100;
            }
        }

        public QUARORIOPropertyItemCollection GetPlatenGaps(object target, PropertyInfo property)
        {
            // Builds a new collection on each call, with entries in the order shown. Both
            // parameters go unused. The PlatenGap property names this method as its SourceName.
            var result = new QUARORIOPropertyItemCollection
                         {
                             {Localized.Resources.Properties.Resources.PrinterDefaultSettings, PlatenGap.Default},
                             {Localized.Resources.Properties.Resources.PlatenGap_Large, PlatenGap.Large},
                             {Localized.Resources.Properties.Resources.PlatenGap_Medium, PlatenGap.Medium},
                             {Localized.Resources.Properties.Resources.PlatenGap_Small, PlatenGap.Small},
                             {Localized.Resources.Properties.Resources.PlatenGap_Minimum, PlatenGap.Minimum}
                         };

            return result;
        }

        public QUARORIOPropertyItemCollection GetRollTensions(object target, PropertyInfo property)
        {
            // Same pattern as GetPlatenGaps; RollTension names this method as its SourceName.
            var result = new QUARORIOPropertyItemCollection
                         {
                             {Localized.Resources.Properties.Resources.PrinterDefaultSettings, RollTension.Default},
                             {Localized.Resources.Properties.Resources.RollTension_Standard, RollTension.Standard},
                             {Localized.Resources.Properties.Resources.RollTension_High, RollTension.High},
                             {Localized.Resources.Properties.Resources.RollTension_Higher, RollTension.Higher}
                         };

            return result;
        }

        [QUARORIODisplay("Roll Tension",
            "Advanced Paper",
            "Tension for paper roll.",
            Priority = 9,
            SourceName = "GetRollTensions",
            ResourceType = typeof (Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "RollTension",
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayDescriptionSearchValue = "RollTensionDescription")]
        [QUARORIOXmlSerializeProperty(NodeName = "RollTension")]
        [QUARORIOEnumGroup(new[] {"AdvancedPaper"})]
        [Instance("PrinterPaper")]
        public virtual RollTension RollTension
        {
            get { return _rollTension; }
            set { _rollTension = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "RollTensionInt")]
        public int RollTensionInt
        {
            get { return (int) _rollTension; }
            // The integer is cast to the enum without validation, so any number is accepted and
            // stored as is.
            set { _rollTension = (RollTension) value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "Vacuum")]
        public int Vacuum
        {
            // Converts the raw 0..168 field to the serialized scale by dividing by 1.168 and
            // rounding half up with +.5 and truncation. Raw 50 gives 42.8+.5, which truncates to
            // 43; raw 168 gives 144.
            get { return (int) (_vacuum/1.168 + .5); }
            // This is the inverse scaling, with no clamp. A value of 43 gives 50.22+.5, so 50 is
            // stored, and 144 gives back 168. Negative input truncates toward zero instead of
            // rounding half up.
            set { _vacuum = (int) (value*1.168 + .5); }
        }

        [QUARORIODisplay("Vacuum",
            "Advanced Paper",
            "The percentile strength of the vacuum.",
            Priority = 8,
            ResourceType = typeof (Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "Vacuum",
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayDescriptionSearchValue = "VacuumDescription")]
        [QUARORIOEnumGroup(new[] {"AdvancedPaper"})]
        [Instance("PrinterPaper")]
        public int VacuumDisplay
        {
            // Shows the raw field directly, so the UI and XML values for the same vacuum differ by
            // the 1.168 factor.
            get { return _vacuum; }
            set
            {
                // Clamps to 0..168, the range the XML scaling maps back to roughly 0..144.
                if (value < 0)
                {
                    _vacuum = 0;
                    return;
                }
                if (value > 168)
                {
                    _vacuum = 168;
                    return;
                }
                _vacuum = value;
            }
        }

        [QUARORIODisplay("Platen Gap",
            "Advanced Paper",
            "The distance between print head and paper.",
            Priority = 6,
            SourceName = "GetPlatenGaps",
            ResourceType = typeof (Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "PlatenGap",
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayDescriptionSearchValue = "PlatenGapDescription")]
        [QUARORIOXmlSerializeProperty(NodeName = "PlatenGap")]
        [QUARORIOEnumGroup(new[] {"AdvancedPaper"})]
        [Instance("PrinterPaper")]
        public PlatenGap PlatenGap
        {
            get { return _platenGap; }
            set { _platenGap = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "PlatenGapInt")]
        public int PlatenGapInt
        {
            get
            {
                // Maps members to fixed numbers: Large 8, Medium 2, Small 3, Minimum 4. Default
                // and any other member give 0.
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
                    default:
                        return 0;
                }
            }
            set
            {
                // Only 8 is mapped explicitly. Every other number is cast straight to the enum, so
                // reading back returns the same number only for members whose underlying value
                // matches the getter's table.
                if (8 == value)
                    _platenGap = PlatenGap.Large;
                else
                    _platenGap = (PlatenGap) value;
            }
        }


        [QUARORIODisplay("Paper Feed Adjustment Mode",
            "Advanced Paper",
            @"You can either print out and evaluate test images and enter a value in percent or you can print out an image with a vertical length of 1000 mm and then measure the length of the printed image with a ruler to adjust the paper feed.",
            Priority = 5,
            ResourceType = typeof (Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "PaperFeedAdjustmentMode",
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayDescriptionSearchValue = "PaperFeedAdjustmentModeDescription")]
        [QUARORIOXmlSerializeProperty(NodeName = "PaperFeedAdjustmentMode")]
        [QUARORIOEnumGroup(new[] {"AdvancedPaper"})]
        [Instance("PrinterPaper")]
        public PaperFeedAdjustmentMode PaperFeedAdjustmentMode
        {
            get { return _paperFeedAdjustmentMode; }
            set { _paperFeedAdjustmentMode = value; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "FeedingAdjustmentOffset")]
        public int FeedingAdjustmentOffset
        {
            get { return _paperFeedOffset; }
            // Raw write of the encoded field, without the -1.0..1.5 range that PaperFeed enforces.
            set { _paperFeedOffset = value; }
        }

        [QUARORIODisplay("Paper Feed Adjustment [%]",
            "Advanced Paper",
            "Adjusts the amount of paper feed for each printhead pass in %.",
            Priority = 4,
            ResourceType = typeof (Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "PaperFeedAdjustmentPercent",
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayDescriptionSearchValue = "AdjustmentOfPaperFeed",
            IncrementStep = "0.05")]
        [QUARORIOEnumGroup(new[] {"PaperFeedAdjustmentPercent"})]
        [Instance("PrinterPaper")]
        public double PaperFeed
        {
            get
            {
                // Decodes the stored offset: 126 gives (126-101)/100 = 0.25. This is computed
                // before the special cases but only used when neither matches.
                var adjust = Math.Round((_paperFeedOffset - 101.0)/100.0, 2);

                // Zero is the setter's below-range marker. It would decode to -1.01, outside the
                // setter's range, so it reports -1 instead.
                if (_paperFeedOffset == 0)
                    return -1;

                if (_paperFeedOffset == (101.00 + 150.00))
                    return 1.5;

                return adjust;
            }
            set
            {
                // The input is rounded to two decimals before range checks, so -1.004 counts as
                // -1.0 and stays in range.
                var newValue = Math.Round(value, 2);

                if (newValue < -1.0)
                {
                    _paperFeedOffset = 0;
                    return;
                }

                if (newValue > 1.50)
                {
                    _paperFeedOffset = 101 + 150;
                    return;
                }

                double checkValue;
                int value255;

                // Encodes as percent times 100 plus 101: 0.25 gives 126, -1.0 gives 1 and 1.5
                // gives 251. Together with the clamps the stored range is 0..251.
                checkValue = Math.Round(newValue*100.0 + 101.0, 0);
                value255 = (int) checkValue;
                _paperFeedOffset = value255;
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "FeedingAdjustment")]
        public int FeedingAdjustment
        {
            get { return _paperFeedAdjust; }
            set { _paperFeedAdjust = value; }
        }

        public double PaperFeedAdjust
        {
            // Decodes tenths of a millimetre around 1000: 126 gives 1002.5, and 0 gives 989.9.
            get { return (_paperFeedAdjust - 101.00)/10.0 + 1000.00; }
            set
            {
                // Input below 990 stores 0, which reads back as 989.9 rather than 990.
                if (value < 990)
                {
                    _paperFeedAdjust = 0;
                    return;
                }

                if (value > 1015.3)
                {
                    // Input above 1015.3 stores 254, which reads back as exactly 1015.3.
                    _paperFeedAdjust = 99 + 155;
                    return;
                }

                // Rounds to six decimals before the int cast truncates, so a product like
                // 24.9999999 becomes 25 instead of 24. For example, 1002.5 gives 25+101 = 126, and
                // 990 gives 1.
                _paperFeedAdjust = (int) Math.Round((value - 1000)*10, 6) + 101;
            }
        }

        [QUARORIODisplay("Paper Feed Adjustment [mm]",
            "Advanced Paper",
            "Print out an image with a vertical length of 1000 mm and then measure the length of the printed image with a ruler. Enter the measured length in mm.",
            Priority = 4,
            ResourceType = typeof (Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "PaperFeedAdjustmentMilimeter",
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayDescriptionSearchValue = "AdjustmentOfPaperFeedMilimeter",
            IncrementStep = "0.5")]
        [QUARORIOEnumGroup(new[] {"PaperFeedAdjustmentMilimeter"})]
        [Instance("PrinterPaper")]
        public double PaperFeedMilimeter
        {
            // Converts the feed percentage to a printed length for a 1000 mm image: PaperFeed 0.5
            // gives |5-1000| = 995, and -1 gives 1010. Within PaperFeed's range the result stays
            // between 985 and 1010.
            get { return Math.Abs((1000.0*PaperFeed/100) - 1000.0); }
            // Inverse mapping through the PaperFeed setter, so its rounding and clamps apply: 995
            // mm gives 0.5, 1000 mm gives 0, and anything below 985 mm exceeds 1.5 and is clamped
            // to offset 251.
            set { PaperFeed = Math.Round(100 - value/1000*100, 2); }
        }


        [QUARORIOXmlSerializeProperty(NodeName = "PaperThickness")]
        public int PaperThicknessForXml
        {
            get { return _paperThickness; }
            // Stores the tenths value without the 0..15 clamp used by PaperThickness.
            set { _paperThickness = value; }
        }

        [QUARORIODisplay("Paper Thickness",
            "Advanced Paper",
            "The thickness of the Paper in millimetres.",
            Priority = 3,
            ResourceType = typeof (Localized.Resources.Properties.Resources),
            DisplayNameSearchValue = "PaperThickness",
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayDescriptionSearchValue = "ThicknessOfPaper")]
        [QUARORIOEnumGroup(new[] {"AdvancedPaper"})]
        [Instance("PrinterTypePaper")]
        public double PaperThickness
        {
            // Converts tenths of a millimetre to millimetres; the default 3 reads as 0.3.
            get { return _paperThickness/10.0; }
            set
            {
                // Clamps to 0..1.5 mm, stored as 0..15 tenths.
                if (value < 000)
                {
                    _paperThickness = 0;
                    return;
                }
                if (value > 1.5)
                {
                    _paperThickness = 15;
                    return;
                }
                // The cast truncates rather than rounds, so 0.25 mm stores 2 and reads back as
                // 0.2.
                _paperThickness = (int) (value*10);
            }
        }
    }
}
