/*
 * Combines the general and spot update collectors and adds an event for remote job updates.
 */
namespace QUARORIO.CPTypes.System
{
    public interface ICPUpdatesCollector : IUpdatesCollector, ISpotUpdatesCollector
    {
        #region Remote job updates

        event UpdatesDelegate UpdatesRemoteJobEvent;

        #endregion
    }
}
