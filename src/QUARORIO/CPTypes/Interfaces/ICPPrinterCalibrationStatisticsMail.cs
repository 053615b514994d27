using System;

namespace QUARORIO.CPTypes.Interfaces
{
    /// <summary>
    /// Defines the service send calibration statistics informations for sending via email to QUARORIO
    /// </summary>
    public interface ICPPrinterCalibrationStatisticsMail
    {
        /// <summary>
        /// The warningText default is compiled into each calling assembly, so changing it means
        /// rebuilding the callers.
        /// </summary>
        void SendCalibrationStatisticsEmail(DateTime date,
                                                    string printerName, string printerType, string media, string caliSet, string caliSource, string measurementDevice, 
                                                    double dEavg, double dEmax, double dLavg, double dLmax, bool successful, bool isCanceled, string warningText = "");
    }
}
