using System;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Epson.SCP5300.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.Tools.XML;

namespace QUARORIO.PrnShared.Epson.SCP5300.CpAction
{
    #region class EpCpAdvancedPaper

    /// <summary>
    /// The parameters for advanced paper settings on the Epson SC P5300 driver.
    /// </summary>
    [Serializable]
    [QUARORIOXmlSerializableAttribute(NodeName="AdvancedPaper")]
    public class EpCpAdvancedPaper : CpAdvancedPaper, IEpCpAdvancedPaper, IAdvancedPaperLegacy
    {
        /// <summary>
        /// Defaults: active drying on, fan on, 80% power, 120 heating time, 5 air drying time,
        /// thickness 3, vacuum 50.
        /// </summary>
        private bool _activeDrying = true;
        private bool _fanEnabled = true;
        private int _activeDryingPower = 80;
        private int _activeDryingTime = 120;
        private int _airDryingTime = 5;
        /// <summary>
        /// PaperThickness is in tenths of a millimetre, so the default of 3 means 0.3 mm.
        /// </summary>
        private double _paperThickness = 3;
        private int _vacuum = 50;
        private PaperFeedAdjustmentMode _paperFeedAdjustmentMode;
        /// <summary>
        /// Range -3036 to +3036.
        /// </summary>
        private int _paperFeed;
        /// <summary>
        /// Range -255 to +255.
        /// </summary>
        private int _paperFeedAdjust;
        /// <summary>
        /// 3 to 7 for contone tests and 8 to 12 for dot proofs; the comment names 10 as the
        /// default, while the field itself starts at 0.
        /// </summary>
        private int _dryingScan;
        private int _platenGap;
        /// <summary>
        /// Valid values are 1, 2 and 3; the field starts at 0 until it is set.
        /// </summary>
        private int _rollTension;

        /// <summary>
        /// If true active drying is on
        /// </summary>
        public bool ActiveDryingEnabled
        {
            get { return _activeDrying; }
            set { _activeDrying = value; }
        }

        /// <summary>
        /// If true the fan is enabled in the printing process
        /// </summary>
        public bool FanDuringPrintingEnabled
        {
            get { return _fanEnabled; }
            set { _fanEnabled = value; }
        }

        /// <summary>
        /// The power in % of the print process
        /// </summary>
        public int ActiveDryingPower
        {
            get { return _activeDryingPower; }
            set { _activeDryingPower = value; }
        }

        /// <summary>
        /// The heating up time before print job
        /// </summary>
        public int ActiveDryingTime
        {
            get { return _activeDryingTime; }
            set { _activeDryingTime = value; }
        }

        /// <summary>
        /// Air drying time after printing
        /// </summary>
        public int AirDryingTime
        {
            get { return _airDryingTime; }
            set { _airDryingTime = value; }
        }

        /// <summary>
        /// A value in mm*10
        /// </summary>
        public double PaperThickness
        {
            get { return _paperThickness; }
            set { _paperThickness = value; }
        }

        /// <summary>
        /// A value in pa
        /// </summary>
        public int Vacuum
        {
            get { return _vacuum; }
            set { _vacuum = value; }            
        }

        /// <summary>
        /// Switch for additional paper feed values
        /// </summary>
        public PaperFeedAdjustmentMode PaperFeedAdjustmentMode
        {
            get { return _paperFeedAdjustmentMode; }
            set { _paperFeedAdjustmentMode = value; }
        }

        /// <summary>
        /// for debug purpose only  -3036...+3036
        /// </summary>
        public int FeedingAdjustmentOffset
        {
            get { return _paperFeed; }
            set { _paperFeed = value; }
        }

        /// <summary>
        /// for quality test only -255...+255
        /// </summary>
        public int FeedingAdjustment
        {
            get { return _paperFeedAdjust; }
            set { _paperFeedAdjust = value; }
        }

        /// <summary>
        /// Contone test - paper drying blocked scan -> 3,4,5,6,7
        /// dotproof print -> 8,9,10,11,12
        /// default=10
        /// <see cref="QUARORIO.PrnShared.Epson.SCP5300.Api.IEpdm60MtlvParser.PaperDryingBlockedScanDotProof"/>
        /// </summary>
        public int DryingScan
        {
            get { return _dryingScan; }
            set { _dryingScan = value; }
        }

        /// <summary>
        /// The platen gap setting of the driver
        /// valid values from<see cref="QUARORIO.PrnShared.Epson.SCP5300.Api.IEpdm60MtlvParser.PlatenGapPriority"/>    
        /// 
        /// </summary>
        public int PlatenGapInt
        {
            get { return _platenGap; }
            set { _platenGap = value; }
        }

        /// <summary>
        /// The Rolltension setting of the driver
        /// 1,2,3
        /// </summary>
        public int RollTensionInt
        {
            get { return _rollTension; }
            set { _rollTension = value; }
        }

        #region Copy

        /// <summary>
        /// This method is a helper for "Clone" methods:
        /// Call this one instead of copying each property indivually.
        /// </summary>
        /// <param name="paper">The source which should be copied into the current instance.</param>
        protected override void CopyFrom(IAdvancedPaperWithParent paper)
        {
            // The base fields are copied first; the Epson fields are copied only when the source
            // implements IEpCpAdvancedPaper, otherwise they keep their current values.
            base.CopyFrom(paper);
            var epDriverSettings = paper as IEpCpAdvancedPaper;
            if (epDriverSettings != null)
            {
                ActiveDryingEnabled = epDriverSettings.ActiveDryingEnabled;
                FanDuringPrintingEnabled = epDriverSettings.FanDuringPrintingEnabled;
                ActiveDryingPower = epDriverSettings.ActiveDryingPower;
                ActiveDryingTime = epDriverSettings.ActiveDryingTime;
                AirDryingTime = epDriverSettings.AirDryingTime;
                PaperThickness = epDriverSettings.PaperThickness;
                Vacuum = epDriverSettings.Vacuum;
                PaperFeedAdjustmentMode = epDriverSettings.PaperFeedAdjustmentMode; 
                FeedingAdjustmentOffset = epDriverSettings.FeedingAdjustmentOffset;
                DryingScan = epDriverSettings.DryingScan;
                PlatenGapInt = epDriverSettings.PlatenGapInt;
                RollTensionInt = epDriverSettings.RollTensionInt;
                FeedingAdjustment = epDriverSettings.FeedingAdjustment;

            }
        }

        #endregion

    }
    #endregion
}
