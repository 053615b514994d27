/*
 * Declares a scheduler that accepts ISchedulerRule objects, can be switched on or off through
 * Enabled, and carries product info. It is wired to notifications by connecting the job source,
 * the timer source or both from an IUpdatesCollector, and disconnecting them the same way. Timer
 * notifications are started and stopped by separate calls from connecting. AddClient and
 * RemoveClient take the same entity and UI pair as ISchedulerRule.
 */
using QUARORIO.CPTypes.System;
using System;

namespace QUARORIO.CPTypes.Scheduler
{
    public interface IAutoActionScheduler
    {
        void AddRule(ISchedulerRule rule);

        void RemoveRule(ISchedulerRule rule);

        void RemoveAllRules();

        bool Enabled { get; set; }

        ProductInfo.IProductInfo ProductInfo { get; set; }

        #region Notification mechanism
        /*
         * Connect to job state! changed event created by Content Condition
         */
        void ConnectJobNotification(IUpdatesCollector updatesCollector);
        void ConnectTimerNotification(IUpdatesCollector updatesCollector);
        /*
         * Connect to job state AND timeout events
         */
        void ConnectAllNotification(IUpdatesCollector updatesCollector);
        void DisconnectAllNotification(IUpdatesCollector updatesCollector);
        void DisconnectTimerNotification(IUpdatesCollector updatesCollector);
        void DisconnectJobNotification(IUpdatesCollector updatesCollector);
        #endregion

        void AddClient(Object entity, Object ui);
        void RemoveClient(Object entity, Object ui);

        void StartTimerNotifications();
        void StopTimerNotifications();
    }
}
