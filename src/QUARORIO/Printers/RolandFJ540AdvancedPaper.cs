/*
 * Holds the FJ-540's per-paper settings, a feed adjustment and a two-level vacuum power, on top of
 * AdvancedPaperBase. Both are exposed through the printer's PrinterPaper object and serialized as
 * FeedingAdjustment and Vacuum. Clone builds a new instance through the copying constructor,
 * CopyData takes both values from another instance of this class, and IsEqualTo requires both
 * values and the base comparison to match.
 */
namespace QUARORIO.Printers
{
	using System;
	using System.Drawing.Design;

	using QUARORIO.CP.Printer;
	using QUARORIO.CPTypes.Printer;

	using QUARORIO.Localized.Resources.Properties;

	using QUARORIO.Tools.Attributes;
	using QUARORIO.Tools.XML;

	public class RolandFJ540AdvancedPaper : AdvancedPaperBase , IAdvancedPaperContainer, IAdvancedPaperLegacy
	{
		#region basics...

		public RolandFJ540AdvancedPaper( Guid paperType ) : base( paperType ) {}
		/// <summary>
		/// Copying constructor that Clone calls with this instance's PaperType.
		/// </summary>
		public RolandFJ540AdvancedPaper( Guid paperType, RolandFJ540AdvancedPaper iOriginal ) : base( paperType, iOriginal ) {}

		#endregion


		#region public...

		[ QUARORIODisplay( "Paper Feed Adjustment"
					, "Advanced Paper"
					, "Adjusts the amount of paper feed for each printhead pass."
					, Priority = 11
                    , ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources)
                    , DisplayNameSearchValue = "PaperFeedAdjustment"
                    , CategoryNameSearchValue = "AdvancedPaper"
                    , DisplayDescriptionSearchValue = "AdjustmentOfPaperFeed"
                    )]
		[QUARORIOEnumGroup("AdvancedPaper")]
		[InstanceAttribute("PrinterPaper")]	// use printer's PrinterPaper object
		[QUARORIOXmlSerializeProperty(NodeName = "FeedingAdjustment")]
		public virtual double PaperFeed
		{
			get { return mPaperFeed; } 
			set { mPaperFeed = value; }
		}


		[ QUARORIODisplay( "Vacuum Power"
					, "Advanced Paper"
                    , "The vacuum power: 0 means weak; 1 means strong."
					, Priority = 11
                    , ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources)
                    , DisplayNameSearchValue = "VacuumPower"
                    , CategoryNameSearchValue = "AdvancedPaper"
                    , DisplayDescriptionSearchValue = "VacuumPower2"
                    )]
		[QUARORIOEnumGroup("AdvancedPaper")]
		[InstanceAttribute("PrinterPaper")]	// use printer's PrinterPaper object
		[QUARORIOXmlSerializeProperty(NodeName = "Vacuum")]
		public virtual int Vacuum
		{
			get    
            { return mVacuum; } 
			set    
            { 
                // Values other than 0 and 1 are dropped without error, so setting 2 on an instance
                // holding 1 leaves it at 1.
                if( ( value == 0 ) || ( value == 1 ) )
                    mVacuum = value; 
            }
		}
		#endregion


		#region overrides...

		public override string ToString()
		{ return Resources.AdvancedPaper; }

		public override void CopyData(IAdvancedPaperLegacy from) 
		{
			// The cast requires from to be a RolandFJ540AdvancedPaper, and any other type throws.
			// Both fields are written directly, which bypasses the Vacuum setter's check; the
			// source's own value has already passed that check.
			RolandFJ540AdvancedPaper source = (RolandFJ540AdvancedPaper)from;

                mPaperFeed = source.PaperFeed;
                mVacuum    = source.Vacuum;
		}

		public override object Clone()
		{ return ( new RolandFJ540AdvancedPaper( PaperType, this ) ); }

		public override bool IsEqualTo( IAdvancedPaper objToCompare )
		{
                RolandFJ540AdvancedPaper compar = objToCompare as RolandFJ540AdvancedPaper;

                // PaperFeed is compared with exact double equality, so 0.4 and 0.40001 count as
                // different.
                return ( this.PaperFeed == compar.PaperFeed
                         && this.Vacuum == compar.Vacuum
                         && base.IsEqualTo(compar) );
		}

		#endregion

		#region private...

        /// <summary>
        /// A new instance starts with a feed adjustment of 0.4 and vacuum 0, which the display text
        /// describes as weak.
        /// </summary>
        private double mPaperFeed = 0.4;
		private int mVacuum       = 0;

		#endregion
	}
}
