/*
 * Finds the entity classes in this assembly that derive directly from TableEntityBase, creates
 * them by reflection and wraps each in a TableObserver that shares the given connection pool.
 * BuildTableObservers does this for every such class, while the public BuildTableObserverForTable
 * picks one class by name and passes the requested columns through. Both paths end in the private
 * overload, which checks the pool, creates the entity and sets its observed columns. Failures are
 * traced and then thrown as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes.Interfaces.Db;

namespace DbUpdatesLib
{
    /// <summary>
    /// Lazily created singleton; double-checked locking relies on the volatile field.
    /// </summary>
    [Log("ManagedDbUpdates")]
    internal sealed class TableObserverFactory : TraceBase<TableObserverFactory>
    {
        /// <summary>
        /// Guards only the creation of the single instance; the factory holds no other shared
        /// state.
        /// </summary>
        private static object syncObj = new object();
        private static volatile TableObserverFactory _instance;

        internal static TableObserverFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (syncObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new TableObserverFactory();
                        }
                    }
                }
                // After the first call this returns without taking the lock.
                return _instance;
            }
        }

        /// <summary>
        /// An exception while building any one observer propagates out of the loop, so the caller
        /// gets no partial list.
        /// </summary>
        internal List<TableObserver<TableEntityBase>> BuildTableObservers(IDbConnectionPool connectionPool)
        {
            var tableObservers = new List<TableObserver<TableEntityBase>>();

            // The assembly's types are scanned again on each call; nothing is cached between
            // calls.
            Type[] typesInCurrentAssembly = GetType().Assembly.GetTypes();
            // Only direct subclasses of TableEntityBase count; deeper subclasses are skipped.
            Type[] tableEntityTypes = Array.FindAll(typesInCurrentAssembly, t => t.BaseType == typeof(TableEntityBase));

            foreach (Type tableEntityType in tableEntityTypes)
            {
                // new ColumnName[1] passes one default-valued column, not an empty array, so the
                // ID fallback below is not used here.
                var observer = BuildTableObserverForTable(connectionPool, tableEntityType, new ColumnName[1]);
                if (observer == null)
                {
                    var msg = "Failed to create table observer for table enity: " + tableEntityType.Name;
                    Trace(TraceLevels.Error, msg);
                }
                else
                {
                    tableObservers.Add(observer);
                }
            }

            return tableObservers;
        }

        internal TableObserver<TableEntityBase> BuildTableObserverForTable(IDbConnectionPool connectionPool, TableName tableName, params ColumnName[] columnName)
        {
            // Repeats the full assembly scan for a single lookup.
            Type[] typesInCurrentAssembly = GetType().Assembly.GetTypes();
            // The table name must equal the entity class name exactly; otherwise an exception is
            // thrown.
            Type entityType = Array.Find(typesInCurrentAssembly, t => t.BaseType == typeof(TableEntityBase) && t.Name.Equals(tableName.ToString()));

            if (entityType == null)
            {
                var msg = "Unable to find type of table enity: " + tableName;
                var ex = new Exception(msg);
                Trace(ex, msg);
                throw ex;
            }

            // The caller's columns are passed on unchanged, so an empty params array selects the
            // ID fallback in the overload below.
            return BuildTableObserverForTable(connectionPool, entityType, columnName);
        }

        /// <summary>
        /// Every observer is built here, whichever public method is used.
        /// </summary>
        private TableObserver<TableEntityBase> BuildTableObserverForTable(IDbConnectionPool connectionPool, Type type, params ColumnName[] columnName)
        {
            // A null pool throws before any entity is created.
            if (connectionPool == null)
            {
                HandleNonExistingConnectionPool();
            }

            TableEntityBase tableInfo = null;
            try
            {
                // Requires a public parameterless constructor.
                tableInfo = Activator.CreateInstance(type) as TableEntityBase;
            }
            catch (Exception e)
            {
                var msg = "Failed to create table observer for table enity: " + type.Name;
                Trace(e, msg);
                // The same exception object is rethrown after tracing, so callers see the error
                // from Activator.CreateInstance.
                throw e;
            }

            // The as-cast yields null when the created object is not a TableEntityBase.
            if (tableInfo == null)
            {
                var msg = "Failed to create table observer for table enity: " + type.Name;
                var ex = new Exception(msg);
                Trace(ex, msg);
                throw ex;
            }

            // A new list replaces whatever the entity's constructor set, so only the passed
            // columns are observed.
            tableInfo.ColumnNames = new List<ColumnName>();
            // With no column requested, ID is observed.
            if (columnName.Length == 0)
            {
                tableInfo.ColumnNames.Add(ColumnName.ID);
            }
            else
            {
                tableInfo.ColumnNames.AddRange(columnName);
            }

            // The new observer has no baseline, so its first CollectTableChanges call only records
            // the window unless LoadInitialInidicies was called before it.
            return new TableObserver<TableEntityBase>(tableInfo, connectionPool);
        }

        /// <summary>
        /// Always throws, so the code after its call site runs only when a pool is present.
        /// </summary>
        private void HandleNonExistingConnectionPool()
        {
            var msg = "Connection string must be initialized";
            var ex = new Exception(msg);
            Trace(TraceLevels.Info, msg);
            Logging.Log(ex);
            throw ex;
        }

        private void HandleEmptyTableNameString()
        {
            var msg = "TableName string must be initialized";
            var ex = new Exception(msg);
            Trace(TraceLevels.Info, msg);
            Logging.Log(ex);
            throw ex;
        }
    }
}
