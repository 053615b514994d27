/*
 * Head-clean choices for Mutoh, and an interface that pairs one choice with a description string.
 */
namespace QUARORIO.PrnShared.Mutoh.Capabilities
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
