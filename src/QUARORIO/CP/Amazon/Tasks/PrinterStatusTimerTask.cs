/*
 * Timer task that asks the printer sync to update printer status on each run, passing 6000 to the
 * timer base, and then completes through the base processing.
 */
using QUARORIO.Cloud.Publisher.Dispatcher;
using QUARORIO.CP.Amazon.Interfaces;

namespace QUARORIO.CP.Amazon.Tasks
{
    public class PrinterStatusTimerTask : AmazonTimerTaskBase 
    {
        CPAmazonPrinterSync _printerEnv;

        public PrinterStatusTimerTask(CPAmazonPrinterSync env):
            base(env.AmazonTaskEnvironment, 6000)
        {
            _printerEnv = env;
        }

        protected override TaskResult ProcessInternal()
        {
            _printerEnv.UpdatePrinterStatus();
            return base.ProcessInternal();
        }
    }
}
