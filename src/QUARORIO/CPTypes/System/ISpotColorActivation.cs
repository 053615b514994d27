/*
 * Checks a spot color detail's input file and its calibration containers, each check returning a
 * result.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.SpotColors;

namespace QUARORIO.CPTypes.System
{
    public interface ISpotColorActivation
    {
        IQuarorioResult CheckInputFile(SpotColorDetail det);

        IQuarorioResult CheckCaliContainers(SpotColorDetail det);        
    }
}
