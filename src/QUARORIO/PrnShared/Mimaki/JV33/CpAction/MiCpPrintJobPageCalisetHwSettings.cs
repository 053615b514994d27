using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Mimaki.JV33.Api;

namespace QUARORIO.PrnShared.Mimaki.JV33.CpAction
{
	/// <summary>
	/// JV33 calibration print request: without a requested print mode the first mode of the paper is
	/// used, and the heater, fan and feed values of the advanced paper replace those of the paper.
	/// </summary>
	public class MiCpPrintJobPageCalisetHwSettings : CpPrintJobPageCalisetHwSettings
	{
		public override void MeetPrinter(IConfiguredPrinter printer)
		{
			base.MeetPrinter(printer);

			if (_paper == null)
				return;

			if (_printmode == null)
			{
				var modes = printer.GetPrintingCapabilities().GetPrintmodes(_paper);
				if (modes.Length > 0)
					_printmode = modes[0];
			}

			// The paper is copied, so the printer's own paper keeps its values.
			MiJvPaper paper = _paper as MiJvPaper;
			IMiJvCpAdvancedPaperProperties advPaper = _advancedPaper as IMiJvCpAdvancedPaperProperties;
			if (paper != null && advPaper != null)
			{
				MiJvPaper newPaper = (MiJvPaper)paper.Clone();
				newPaper.AbsorptionFan = (sbyte)advPaper.AbsorptionFan;
				newPaper.MediaFeedSpeed = (sbyte)advPaper.MediaFeedSpeed;
				newPaper.StandByTime = (sbyte)advPaper.StandbyTime;
				newPaper.OffTime = (sbyte)advPaper.OffTime;
				newPaper.PreHeater = (sbyte)advPaper.PreHeater;
				newPaper.PrintHeater = (sbyte)advPaper.PrintHeater;
				newPaper.PostHeater = (sbyte)advPaper.PostHeater;
				_paper = newPaper;
			}
		}
	}
}
