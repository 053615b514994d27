using System;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.HP.LFP
{
	/// <summary>
	/// The installed HP DesignJet Z9 44 (printer type HPDJZ9_44); the same model as the 24-inch one.
	/// </summary>
	[Serializable]
	[Initialization("418FECB1-A1F7-4B61-AB33-94DFD86BFA48", typeof(HPLFPZx), "QUARORIO.PrnService.Driver.HP.LFP.HpInstalledPrinterExtender+Extender")]
	public class HPLFPZ9_44InstalledPrinter : HPLFPZxInstalledPrinter
	{
		protected override IPrinterModel CreatePrinterModel()
		{
			return (HPLFPZx)DriverFactory.ModelByInstalledPrinter(typeof(HPLFPZ9_44InstalledPrinter));
		}
	}
}
