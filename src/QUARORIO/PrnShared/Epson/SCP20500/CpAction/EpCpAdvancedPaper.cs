/*
 * Holds the values behind IEpCpAdvancedPaper in plain fields that start from fixed defaults, and
 * layers them onto the base class's copy logic. Reading a property returns its field, and writing
 * one stores the value, so the property grid and XML serialization work directly on these fields.
 * CopyFrom is the only member with logic. It copies the base settings first and then the
 * Epson-specific ones, but only when the source paper also implements the Epson interface.
 */
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Epson.SCP20500.Api;
using QUARORIO.Tools.XML;
using System;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.SCP20500.CpAction
{
    /// <summary>
    /// Advanced paper settings, serialized under the "AdvancedPaper" node.
    /// </summary>
    [Serializable,QUARORIOXmlSerializable(NodeName = "AdvancedPaper")]
    public class EpCpAdvancedPaper : CpAdvancedPaper, IEpCpAdvancedPaper
    {
        #region variables

        /// <summary>
        /// Defaults: drying on, fan on, drying power 80, drying time 120, air drying 5, thickness
        /// 3, vacuum 50. The remaining fields start at 0 or their first enum value.
        /// </summary>
        private bool _activeDrying = true;
        private bool _fanEnabled = true;
        private int _activeDryingPower = 80;
        private int _activeDryingTime = 120;
        private int _airDryingTime = 5;
        private double _paperThickness = 3;
        private int _vacuum = 50;
        private PaperFeedAdjustmentMode _paperFeedAdjustmentMode;
        private int _paperFeed;
        private int _paperFeedAdjust;
        private int _dryingScan;
        private int _platenGap;
        private int _rollTension;

        #endregion

        #region public properties

        /// <summary>
        /// None of these setters checks its value, so out-of-range levels, such as a negative
        /// vacuum, are stored as given.
        /// </summary>
        public bool ActiveDryingEnabled { get { return _activeDrying; } set { _activeDrying = value; } }
        public bool FanDuringPrintingEnabled { get { return _fanEnabled; } set { _fanEnabled = value; } }
        public int ActiveDryingPower { get { return _activeDryingPower; } set { _activeDryingPower = value; } }
        public int ActiveDryingTime { get { return _activeDryingTime; } set { _activeDryingTime = value; } }
        public int AirDryingTime { get { return _airDryingTime; } set { _airDryingTime = value; } }
        public double PaperThickness { get { return _paperThickness; } set { _paperThickness = value; } }
        public int Vacuum { get { return _vacuum; } set { _vacuum = value; } }
        public PaperFeedAdjustmentMode PaperFeedAdjustmentMode { get { return _paperFeedAdjustmentMode; } set { _paperFeedAdjustmentMode = value; } }
        /// <summary>
        /// FeedingAdjustmentOffset uses the field _paperFeed, and FeedingAdjustment uses
        /// _paperFeedAdjust.
        /// </summary>
        public int FeedingAdjustmentOffset { get { return _paperFeed; } set { _paperFeed = value; } }
        public int FeedingAdjustment { get { return _paperFeedAdjust; } set { _paperFeedAdjust = value; } }

        public int DryingScan { get { return _dryingScan; } set { _dryingScan = value; } }

        public int PlatenGapInt { get { return _platenGap; } set { _platenGap = value; } }

        public int RollTensionInt { get { return _rollTension; } set { _rollTension = value; } }
        #endregion

        /// <summary>
        /// Copies the Ep-specific fields only when the source implements IEpCpAdvancedPaper; other
        /// sources get the base copy only.
        /// </summary>
        protected override void CopyFrom(IAdvancedPaperWithParent paper)
        {
            // Runs before the type check, so the shared settings are copied from any source.
            base.CopyFrom(paper);
            // If the source is from another printer family, the Epson fields keep their current
            // values. On a fresh object that means, for example, drying power 80 and drying time
            // 120.
            if (paper is IEpCpAdvancedPaper)
            {
                // This cast cannot give null, because the is test above has just passed.
                var epAdvanced = paper as IEpCpAdvancedPaper;
                // All thirteen interface members are copied. If a member is added to
                // IEpCpAdvancedPaper, it also needs a line here, or copies will keep this object's
                // old value.
                FanDuringPrintingEnabled = epAdvanced.FanDuringPrintingEnabled;
                ActiveDryingEnabled = epAdvanced.ActiveDryingEnabled;
                ActiveDryingPower = epAdvanced.ActiveDryingPower;
                ActiveDryingTime= epAdvanced.ActiveDryingTime;
                AirDryingTime = epAdvanced.AirDryingTime;
                PaperThickness = epAdvanced.PaperThickness;
                Vacuum = epAdvanced.Vacuum;
                PaperFeedAdjustmentMode = epAdvanced.PaperFeedAdjustmentMode;
                FeedingAdjustmentOffset = epAdvanced.FeedingAdjustmentOffset;
                DryingScan = epAdvanced.DryingScan;
                PlatenGapInt = epAdvanced.PlatenGapInt;
                RollTensionInt = epAdvanced.RollTensionInt;
                FeedingAdjustment = epAdvanced.FeedingAdjustment;
            }
        }
    }
}
