/*
 * Carries SCPx300 advanced paper settings for a print job. These are drying, fan, thickness and
 * vacuum values plus feed, drying-scan, platen-gap and roll-tension integers, each a plain
 * property over a field with a starting value. The class is XML-serializable under the node name
 * AdvancedPaper and is also marked Serializable. CopyFrom first lets the base class copy its own
 * settings and then copies every added value, but only when the source implements
 * IEpCpAdvancedPaper.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.Tools.XML;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Epson.SCPx300.Api;

namespace QUARORIO.PrnShared.Epson.SCPx300.CpAction
{
	[QUARORIOXmlSerializable(NodeName = "AdvancedPaper")]
    [Serializable]
	public class EpCpAdvancedPaper : CpAdvancedPaper, IEpCpAdvancedPaper
    {
		#region IEpCpAdvancedPaper Members

		/// <summary>
		/// A new instance starts with active drying and the fan on, drying power 80, drying time
		/// 120, air drying time 5, thickness 3.0 and vacuum 50; the feed mode starts at its enum's
		/// zero value and the later integers start at 0.
		/// </summary>
		private bool _activeDrying = true;

		public bool ActiveDryingEnabled
		{
			get { return _activeDrying; }
			set { _activeDrying = value; }
		}

		private bool _fanEnabled = true;

		public bool FanDuringPrintingEnabled
		{
			get { return _fanEnabled; }
			set { _fanEnabled = value; }
		}

		private int _activeDryingPower = 80;

		public int ActiveDryingPower
		{
			get { return _activeDryingPower; }
			set { _activeDryingPower = value; }
		}

		private int _activeDryingTime = 120;

		public int ActiveDryingTime
		{
			get { return _activeDryingTime; }
			set { _activeDryingTime = value; }
		}

		private int _airDryingTime = 5;

		public int AirDryingTime
		{
			get { return _airDryingTime; }
			set { _airDryingTime = value; }
		}

		private double _paperThickness = 3.0;

		public double PaperThickness
		{
			get { return _paperThickness; }
			set { _paperThickness = value; }
		}

		private int _vacuum = 50;

		public int Vacuum
		{
			get { return _vacuum; }
			set { _vacuum = value; }
		}


	// advanced settings only available for X3xx
		private CPTypes.PaperFeedAdjustmentMode _paperFeedAdjustmentMode;
		private int _paperFeed;
		private int _paperFeedAdjust;
		private int _dryingScan;
		private int _platenGap;
		private int _rollTension;
		
		public CPTypes.PaperFeedAdjustmentMode PaperFeedAdjustmentMode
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
		/// FeedingAdjustmentOffset is stored in _paperFeed, and FeedingAdjustment below is stored
		/// in _paperFeedAdjust.
		/// </summary>
		public int FeedingAdjustmentOffset
		{
			get
			{
				return _paperFeed;
			}
			set
			{
				_paperFeed = value;
			}
		}

		public int FeedingAdjustment
		{
			get
			{
				return _paperFeedAdjust;
			}
			set
			{
				_paperFeedAdjust = value;
			}
		}

		public int DryingScan
		{
			get
			{
				return _dryingScan;
			}
			set
			{
				_dryingScan = value;
			}
		}

		public int PlatenGapInt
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

		public int RollTensionInt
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
		
		#endregion

		protected override void CopyFrom(IAdvancedPaperWithParent paper)
		{
			base.CopyFrom(paper);

			// For a source that is an advanced paper without IEpCpAdvancedPaper, only the base
			// values change, and the added values here keep what they already held, such as the
			// starting values above.
			var adv = paper as IEpCpAdvancedPaper;
			if (adv != null)
			{
				// FanDuringPrintingEnabled is copied along with the active drying flag.
				this.ActiveDryingEnabled = adv.ActiveDryingEnabled;
				this.FanDuringPrintingEnabled = adv.FanDuringPrintingEnabled;

				this.ActiveDryingPower = adv.ActiveDryingPower;
				this.ActiveDryingTime = adv.ActiveDryingTime;
				this.AirDryingTime = adv.AirDryingTime;

				this.PaperThickness = adv.PaperThickness;
				this.Vacuum = adv.Vacuum;

				this.PaperFeedAdjustmentMode = adv.PaperFeedAdjustmentMode;
				this.FeedingAdjustmentOffset = adv.FeedingAdjustmentOffset;
				this.DryingScan = adv.DryingScan;
				this.PlatenGapInt = adv.PlatenGapInt;
				this.RollTensionInt = adv.RollTensionInt;
				this.FeedingAdjustment = adv.FeedingAdjustment;
			}
		}
    }
}
