using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Three checks, each on a different source: the container as a whole, the database tables of
    /// one detail, and the referenced files.
    /// </summary>
    public interface ICalibrationActivation
    {
        /// <summary>
        /// Checks if the calibration file can be used in external workflow toolkit
        /// </summary>
        /// <param name="entity">The validated entity</param>
        /// <returns>Success result or error with the missing resources (charts, files...)</returns>
        IQuarorioResult CheckCaliContainer(CaliContainer entity);


        /// <summary>
        /// Checks only the part with the container tables located in CP_System database 
        /// - other files (pdf, strip xml ect.) are validated in HotfolderViewer
        /// </summary>
        IQuarorioResult CheckContainerDetails(CaliContainerDetail detail);

        /// <summary>
        /// Checks the part with the container reference files (*.xml *.pdf)
        /// </summary>
        IQuarorioResult CheckFileReferences(CaliContainer entity);
    }
}
