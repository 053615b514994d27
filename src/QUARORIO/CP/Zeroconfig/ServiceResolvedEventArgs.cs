using System;
using QUARORIO.CP.Zeroconfig.Interfaces;

namespace QUARORIO.CP.Zeroconfig
{
    /// <summary>
    /// Carries the service whose host and port have been resolved.
    /// </summary>
    public class ServiceResolvedEventArgs : EventArgs
    {
        private readonly IResolvableService _service;

        public ServiceResolvedEventArgs(IResolvableService service)
        {
            _service = service;
        }

        public IResolvableService Service
        {
            get { return _service; }
        }
    }
}
