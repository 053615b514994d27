using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Db;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.HP
{
	/// <summary>
	/// Base of the installed HP printers. In the program the extender gives them the database device
	/// and no scheduler; the model is created on first access.
	/// </summary>
	public abstract class HpInstalledPrinter : InstalledPrinterBase
	{
		private IPrinterModel _printerModel;

		protected abstract IPrinterModel CreatePrinterModel();

		/// <summary>
		/// The printer model name written into the HP job ticket.
		/// </summary>
		public abstract string Model();

		public HpInstalledPrinter()
		{
			new Extender().ExtendInstance(this);
		}

		public override IPrinterModel PrinterType
		{
			get { return _printerModel ?? (_printerModel = CreatePrinterModel()); }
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
