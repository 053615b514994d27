/*
 * Exposes two update events, one for spot colors and one for their details.
 */
namespace QUARORIO.CPTypes.System
{
    public interface ISpotUpdatesCollector
    {        
        #region Events handling
        event UpdatesDelegate UpdatesSpotColorEvent;
        event UpdatesDelegate UpdatesSpotColorDetailEvent;
        #endregion
    }
}
