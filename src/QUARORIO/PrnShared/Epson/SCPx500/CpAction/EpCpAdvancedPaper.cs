/*
 * Holds the SCPx500 per-paper advanced settings, each as a plain backing field behind an
 * IEpCpAdvancedPaper property with no validation. The attribute names the XML node AdvancedPaper.
 * CopyFrom copies the base fields first and then the model fields, but only when the source
 * implements the SCPx500 interface. Api.IEpCpAdvancedPaper resolves through the enclosing
 * namespace to SCPx500.Api, because the using directives sit inside the namespace. A source that
 * implements only the SCS interface of the same name therefore gets just its base fields copied.
 */
namespace QUARORIO.PrnShared.Epson.SCPx500.CpAction
{
    using System;
    using System.Xml.Serialization;
    using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.PrnShared.Common.CpAction;
    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.Printer;
    using QUARORIO.Tools.XML;
    using QUARORIO.PrnShared.Common;

    /// <summary>
    /// Per-paper advanced settings with drying and fan controls; stored under the AdvancedPaper
    /// element.
    /// </summary>
    [Serializable]
    [QUARORIOXmlSerializable(NodeName = "AdvancedPaper")]
    public class EpCpAdvancedPaper : CpAdvancedPaper, Api.IEpCpAdvancedPaper
    {
        /// <summary>
        /// New papers start with active drying and the fan on, drying power 80, active drying time
        /// 120 and air drying time 5, in the units the printer expects.
        /// </summary>
        private bool _activeDrying = true;
        private bool _fanEnabled = true;
        private int _activeDryingPower = 80;
        private int _activeDryingTime = 120;
        private int _airDryingTime = 5;

        /// <summary>
        /// Starts at 3 for new papers; no unit is given in this code.
        /// </summary>
        private double _paperThickness = 3;

        /// <summary>
        /// Starts at 50; whether it shows in the grid depends on Advanced.Epson.VacuumVisible, not
        /// on this value.
        /// </summary>
        private int _vacuum = 50;

        /// <summary>
        /// No initializer, so new papers use the enum's zero value.
        /// </summary>
        private PaperFeedAdjustmentMode _paperFeedAdjustmentMode;

        private int _paperFeed;
        private int _paperFeedAdjust;

        /// <summary>
        /// Shown as Print passes and read-only in the grid, yet still written by the setter and
        /// CopyFrom.
        /// </summary>
        private int _dryingScan;

        /// <summary>
        /// Starts at 0, like _rollTension and both feed fields.
        /// </summary>
        private int _platenGap;

        private int _rollTension;

        //*************************************************************************************
        #region IAdvancedPaperLegacy Members


        public bool ActiveDryingEnabled
        {
            get { return _activeDrying; }
            set { _activeDrying = value; }
        }

        public bool FanDuringPrintingEnabled
        {
            get { return _fanEnabled; }
            set { _fanEnabled = value; }
        }

        public int ActiveDryingPower
        {
            get { return _activeDryingPower; }

            set { _activeDryingPower = value; }
        }

        public int ActiveDryingTime
        {
            get { return _activeDryingTime; }

            set { _activeDryingTime = value; }
        }

        public int AirDryingTime
        {
            get { return _airDryingTime; }
            set { _airDryingTime = value; }
        }

        public double PaperThickness
        {
            get { return _paperThickness; }

            set { _paperThickness = value; }
        }

        public int Vacuum
        {
            get { return _vacuum; }
            set { _vacuum = value; }
        }

        public PaperFeedAdjustmentMode PaperFeedAdjustmentMode
        {
            get { return _paperFeedAdjustmentMode; }
            set { _paperFeedAdjustmentMode = value; }
        }

        /// <summary>
        /// FeedingAdjustmentOffset maps to _paperFeed and FeedingAdjustment to _paperFeedAdjust.
        /// </summary>
        public int FeedingAdjustmentOffset
        {
            get { return _paperFeed; }
            set { _paperFeed = value; }
        }

        /// <summary>
        /// Read-only in the grid only; code can still set it through this setter.
        /// </summary>
        public int FeedingAdjustment
        {
            get
            {
                return _paperFeedAdjust;
            }

            set { _paperFeedAdjust = value; }
        }

        public int DryingScan
        {
            get { return _dryingScan; }
            set { _dryingScan = value; }
        }

        public int PlatenGapInt
        {
            get { return _platenGap; }
            set { _platenGap = value; }
        }

        public int RollTensionInt
        {
            get { return _rollTension; }
            set { _rollTension = value; }
        }

        #endregion



        #region IVirtuallySerializable Members

        /// <summary>
        /// Model fields are copied only when the source implements IEpCpAdvancedPaper; otherwise
        /// only the base fields change.
        /// </summary>
        protected override void CopyFrom(IAdvancedPaperWithParent paper)
        {
            // The base copy runs first, so base fields change even when the cast below fails.
            base.CopyFrom(paper);

            // The `as` cast yields null for any other paper type instead of throwing.
            var copyFrom = paper as Api.IEpCpAdvancedPaper;

            if (copyFrom != null)
            {
                // Each assignment goes through the plain setters, so the order has no effect on
                // the result.
                ActiveDryingEnabled = copyFrom.ActiveDryingEnabled;
                FanDuringPrintingEnabled = copyFrom.FanDuringPrintingEnabled;
                ActiveDryingPower = copyFrom.ActiveDryingPower;
                ActiveDryingTime = copyFrom.ActiveDryingTime;
                AirDryingTime = copyFrom.AirDryingTime;
                PaperThickness = copyFrom.PaperThickness;
                Vacuum = copyFrom.Vacuum;
                PaperFeedAdjustmentMode = copyFrom.PaperFeedAdjustmentMode;
                // This writes _paperFeed; FeedingAdjustment below writes _paperFeedAdjust.
                FeedingAdjustmentOffset = copyFrom.FeedingAdjustmentOffset;
                DryingScan = copyFrom.DryingScan;
                PlatenGapInt = copyFrom.PlatenGapInt;
                RollTensionInt = copyFrom.RollTensionInt;
                // Copied even though the grid shows it as read-only.
                FeedingAdjustment = copyFrom.FeedingAdjustment;
            }
        }
        #endregion
    }
}
