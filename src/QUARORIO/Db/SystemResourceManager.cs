/*
 * Records resource locks as rows in a LockedResources database table, one row per session,
 * resource and consumer type, and answers whether a consumer or a resource is currently locked.
 * Each read or write of that table runs while holding a named system mutex, so every instance that
 * opens the same name takes turns; AccessMutex and ReleaseMutex wrap each such section. The
 * interface methods open a transaction or read-only access from the DbAccessFactory, pass it to a
 * private Internal method that does the table work, and commit only when that method reports
 * success. Init must run before any other call, since it creates both the mutex and the factory.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using QUARORIO.Db;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;


namespace QUARORIO.Db
{
    /// <summary>
    /// Interface members are implemented explicitly, so they can be called only through an
    /// ISystemResourceManager or IDisposable reference; IsCaliWizardRunning uses such a reference
    /// to reach QueryConsumer.
    /// </summary>
    public class SystemResourceManager : ISystemResourceManager, IDisposable
    {
        private const string FAILED_TO_ACQUIRE_MUTEX_ERROR_MESSAGE = "Internal error: Request to aquire resource locking mutex timed out or failed catastrophically.";
        private const string FAILED_TO_LOCK_RESOURCES_ERROR_MESSAGE = "Internal error: Failed to lock resources in database.";

        /// <summary>
        /// Wait limit in milliseconds passed to WaitOne, so each acquire gives up after 60 seconds
        /// and the caller gets FAILED_TO_ACQUIRE_MUTEX_ERROR_MESSAGE or a false return.
        /// </summary>
        private const int ResLockingMutexTimeout = 60000;
        /// <summary>
        /// Name of the system mutex; every instance that opens this same name shares one lock, so
        /// changing it would split instances into separate, uncoordinated locks.
        /// </summary>
        private const string ResLockingMutexName = "QUARORIO_CP_InterProcess_ResourceLock_Mutex_CDA67299-3DCE-486c-98E0-27D26D3EA889";

        /// <summary>
        /// Null until Init succeeds and closed by Dispose. Ownership is per thread, so each
        /// successful AccessMutex must be matched by a ReleaseMutex on the same thread.
        /// </summary>
        private System.Threading.Mutex _resLockingMutex;

        /// <summary>
        /// Set only by Init and used without a null check by every database operation, so Init must
        /// come first.
        /// </summary>
        private DbAccessFactory _factory;

        #region IDisposable Members

        public SystemResourceManager()
        {
        }

        /// <summary>
        /// Creates or opens the named mutex, then builds the factory. A mutex failure returns an
        /// error result, but a null connection string throws ArgumentNullException outside the try,
        /// which reaches the caller with the mutex already assigned. The disposed check only writes
        /// a trace.
        /// </summary>
        public IQuarorioResult Init(CPTypes.DB.ConnectionStringBase connectionString)
        {
            if (_disposed)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "ExclusivelyLockResource",
                                 "The instance is already disposed.");
            }

            try
            {
                // Passing false means construction does not take ownership; if a mutex with this
                // name already exists, it is opened rather than created.
                _resLockingMutex = new System.Threading.Mutex(false, ResLockingMutexName);
            }
            catch (Exception ex)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "Init",
                                 ex.Message);
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
            _factory = new DbAccessFactory(connectionString
                ?? throw new ArgumentNullException("connectionString is mandatory"));

            return QuarorioResultFactory.GetSuccess();
        }
        public void DisposeForTest()
        { }

        private bool _disposed;

        /// <summary>
        /// Only the true path does work: it marks the instance disposed, closes the mutex handle
        /// and suppresses finalization. A second call does nothing because _disposed is already
        /// set.
        /// </summary>
        private void Dispose(bool releaseManagedResources)
        {
            if (releaseManagedResources && (!_disposed))
            {
                _disposed = true;
                if (_resLockingMutex != null)
                    _resLockingMutex.Close();
                GC.SuppressFinalize(this);
            }
        }

        ~SystemResourceManager()
        {
            // Dispose(false) takes no action because of the condition in Dispose(bool).
            this.Dispose(false);
        }

        void IDisposable.Dispose()
        {
            // A repeated call is logged and then passed on; Dispose(true) ignores it because
            // _disposed is set.
            if (_disposed)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "ExclusivelyLockResource",
                                 "The instance is already disposed.");
            }
            this.Dispose(true);
        }

        #endregion IDisposable Members
        /// <summary>
        /// Locks the whole set only if none of the resources has a row yet. One mutex hold spans
        /// both the check and the inserts, so no other holder can insert between them.
        /// </summary>
        IQuarorioResult ISystemResourceManager.ExclusivelyLockResource(Guid sessionID, 
            IList<Guid> resourceIDs, ResourceConsumerID consumerID, string comment, out bool locked)
        {
            // The disposed, consumer and list checks below only write trace errors; none of them
            // returns, so the call always reaches TransactionRepeater.Run. A null list later fails
            // in the foreach and becomes an error result from the catch in
            // ExclusivelyLockResourceInternal.
            if (_disposed)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "ExclusivelyLockResource",
                                 "The instance is already disposed.");
            }

            if (consumerID == ResourceConsumerID.Unknown)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "ExclusivelyLockResource", 
                    "The argument consumerID is not valid to lock resources.");
            }

            if (consumerID == ResourceConsumerID.TestConsumerID)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "ExclusivelyLockResource", 
                    "The argument consumerID is not valid to lock resources.");
            }

            if (resourceIDs == null)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "ExclusivelyLockResource",
                    "The argument resourceIDs is null.");
            }
            else
            {
                if (resourceIDs.Count <= 0)
                {
                    Trace.TraceError("{0}: {1}: {2}", GetType(), "ExclusivelyLockResource",
                        "The argument resourceIDs is not valid.");
                }
            }

            // Inside the delegate the mutex is taken before the transaction begins and is released
            // in finally after the using block has disposed the accessor, so the transaction's
            // whole lifetime falls inside the lock.
            return TransactionRepeater.Run(null, out locked, delegate(out bool localLocked)
                                            {
                                                IQuarorioResult result;
                                                // Assigned first because an out parameter must be
                                                // set on every return path, including the mutex
                                                // failure just below.
                                                localLocked = false;
                                                if (!AccessMutex())
                                                {
                                                    return QuarorioResultFactory.GetCustomError(FAILED_TO_ACQUIRE_MUTEX_ERROR_MESSAGE);
                                                }
                                                try
                                                {
                                                using (IDbCommitableModify accessor = _factory.BeginTransaction())
                                                {
                                                    result = this.ExclusivelyLockResourceInternal(accessor, sessionID, resourceIDs, consumerID, 
                                                                                         comment, out localLocked);
                                                    // Commits only when every row was inserted; after a
                                                    // conflict, a failed insert or an exception, the
                                                    // accessor is disposed without a commit.
                                                    if (localLocked)
                                                    {
                                                        accessor.Commit();
                                                    }
                                                }
                                                }
                                                finally
                                                {
                                                    ReleaseMutex();
                                                }

                                                return result;
                                            });
        }

        /// <summary>
        /// Example: for IDs A, B, C where B already has a row, A is queried (no row), B is queried
        /// (row found) and the loop stops. C is never queried, nothing is inserted, and the method
        /// returns a success result with locked false. An empty list skips the loop and calls
        /// LockResourcesInternal, which inserts nothing and also leaves locked false.
        /// </summary>
        private IQuarorioResult ExclusivelyLockResourceInternal(IDbModify accessor,
            Guid sessionID, IList<Guid> resourceIDs, ResourceConsumerID consumerID, string comment, out bool locked)
        {
            locked = false;

            // The caller, ExclusivelyLockResource, holds the mutex for the whole transaction, so
            // the check and the inserts below run under it and no other acquire is needed here.
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            try
            {
                bool alreadylocked = false;
                foreach (Guid resID in resourceIDs)
                {
                    alreadylocked = this.QueuryResource(accessor, resID);
                    if (alreadylocked)
                    {
                        break;
                    }
                }

                if (!alreadylocked)
                {
                    // LockResourcesInternal takes the same mutex again while the caller still
                    // owns it. A Mutex is re-entrant for its owning thread, so this does not
                    // block. Each successful AccessMutex is matched by its own ReleaseMutex, and
                    // the mutex is freed only when the caller's finally runs.
                    result = this.LockResourcesInternal(accessor, sessionID, resourceIDs, consumerID, comment, out locked);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the database or from a null list, becomes a
                // custom error that nests the exception's result, and locked remains false.
                IQuarorioResult dbErrorRes = QuarorioResultFactory.GetErrorFromException(ex);
                result = QuarorioResultFactory.GetCustomError(FAILED_TO_LOCK_RESOURCES_ERROR_MESSAGE, dbErrorRes);
            }

            return result;
        }

 
        /// <summary>
        /// Inserts a row for each resource without checking for existing rows, so several sessions
        /// may hold the same resource. Here the transaction begins before the mutex is taken,
        /// because LockResourcesInternal acquires it itself. The argument checks only write traces,
        /// as in ExclusivelyLockResource.
        /// </summary>
        IQuarorioResult ISystemResourceManager.LockResources(Guid sessionID, IList<Guid> resourceIDs,
            ResourceConsumerID consumerID, string comment, out bool locked)
        {
            if (_disposed)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "LockResources",
                                 "The instance is already disposed.");
            }

            if (consumerID == ResourceConsumerID.Unknown)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "LockResources", "The argument consumerID is not valid to lock resources.");
            }

            if (consumerID == ResourceConsumerID.TestConsumerID)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "LockResources", "The argument consumerID is not valid to lock resources.");
            }

            if (resourceIDs == null)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "LockResources",
                    "The argument resourceIDs is null.");
            }
            else
            {
                if (resourceIDs.Count <= 0)
                {
                    Trace.TraceError("{0}: {1}: {2}", GetType(), "LockResources",
                        "The argument resourceIDs is not valid.");
                }
            }

            return TransactionRepeater.Run(null, out locked, delegate(out bool localLocked)
                                                    {
                                                        IQuarorioResult result;
                                                        using (IDbCommitableModify accessor = _factory.BeginTransaction())
                                                        {
                                                            result = this.LockResourcesInternal(accessor, sessionID, resourceIDs, consumerID, 
                                                                                         comment, out localLocked);

                                                            // As in the exclusive path, nothing is committed
                                                            // unless every insert affected exactly one row.
                                                            if (localLocked)
                                                            {
                                                                accessor.Commit();
                                                            }
                                                        }

                                                        return result;
                                                    });
        }

        /// <summary>
        /// Acquires the mutex for the inserts and releases it in finally; when called from
        /// ExclusivelyLockResourceInternal, this is the nested acquire described there. Inserts
        /// stop at the first resource whose insert does not affect exactly one row, and rows
        /// inserted before that stay in the uncommitted transaction.
        /// </summary>
        private IQuarorioResult LockResourcesInternal(IDbModify accessor, Guid sessionID, IList<Guid> resourceIDs,
            ResourceConsumerID consumerID, string comment, out bool locked)
        {
            locked = false;

            if (!AccessMutex())
            {
                return QuarorioResultFactory.GetCustomError(FAILED_TO_ACQUIRE_MUTEX_ERROR_MESSAGE);
            }

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            bool lockResult = false;
            try
            {
                foreach (Guid resourceID in resourceIDs)
                {
                    lockResult = this.LockResource(accessor, sessionID, resourceID, consumerID, comment);
                    // A failed insert ends the loop with lockResult false while result stays a
                    // success, so callers must check locked as well as the result.
                    if (!lockResult)
                    {
                        Trace.TraceError("{0}: {1}: {2}", GetType(), "LockResources",
                        "LockResource() failed.");
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                lockResult = false;
                IQuarorioResult dbErrorRes = QuarorioResultFactory.GetErrorFromException(ex);
                result = QuarorioResultFactory.GetCustomError(FAILED_TO_LOCK_RESOURCES_ERROR_MESSAGE, dbErrorRes);
            }
            finally
            {
                // Set in finally so locked reflects lockResult on every path. It is true only when
                // the loop finished and its last insert succeeded; with an empty list the loop
                // never runs and locked is false.
                locked = lockResult;
                ReleaseMutex();
            }

            return result;
        }

        /// <summary>
        /// Removes every row for the session, across all resources and consumer types. No error is
        /// returned: exceptions inside are logged by UnLockResourcesInternal, and Run is given
        /// SupressException.
        /// </summary>
        void ISystemResourceManager.UnLockResources(Guid sessionID)
        {
            if (_disposed)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "UnLockResources", "The instance is already disposed.");
            }

            TransactionRepeater.Run(TransactionRepeater.SupressException, () =>
            {
                using (IDbCommitableModify accessor = _factory.BeginTransaction())
                {
                    bool locked = this.UnLockResourcesInternal(accessor, sessionID);
                    // Skips the commit only when the mutex could not be taken; a delete that threw
                    // still returns true here and is committed.
                    if (!locked)
                        return;

                    accessor.Commit();
                }
            });
        }

        /// <summary>
        /// Returns false only when AccessMutex fails. A delete exception is logged and swallowed,
        /// and the method still returns true.
        /// </summary>
        private bool UnLockResourcesInternal(IDbModify accessor, Guid sessionID)
        {
            if (!AccessMutex())
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "UnLockResources", FAILED_TO_ACQUIRE_MUTEX_ERROR_MESSAGE);
                return false;
            }

            try
            {
                UnlockResource(accessor, sessionID);
            }
            catch (Exception ex)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "UnLockResources", ex.Message);
            }
            finally
            {
                ReleaseMutex();
            }
            return true;
        }

        /// <summary>
        /// Reports active when LockedResources holds at least one row whose ConsumerTypeID matches
        /// the consumer. The mutex is held around the whole Run call and released in finally. A
        /// null DataSet is treated as no rows, and exceptions escaping Run become a custom error
        /// result.
        /// </summary>
        IQuarorioResult ISystemResourceManager.QueryConsumer(ResourceConsumerID consumerID, out bool active)
        {
            if (_disposed)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "QueryConsumer",
                                 "The instance is already disposed.");
            }

            if (consumerID == ResourceConsumerID.Unknown)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "QueryConsumer", "The argument consumerID is not valid to lock resources.");
            }

            active = false;

            if (!AccessMutex())
            {
                return QuarorioResultFactory.GetCustomError(FAILED_TO_ACQUIRE_MUTEX_ERROR_MESSAGE);
            }

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            try
            {
                TransactionRepeater.Run(TransactionRepeater.EscalateException, out active, delegate(out bool localActive)
                {
                    localActive = false;

                    using (IDbCustomizeableReadonly selector = _factory.BeginReadOnlyAccess())
                    {
                        QUARORIOTable table = new QUARORIOTable("LockedResources");
                        table.AddStringColumn("SessionID");
                        table.AddStringCondition("ConsumerTypeID", consumerID);
                        DataSet ds = selector.Select(table);
                        if (ds != null)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                localActive = true;
                            }
                        }
                    }

                    // The delegate's return value is a fixed true; only localActive carries the
                    // answer.
                    return true;
                });

            }
            catch (Exception ex)
            {
                IQuarorioResult dbErrorRes = QuarorioResultFactory.GetErrorFromException(ex);
                result = QuarorioResultFactory.GetCustomError(FAILED_TO_LOCK_RESOURCES_ERROR_MESSAGE, dbErrorRes);
            }
            finally
            {
                ReleaseMutex();
            }

            return result;
        }

        /// <summary>
        /// Checks three consumer types in turn and returns true at the first one that is active or
        /// whose query fails, so an error is treated as running. Each QueryConsumer takes and
        /// releases the mutex separately, so the three answers do not form a single atomic
        /// snapshot.
        /// </summary>
        bool ISystemResourceManager.IsCaliWizardRunning()
        {
            ISystemResourceManager self = this;

            IQuarorioResult res = self.QueryConsumer(ResourceConsumerID.XRelGenerationConsumer, out bool active);
            if (!res.Succeeded || active)
            {
                return true;
            }

            res = self.QueryConsumer(ResourceConsumerID.RelCalibrationServerConsumer, out active);
            if (!res.Succeeded || active)
            {
                return true;
            }

            res = self.QueryConsumer(ResourceConsumerID.PatchTableGenerationConsumer, out active);
            if (!res.Succeeded || active)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reports active when some row for the given resource has a ConsumerTypeID that matches
        /// any listed consumer. The database adaption chooses between the legacy SQL text and the
        /// parameterized form. Mutex handling, the null DataSet case and error wrapping are the
        /// same as in QueryConsumer.
        /// </summary>
        IQuarorioResult ISystemResourceManager.QueryConsumersResource(List<ResourceConsumerID> consumerIDs, Guid resourceID, out bool active)
        {
            if (_disposed)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "QueryConsumer",
                                 "The instance is already disposed.");
            }

            active = false;

            if (!AccessMutex())
            {
                return QuarorioResultFactory.GetCustomError(FAILED_TO_ACQUIRE_MUTEX_ERROR_MESSAGE);
            }

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            try
            {
                TransactionRepeater.Run(TransactionRepeater.EscalateException, out active, delegate(out bool localActive)
                {
                    localActive = false;

                    using (IDbCustomizeableReadonly selector = _factory.BeginReadOnlyAccess())
                    {
                        DataSet ds = selector.Select(selector.Adaption.UseLegacySql
                            ? CreateQueryConsumersSql()
                            : CreateQueryConsumersSqlNative(selector));
                        if (ds != null)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                localActive = true;
                            }
                        }
                    }

                    return true;
                });

            }
            catch (Exception ex)
            {
                IQuarorioResult dbErrorRes = QuarorioResultFactory.GetErrorFromException(ex);
                result = QuarorioResultFactory.GetCustomError(FAILED_TO_LOCK_RESOURCES_ERROR_MESSAGE, dbErrorRes);
            }
            finally
            {
                ReleaseMutex();
            }

            return result;

            (string cmd, IEnumerable<System.Data.Common.DbParameter> @params) CreateQueryConsumersSql()
            {
                // Builds SQL text with the GUID and each consumer name written directly into
                // quoted literals, and returns no parameters. For consumers X and Y it yields "...
                // WHERE ResourceID = '<id>' AND  (ConsumerTypeID like 'X' OR ConsumerTypeID like
                // 'Y')".
                const string cmd = "SELECT SessionID FROM LockedResources WHERE ResourceID = '{0}' AND ";
                string sqlCmd = string.Format(cmd, resourceID);

                if (consumerIDs.Count > 0)
                {
                    sqlCmd += " (";
                    for (int i = 0; i < consumerIDs.Count; i++)
                    {
                        // Interpolating the enum writes its name, which is the same form
                        // LockResource stores through consumerID.ToString().
                        sqlCmd += $"ConsumerTypeID like '{consumerIDs[i]}'";
                        if (i < consumerIDs.Count - 1)
                        {
                            sqlCmd += " OR ";
                        }
                    }

                    sqlCmd += ")";
                }

                return (sqlCmd, null);
            }

            (string cmd, IEnumerable<System.Data.Common.DbParameter> @params) CreateQueryConsumersSqlNative(IDbCustomizeableReadonly selector)
            {

                // Creates one NVarChar parameter per consumer, named @C0, @C1 and so on by list
                // position. For [X, Y] the SQL becomes "... AND (ConsumerTypeID = @C0 OR
                // ConsumerTypeID = @C1)", with the resource GUID bound separately.
                var parameters = consumerIDs.Select((s, i) =>
                    selector.Adaption.CreateParameter($"@C{i}", SqlDbType.NVarChar, s)).ToArray();

                var parameterList = string.Join(" OR ", parameters.Select(p => "ConsumerTypeID = " + p.ParameterName));
                string sql = "SELECT SessionID FROM LockedResources WHERE ResourceID = @resourceID AND (" + 
                    parameterList + ")";

                // The resource parameter is appended after the consumer parameters, so the array
                // holds one entry per consumer plus one.
                return (sql, parameters.Append(selector.Adaption.CreateParameter("resourceID", resourceID)).ToArray());
            }

        }

        /// <summary>
        /// Clears all locks through ResetResourceLockingInternal in one transaction and commits
        /// only when that call returned success; no disposed or argument checks run here.
        /// </summary>
        IQuarorioResult ISystemResourceManager.ResetResourceLocking()
        {
            // Start transaction.

            return TransactionRepeater.Run(null, () =>
            {
                using (IDbCommitableModify accessor = _factory.BeginTransaction())
                {
                    // Execute command here.
                    IQuarorioResult quarorioResult = this.ResetResourceLockingInternal(accessor);

                    // Commit transaction.
                    if (quarorioResult.Succeeded)
                    {
                        accessor.Commit();
                    }

                    return quarorioResult;
                }
            });
        }

        private IQuarorioResult ResetResourceLockingInternal(IDbModify accessor)
        {
            if (!AccessMutex())
            {
                return QuarorioResultFactory.GetCustomError(FAILED_TO_ACQUIRE_MUTEX_ERROR_MESSAGE);
            }

            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();
            try
            {
                // No column or condition is added to the table, unlike the SessionID condition in
                // UnlockResource, so the delete is not narrowed to any session or resource.
                QUARORIOTable table = new QUARORIOTable("LockedResources");
                int dbRet = accessor.Delete(table);
            }
            catch (Exception ex)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType().ToString(), "ResetResourceLocking", ex.Message);
                quarorioResult = QuarorioResultFactory.GetErrorFromException(ex);
            }
            finally
            {
                ReleaseMutex();
            }

            return quarorioResult;
        }

        /// <summary>
        /// Waits up to ResLockingMutexTimeout for ownership. A null mutex, as before Init succeeds,
        /// is logged, and WaitOne then throws NullReferenceException, which the general catch turns
        /// into false. Because the mutex is re-entrant, a thread that already owns it gets true at
        /// once and must release it once more.
        /// </summary>
        private bool AccessMutex()
        {
            if (_resLockingMutex == null)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType().ToString(), "AccessMutex",
                    "Class member _resLockingMutex is null.");
            }

            bool result = false;
            try
            {
                result = _resLockingMutex.WaitOne(ResLockingMutexTimeout, true);
            }
            catch (System.Threading.AbandonedMutexException ex)
            {
                // The wait still acquired the mutex, so this thread owns it and must release it.
                Trace.TraceError("{0}: {1}: {2}", GetType().ToString(), "AccessMutex", ex.Message);
                result = true;
            }
            catch (Exception ex)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType().ToString(), "AccessMutex", ex.Message);
            }

            if (!result)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType().ToString(), "AccessMutex",
                    "Request for resource locking mutex timed out or failed catastrophically!");
            }

            return result;
        }

        /// <summary>
        /// Releases one level of ownership. Mutex.ReleaseMutex throws when the calling thread does
        /// not own the mutex; that exception, or one from a null mutex, is logged here instead of
        /// being propagated, so the caller's finally block completes.
        /// </summary>
        private void ReleaseMutex()
        {
            try
            {
                _resLockingMutex.ReleaseMutex();
            }
            catch (Exception ex)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType().ToString(), "ReleaseMutex", ex.Message);
            }

            return;
        }

        /// <summary>
        /// Returns true when LockedResources has any row for the resource, from any session or
        /// consumer. Only the Comment column is selected because just the row count is used, and
        /// the first table is read whenever the DataSet is not null.
        /// </summary>
        private bool QueuryResource(IDbReadonly selector, Guid resourceID)
        {
            QUARORIOTable table = new QUARORIOTable("LockedResources");
            table.AddStringColumn("Comment");
            table.AddGuidCondition("ResourceID", resourceID);

            System.Data.DataSet ds = selector.Select(table);

            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Inserts one row holding the session, the resource, the consumer name and the comment.
        /// Returns true only when exactly one row was affected; any other count is logged and
        /// returns false, which stops LockResourcesInternal.
        /// </summary>
        private bool LockResource(IDbModify accessor, Guid sessionID, Guid resourceID, ResourceConsumerID consumerID, string comment)
        {
            QUARORIOTable table = new QUARORIOTable("LockedResources");
            table.AddStringColumn("SessionID", sessionID);
            table.AddStringColumn("ResourceID", resourceID);
            table.AddStringColumn("ConsumerTypeID", consumerID.ToString());
            table.AddStringColumn("Comment", comment);

            int affected = accessor.Insert(table);
            if (affected != 1)
            {
                Trace.TraceError("{0}: {1}: {2}", GetType(), "SetTemplate",
                    "Failed to lock single resource in DB");
            }

            return (1 == affected);
        }

        /// <summary>
        /// Deletes every row with this SessionID. The affected count is ignored, so a session with
        /// no rows is not treated as an error.
        /// </summary>
        private void UnlockResource(IDbModify accessor, Guid sessionID)
        {
            QUARORIOTable table = new QUARORIOTable("LockedResources");
            table.AddGuidCondition("SessionID", sessionID);

            accessor.Delete(table);

            return;
        }
    }
}
