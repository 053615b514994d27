/*
 * Holds the FJ-500's per-paper feed adjustment on top of AdvancedPaperBase, exposed through the
 * printer's PrinterPaper object and serialized as FeedingAdjustment. Clone builds a new instance
 * through the copying constructor, CopyData takes the value from another instance of this class,
 * and IsEqualTo compares the value together with the base comparison.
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

	public class RolandFJ500AdvancedPaper : AdvancedPaperBase , IAdvancedPaperContainer, IAdvancedPaperLegacy
	{
		#region basics...

		public RolandFJ500AdvancedPaper( Guid paperType ) : base( paperType ){}
		/// <summary>
		/// Copying constructor that Clone calls with this instance's PaperType.
		/// </summary>
		public RolandFJ500AdvancedPaper( Guid paperType, RolandFJ500AdvancedPaper iOriginal ) : base( paperType, iOriginal ){}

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

		#endregion


		#region overrides...

		public override string ToString()
		{ return Resources.AdvancedPaper; }

		public override void CopyData(IAdvancedPaperLegacy from) 
		{
			// The cast requires from to be a RolandFJ500AdvancedPaper, and any other type throws.
			// Only the feed value is copied here.
			RolandFJ500AdvancedPaper source = (RolandFJ500AdvancedPaper)from;

                mPaperFeed = source.PaperFeed;
		}

		public override object Clone()
		{ return ( new RolandFJ500AdvancedPaper( PaperType, this ) ); }

		public override bool IsEqualTo( IAdvancedPaper objToCompare )
		{
                RolandFJ500AdvancedPaper compar = objToCompare as RolandFJ500AdvancedPaper;

                // Feed values are compared with exact double equality, so 0.1 and 0.1000001 count
                // as different.
                return ( this.PaperFeed == compar.PaperFeed
                         && base.IsEqualTo(compar) );
		}

		#endregion


		#region private...

		/// <summary>
		/// A new instance starts with no feed adjustment.
		/// </summary>
		private double mPaperFeed = 0.0;

		#endregion
	}
}
