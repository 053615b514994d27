using System;
using QUARORIO.CP.CaliContainers;

namespace QUARORIO.CP.Controller
{
    /// <summary>
    /// Starts calibration checks: for a printer calibration, or with the check settings of a
    /// printer.
    /// </summary>
    public interface ICaliVerificationController
    {
        void VerifyCalibration(Guid printerCaliID);

        void VerifyCalibration(CaliCheckSettings settings);
    }
}
