using System.Runtime.InteropServices;
using QUARORIO.CPTypes;
using QUARORIO.Shared.Measurement;
using QuarorioResult = QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Stores the result of a calibration.
    /// </summary>
    [ComVisible(false)]
    public interface IAutoCaliFinalizationStep
    {
        /// <summary>
        /// Saves the chosen profile and returns the outcome as a result object.
        /// </summary>
        QuarorioResult.IQuarorioResult WriteCalibrationToDB(IProfile profile);
    }
}
