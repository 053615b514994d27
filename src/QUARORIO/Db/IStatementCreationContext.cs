using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace QUARORIO.Db
{
    public interface IStatementCreationContext
    {
        /// <summary>
        /// Returns the parameter that is associated with the column for this context.
        /// If not existing yet, it's getting created.
        /// Using your column based and this context based parameter association ensures
        /// that any value assignments to a column based parameter reflects any statements
        /// that using the parameters of this context.
        /// </summary>
        /// <typeparam name="T">Type of the value of the parameter to assign</typeparam>
        /// <param name="column">The column that is related with the parameter</param>
        /// <param name="type">The db type of the parameter</param>
        /// <param name="value">The value to assign to the parameter. This can be also the first value out of a hook list.</param>
        /// <returns>The prepared parameter in its final state.</returns>
        DbParameter GetAssociatedParameter<T>(QUARORIOBaseColumn column, SqlDbType type, T value);

        /// <summary>
        /// The parameters created so far through GetAssociatedParameter, one for each associated
        /// column.
        /// </summary>
        IEnumerable<DbParameter> Parameters { get; }
    }
}
