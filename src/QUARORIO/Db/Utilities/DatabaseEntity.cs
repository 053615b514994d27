/*
 * Base types for database code: DbEntity<T> keeps the DbAccessFactory passed to its constructor
 * for subclasses, and DbEntityException traces the given entity at error level when it is
 * constructed.
 */
using System;

using BasicTools;
using BasicTools.Logging;

namespace QUARORIO.Db.Utilities
{
    public class DbEntityException : Exception
    {
        public DbEntityException(Object entity)
        {
            GenericTrace.StaticTrace(entity, TraceLevels.Error, "DbEntityException");
        }
    }

    [LogAttribute("Db")]
    public class DbEntity<T> : TraceBase<DbEntity<T>>
    {
        protected DbEntity(DbAccessFactory factory)
        {
            _factory = factory;
        }

        private readonly DbAccessFactory _factory;
        protected DbAccessFactory Factory { get { return _factory; } }
    }
}
