/*
 * Picks the VG3 printer's device by connection type: a network RlHwDevice when it equals
 * ConnectionFactory.TcpConnection, otherwise an RlSpoolerDevice. Every printer is scheduled with a
 * plain PrinterSchedulerBase.
 */
using System;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Roland;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.VG3
{
	public class RlInstalledPrinterExtender : RlInstalledPrinter
	{
		protected RlInstalledPrinterExtender()
		{
		}

		/// <summary>
		/// Throws whenever it is called, so this class never supplies a printer model.
		/// </summary>
		protected override IPrinterModel CreatePrinterModel() { throw new NotImplementedException(); }

		public new class Extender : RlInstalledPrinter.Extender
		{
			public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
			{
				if (printer.ConnectionSettings.ConnectionType == ConnectionFactory.TcpConnection)
				{
					return new RlHwDevice();
				}
				else
				{
					return new RlSpoolerDevice();
				}
			}


			public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
			{
				return new PrinterSchedulerBase(printer);
			}
		}
	}
}
