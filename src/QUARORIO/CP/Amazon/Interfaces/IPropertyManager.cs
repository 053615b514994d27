/*
 * Exposes one read-only flag, ShouldEnableCloudChannelMapping, that callers query.
 */
namespace QUARORIO.CP.Amazon.Interfaces
{
    public interface IPropertyManager
    {
        bool ShouldEnableCloudChannelMapping { get; }

    }
}
