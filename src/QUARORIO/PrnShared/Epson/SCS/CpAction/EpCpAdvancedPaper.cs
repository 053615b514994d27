/*
 * Epson-specific advanced paper settings, serialized to XML under the node name AdvancedPaper.
 * Each setting is a plain field behind a property that stores and returns it without range checks.
 * CopyFrom first runs the base copy and then copies the Epson values when the source implements
 * IEpCpAdvancedPaper.
 */
namespace QUARORIO.PrnShared.Epson.SCS.CpAction
{
    using System;
    using System.Xml.Serialization;
    using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.PrnShared.Common.CpAction;
    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.Printer;
    using QUARORIO.Tools.XML;
    using QUARORIO.PrnShared.Common;

    [Serializable]
    [QUARORIOXmlSerializable(NodeName = "AdvancedPaper")]
    public class EpCpAdvancedPaper : CpAdvancedPaper, Api.IEpCpAdvancedPaper
    {
        /// <summary>
        /// Thickness defaults to 3 and vacuum to 50; every other setting starts at its type's
        /// default, which is zero for the ints.
        /// </summary>
        private double _paperThickness = 3;

        private int _vacuum = 50;

        /// <summary>
        /// Starts at the enum's zero value until a value is set or copied in.
        /// </summary>
        private PaperFeedAdjustmentMode _paperFeedAdjustmentMode;

        /// <summary>
        /// FeedingAdjustmentOffset reads and writes _paperFeed, and FeedingAdjustment reads and
        /// writes _paperFeedAdjust; keep this pairing in mind when changing either field.
        /// </summary>
        private int _paperFeed;
        private int _paperFeedAdjust;

        private int _dryingScan;

        private int _platenGap;

        private int _rollTension;

        //*************************************************************************************
        #region IAdvancedPaperLegacy Members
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

        public int FeedingAdjustmentOffset
        {
            get { return _paperFeed; }
            set { _paperFeed = value; }
        }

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

        /// <summary>
        /// PlatenGapInt and RollTensionInt hold plain ints with no conversion on get or set.
        /// </summary>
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

        protected override void CopyFrom(IAdvancedPaperWithParent paper)
        {
            base.CopyFrom(paper);

            // A source that does not implement IEpCpAdvancedPaper gets only the base copy, and the
            // Epson settings on this object keep their current values.
            var copyFrom = paper as Api.IEpCpAdvancedPaper;

            if (copyFrom != null)
            {
                PaperThickness = copyFrom.PaperThickness;
                Vacuum = copyFrom.Vacuum;
                PaperFeedAdjustmentMode = copyFrom.PaperFeedAdjustmentMode;
                FeedingAdjustmentOffset = copyFrom.FeedingAdjustmentOffset;
                PlatenGapInt = copyFrom.PlatenGapInt;
                RollTensionInt = copyFrom.RollTensionInt;
                // The order of these assignments does not matter, because every setter is a plain
                // field store.
                FeedingAdjustment = copyFrom.FeedingAdjustment;
            }
        }
        #endregion
    }
}
