using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;

namespace DBConverter.Classes
{
    /// <summary>
    /// Runs SQL scripts on a database connection. A script is split into batches at "GO" lines and
    /// runs in one transaction: an error rolls the whole script back and is thrown to the caller.
    /// A connection that was closed is opened here and closed again on Dispose.
    /// </summary>
    public class DBRepository : IDisposable
    {
        private readonly DbConnection _connection;
        private readonly bool _openedHere;

        public DBRepository(DbConnection connection)
        {
            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
            if (_connection.State != ConnectionState.Open)
            {
                _connection.Open();
                _openedHere = true;
            }
        }

        /// <summary>
        /// success is false when the script holds no statement; a missing script (null) is an
        /// error.
        /// </summary>
        public void ExecuteSql(string sql, out bool success)
        {
            if (sql == null)
                throw new ArgumentNullException(nameof(sql));
            var batches = new List<string>();
            foreach (string batch in Regex.Split(sql, @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                if (batch.Trim().Length > 0)
                    batches.Add(batch);
            }
            success = false;
            if (batches.Count == 0)
                return;
            using (DbTransaction transaction = _connection.BeginTransaction())
            {
                foreach (string batch in batches)
                {
                    using (DbCommand command = _connection.CreateCommand())
                    {
                        command.Transaction = transaction;
                        command.CommandText = batch;
                        command.ExecuteNonQuery();
                    }
                }
                transaction.Commit();
            }
            success = true;
        }

        public void Dispose()
        {
            if (_openedHere)
                _connection.Close();
        }
    }
}
