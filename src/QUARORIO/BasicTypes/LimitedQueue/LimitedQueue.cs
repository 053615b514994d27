using System.Collections.Generic;

namespace QUARORIO.BasicTypes.LimitedQueue
{
    /// <summary>
    /// A queue that keeps only the newest items: enqueuing beyond the limit drops the oldest.
    /// </summary>
    public class LimitedQueue<T> : Queue<T>
    {
        private readonly int _limit;

        public LimitedQueue(int limit)
            : base(limit)
        {
            _limit = limit;
        }

        public new void Enqueue(T item)
        {
            base.Enqueue(item);
            while (Count > _limit)
                Dequeue();
        }
    }
}
