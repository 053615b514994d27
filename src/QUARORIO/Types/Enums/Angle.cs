/*
 * Values are implicit: TwoDegrees is 0, TenDegrees is 1.
 */
namespace QUARORIO.Types.Enums
{
    public enum Angle
    {
        TwoDegrees,
        TenDegrees
    }
}
