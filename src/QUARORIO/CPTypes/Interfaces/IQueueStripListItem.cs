/*
 * List item that can be made the sender and raises job updates.
 */
namespace QUARORIO.CPTypes.Interfaces
{
    public interface IQueueStripListItem
    {
        void MakeSender();

       event JobUpdateHandler JobUpdate;
    }
}
