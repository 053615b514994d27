/*
 * Reports and starts a Windows service through one ServiceController that is kept for the object's
 * lifetime.
 */
namespace quarorio
{
    using System;
    using System.ServiceProcess;
    using BasicTools.Logging;

    internal class QUARORIOPrinterDiscoveryService
    {
        private readonly ServiceController serviceController =
            new ServiceController("QUARORIO Printer Discovery Service");

        public bool Started
        {
            get
            {
                // Refresh is needed because the controller caches Status. Start does not wait for
                // the Running state, so Started can still be false right after it.
                serviceController.Refresh();
                return serviceController.Status == ServiceControllerStatus.Running;
            }
        }

        public void Start()
        {
            try
            {
                serviceController.Start();
            }
            catch (Exception exc)
            {
                Logging.LogException(exc);
            }
        }
    }
}
