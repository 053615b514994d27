/*
 * XRGA to NIST are 0 to 3; XRITE follows OTHERS = 103, so it is 104.
 */
namespace QUARORIO.Types.Enums
{
    public enum DeviceTypeForMeasurementDataWrapper
    {
        XRGA,
        GMDI,
        XRDI,
        NIST,
        UNKNOWN = 100,
        BARBIERI = 101,
        ERROR_UNDEFINED = 102,
        OTHERS = 103,
        XRITE,
    }
}
