/*
 * Roland head-clean choices, and an interface pairing one choice with a description.
 */
namespace QUARORIO.PrnShared.Roland.Capabilities
{
    public enum HeadCleanModeEnum
    {
        AllHeads    = 0,
        HeadA       = 1,
        HeadB       = 2
    }

    public interface IHeadClean
    {
        HeadCleanModeEnum Mode { get; }

        string Description { get; }
    }
}
