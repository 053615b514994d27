/*
 * Declares a set of IoT subscriptions that is given a publisher.
 */
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon
{
    public interface IIotSubscriber
    {
        IEnumerable<IIotSubscription> Subscriptions { get; }
        void SetPublisher(IIotPublisher p);
    }
}
