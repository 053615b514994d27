/*
 * Binds ControllerBase to the dbo.StandardDetailsCaliContainers table and adds a query for IDs
 * that repeat in it.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.Migration.Controller
{
    public class StandardDetailsCaliContainerController : ControllerBase
    {
        public List<Guid> GetDuplicates()
        {
            // COUNT of a column counts its non-null values. An ID is returned only when more than
            // one of its rows has StandardDetail set and more than one has CaliContainer set; for
            // example, two such rows give counts 2 and 2.
            string sql = "SELECT ID from " + TableName + " GROUP BY ID HAVING COUNT(StandardDetail) > 1 AND COUNT(CaliContainer) > 1";
            return this.ExecuteGuids(sql);
        }
        #region IMigrationRun Members
        
        /// <summary>
        /// Returns the EntityType 
        /// </summary>
        public override Data.EntityType EntityType
        {
            get { return DbSetup.Migration.Data.EntityType.StandardDetailsCaliContainers; }
        }

        protected override string TableName
        {
            get { return "dbo.StandardDetailsCaliContainers"; }
        }

        #endregion
    }
}
