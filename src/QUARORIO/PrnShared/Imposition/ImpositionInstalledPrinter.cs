using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Db;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Imposition
{
	/// <summary>
	/// Base of the installed imposition printers. In the program the extender gives them the
	/// database device and no scheduler; the print service's extender replaces both.
	/// </summary>
	public abstract class ImpositionInstalledPrinter : InstalledPrinterBase
	{
		public ImpositionInstalledPrinter()
		{
			new Extender().ExtendInstance(this);
		}

		public override IcpPrintJob CreatePrintJob()
		{
			IcpPrintJob printJob = new PrinterRequestPrintJob();
			printJob.Printer = this;
			CpActionPoolSingleton.Pool.Attach(printJob);
			return printJob;
		}

		public class Extender : InstalledPrinterBase.Extender
		{
			public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
			{
				return new HwDeviceDatabase();
			}

			/// <summary>
			/// No scheduler in the program; callers must handle null.
			/// </summary>
			public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
			{
				return null;
			}
		}
	}
}
