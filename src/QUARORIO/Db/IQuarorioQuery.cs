/*
 * A SQL Server Compact query, made of command text and its SqlCe parameters.
 */
using System.Collections.Generic;
using System.Data.SqlServerCe;

namespace QUARORIO.Db
{
    public interface IQuarorioQuery
    {
        string Text { get; }

        IEnumerable<SqlCeParameter> Parameters { get; }
    }
}
