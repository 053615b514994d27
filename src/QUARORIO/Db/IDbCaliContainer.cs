/*
 * Reads calibration containers, all or by ID, and writes back an updated color calibration
 * process.
 */
using System;

using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.ColorProcessing;


namespace QUARORIO.Db
{
    public interface IDbCaliContainer
    {
        CaliContainer[] Get();        
        CaliContainer Get(Guid id);
       
        void UpdateColorCalibrationProcess(IColorProcessCalibration process);
    }
}
