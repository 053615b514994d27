using System.Linq;
using QUARORIO.CPTypes.System;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    /// <summary>
    /// A task that works off a list of database updates. While it waits in the dispatcher, a
    /// new task of the same kind is merged into it instead of being queued.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class CollectorTask : Task
    {
        protected CollectorTask(UpdateItem[] items)
        {
            UpdateItems = items ?? new UpdateItem[0];
        }

        public UpdateItem[] UpdateItems { get; private set; }

        /// <summary>
        /// Takes over the updates of the other task; false leaves both apart.
        /// </summary>
        public virtual bool Merge(CollectorTask task)
        {
            if (task == null || task.GetType() != GetType())
                return false;
            UpdateItems = UpdateItems.Concat(task.UpdateItems).ToArray();
            return true;
        }
    }
}
