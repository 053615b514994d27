/*
 * An installable option that adds a name to identify an ink set.
 */
namespace QUARORIO.PrnShared.Api.Capabilities
{
    public interface ICapInkSet : ICapOption
    {
        string Name { get; }
    }
}
