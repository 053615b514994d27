/*
 * Adds Roland behaviour to the page hardware settings by copying advanced paper choices onto the
 * paper before printing. MeetPrinter first lets the base class run. When the paper is an
 * RlPaperBase and the advanced paper is an RlCpAdvancedPaper, it writes feed adjustment, feed
 * speed, vacuum and head height as strings onto a clone of the paper. It then replaces _paper with
 * the result of ModifyPaperProperties.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Roland.Api;

namespace QUARORIO.PrnShared.Roland.CpAction
{
	public class RlCpPrintJobPageCalisetHwSettingsBase : CpPrintJobPageCalisetHwSettings
	{
		public long ResolutionId;
		public int Overprint = 1;
		private readonly string PaperFeedAdjustementDefaultConstStr = "-999"; // This value needs to be explicitely set  

		public BiDirection BiDirection;

		public int ScanSpeed = 150;

		[XmlIgnore]
		public override bool HorizontalMirror //Mirror property is overidden by Roland
		{
			// The mirror setting comes from the Reverse flag of the Roland print mode and has no
			// setter here.
			get { return (this.Printmode as RlPrintModeBase).Reverse; }
		}

		public override void MeetPrinter(IConfiguredPrinter printer)
		{
			base.MeetPrinter(printer);
			if (_paper == null)
			{
				return;
			}

			if (!(_paper is RlPaperBase))
			{
				return;
			}

			RlCpAdvancedPaper advPaper = this._advancedPaper as RlCpAdvancedPaper;

			if (advPaper != null)
			{
				RlPaperBase clonedPaper = ((RlPaperBase)_paper).Clone() as RlPaperBase;
				
				// An inactive adjustment writes the fixed default string instead. An active one
				// uses the invariant culture, so 1.5 is written as "1.5" on any locale.
				clonedPaper.Calibration = advPaper.PaperFeedAdjustmentActive ? advPaper.PaperFeedAdjustment.ToString(NumberFormatInfo.InvariantInfo) : this.PaperFeedAdjustementDefaultConstStr;
				clonedPaper.FeedSpeed = advPaper.PaperFeedSpeed.ToString();
				// An inactive vacuum writes an empty string, not a number.
				clonedPaper.PrintingVacuumPower = advPaper.VacuumActive ? advPaper.Vacuum.ToString() : string.Empty;
				// The head height is written as the upper-case enum name, so Low becomes "LOW".
				clonedPaper.HeadHeight = advPaper.PrintHeadHeight.ToString().ToUpperInvariant();

				_paper = this.ModifyPaperProperties(clonedPaper);
			}
		}


		/// <summary>
		/// Subclasses can override this to change the clone further; the default returns it
		/// unchanged.
		/// </summary>
		protected virtual RlPaperBase ModifyPaperProperties(RlPaperBase paper)
		{
			return paper;
		}
	}
}
