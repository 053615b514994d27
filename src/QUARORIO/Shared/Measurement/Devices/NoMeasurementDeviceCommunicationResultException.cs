/*
 * Exception type with no message or extra data; only its type tells callers what went wrong.
 */
using System;

namespace QUARORIO.Shared.Measurement.Devices
{
    public class NoMeasurementDeviceCommunicationResultException : Exception
    {
        public NoMeasurementDeviceCommunicationResultException()
        {
        }

    }
}
