/*
 * Answers whether a spot set from a database file is calibrated.
 */
using QUARORIO.CP.SpotColors;

namespace QUARORIO.CPTypes.System
{
    public interface ISpotSetCache
    {
        bool IsSpotSetCalibrated(string dbFile, string spotSet);
    }
}
