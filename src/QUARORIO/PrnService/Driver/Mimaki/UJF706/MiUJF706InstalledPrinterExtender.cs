using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.CP;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Mimaki;
using QUARORIO.PrnShared.Mimaki.UJF706;

namespace QUARORIO.PrnService.Driver.Mimaki.UJF706
{
    /// <summary>
    /// This class extends the cpProfilerConsilePrinter
    /// with properties and methodes for Mimaki UJF706
    /// </summary>
    public abstract class MiUJF706InstalledPrinterExtender : MiInstalledPrinter
    {
		#region Constructors

		/// <summary>
		/// Prevents a default instance of the <see cref="MiUJF706InstalledPrinterExtender"/> class from being created.
		/// </summary>
		private MiUJF706InstalledPrinterExtender()
		{
		}

		#endregion

        #region Extender member

        /// <summary>
        /// Extender class that is responsible for
        /// creating all objects supporting the MiInstalledPrinter
        /// </summary>
        public new class Extender : MiInstalledPrinter.Extender
        {
			#region Constructors

			/// <summary>
			/// Initializes a new instance of the <see cref="Extender" /> class.
			/// </summary>
			public Extender()
				: base()
			{
			}

			#endregion

            #region MiInstalledPrinter.Extender

            /// <summary>
            /// Creates the hw device.
            /// </summary>
            /// <param name="printer">Printer object based on IInstalledPrinter.</param>
            /// <returns></returns>
            public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
            {
                // USB connections use the Mimaki status server. Every other connection type falls
                // back to the spooler device.
                if (printer.ConnectionSettings.ConnectionType == ConnectionFactory.UsbConnection)
                {
                    return new MiUjfHwDevice();
                }
                else
                {
                    return new MiSpoolerDevice();
                }
            }

            /// <summary>
            /// Creates the scheduler.
            /// </summary>
            /// <param name="printer">The printer.</param>
            public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
            {
                return new PrinterSchedulerBase(printer);
            }

            #endregion
        }
        #endregion
    }
}
