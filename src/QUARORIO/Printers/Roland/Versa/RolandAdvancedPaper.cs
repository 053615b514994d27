/*
 * Holds the Roland-specific custom paper settings (paper feed adjustment, feed speed, vacuum and
 * head height) that the property grid edits and XML serialization stores, as declared by the
 * attributes on each property. Values come in three ways: direct property sets, CopyData from
 * another advanced paper or from a printer paper, and assigning ParentPaper, which reloads the
 * settings from the matching paper of the media configuration. Every numeric setter checks its
 * range through IsOutOfRange. For adjustment and vacuum, an out-of-range value clears the matching
 * Active flag, whose setter then resets the value to its default, while feed speed falls back to
 * its default directly. The Min/Max/Step string methods are looked up by name from the display
 * attributes to bound the UI editors.
 */
using System;
using System.Reflection;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Roland.Api;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared.Roland;
using QUARORIO.Tools.Attributes;
using System.Globalization;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Roland.CpAction;
using QUARORIO.Printers.Adapter;
using QUARORIO.Tools.XML;

namespace QUARORIO.Printers.Roland.Versa
{
    /// <summary>
    /// Implements IRlCpAdvancedPaperProperties, the interface CopyData uses to read the same values
    /// from another Roland paper.
    /// </summary>
    class RolandAdvancedPaper : AdapterAdvancedPaper, IRlCpAdvancedPaperProperties
    {
        /// <summary>
        /// Paper feed adjustment is a double in -5..5, both ends inclusive, edited in 0.05 steps; 0
        /// is both the default and the value restored when an out-of-range adjustment is rejected.
        /// </summary>
        protected const double PaperFeedAdjustmentDefault = 0;
        protected const double PaperFeedAdjustmentMin = -5;
        protected const double PaperFeedAdjustmentMax = 5;
        protected const double PaperFeedAdjustmentStep = 0.05;

        /// <summary>
        /// Vacuum is a percentage in 0..100 edited in steps of 10; the setter rounds every input up
        /// to a multiple of VacuumStep before the range check.
        /// </summary>
        protected const int VacuumDefault = 0;
        protected const int VacuumMin = 0;
        protected const int VacuumMax = 100;
        protected const int VacuumStep = 10;

        protected const RolandHeadHeight PrintHeadHeightDefault = RolandHeadHeight.Low;

        /// <summary>
        /// Both Active flags start as true and are cleared automatically when an out-of-range value
        /// is assigned.
        /// </summary>
        private bool _paperFeedAdjustmentActive = true;
        protected double _paperFeedAdjustment;

        protected int _paperFeedSpeed;

        private bool _vacuumActive = true;
        protected int _vacuum;

        protected int _maxCaliIterations = 5;
        protected double _maxPreLinDeltaE = 4.0;
        protected double _averagePreLinDeltaE = 3.0;

        protected RolandHeadHeight _printHeadHeight = PrintHeadHeightDefault;        

        /// <summary>
        /// The parameterless form passes Guid.Empty as the paper type to the base.
        /// </summary>
        public RolandAdvancedPaper() : base(Guid.Empty)
        {
        }

        public RolandAdvancedPaper(Guid paperType) : base(paperType)
        {
        }

        public RolandAdvancedPaper(Guid paperType, IcpAdvancedPaper orig) : base(paperType, orig)
        {
        }

        public RolandAdvancedPaper(Guid paperType, IcpAdvancedPaperUiFrontend orig) : base(paperType, orig)
        {
        }

        #region IAdvancedPaperWithParent

        [QUARORIODisplay("Parent Paper", "Advanced", "The paper to derive the print modes from", SourceName = "GetParentPapers", Priority = 10, ResourceType = typeof(Resources), ReadOnlySource = "IsParentPaperReadOnly", DisplayNameSearchValue = "ParentPaper", CategoryNameSearchValue = "Advanced", DisplayDescriptionSearchValue = "PaperToDerivePrintModes")]
        [QUARORIOEnumGroup(new string[] { "AdvancedParentPaper" })]
        [QUARORIOXmlSerializeProperty(NodeName = "ParentPaper")]
        [Instance("PrinterTypePaper")]
        public override Guid ParentPaper
        {
            get
            {
                return base.ParentPaper;
            }
            set
            {
                // Re-assigning the same parent does nothing, so the settings are not reloaded and
                // any edits to them survive.
                if (base.ParentPaper == value)
                {
                    return;
                }
                if (AdapterBaseMediaConfig != null)
                {
                    // Every paper whose Id matches is applied in turn, so with duplicate Ids the
                    // last match wins; with no match only the parent id changes.
                    foreach (ICapPaper paper in AdapterBaseMediaConfig.GetPapersWithFallback())
                    {
                        if (paper.Id == value)
                        {
                            RlPaperBase rlPaper = paper as RlPaperBase;
                            // TryParse sets its out value to 0 when parsing fails. An unparsable
                            // FeedSpeed therefore gives 0, which is below PaperFeedSpeedMin and
                            // becomes 30 in the setter, while vacuum and adjustment stay at 0.
                            // Calibration is read with invariant culture, so "1.25" means 1.25 in
                            // every locale.
                            double caliB = PaperFeedSpeedDefault;
                            int feedSpeed = PaperFeedSpeedDefault;
                            int vac = 0;
                            double.TryParse(rlPaper.Calibration, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out caliB);
                            int.TryParse(rlPaper.FeedSpeed, out feedSpeed);
                            int.TryParse(rlPaper.PrintingVacuumPower, out vac);
                            // Values are assigned through the public setters, not the fields, so
                            // each gets the same rounding and range handling as a user edit; for
                            // example, a vacuum string "35" becomes 40.
                            PaperFeedSpeed = feedSpeed;
                            Vacuum = vac;
                            PaperFeedAdjustment = caliB;
                            // Head height is reset to Low first, so a paper without HeadHeight
                            // does not keep the previous parent's height. A non-empty name is
                            // parsed case-insensitively, and Enum.Parse throws for a name that is
                            // not in RolandHeadHeight.
                            PrintHeadHeight = RolandHeadHeight.Low;

                            if (!string.IsNullOrEmpty(rlPaper.HeadHeight))
                            {
                                PrintHeadHeight = (RolandHeadHeight)Enum.Parse(typeof(RolandHeadHeight), rlPaper.HeadHeight, true);
                            }
                        }
                    }
                }
                base.ParentPaper = value;
            }
        }

        #endregion

        #region Properties

        #region Paper Feed Adjustment (Calibration B)

        /// <summary>
        /// Adjustment of paper feed.
        /// </summary>
       
        [QUARORIODisplay("Paper Feed Adjustment", "Custom Paper Settings", "Calibration", Priority = 9, ResourceType = typeof(Resources), ShowCheckBoxInactiveProperty = true, InactivePropertyTextSearchValue = "PrinterDefaultSettings", CheckBoxInactivePropertyCheckedPropertyName = "PaperFeedAdjustmentActive", MinimumValueMethod = "PaperFeedAdjustmentMinStr", MaximumValueMethod = "PaperFeedAdjustmentMaxStr", IncrementValueMethod = "PaperFeedAdjustmentStepStr", CategoryNameSearchValue = "AdvancedPaper", DisplayNameSearchValue = "PaperFeedAdjustment", DisplayDescriptionSearchValue = "AdvancedPaperSettings_PaperFeedAdjustmentDescription")]
        [QUARORIOEnumGroup(new string[] { "AdvancedPaper" })]
        [QUARORIOXmlSerializeProperty(NodeName = "PaperFeedAdjustment")]
        [Instance("PrinterPaper")]
        public double PaperFeedAdjustment
        {
            get
            {
                return _paperFeedAdjustment;
            }
            set
            {
                // The raw value is stored first so the Active setter sees it. For 7.5 the check
                // fails, PaperFeedAdjustmentActive is set to false, and that setter replaces 7.5
                // with 0, leaving the adjustment at 0 and the checkbox cleared. An in-range value
                // such as -2.5 is kept and leaves the flag unchanged.
                _paperFeedAdjustment = value;
                if (IsOutOfRange(value, PaperFeedAdjustmentMin, PaperFeedAdjustmentMax))
                {
                    PaperFeedAdjustmentActive = false;
                }
            }
        }

        /// <summary>
        /// True if the paper feed calibration is turned on
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodeName = "PaperFeedAdjustmentActive")]
        [Instance("PrinterPaper")]
        public bool PaperFeedAdjustmentActive
        {
            get
            {
                return _paperFeedAdjustmentActive;
            }
            set
            {
                // Any assignment, true or false, also resets an out-of-range stored adjustment to
                // 0; this is what makes the value valid again after PaperFeedAdjustment hands an
                // out-of-range value here.
                _paperFeedAdjustmentActive = value;
                if (IsOutOfRange(_paperFeedAdjustment, PaperFeedAdjustmentMin, PaperFeedAdjustmentMax))
                {
                    _paperFeedAdjustment = PaperFeedAdjustmentDefault;
                }
            }
        }

        /// <summary>
        /// Returns the current value of the paper feed adjustment as minimum value string
        /// </summary>
        /// <returns></returns>
        public string PaperFeedAdjustmentMinStr()
        {
            // Invariant culture keeps the text independent of the current culture, so the step is
            // always "0.05" and never "0,05".
            return PaperFeedAdjustmentMin.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the current value of the paper feed adjustment as maximum value string
        /// </summary>
        /// <returns></returns>
        public string PaperFeedAdjustmentMaxStr()
        {
            return PaperFeedAdjustmentMax.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the current value of the paper feed adjustment as increment value string
        /// </summary>
        /// <returns></returns>
        public string PaperFeedAdjustmentStepStr()
        {
            return PaperFeedAdjustmentStep.ToString(CultureInfo.InvariantCulture);
        }

        #endregion

        #region Paper Feed Speed

        [QUARORIODisplay("Paper Feed Speed", "Custom Paper Settings", "Speed of media during printing", Priority = 8, ResourceType = typeof(Resources), MinimumValueMethod = "PaperFeedSpeedMinStr", MaximumValueMethod = "PaperFeedSpeedMaxStr", IncrementValueMethod = "PaperFeedSpeedStepStr", CategoryNameSearchValue = "AdvancedPaper", DisplayNameSearchValue = "AdvancedPaperSettings_PaperFeedSpeed", DisplayDescriptionSearchValue = "AdvancedPaperSettings_PaperFeedSpeedDescription")]
        [QUARORIOEnumGroup(new string[] { "AdvancedPaper" })]
        [QUARORIOXmlSerializeProperty(NodeName = "PaperFeedSpeed")]
        [Instance("PrinterTypePaper")]
        public virtual int PaperFeedSpeed
        {
            get
            {
                return _paperFeedSpeed;
            }
            set
            {
                // Unlike adjustment and vacuum, there is no Active flag: an out-of-range speed
                // such as 60 or 0 is silently replaced by PaperFeedSpeedDefault, which is 30 here.
                _paperFeedSpeed = value;
                if (IsOutOfRange(value, PaperFeedSpeedMin, PaperFeedSpeedMax))
                {
                    _paperFeedSpeed = PaperFeedSpeedDefault;
                }
            }
        }

        /// <summary>
        /// Default, bounds and step are virtual, so a derived printer class changes the accepted
        /// range and default by overriding them; the setter and the *Str methods read them. The
        /// ParentPaper setter also seeds its calibration and speed locals with this default.
        /// </summary>
        protected virtual int PaperFeedSpeedDefault
        {
            get { return 30; }
        }

        protected virtual int PaperFeedSpeedMin
        {
            get { return 5; }
        }

        protected virtual int PaperFeedSpeedMax
        {
            get { return 50; }
        }

        protected virtual int PaperFeedSpeedStep
        {
            get { return 1; }
        }

        public string PaperFeedSpeedMinStr()
        {
            return PaperFeedSpeedMin.ToString(CultureInfo.InvariantCulture);
        }

        public string PaperFeedSpeedMaxStr()
        {
            return PaperFeedSpeedMax.ToString(CultureInfo.InvariantCulture);
        }

        public string PaperFeedSpeedStepStr()
        {
            return PaperFeedSpeedStep.ToString(CultureInfo.InvariantCulture);
        }
        #endregion

        #region Vacuum

        [QUARORIODisplay("Vacuum", "Custom Paper Settings", "Strength of the vacuum in percent", Priority = 7, ResourceType = typeof(Resources), ShowCheckBoxInactiveProperty = true, InactivePropertyTextSearchValue = "PrinterDefaultSettings", CheckBoxInactivePropertyCheckedPropertyName = "VacuumActive", MinimumValueMethod = "VacuumMinStr", MaximumValueMethod = "VacuumMaxStr", IncrementValueMethod = "VacuumStepStr", CategoryNameSearchValue = "AdvancedPaper", DisplayNameSearchValue = "Vacuum", DisplayDescriptionSearchValue = "StrengthOfVaccum")]
        [QUARORIOEnumGroup(new string[] { "AdvancedPaper" })]
        [QUARORIOXmlSerializeProperty(NodeName = "Vacuum")]
        [Instance("PrinterPaper")]
        public virtual int Vacuum
        {
            get
            {
                return _vacuum;
            }
            // The added 9 is one less than VacuumStep, so with integer division 41 becomes 50, 40
            // stays 40 and 95 becomes 100. Division truncates toward zero, so -15 gives 0 while
            // -25 gives -10.
            set
            {
                // value is rounded up to the step
                _vacuum = ((value + 9/*<- rounding addition */) / VacuumStep) * VacuumStep;
                // An out-of-range result such as 110 (from 101) or -10 clears VacuumActive, whose
                // setter then resets the vacuum to VacuumDefault, which is 0.
                if (IsOutOfRange(_vacuum, VacuumMin, VacuumMax))
                {
                    VacuumActive = false;
                }
                
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "VacuumActive")]
        [Instance("PrinterPaper")]
        public virtual bool VacuumActive
        {
            get
            {
                return _vacuumActive;
            }
            set
            {
                // As with the adjustment flag, every assignment also resets an out-of-range stored
                // vacuum to 0.
                _vacuumActive = value;
                if (IsOutOfRange(_vacuum, VacuumMin, VacuumMax))
                {
                    _vacuum = VacuumDefault;
                }
            }
        }
        public string VacuumMinStr()
        {
            return VacuumMin.ToString(CultureInfo.InvariantCulture);
        }

        public string VacuumMaxStr()
        {
            return VacuumMax.ToString(CultureInfo.InvariantCulture);
        }

        public string VacuumStepStr()
        {
            return VacuumStep.ToString(CultureInfo.InvariantCulture);
        }

        #endregion

        #region Head Height

        [QUARORIODisplay("Head Height", "Custom Paper Settings", "Head height", Priority = 6, ResourceType = typeof(Resources), SourceName = "GetHeadHeight", UpdatePropertyName = "PrintHeadHeight", CategoryNameSearchValue = "AdvancedPaper", DisplayNameSearchValue = "HeadHeight", DisplayDescriptionSearchValue = "HeightOfHeadFromMedia")]
        [QUARORIOEnumGroup(new string[] { "AdvancedPaper" })]
        [QUARORIOXmlSerializeProperty(NodeName = "PrintHeadHeight")]
        [Instance("PrinterTypePaper")]
        public RolandHeadHeight PrintHeadHeight
        {
            get
            {
                return _printHeadHeight;
            }
            set
            {
                // There is no range check here, so any RolandHeadHeight value is accepted,
                // including Nosense.
                _printHeadHeight = value;
            }
        }

        #endregion PrintHeadHeight

        #endregion

        public override void CopyData(IAdvancedPaperLegacy from)
        {
            // Base data is copied even when the source is not a Roland paper; only the
            // Roland-specific part is skipped then.
            base.CopyData(from);
            IRlCpAdvancedPaperProperties rolandFrom = from as IRlCpAdvancedPaperProperties;
            if (rolandFrom == null)
            {
                return;
            }
            // ParentPaper goes first because its setter may reload feed, vacuum, adjustment and
            // head height from the parent paper; the copies that follow then overwrite those
            // reloaded values with the source's own.
            ParentPaper = rolandFrom.ParentPaper;
            PaperFeedAdjustment = rolandFrom.PaperFeedAdjustment;
            PaperFeedSpeed = rolandFrom.PaperFeedSpeed;
            Vacuum = rolandFrom.Vacuum;
            PrintHeadHeight = rolandFrom.PrintHeadHeight;

            // The flags are copied last, so the source's checkbox state wins over any flag the
            // value setters cleared on the way; each flag setter also resets its value to the
            // default if it is still out of range.
            PaperFeedAdjustmentActive = rolandFrom.PaperFeedAdjustmentActive;
            VacuumActive = rolandFrom.VacuumActive;

        }

        public override void CopyData(ICapPaper from)
        {
            // Only RlPaperBase papers carry the Roland fields, so other paper types leave this
            // object unchanged; the base CopyData is not called here.
            if (from is RlPaperBase)
            {
                RlPaperBase dummyPaper = from as RlPaperBase;
                double calOffs = 0;
                // Unlike in the ParentPaper setter, each field is assigned only when its text
                // parses. Missing or malformed fields keep the current value instead of becoming
                // 0, and an empty HeadHeight keeps the current height instead of resetting to Low.
                if (Double.TryParse(dummyPaper.Calibration, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out calOffs))
                {
                    PaperFeedAdjustment = calOffs;
                }

                int feedSpeed = 0;
                if (Int32.TryParse(dummyPaper.FeedSpeed, out feedSpeed))
                {
                    PaperFeedSpeed = feedSpeed;
                }

                int vac = 0;
                if (Int32.TryParse(dummyPaper.PrintingVacuumPower, out vac))
                {
                    Vacuum = vac;
                }

                if (!string.IsNullOrEmpty(dummyPaper.HeadHeight))
                {
                    PrintHeadHeight = (RolandHeadHeight)Enum.Parse(typeof(RolandHeadHeight), dummyPaper.HeadHeight, true);
                }
            }
        }

        /// <summary>
        /// Supplies the head-height choices; the SourceName on PrintHeadHeight's display attribute
        /// names this method, and Nosense is offered under the printer-default-settings label.
        /// </summary>
        public QUARORIOPropertyItemCollection GetHeadHeight(object target, PropertyInfo property)
        {
            QUARORIOPropertyItemCollection result = new QUARORIOPropertyItemCollection();
            result.Add(Resources.High, RolandHeadHeight.High);
            result.Add(Resources.Low, RolandHeadHeight.Low);
            result.Add(Resources.PrinterDefaultSettings, RolandHeadHeight.Nosense);
            return result;
        }

        /// <summary>
        /// The ReadOnlySource on ParentPaper names this method; returning false keeps the parent
        /// paper editable for every target.
        /// </summary>
        public bool IsParentPaperReadOnly(object target, PropertyInfo property)
        {
            return false;
        }


        /// <summary>
        /// Both bounds are inclusive: -5 and 5 are in range for the adjustment, but -5.05 is not.
        /// All three arguments share the type T, since CompareTo receives the boxed min or value.
        /// </summary>
        protected bool IsOutOfRange<T>(T value, T min, T max)
            where T : IComparable
        {
            return value.CompareTo(min) < 0 || max.CompareTo(value) < 0;
        }
    }
}
