/*
 * Plain value holder for the selected printer, calibration set and printer calibration IDs, plus a
 * needs-calibration flag.
 */
using System;

namespace QUARORIO.CPTypes.CaliWizard
{
    public struct CalibrationParams
    {
        public Guid SelectedPrinterID;
        public Guid CaliSetID;
        public Guid PrinterCaliID;
        public bool IsCalibrationNeeded;
    }
}
