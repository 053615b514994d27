using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnService.Driver.Spooler
{
    /// <summary>
    /// Control job for the stub spooler device; completion is immediate unless a simulation flag is
    /// set.
    /// </summary>
    class SpoolerControlJob : HwControlJobBase
    {
        bool _simulatePrinterError = false;
        bool _simulateCancel = false;

        /// <summary>
        /// Checks if the job is completed. It is called repeatedly after the printer
        /// has received (or discarded) all the data.
        /// The printer is in busy state until the print is completed and a ControlJob is
        /// attached to the printer as Next.
        /// </summary>
        public override bool IsCompleted()
        {
            // The base check still runs so its side effects happen before the simulated outcomes.
            base.IsCompleted();

            if (_simulateCancel)
            {
                Logger.LogError("SpoolerControlJob simulates cancel, throwing");
                throw new CancellationException();
            }

            if (_simulatePrinterError)
            {
                // this is an example on how printer errors are reported now
                Logger.LogError("SpoolerControlJob simulates printer error, throwing");
                throw new PrinterErrorException(Resources.PrinterFailure);
            }

            
            return true;
        }
    }
}
