using System;

namespace QUARORIO.Shared.Measurement.Devices.KonicaMinolta
{
    /// <summary>
    /// class for handle exceptions from konica minolta fd-7 device
    /// </summary>
    public class KonicaMinoltaFD75Exception : Exception
    {

        /// <summary>
        /// Error code for specific exception
        /// </summary>
        private QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes _errorCode;

        /// <summary>
        /// Stays at the enum's default when the message-only constructor is used, as all throws in
        /// the wrapper do. It can be set afterwards.
        /// </summary>
        public QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        /// <summary>
        /// Kostruktor for this exception with message tekst
        /// </summary>
        /// <param name="message"></param>
        public KonicaMinoltaFD75Exception(string message)
            : base(message)
        { }


        /// <summary>
        /// Kostruktor for this exception with message tekst and errorCode
        /// </summary>
        /// <param name="message"></param>
        public KonicaMinoltaFD75Exception(QUARORIODeviceConstants.KonicaMinoltaFD75ErrorCodes errorCode, string message)
            : base(message)
        {
            // Only this constructor fills the code at creation.
            _errorCode = errorCode;
        }
    }
}
