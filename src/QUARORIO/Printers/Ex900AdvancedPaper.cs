/*
 * Holds one printer's advanced paper settings as a mutable object: platen gap, roll tension, paper
 * thickness, vacuum, paper feed, scan drying time, and the drying options used before test charts
 * and control strips are measured. Most settings are kept as small integers and exposed through
 * two properties that share one field: a raw one marked with an XML node name, and a scaled,
 * clamped one marked for display. The display attributes name methods of this class as value lists
 * (GetPlatenGaps, GetRollTensions) and as read-only sources (the drying flag getters). Copies go
 * through the copy constructor and CopyData, which move the raw fields. IsEqualTo compares both
 * views before handing over to the base class.
 */
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Xml;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.Printers
{
    public class Ex900AdvancedPaper : EpsonAdvancedPaper, IEx900AdvancedPaper, IPaperFeed
    {
        /// <summary>
        /// Stays at the enum's zero value until set; GetPlatenGaps lists the values offered for it.
        /// </summary>
        private PlatenGap _platenGap;
        private QUARORIO.CPTypes.PaperFeedAdjustmentMode _paperFeedAdjustmentMode;
        /// <summary>
        /// Stored in tenths of the PaperThickness unit, so 3 reads back as 0.3.
        /// PaperThicknessForXml exposes this raw number with no clamp.
        /// </summary>
        protected int _paperThickness = 3; // Can be 0 to 15, default is 3
        /// <summary>
        /// Raw value behind both VacuumDisplay, which shows it unchanged, and Vacuum, which scales
        /// it by 1.168.
        /// </summary>
        protected int _vacuum = 50;       // Can be 0 to 100, default is 50
        /// <summary>
        /// Raw feed adjustment step. Step 101 is what PaperFeedAdjust reads as 1000.0, and each
        /// step is 0.1, so 0 reads as 989.9 and 254 as 1015.3.
        /// </summary>
        protected int _paperFeedAdjust = 101; // Can be 0 to 254
        /// <summary>
        /// Starts at Standard, not at the Default entry that GetRollTensions also offers.
        /// </summary>
        private RollTension _rollTension = RollTension.Standard;

        /// <summary>
        /// Creates settings for the given paper type and moves a zero feed offset to 71, the offset
        /// at which PaperFeed reads 0.00. A zero offset would otherwise read as the -0.7 lower
        /// limit.
        /// </summary>
        public Ex900AdvancedPaper(Guid paperType)
            : base(paperType)
        {
            if (_paperFeedOffset == 0)
            {
                _paperFeedOffset = 71;
            }
        }

        /// <summary>
        /// With a null original this behaves like the first constructor; otherwise the base
        /// constructor receives the original as well.
        /// </summary>
        public Ex900AdvancedPaper(Guid paperType, Ex900AdvancedPaper iOriginal)
            : base(paperType, iOriginal)
        {
            // Same rule as the other constructor, except that an offset of 0 taken from the
            // original is kept: with an original, CopyData has already copied its offset.
            if (_paperFeedOffset == 0 && iOriginal == null)
            {
                _paperFeedOffset = 71;
            }
        }

        /// <summary>
        /// Shown with the list returned by GetPlatenGaps, which SourceName names, and saved under
        /// the PlatenGap XML node. The accessors store any value without a check.
        /// </summary>
        [QUARORIODisplay("Platen Gap", "Advanced Paper", "The distance between print head and paper.",
            DisplayNameSearchValue = "PlatenGap",
            SourceName = "GetPlatenGaps",
            Priority = 6,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayDescriptionSearchValue = "PlatenGapDescription"
            )]
        [QUARORIOEnumGroupAttribute("AdvancedPaper")]
        [QUARORIOXmlSerializePropertyAttribute(NodeName = "PlatenGap")]
        [Instance("PrinterPaper")]
        public virtual PlatenGap PlatenGap
        {
            get
            {
                return _platenGap;
            }
            set
            {
                _platenGap = value;
            }
        }

        /// <summary>
        /// Only records the chosen mode, with no validation. The percent and millimetre feed
        /// properties below sit in the PaperFeedAdjustmentPercent and PaperFeedAdjustmentMilimeter
        /// enum groups.
        /// </summary>
        [QUARORIODisplay("Paper Feed Adjustment Mode", "Advanced Paper", "You can either print out and evaluate test images and enter a value in percent or you can print out an image with a vertical length of 1000 mm and then measure the length of the printed image with a ruler to adjust the paper feed.",
            DisplayNameSearchValue = "PaperFeedAdjustmentMode",
            Priority = 5,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayDescriptionSearchValue = "PaperFeedAdjustmentModeDescription"
            )]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "PaperFeedAdjustmentMode")]
        [QUARORIO.Tools.Attributes.Instance("PrinterPaper")]
        public QUARORIO.CPTypes.PaperFeedAdjustmentMode PaperFeedAdjustmentMode
        {
            get
            {
                return _paperFeedAdjustmentMode;
            }
            set
            {
                _paperFeedAdjustmentMode = value;
            }
        }

        /// <summary>
        /// The offered values come from GetRollTensions; the setter makes no range check.
        /// </summary>
        [QUARORIODisplay("Roll Tension", "Advanced Paper", "Tension for paper roll.",
            DisplayNameSearchValue = "RollTension",
            SourceName = "GetRollTensions",
            Priority = 9,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayDescriptionSearchValue = "RollTensionDescription"
            )]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("AdvancedPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "RollTension")]
        [Instance("PrinterPaper")]
        public virtual RollTension RollTension
        {
            get
            {
                return _rollTension;
            }
            set
            {
                _rollTension = value;
            }
        }

        /// <summary>
        /// Reads and writes the raw tenths directly, so a value loaded from XML skips the 0 to 15
        /// clamp in PaperThickness.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "PaperThickness")]
        public int PaperThicknessForXml
        {
            get { return _paperThickness; }
            set { _paperThickness = value; }
        }

        /// <summary>
        /// Converts to and from the tenths field. The setter clamps to 0..1.5 and truncates rather
        /// than rounds: 1.25 becomes (int)12.5 = 12, which reads back as 1.2.
        /// </summary>
        [QUARORIODisplay("Paper Thickness", "Advanced Paper", "The thickness of the Paper in millimetres.",
            DisplayNameSearchValue = "PaperThickness",
            Priority = 3,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayDescriptionSearchValue = "ThicknessOfPaper"
            )]
        [QUARORIOEnumGroupAttribute("AdvancedPaper")]
        [Instance("PrinterTypePaper")]
        public override double PaperThickness
        {
            get
            {
                return (double)(_paperThickness) / 10;
            }
            set
            {
                if (value < 0)
                {
                    _paperThickness = 0;
                }
                else if (value > 1.5)
                {
                    _paperThickness = 15;
                }
                else
                {
                    _paperThickness = (int)(value * 10);
                }
            }
        }

        /// <summary>
        /// Scaled view of _vacuum used for XML. The getter divides by 1.168 and the setter
        /// multiplies by it, and each adds 0.5 before truncating so the result rounds to nearest.
        /// For example, the default 50 reads as (int)(42.81 + 0.5) = 43, and writing 43 stores
        /// (int)(50.22 + 0.5) = 50. Only VacuumDisplay limits the stored value to 0..100.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "Vacuum")]
        public override int Vacuum
        {
            get
            {
                return (int)((_vacuum / 1.168) + 0.5);
            }
            set
            {
                _vacuum = (int)((value * 1.168) + 0.5);
            }
        }
        /// <summary>
        /// Shows the raw _vacuum without scaling and clamps writes to 0..100. It and Vacuum
        /// therefore report different numbers for the same field: 50 here, 43 there.
        /// </summary>
        [QUARORIODisplay("Vacuum", "Advanced Paper", "The percentile strength of the vacuum.",
            DisplayNameSearchValue = "Vacuum",
            Priority = 8,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayDescriptionSearchValue = "VacuumDescription"
            )]
        [QUARORIOEnumGroupAttribute("AdvancedPaper")]
        [Instance("PrinterPaper")]
        public int VacuumDisplay
        {
            get
            {
                return _vacuum;
            }
            set
            {
                if (value < 0)
                {
                    _vacuum = 0;
                }
                else if (value > 100)
                {
                    _vacuum = 100;
                }
                else
                {
                    _vacuum = value;
                }
            }
        }

        #region IPaperFeed Members

        /// <summary>
        /// Maps the base offset 0..141 onto -0.7..0.7 percent. Offset 71 is zero, and each offset
        /// step is 0.01.
        /// </summary>
        [QUARORIODisplay("Paper Feed Adjustment [%]", "Advanced Paper", "Adjusts the amount of paper feed for each printhead pass in %.",
         DisplayNameSearchValue = "PaperFeedAdjustmentPercent",
         Priority = 4,
         ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
         CategoryNameSearchValue = "AdvancedPaper",
         DisplayDescriptionSearchValue = "AdjustmentOfPaperFeed",
         IncrementStep = "0.05"
            )]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("PaperFeedAdjustmentPercent")]
        [Instance("PrinterPaper")]
        public override double PaperFeed
        {
            get
            {
                // Computed before the limit checks. Offset 0 would give -0.71 here, which is why
                // the next check reports it as -0.7.
                double result = Math.Round((_paperFeedOffset - 71) / 100d, 2);
                if (_paperFeedOffset == 0)
                {
                    return -0.7;
                }

                // The upper end is pinned to 0.7 the same way.
                if (_paperFeedOffset == 141)
                {
                    return 0.7;
                }

                return result;
            }

            set
            {
                // The input is rounded to two places first, so -0.704 counts as -0.7 and is not
                // clamped; it stores offset 1. Only values below -0.7 after rounding store offset
                // 0, which also reads back as -0.7.
                double val = Math.Round(value, 2);
                if (val < -0.7)
                {
                    _paperFeedOffset = 0;
                }
                else if (val > 0.7)
                {
                    _paperFeedOffset = 141;
                }
                else
                {
                    // Example: 0.25 gives Round(25 + 71) = 96, which the getter turns back into
                    // 0.25.
                    _paperFeedOffset = (int)Math.Round(val * 100 + 71, 0);
                }
            }
        }


        /// <summary>
        /// Expresses the same offset as the length a 1000 mm image would print at. The getter
        /// returns the absolute value of 10 × PaperFeed − 1000, so PaperFeed 0.25 reads 997.5 and
        /// the -0.7..0.7 range spans 1007 down to 993.
        /// </summary>
        [QUARORIODisplay("Paper Feed Adjustment [mm]", "Advanced Paper", "Print out an image with a vertical length of 1000 mm and then measure the length of the printed image with a ruler. Enter the measured length in mm.",
        DisplayNameSearchValue = "PaperFeedAdjustmentMilimeter",
        Priority = 4,
        ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
        CategoryNameSearchValue = "AdvancedPaper",
        DisplayDescriptionSearchValue = "AdjustmentOfPaperFeedMilimeter",
        IncrementStep = "0.5"
           )]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("PaperFeedAdjustmentMilimeter")]
        [Instance("PrinterPaper")]
        public double PaperFeedMilimeter
        {
            get
            {
                return Math.Abs(1000 * PaperFeed / 100d - 1000);
            }

            set
            {
                // Inverse of the getter: 997.5 gives 100 − 99.75 = 0.25. Writing through PaperFeed
                // applies its rounding and its -0.7..0.7 clamp. A measured length outside
                // 993..1007 therefore ends at a limit: 1008 gives -0.8, stores offset 0 and reads
                // back as 1007.
                double feed = 100 - (value / 1000d) * 100;
                PaperFeed = Math.Round(feed, 2);
            }
        }

        /// <summary>
        /// Raw step under the FeedingAdjustment node. It has no clamp, unlike PaperFeedAdjust.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "FeedingAdjustment")]
        public int PaperFeedAdjustForXml
        {
            get { return _paperFeedAdjust; }
            set { _paperFeedAdjust = value; }
        }

        /// <summary>
        /// Shows the raw step as a length around 1000 in 0.1 steps, computed as (step − 101) / 10 +
        /// 1000.
        /// </summary>
        public override double PaperFeedAdjust
        {
            get
            {
                return (double)(_paperFeedAdjust - 101) / 10 + 1000;
            }
            set
            {
                // Anything below 990 stores step 0, whose reading of 989.9 is itself below 990, so
                // the lowest value round-trips. Math.Round uses banker's rounding by default, so
                // 1000.25 gives Round(2.5) = 2 and step 103, which reads back as 1000.2.
                if (value < 990)
                {
                    _paperFeedAdjust = 0;
                }
                else if (value > 1015.3)
                {
                    _paperFeedAdjust = 254;
                }
                else
                {
                    // The value is rounded to the nearest step. For example, 990.0 gives
                    // -100 + 101 = 1.
                    _paperFeedAdjust = (int)Math.Round((value - 1000) * 10) + 101;
                }
            }
        }
        #endregion

        #region IDryingTime members

        /// <summary>
        /// Shows mDryScan, which is kept in hundredths of the displayed unit. The getter uses
        /// integer division by 100, so a raw 250 reads as 2. The setter clamps to 0..100 before
        /// storing value × 100, up to 10000.
        /// </summary>
        [QUARORIODisplay("Scan Drying Time", "Advanced Paper", "The drying time per scan in tenths of a second.",
            DisplayNameSearchValue = "ScanDryingTime",
            Priority = 12,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            CategoryNameSearchValue = "AdvancedPaper",
            DisplayDescriptionSearchValue = "DryingTimePerScan"
            )]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("AdvancedPaper")]
        [Instance("PrinterTypePaper")]
        public override int DryingScan
        {
            get
            {
                return mDryScan / 100;
            }
            set
            {
                if (value < 0)
                {
                    mDryScan = 0;
                }
                else if (value > 100)
                {
                    mDryScan = 10000;
                }
                else
                {
                    mDryScan = value * 100;
                }
            }
        }

        /// <summary>
        /// Raw mDryScan for XML, without the clamp or the factor of 100.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "DryingTimePerScan")]
        public int DryingScanForXML
        {
            get { return mDryScan; }
            set { mDryScan = value; }
        }

        /// <summary>
        /// The per-page drying time is fixed at 0 and writes are dropped, though it still carries
        /// an XML node name.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "DryingTimePerPage")]
        public override int DryingPage
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// Cutting pressure is fixed at 0, and SlowCut below is fixed at false; both setters
        /// discard the value.
        /// </summary>
        public override int CuttingPressure
        {
            get { return 0; }
            set { }
        }

        public override bool SlowCut
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// GetArtificialDrying and GetNaturalDrying read this flag for the ReadOnlySource
        /// attributes of the test chart drying fields, so switching it changes which of those
        /// fields those attributes name.
        /// </summary>
        [QUARORIODisplay("Active Drying", "Measuring Device Settings for Automatic Calibration and Test Charts", "Active drying (with fan) significantly reduces the ink drying time of measurement jobs. Test charts will be actively dried during printing.",
                    DisplayNameSearchValue = "ArtificialDrying",
                    Priority = 11,
                    ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
                    CategoryNameSearchValue = "MeasurementOptions_PropertyGroup",
                    DisplayDescriptionSearchValue = "UseInternalFan"
            )]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("AutoCalibration")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "ArtificialDrying")]
        [Instance("PrinterPaper")]
        public bool ArtificialDrying
        {
            get
            {
                return mArtificialDrying;
            }
            set
            {
                mArtificialDrying = value;
            }
        }

        /// <summary>
        /// Test chart drying state: air drying time (clamped to 0..1440 by DryingTimeNatural), fan
        /// drying time (set only through DryingArtificialForXml in this class) and fan power
        /// (30..90 in tens).
        /// </summary>
        private int mDryingTimeNat = 5;
        private int mDryingTimeArt = 60;
        private int mDryingVolumeArt = 80;
        private bool mArtificialDrying = true;

        /// <summary>
        /// The same four settings for control strips, used by the Wedge properties. The defaults
        /// match except the fan time, which is 30 instead of 60.
        /// </summary>
        private bool mArtificialDryingWedge = true;
        private int mDryingTimeNatWedge = 5;
        private int mDryingTimeArtWedge = 30;
        private int mDryingVolumeArtWedge = 80;
        #endregion //IDryingTime members

        #region IDryingTimeParameters

        /// <summary>
        /// mDryingTime is kept by the base class. Negative values become 0, and there is no upper
        /// limit.
        /// </summary>
        public override int DryingTime
        {
            get
            {
                return mDryingTime;
            }
            set
            {
                if (value < 0)
                {
                    mDryingTime = 0;
                }
                else
                {
                    mDryingTime = value;
                }
            }
        }

        /// <summary>
        /// Named as ReadOnlySource by DryingTimeNatural. The arguments are not used; the answer
        /// comes from this object's flag and is true while fan drying is on.
        /// </summary>
        public bool GetArtificialDrying(object target, PropertyInfo property)
        {
            return mArtificialDrying;
        }

        /// <summary>
        /// The opposite of GetArtificialDrying, named by DryingVolumeArtificial, so it answers true
        /// while air drying is chosen.
        /// </summary>
        public bool GetNaturalDrying(object target, PropertyInfo property)
        {
            return !mArtificialDrying;
        }

        /// <summary>
        /// Clamps writes to 0..1440 and otherwise stores the value unchanged.
        /// </summary>
        [QUARORIODisplay("Air Drying after Printing [min]", "Measuring Device Settings for Automatic Calibration and Test Charts", "Drying time (in seconds) for measuring device integrated into printer, for air drying (without fan). Printed test charts wait in the printer until the defined time has passed.",
            DisplayNameSearchValue = "NaturalDryingTime",
            Priority = 9,
            ReadOnlySource = "GetArtificialDrying",
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            CategoryNameSearchValue = "MeasurementOptions_PropertyGroup",
            DisplayDescriptionSearchValue = "DryingTimeWhenNotUsingFan"
            )]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("AutoCalibrationAir")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "NaturalDryingTime")]
        [Instance("PrinterPaper")]
        public int DryingTimeNatural
        {
            get
            {
                return mDryingTimeNat;
            }
            set
            {
                if (value < 0)
                {
                    mDryingTimeNat = 0;
                }
                else if (value > 1440)
                {
                    mDryingTimeNat = 1440;
                }
                else
                {
                    mDryingTimeNat = value;
                }
            }
        }

        /// <summary>
        /// Clamps to 30..90, then rounds to the nearest multiple of 10 with halves going up: 45
        /// becomes 50, 44 becomes 40, 87 becomes 90. Because the clamp runs first, the rounding
        /// cannot leave the 30..90 range.
        /// </summary>
        [QUARORIODisplay("Active Drying Power", "Measuring Device Settings for Automatic Calibration and Test Charts", "Fan power (in percent of maximum) for active drying.",
            DisplayNameSearchValue = "ArtificialDryingVolume",
            Priority = 10,
            ReadOnlySource = "GetNaturalDrying",
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            CategoryNameSearchValue = "MeasurementOptions_PropertyGroup",
            DisplayDescriptionSearchValue = "VolumeOfInternalFan",
            IncrementStep = "10"
            )]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("AutoCalibrationActive")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "ArtificialDryingVolume")]
        [Instance("PrinterPaper")]
        public int DryingVolumeArtificial
        {
            get
            {
                return mDryingVolumeArt;
            }
            set
            {
                if (value < 30)
                {
                    mDryingVolumeArt = 30;
                }
                else if (value > 90)
                {
                    mDryingVolumeArt = 90;
                }
                else
                {
                    // The value is at least 30 here, so the remainder is 0..9 and one of the two
                    // branches always applies.
                    int modulo = value % 10;
                    if (modulo >= 5)
                    {
                        mDryingVolumeArt = value + (10 - modulo);
                    }
                    else if (modulo < 5)
                    {
                        mDryingVolumeArt = value - modulo;
                    }
                }
            }
        }

        /// <summary>
        /// Control strip counterpart of ArtificialDrying, with its own XML node and its own
        /// read-only helpers.
        /// </summary>
        [QUARORIODisplay("Active Drying", "Measurement Device Settings for Control Strips", "Use internal fan to speed drying process artificially",
            DisplayNameSearchValue = "ArtificialDrying",
            Priority = 8,
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            CategoryNameSearchValue = "WedgeMeasurementOptions_PropertyGroup",
            DisplayDescriptionSearchValue = "UseInternalFanForWedge"
            )]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("WedgeDrying")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "WedgeArtificialDrying")]
        [Instance("PrinterPaper")]
        public bool ArtificialDryingWedge
        {
            get
            {
                return mArtificialDryingWedge;
            }
            set
            {
                mArtificialDryingWedge = value;
            }
        }

        /// <summary>
        /// ReadOnlySource of DryingTimeNaturalWedge. It reads only the wedge flag and ignores its
        /// arguments.
        /// </summary>
        public bool GetArtificialDryingWedge(object target, PropertyInfo property)
        {
            return mArtificialDryingWedge;
        }

        /// <summary>
        /// ReadOnlySource of both fan-related wedge properties, DryingVolumeArtificialWedge and
        /// DryingTimeArtificialWedge.
        /// </summary>
        public bool GetNaturalDryingWedge(object target, PropertyInfo property)
        {
            return !mArtificialDryingWedge;
        }

        /// <summary>
        /// Applies the same 0..1440 clamp as DryingTimeNatural, on the wedge field.
        /// </summary>
        [QUARORIODisplay("Air Drying after Printing [min]", "Measurement Device Settings for Control Strips", "The drying time for internal measuring device when not using fan in minutes.",
            DisplayNameSearchValue = "NaturalDryingTime",
            Priority = 5,
            ReadOnlySource = "GetArtificialDryingWedge",
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            CategoryNameSearchValue = "WedgeMeasurementOptions_PropertyGroup",
            DisplayDescriptionSearchValue = "NaturalDryingTimeForWedge"
            )]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("WedgeDryingAir")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "WedgeNaturalDryingTime")]
        [Instance("PrinterPaper")]
        public int DryingTimeNaturalWedge
        {
            get
            {
                return mDryingTimeNatWedge;
            }
            set
            {
                if (value < 0)
                {
                    mDryingTimeNatWedge = 0;
                }
                else if (value > 1440)
                {
                    mDryingTimeNatWedge = 1440;
                }
                else
                {
                    mDryingTimeNatWedge = value;
                }
            }
        }
        /// <summary>
        /// Uses the same clamp and rounding to tens as DryingVolumeArtificial: 33 becomes 30 and 35
        /// becomes 40.
        /// </summary>
        [QUARORIODisplay("Active Drying Power", "Measurement Device Settings for Control Strips", "The volume of the internal drying fan in percent.",
            DisplayNameSearchValue = "ArtificialDryingVolume",
            Priority = 7,
            ReadOnlySource = "GetNaturalDryingWedge",
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            CategoryNameSearchValue = "WedgeMeasurementOptions_PropertyGroup",
            DisplayDescriptionSearchValue = "VolumeOfInternalFan",
            IncrementStep = "10"
            )]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("WedgeDryingActive")]
        [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "WedgeArtificialDryingVolume")]
        [Instance("PrinterPaper")]
        public int DryingVolumeArtificialWedge
        {
            get
            {
                return mDryingVolumeArtWedge;
            }
            set
            {
                if (value < 30)
                {
                    mDryingVolumeArtWedge = 30;
                }
                else if (value > 90)
                {
                    mDryingVolumeArtWedge = 90;
                }
                else
                {
                    int modulo = value % 10;
                    if (modulo >= 5)
                    {
                        mDryingVolumeArtWedge = value + (10 - modulo);
                    }
                    else if (modulo < 5)
                    {
                        mDryingVolumeArtWedge = value - modulo;
                    }
                }
            }
        }

        /// <summary>
        /// Accepts a double for display but stores whole numbers. The value is first truncated
        /// toward zero (12.9 becomes 12) and then clamped to 0..300. It has no XML attribute;
        /// DryingArtificialWedgeForXml carries the same field.
        /// </summary>
        [QUARORIODisplay("Active Drying after Printing [sec]", "Measurement Device Settings for Control Strips", "The drying time for internal measuring device when using fan in seconds.",
            DisplayNameSearchValue = "ArtificialDryingTime",
            Priority = 6,
            ReadOnlySource = "GetNaturalDryingWedge",
            ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
            CategoryNameSearchValue = "WedgeMeasurementOptions_PropertyGroup",
            DisplayDescriptionSearchValue = "ArtificialDryingTimeForWedge",
            IncrementStep = "1"
            )]
        [QUARORIO.Tools.Attributes.QUARORIOEnumGroup("WedgeDryingActive")]
        [Instance("PrinterPaper")]
        public double DryingTimeArtificialWedge
        {
            get
            {
                return mDryingTimeArtWedge;
            }
            set
            {
                mDryingTimeArtWedge = (int)value;
                if (mDryingTimeArtWedge < 0d)
                {
                    mDryingTimeArtWedge = 0;
                }
                else if (mDryingTimeArtWedge > 300d)
                {
                    mDryingTimeArtWedge = 300;
                }
            }
        }

        /// <summary>
        /// Raw fan drying time for test charts, with no clamp.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "ArtificialDryingTime")]
        public int DryingArtificialForXml
        {
            get { return mDryingTimeArt; }
            set { mDryingTimeArt = value; }
        }

        /// <summary>
        /// Raw wedge fan drying time; values loaded here skip the 0..300 clamp of
        /// DryingTimeArtificialWedge.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "ArtificialDryingTimeWedge")]
        public int DryingArtificialWedgeForXml
        {
            get { return mDryingTimeArtWedge; }
            set { mDryingTimeArtWedge = value; }
        }

        #endregion //IDryingTimeParameters

        /// <summary>
        /// Builds a new list on each call that pairs localized labels with PlatenGap values, in the
        /// order Default, Large, Medium, Small, Minimum. The PlatenGap property names this method
        /// as its SourceName, and the arguments are not used.
        /// </summary>
        public QUARORIOPropertyItemCollection GetPlatenGaps(object target, PropertyInfo property)
        {
            return new QUARORIOPropertyItemCollection
            {
                {QUARORIO.Localized.Resources.Properties.Resources.PrinterDefaultSettings, QUARORIO.Printers.PlatenGap.Default},
                {QUARORIO.Localized.Resources.Properties.Resources.PlatenGap_Large, QUARORIO.Printers.PlatenGap.Large},
                {QUARORIO.Localized.Resources.Properties.Resources.PlatenGap_Medium, QUARORIO.Printers.PlatenGap.Medium},
                {QUARORIO.Localized.Resources.Properties.Resources.PlatenGap_Small, QUARORIO.Printers.PlatenGap.Small} ,
                {QUARORIO.Localized.Resources.Properties.Resources.PlatenGap_Minimum, QUARORIO.Printers.PlatenGap.Minimum }
            };

        }

        /// <summary>
        /// Same pattern for RollTension, in the order Default, Standard, High, Higher.
        /// </summary>
        public QUARORIOPropertyItemCollection GetRollTensions(object target, PropertyInfo property)
        {
            return new QUARORIOPropertyItemCollection
            {
                {QUARORIO.Localized.Resources.Properties.Resources.PrinterDefaultSettings, QUARORIO.Printers.RollTension.Default},
                {QUARORIO.Localized.Resources.Properties.Resources.RollTension_Standard, QUARORIO.Printers.RollTension.Standard},
                {QUARORIO.Localized.Resources.Properties.Resources.RollTension_High, QUARORIO.Printers.RollTension.High},
                {QUARORIO.Localized.Resources.Properties.Resources.RollTension_Higher, QUARORIO.Printers.RollTension.Higher }
            };

        }

        /// <summary>
        /// Returns the localized name for advanced paper settings, not the setting values.
        /// </summary>
        public override string ToString() { return Resources.AdvancedPaper; }


        /// <summary>
        /// Copies every setting from another instance by reading raw fields and XML views, so the
        /// clamps and scaling in the display setters are skipped. The argument must be an
        /// Ex900AdvancedPaper: any other type makes the cast throw InvalidCastException, and null
        /// fails on the first member access.
        /// </summary>
        public override void CopyData(QUARORIO.CPTypes.Printer.IAdvancedPaperLegacy from)
        {
            var _iFrom = (Ex900AdvancedPaper)from;
            _platenGap = _iFrom.PlatenGap;
            _rollTension = _iFrom.RollTension;
            _paperFeedAdjustmentMode = _iFrom.PaperFeedAdjustmentMode;
            _paperFeedAdjust = _iFrom.PaperFeedAdjustForXml;
            _paperFeedOffset = _iFrom.PaperFeedOffset;
            // Vacuum is the one value copied through its scaled property, so the stored number is
            // recomputed from the rounded reading. For example, 50 reads as 43 and is stored again
            // as 50.
            Vacuum = _iFrom.Vacuum;
            _paperThickness = _iFrom.PaperThicknessForXml;
            // This class's DryingPage getter returns 0, so for a source of this exact type
            // mDryPage becomes 0.
            mDryPage = _iFrom.DryingPage;
            mDryScan = _iFrom.DryingScanForXML;

            // The drying fields are copied straight from the source's fields, so none of their
            // property clamps or rounding apply.
            mDryingTime = _iFrom.mDryingTime;
            mArtificialDrying = _iFrom.mArtificialDrying;
            mDryingTimeNat = _iFrom.mDryingTimeNat;
            mDryingTimeArt = _iFrom.mDryingTimeArt;
            mDryingVolumeArt = _iFrom.mDryingVolumeArt;

            mArtificialDryingWedge = _iFrom.mArtificialDryingWedge;
            mDryingTimeNatWedge = _iFrom.mDryingTimeNatWedge;
            mDryingTimeArtWedge = _iFrom.mDryingTimeArtWedge;
            mDryingVolumeArtWedge = _iFrom.mDryingVolumeArtWedge;
        }

        public override object Clone()
        {
            // Goes through the copy constructor, which keeps an offset of 0 in the clone.
            return new Ex900AdvancedPaper(PaperType, this);
        }

        /// <summary>
        /// Adds the base parameters first and then, only for SaveProfiles, three more; XmlConvert
        /// writes the doubles in a culture-independent form. Dictionary.Add throws if a key is
        /// already present, so the base call must not write any of these three keys.
        /// </summary>
        public override void WriteDiagnosticParameters(DiagnosticUseCase useCase, Dictionary<string, string> sink)
        {
            base.WriteDiagnosticParameters(useCase, sink);
            if (useCase == DiagnosticUseCase.SaveProfiles)
            {
                sink.Add("PaperFeed", XmlConvert.ToString(PaperFeed));
                sink.Add("PaperFeedAdjust", XmlConvert.ToString(PaperFeedAdjust));
                sink.Add("RollTension", this.RollTension.ToString());
            }
        }

        /// <summary>
        /// The as cast makes this return false for null or for any object that is not an
        /// Ex900AdvancedPaper.
        /// </summary>
        public override bool IsEqualTo(QUARORIO.CPTypes.Printer.IAdvancedPaper objToCompare)
        {
            Ex900AdvancedPaper _iCompare = objToCompare as Ex900AdvancedPaper;
            if (_iCompare == null)
            {
                return false;
            }

            // Compares both the display view and the raw view of several settings, and the raw
            // views are stricter. For example, mDryScan values of 250 and 299 both show DryingScan
            // 2 but differ in DryingScanForXML. Because && short-circuits, the base comparison
            // runs last and only if all of these match.
            bool retVal = (this.ArtificialDrying == _iCompare.ArtificialDrying
                            && this.ArtificialDryingWedge == _iCompare.ArtificialDryingWedge
                            && this.CuttingPressure == _iCompare.CuttingPressure
                            && this.DryingArtificialForXml == _iCompare.DryingArtificialForXml
                            && this.DryingArtificialWedgeForXml == _iCompare.DryingArtificialWedgeForXml
                            && this.DryingPage == _iCompare.DryingPage
                            && this.DryingScan == _iCompare.DryingScan
                            && this.DryingScanForXML == _iCompare.DryingScanForXML
                            && this.DryingTime == _iCompare.DryingTime
                            && this.DryingTimeArtificialWedge == _iCompare.DryingTimeArtificialWedge
                            && this.DryingTimeNatural == _iCompare.DryingTimeNatural
                            && this.DryingTimeNaturalWedge == _iCompare.DryingTimeNaturalWedge
                            && this.DryingVolumeArtificial == _iCompare.DryingVolumeArtificial
                            && this.DryingVolumeArtificialWedge == _iCompare.DryingVolumeArtificialWedge
                            && this.PaperFeed == _iCompare.PaperFeed
                            && this.PaperFeedAdjust == _iCompare.PaperFeedAdjust
                            && this.PaperFeedAdjustForXml == _iCompare.PaperFeedAdjustForXml
                            && this.PaperFeedAdjustmentMode == _iCompare.PaperFeedAdjustmentMode
                            && this.PaperFeedMilimeter == _iCompare.PaperFeedMilimeter
                            && this.PaperThickness == _iCompare.PaperThickness
                            && this.PaperThicknessForXml == _iCompare.PaperThicknessForXml
                            && this.PlatenGap == _iCompare.PlatenGap
                            && this.RollTension == _iCompare.RollTension
                            && this.SlowCut == _iCompare.SlowCut
                            && this.Vacuum == _iCompare.Vacuum
                            && this.VacuumDisplay == _iCompare.VacuumDisplay
                            && base.IsEqualTo(_iCompare));
            return retVal;
        }
    }
}
