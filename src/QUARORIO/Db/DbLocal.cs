using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Managers;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.Interfaces.Db;
using QUARORIO.Util.Interfaces;
using QUARORIO.Workflow;

namespace QUARORIO.Db
{
    /// <summary>
    /// Base of the local database classes of the GUI, the hotfolder service and the post action
    /// service: on top of DbBase it holds the path translator, the job tree accessor, the
    /// workflow and hotfolder accessors and the entity accessors made for one connection string.
    /// </summary>
    public abstract partial class DbLocal : DbBase, IDbModify, IDbCommon2
    {
        protected readonly IPathTranslate _pathTranslator;
        protected readonly IJobTreeAccessor _jobTreeAccessor;
        private protected readonly WorkflowElementAccessBase _workflowAccessor;
        private protected readonly WorkflowElementAccessBase _hotfolderAccessor;
        private IDBEntities _dbEntities;

        protected DbLocal(ConnectionStringBase connectionString)
            : base(connectionString)
        {
            _pathTranslator = UtilityFactory.GetPathTranslator(connectionString);
            _jobTreeAccessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
            _workflowAccessor = WorkflowElementAccessBase.Create("Workflow");
            _hotfolderAccessor = WorkflowElementAccessBase.Create("Hotfolder");
        }

        /// <summary>
        /// The entity accessors of this connection, made on first use.
        /// </summary>
        protected IDBEntities DBEntitiesInternal
        {
            get
            {
                if (_dbEntities == null)
                    _dbEntities = new ManagedDbEntities(_jobTreeAccessor, Factory, UnitHlp, _pathTranslator, JobProtocoler);
                return _dbEntities;
            }
        }

        #region IDbModify: each call is a unit of work of its own

        IDbAdaption IDbReadonly.Adaption => Factory.Adaption;

        DataSet IDbReadonly.Select(IQuarorioTable selTable)
        {
            using (var selector = Factory.BeginReadOnlyAccess())
                return selector.Select(selTable);
        }

        DataSet IDbReadonly.Select((string, IEnumerable<DbParameter>) stmtWithPar)
        {
            using (var selector = Factory.BeginReadOnlyAccess())
                return selector.Select(stmtWithPar);
        }

        bool IDbReadonly.Select(IQuarorioTable selTable, ProcessRowDelegate dataSink)
        {
            using (var selector = Factory.BeginReadOnlyAccess())
                return selector.Select(selTable, dataSink);
        }

        bool IDbReadonly.Select((string, IEnumerable<DbParameter>) stmtWithPar, ProcessRowDelegate dataSink)
        {
            using (var selector = Factory.BeginReadOnlyAccess())
                return selector.Select(stmtWithPar, dataSink);
        }

        byte[] IDbReadonly.GetBlobData(IQuarorioTable selTable)
        {
            using (var selector = Factory.BeginReadOnlyAccess())
                return selector.GetBlobData(selTable);
        }

        byte[] IDbReadonly.GetBlobData((string, IEnumerable<DbParameter>) stmtWithPar)
        {
            using (var selector = Factory.BeginReadOnlyAccess())
                return selector.GetBlobData(stmtWithPar);
        }

        int IDbModify.Delete(IQuarorioTable delTable)
        {
            return Modify(accessor => accessor.Delete(delTable));
        }

        int IDbModify.Delete((string, IEnumerable<DbParameter>) stmtWithPar)
        {
            return Modify(accessor => accessor.Delete(stmtWithPar));
        }

        int IDbModify.Insert(IQuarorioTable insTable)
        {
            return Modify(accessor => accessor.Insert(insTable));
        }

        int IDbModify.Insert((string, IEnumerable<DbParameter>) stmtWithPar)
        {
            return Modify(accessor => accessor.Insert(stmtWithPar));
        }

        int IDbModify.Update(IQuarorioTable updTable)
        {
            return Modify(accessor => accessor.Update(updTable));
        }

        int IDbModify.Update((string, IEnumerable<DbParameter>) stmtWithPar)
        {
            return Modify(accessor => accessor.Update(stmtWithPar));
        }

        /// <summary>
        /// Runs one statement in a transaction of its own, committed unless the statement failed (-1).
        /// </summary>
        private int Modify(Func<IDbModify, int> statement)
        {
            using (var accessor = Factory.BeginTransaction())
            {
                int count = statement(accessor);
                if (count >= 0)
                    accessor.Commit();
                return count;
            }
        }

        /// <summary>
        /// Every call above disposes its own accessor, so nothing is held here.
        /// </summary>
        void IDisposable.Dispose()
        {
        }

        #endregion

        protected void LogException(Exception ex)
        {
            global::BasicTools.Logging.Logging.LogException(ex);
        }

        protected void LogException(Exception ex, string message)
        {
            global::BasicTools.Logging.Logging.Log(ex, message);
        }

        /// <summary>
        /// The error document that the callers' errorXml carries (see Error.SetXml).
        /// </summary>
        protected static string GetErrorXml(string message)
        {
            return new Error(message).GetXml();
        }
    }
}
