/*
 * Abstract description of a table to observe: its fixed name, the list of columns to report, and
 * whether extra indexes on the system transaction columns should be created.
 */
using System.Collections.Generic;
using BasicTools;
using BasicTools.Logging;

namespace DbUpdatesLib
{
    [Log("ManagedDbUpdates")]
    internal abstract class TableEntityBase : TraceBase<TableEntityBase>
    {
        private readonly TableName _name;
        private List<ColumnName> _columnNames;
        private readonly bool _useOptimizationIndexing;

        protected TableEntityBase(TableName tableName)
        {
            _name = tableName;
        }

        protected TableEntityBase(TableName tableName, bool useOptimizationIndexing) : this(tableName)
        {
            _useOptimizationIndexing = useOptimizationIndexing;
        }

        public TableName TableName
        {
            get { return _name; }
        }

        /// <summary>
        /// Stays null until assigned, and must be set before the table is observed.
        /// </summary>
        public List<ColumnName> ColumnNames
        {
            get { return _columnNames; }
            set { _columnNames = value; }
        }

        public bool UseOptimizationIndexing
        {
            get { return _useOptimizationIndexing; }
        }
    }
}
