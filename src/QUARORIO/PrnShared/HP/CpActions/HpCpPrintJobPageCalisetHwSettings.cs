using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.HP.Api;
using QUARORIO.PrnShared.HP.L25500.Capabilities;

namespace QUARORIO.PrnShared.HP.CpActions
{
	/// <summary>
	/// L25500 calibration print request: without a requested print mode the first mode of the paper
	/// is used, and the tension, vacuum and heater values of the advanced paper replace those of the
	/// paper.
	/// </summary>
	public class HpCpPrintJobPageCalisetHwSettings : CpPrintJobPageCalisetHwSettings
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
			HpPaper paper = _paper as HpPaper;
			IHpCpAdvancedPaperProperties advPaper = _advancedPaper as IHpCpAdvancedPaperProperties;
			if (paper != null && advPaper != null)
			{
				HpPaper newPaper = (HpPaper)paper.Clone();
				newPaper._inputTension = advPaper.InputTension;
				newPaper._vacuum = advPaper.Vacuum;
				newPaper._cureWarmUpOffsetTemp = advPaper.CureWarmUpOffsetTemp;
				newPaper._cureTemp = advPaper.CureTemp;
				newPaper._cureCoolDownOffsetTemp = advPaper.CureCoolDownOffsetTemp;
				newPaper._dryWarmUpOffsetTemp = advPaper.DryWarmUpOffsetTemp;
				newPaper._dryTemp = advPaper.DryTemp;
				newPaper._dryCoolDownOffsetTemp = advPaper.DryCoolDownOffsetTemp;
				newPaper._dryPowerMin = advPaper.DryPowerMin;
				newPaper._heatAirFlow = advPaper.HeatAirFlow;
				_paper = newPaper;
			}
		}
	}
}
