/*
 * Two rule kinds with fixed values, AVG 0 and MAX 1.
 */
namespace QUARORIO.Types.Enums
{
    public enum RuleType
    {
        AVG = 0,
        MAX = 1
    }
}
