using System;
using System.Runtime.InteropServices;
using QUARORIO.Caching;
using QUARORIO.Types;

namespace QUARORIO.Db.Utilities
{
    /// <summary>
    /// Caches workflows by ID. A workflow is read from the database as XML; it is created anew
    /// only when its XML changed since it was cached.
    /// </summary>
    [ComVisible(false)]
    internal class WorkflowCache : EntityCache<IWorkflow>, IWorkflowCache
    {
        private readonly IDbCommon _db;

        public static WorkflowCache Create(IDbCommon db)
        {
            return new WorkflowCache(db);
        }

        private WorkflowCache(IDbCommon db)
        {
            _db = db;
        }

        protected override string GetEntityXml(Guid id)
        {
            string workflowXml;
            if (_db == null || !_db.GetWorkflow(id, out workflowXml) || workflowXml == null)
            {
                return string.Empty;
            }
            return workflowXml;
        }
    }
}
