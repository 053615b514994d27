using System;

using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Managers;
using QUARORIO.CPTypes.DB;
using QUARORIO.Util.Interfaces;
using QUARORIO.Workflow;

namespace QUARORIO.Db
{
    /// <summary>
    /// Base of the local database classes of the GUI, the hotfolder service and the post action
    /// service: on top of DbBase it holds the path translator, the job tree accessor, the
    /// workflow and hotfolder accessors and the entity accessors made for one connection string.
    /// </summary>
    public abstract class DbLocal : DbBase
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
