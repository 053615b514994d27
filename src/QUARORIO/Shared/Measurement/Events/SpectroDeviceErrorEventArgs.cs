using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// Raised by the serial connection of a spectro device when the port reports an error or an
    /// answer times out.
    /// </summary>
    public class SpectroDeviceErrorEventArgs : EventArgs
    {
        private readonly MeasurementConstants.SpectroDeviceError _error;

        public SpectroDeviceErrorEventArgs(MeasurementConstants.SpectroDeviceError error)
        {
            _error = error;
        }

        public MeasurementConstants.SpectroDeviceError Error
        {
            get { return _error; }
        }
    }
}
