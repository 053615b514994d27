/*
 * Registers HPLFPZ9_24InstalledPrinter with its initialization id and the HPLFPZx model type.
 */
using System;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.HP.LFP
{
	[Serializable]
	[Initialization("E4B2DFF3-ADC4-4901-828A-31AC133F042B", typeof(HPLFPZx), "QUARORIO.PrnService.Driver.HP.LFP.HpInstalledPrinterExtender+Extender")]
	public class HPLFPZ9_24InstalledPrinter : HPLFPZxInstalledPrinter
	{
		protected override IPrinterModel CreatePrinterModel()
		{
			// Asks DriverFactory for the model keyed by this type; the cast throws
			// InvalidCastException if another model type comes back.
			return (HPLFPZx)DriverFactory.ModelByInstalledPrinter(typeof(HPLFPZ9_24InstalledPrinter));
		}
	}
}
