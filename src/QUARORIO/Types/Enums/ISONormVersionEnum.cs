/*
 * None is -1; the single norm version is 0.
 */
namespace QUARORIO.Types.Enums
{
    public enum ISONormVersionEnum
    {
        None = -1,
        ISO12647_7_3 = 0
    }
}
