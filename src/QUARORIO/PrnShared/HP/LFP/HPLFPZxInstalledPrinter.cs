using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.HP.LFP
{
	/// <summary>
	/// Base of the installed HP DesignJet Z printers; the model name is the one of the printer
	/// configuration.
	/// </summary>
	public abstract class HPLFPZxInstalledPrinter : HpInstalledPrinter
	{
		public override string Model()
		{
			Printing printing = PrinterType.GetPrintingCapabilities(null, Options) as Printing;
			return printing == null ? null : printing.Model.Name;
		}
	}
}
