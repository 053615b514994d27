using System;
using System.Data;
using System.Data.Common;
using System.IO;

namespace DbSetup.ScriptEngine
{
    internal partial class SQLiteDbEngineAccessor
    {
        /// <summary>
        /// Writes the write-ahead log back into the database file and empties it, so that a copy of
        /// the file alone is complete. Throws SQLiteCheckpointException when another connection
        /// keeps the checkpoint from finishing. A missing database file needs no checkpoint.
        /// </summary>
        private void DoCheckpoint(Script theScript, SetupStatus status)
        {
            string dbFilePath = CreateDatabaseFilePath(theScript.VariableManager.GetVariableValue(VariableConstants.APPDATA_DIR_VAR),
                theScript.VariableManager.GetVariableValue(VariableConstants.DBNAME_VAR));
            if (!File.Exists(dbFilePath))
                return;

            using (DbConnection connection = GetConnection(theScript))
            {
                connection.Open();
                try
                {
                    using (DbCommand command = connection.CreateCommand())
                    {
                        // The result row is (busy, log frames, checkpointed frames); busy = 1 means
                        // the checkpoint could not complete.
                        command.CommandText = "PRAGMA wal_checkpoint(TRUNCATE)";
                        using (DbDataReader reader = command.ExecuteReader())
                        {
                            if (reader.Read() && Convert.ToInt64(reader.GetValue(0)) != 0)
                                throw new SQLiteCheckpointException("The database is in use; the checkpoint of " + dbFilePath + " could not complete.");
                        }
                    }
                    status.AddVerbose("Checkpoint of " + dbFilePath + " done.");
                }
                finally
                {
                    connection.Close();
                }
            }
        }
    }
}
