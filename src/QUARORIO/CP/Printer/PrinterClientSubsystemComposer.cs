using System;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Db;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Puts together the program's side of the print service: the printer driver catalogue, the
    /// client action pool (print actions and job trackers exchanged with the print service through
    /// the database) and the thread that synchronises it. The pool learns of changed actions and
    /// jobs from the updates collector and finds the print service printer of a printer through
    /// the printer pool.
    /// </summary>
    public static class PrinterClientSubsystemComposer
    {
        private static readonly object s_lock = new object();
        private static CpActionClientPool s_pool;
        private static IUpdatesCollector s_updatesCollector;
        private static bool s_started;

        /// <summary>
        /// Reads the catalogue of print service printer drivers once, so the first print does not
        /// wait for it.
        /// </summary>
        public static void InitPrinterDriverFactory()
        {
            DriverFactory.GetTypeByGuid(Guid.Empty);
        }

        /// <summary>
        /// Creates the client action pool; the jobs ready for printing are queued so their
        /// print actions are made again. Throws InvalidOperationException if the pool exists.
        /// </summary>
        public static void CreateActionPool(IDbClientServerActions dbActions, IDbJobAccessManaged dbJobAccess)
        {
            lock (s_lock)
            {
                if (s_pool != null)
                {
                    throw new InvalidOperationException("The action pool has already been created.");
                }

                s_pool = new CpActionClientPool(dbActions);
                CpActionPoolSingleton.Pool = s_pool;
            }

            foreach (Guid jobId in dbJobAccess.GetAllReadyJobIds() ?? new System.Collections.Generic.List<Guid>())
            {
                s_pool.EnqueueJobEvent(new DbUpdateEventArgs(DbUpdateEventType.Added, jobId));
            }
        }

        /// <summary>
        /// Connects the pool to the printers and the updates collector and starts its thread.
        /// </summary>
        public static void StartActionPool(IPrinterPool printerPool, IUpdatesCollector updatesCollector)
        {
            lock (s_lock)
            {
                if (s_pool == null || s_started)
                {
                    return;
                }

                s_pool.GetPrinterByIdCallback = printerId =>
                {
                    IInstalledPrinterContainer container = printerPool.GetPrinter(printerId) as IInstalledPrinterContainer;
                    return container != null ? container.InstalledPrinter : null;
                };

                s_updatesCollector = updatesCollector;
                if (s_updatesCollector != null)
                {
                    s_updatesCollector.UpdatesCpActionsEvent += UpdatesCollector_UpdatesCpActionsEvent;
                    s_updatesCollector.UpdatesJobsEvent += UpdatesCollector_UpdatesJobsEvent;
                    s_updatesCollector.UpdatesPrintStatusEvent += UpdatesCollector_UpdatesJobsEvent;
                }

                CpActionPoolSingleton.PoolThread.DoRegularWork += s_pool.DoRegularWork;
                CpActionPoolSingleton.PoolThread.Start();
                s_started = true;
            }
        }

        /// <summary>
        /// Stops the pool's thread (after a last synchronisation) and releases the pool.
        /// </summary>
        public static void Shutdown()
        {
            lock (s_lock)
            {
                if (s_updatesCollector != null)
                {
                    s_updatesCollector.UpdatesCpActionsEvent -= UpdatesCollector_UpdatesCpActionsEvent;
                    s_updatesCollector.UpdatesJobsEvent -= UpdatesCollector_UpdatesJobsEvent;
                    s_updatesCollector.UpdatesPrintStatusEvent -= UpdatesCollector_UpdatesJobsEvent;
                    s_updatesCollector = null;
                }

                if (s_started)
                {
                    CpActionPoolSingleton.PoolThread.Stop();
                    CpActionPoolSingleton.PoolThread.DoRegularWork -= s_pool.DoRegularWork;
                    s_started = false;
                }

                CpActionPoolSingleton.Pool = null;
                s_pool = null;
            }
        }

        private static DbUpdateEventType ToEventType(UpdateItem item)
        {
            if ((item.Action & UpdatesCollectorConsts.cInsert) == UpdatesCollectorConsts.cInsert)
            {
                return DbUpdateEventType.Added;
            }

            if ((item.Action & UpdatesCollectorConsts.cDelete) == UpdatesCollectorConsts.cDelete)
            {
                return DbUpdateEventType.Deleted;
            }

            return item.IsActionUpdateStatus ? DbUpdateEventType.StatusUpdated : DbUpdateEventType.Updated;
        }

        private static void UpdatesCollector_UpdatesCpActionsEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            CpActionClientPool pool = s_pool;
            if (pool == null)
            {
                return;
            }

            if (fullRefresh)
            {
                pool.EnqueueActionLoadRequest(null, new DbUpdateEventArgs(DbUpdateEventType.FullRefresh, Guid.Empty));
                return;
            }

            foreach (UpdateItem item in updateIDs ?? new UpdateItem[0])
            {
                pool.EnqueueActionLoadRequest(null, new DbUpdateEventArgs(ToEventType(item), item.ID));
            }
        }

        private static void UpdatesCollector_UpdatesJobsEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            CpActionClientPool pool = s_pool;
            if (pool == null)
            {
                return;
            }

            foreach (UpdateItem item in updateIDs ?? new UpdateItem[0])
            {
                pool.EnqueueJobEvent(new DbUpdateEventArgs(ToEventType(item), item.ID));
            }
        }
    }
}
