/*
 * Imports a calibration file for a printer, calibration set and printer calibration, validates a
 * calibration profile alone or against a print mode configuration, and copies a calibration file
 * for a printer. Three methods return a result object, and CopyCaliFile returns a string.
 */
using System;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QuarorioResult = QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.DeviceCalibration
{
    public interface ICalibrationImport
    {
        QuarorioResult.IQuarorioResult CalibrationImportFromNewFile(Guid printerId, Guid caliSet, Guid printerCali, string calibrationForImportFileName);

        QuarorioResult.IQuarorioResult IsCaliProfileValid(string profile);

        QuarorioResult.IQuarorioResult IsCaliProfileValidForPrintMode(string profile, PrinterBase.PrintmodeConfigurationForCaliset printerId);

        string CopyCaliFile(string calibrationForImportFileName, PrinterBase printer);
    }
}
