/*
 * Two illuminants, D50 is 0 and D65 is 1.
 */
namespace QUARORIO.Types.Enums
{
    public enum Light
    {
        D50,
        D65
    }
}
