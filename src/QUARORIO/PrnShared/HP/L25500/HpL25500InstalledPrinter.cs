/*
 * Registers the installed-printer type for the L25500 under its initialization id and ties it to
 * HpModelL25500. It takes both its model object and its model name from that class.
 */
using System;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.HP.L25500
{
	[Serializable]
	[Initialization("25500FBA-F047-4285-A083-7E003D5E4F84", typeof(HpModelL25500), "QUARORIO.PrnService.Driver.HP.L25500.HpInstalledPrinterExtender+Extender")]
	public class HpL25500InstalledPrinter : HpInstalledPrinter
	{
		protected override IPrinterModel CreatePrinterModel()
		{
			// The cast throws InvalidCastException if DriverFactory returns any other model type
			// for this key.
			return (HpModelL25500)DriverFactory.ModelByInstalledPrinter(typeof(HpL25500InstalledPrinter));
		}

		public override string Model()
		{
			return HpModelL25500.s_printerModel;
		}
	}
}
