/*
 * Queue strip list set up in one Init call with the system, a list source, job list XML, an item
 * factory, a preview flag and a printer id. It is fed update items through OnJobListUpdate and
 * raises JobUpdate.
 */
using System;
using QUARORIO.Selection;
using QUARORIO.Cache.Interface;
using QUARORIO.CPTypes.System;
using System.Windows.Forms;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.Interfaces
{
    /// <summary>
    /// A drop handler receives the sender and receiver ids as strings.
    /// </summary>
    public delegate void JobDroppedHandler(string senderId, string receiverId);

    public delegate void JobUpdateHandler(JobSortItem jobSortItem);

    public interface IQueueStripList
    {
        IQuarorioResult Init(ICPSystem cpSystem, IListSource listSource, string jobListXml, IQueueStripItemFactory listFactory, bool fastAreaPreview, Guid printerId);
        void OnJobListUpdate(UpdateItem[] updateIDs, bool fullRefresh);

        event EventHandler<QueueJobInfoEventArg> JobUpdate;
    }
}
