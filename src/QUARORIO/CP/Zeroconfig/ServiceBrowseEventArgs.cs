using System;
using QUARORIO.CP.Zeroconfig.Interfaces;

namespace QUARORIO.CP.Zeroconfig
{
    /// <summary>
    /// Carries the service a browser found or lost.
    /// </summary>
    public class ServiceBrowseEventArgs : EventArgs
    {
        private readonly IResolvableService _service;

        public ServiceBrowseEventArgs(IResolvableService service)
        {
            _service = service;
        }

        public IResolvableService Service
        {
            get { return _service; }
        }
    }
}
