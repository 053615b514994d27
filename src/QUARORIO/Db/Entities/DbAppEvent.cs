/*
 * Reads, lists and deletes application events through DbAppEventHelper, each call wrapped in
 * TransactionRepeater.Run. Reads use a read-only access and copy the helper's collections into
 * arrays, giving an empty array rather than null when there is nothing to return. Deletions run
 * inside a transaction that is committed only when the helper reports success.
 */
using BasicTools.Logging;
using QUARORIO.CPTypes.AppEvent;
using QUARORIO.Db.Utilities;
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Db.Entities
{
    [ComVisible(false)]
    [Log("AppEvent")]
    public class DbAppEvent: DbEntity<AppEvent>, IDbAppEvent
    {
        #region Methods
        public DbAppEvent(DbAccessFactory factory)
            : base(factory)
        {
        }

        
        public AppEvent[] Get()
        {
            // A null or empty result from the helper becomes an empty array, so callers never
            // receive null.
            return TransactionRepeater.Run<AppEvent[]>(null, () =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    var events = DbAppEventHelper.ReadAppEvents(selector);
                    if (events != null && events.Count > 0)
                    {
                        var result = new AppEvent[events.Count];
                        events.CopyTo(result, 0);
                        return result;
                    }
                    else
                    {
                        return new AppEvent[0];
                    }
                }
            });
        }

        public AppEvent? Get(Guid id)
        {
            return TransactionRepeater.Run<AppEvent?>(null, () =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    // The helper's result is returned unchanged.
                    AppEvent? result = DbAppEventHelper.ReadAppEvent(selector, id);
                    return result;
                }

            });
        }


        public string[] GetAllSources()
        {
            return TransactionRepeater.Run<string[]>(null, () =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    // The helper reads the distinct event sources; null or empty becomes an empty
                    // array.
                    var sources = DbAppEventHelper.ReadDistinctSources(selector);
                    if (sources != null && sources.Count > 0)
                    {
                        var result = new string[sources.Count];
                        sources.CopyTo(result, 0);
                        return result;
                    }
                    else
                    {
                        return new string[0];
                    }
                }
            });
        }

        public bool ClearAll()
        {
            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (var appEventToDelete = Factory.BeginTransaction())
                {
                    // On a false result Commit is skipped, so the deletion is not committed and
                    // false is returned.
                    if (!DbAppEventHelper.ClearAllAppEvents(appEventToDelete))
                    {
                        return false;
                    }
                    appEventToDelete.Commit();
                }

                return true;
            });
        }

        /// <summary>
        /// Which events count as older than the date is decided by the helper; Commit runs only
        /// after it reports success.
        /// </summary>
        public bool ClearEventsOlderThan(DateTime date)
        {
            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (var appEventToDelete = Factory.BeginTransaction())
                {
                    if (!DbAppEventHelper.ClearEventsOlderThan(appEventToDelete, date))
                    {
                        return false;
                    }

                    appEventToDelete.Commit();
                }

                return true;
            });
        }
        #endregion
    }
}
