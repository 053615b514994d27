/*
 * Logs a calibration entry with printer, media, device, dE and dL averages and maxima and a
 * success flag; GetCaliUsageXml returns usage XML from a date.
 */
using System;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface ICalibrationStatisticLogger
    {
        void WriteCaliLog(DateTime date,
                              string printerName, string printerType, string media, string caliSet, string caliSource, string measurementDevice, 
                              double dEavg, double dEmax, double dLavg, double dLmax, bool successful);

        string GetCaliUsageXml(DateTime lastGetUsage);
    }
}
