/*
 * Migrates the setup database between engines as a script step. A concrete subclass fixes the
 * direction. Execute builds the source and target connection strings and asks DBConverterFactory
 * for a converter. It then creates the target schema and copies table data, reporting each phase
 * to a progress consumer and the SetupStatus log. The connection-string helpers switch the
 * script's active engine as a side effect, so they run source first and target second, which
 * leaves the target engine selected. An existing target file skips the migration, and a failed run
 * deletes a target file it started.
 */
using System;
using DbSetup.LiteMigration;
using DbSetup.Migration;
using DbSetup.Migration.UI;
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    internal abstract class DBConverter : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            IProgressConsumer progressDialog;
            string partialTargetPath = null;

            string statusMessage = "Database Migration: " + ConversionDirection;

            // In an interactive session a real dialog is shown modally on a thread-pool thread
            // through the private Execute overload, so this thread keeps doing the work; otherwise
            // a ProgressDummy receives the same calls.
            if (System.Windows.Forms.SystemInformation.UserInteractive)
            {
                progressDialog = new ProgressDialog();
                ((ProgressDialog)progressDialog).SetTitle(statusMessage);
                System.Threading.ThreadPool.QueueUserWorkItem(Execute, progressDialog);
            }
            else
            {
                progressDialog = new ProgressDummy();
            }

            try
            {
                status.ExtendLastInfo(statusMessage);

                string database = theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)");
                string databaseCopy = theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBCopyName)");
                string usmDataFolder = theScript.VariableManager.GetVariableValue("GMGVAR(AppDataDir)");

                // The database name and the data folder are both required; throwing here lands in
                // the catch below, which returns false.
                if (string.IsNullOrEmpty(database))
                {
                    throw new Exception("Empty database name");
                }
                if (string.IsNullOrEmpty(usmDataFolder))
                {
                    throw new Exception("Empty app folder");
                }

                // Order matters: each helper switches the engine before asking for a connection
                // string. For CeToLite the source string is built under SQL Compact and the target
                // string under SQLite.
                string sourceSqlCeConnectionString = GetSourceConnectionString(theScript, usmDataFolder, database, ConversionDirection);
                string targetSqlCE_connectionString = GetTargetConnectionString(theScript, usmDataFolder, database, ConversionDirection);

                IDBConverter dbConverter = DBConverterFactory.CreateConverter(ConversionDirection, sourceSqlCeConnectionString, targetSqlCE_connectionString);

                // An existing target file is left untouched and the step still returns true.
                if (System.IO.File.Exists(dbConverter.TargetDatabasePath) == false)
                {
                    int progressStep = 0;
                    // Recorded before anything is written so the catch block can remove a
                    // half-built target; it is cleared only after CopyTables succeeds.
                    partialTargetPath = dbConverter.TargetDatabasePath;

                    statusMessage = "Copying database schema...";
                    progressDialog.SetStatus(statusMessage + " Check {0}/{1}");
                    status.AddInfo(statusMessage);

                    // The callback reports the counter and then increments it, so successive calls
                    // report 0, 1, 2 and so on; the counter is reset to 0 before the copy phase.
                    dbConverter.GenerateDatabase(() => progressDialog.SetProgress(progressStep++));

                    status.ExtendLastInfo(" succeeded");

                    progressStep = 0;

                    statusMessage = "Copying data...";
                    progressDialog.SetStatus(statusMessage + " Check {0}/{1}");
                    status.AddInfo(statusMessage);

                    // A false result becomes an exception so this failure takes the same cleanup
                    // path as a thrown error.
                    if (!dbConverter.CopyTables(() => progressDialog.SetProgress(progressStep++)))
                    {
                        throw new Exception("Copying data failed");
                    }
                    partialTargetPath = null;

                    status.ExtendLastInfo(" succeeded");

                    statusMessage = "Database migration completed successfully!";
                    progressDialog.SetStatus(statusMessage);
                    status.AddInfo(statusMessage + " ");
                }
                else
                {
                    statusMessage = "Skipping database migration, target database already exists.";
                    progressDialog.SetStatus(statusMessage);
                    status.AddInfo(statusMessage + " ");
                }
                return true;
            }
            catch (Exception)
            {
                // Any failure returns false instead of throwing; an error while deleting is
                // ignored so the false result stands.
                if (partialTargetPath != null && System.IO.File.Exists(partialTargetPath))
                {
                    try { System.IO.File.Delete(partialTargetPath); } catch (Exception) { }
                }
                return false;
            }
            finally
            {
                // Runs after success, skip and failure alike, closing the progress consumer.
                progressDialog?.Stop();
            }
        }

        /// <summary>
        /// Switches the script to the source engine (SQL Compact for CeToLite and CeToCe, SQLite
        /// for LiteToCe) and then asks the now-active accessor for a connection string; an unknown
        /// direction throws NotImplementedException.
        /// </summary>
        private string GetSourceConnectionString(Script theScript, string appData, string dbName, ConversionDirection conversionDirection)
        {
            switch (conversionDirection)
            {
                case ConversionDirection.CeToLite:
                case ConversionDirection.CeToCe:
                    theScript.SetupSettings.SwitchToSqlCompactDbEngine(false);
                    break;
                case ConversionDirection.LiteToCe:
                    theScript.SetupSettings.SwitchToSQLiteDbEngine();
                    break;
                default:
                    throw new NotImplementedException("ConversionDirection not implemented");

            }

            return theScript.DbEngineAccessor.GetConnectionString(appData, dbName, "sa", "<db-password>");
        }
        /// <summary>
        /// Mirror of the source helper: SQLite for CeToLite, SQL Compact for LiteToCe and CeToCe.
        /// </summary>
        private string GetTargetConnectionString(Script theScript, string appData, string dbName, ConversionDirection conversionDirection)
        {
            switch (conversionDirection)
            {
                case ConversionDirection.CeToLite:
                    theScript.SetupSettings.SwitchToSQLiteDbEngine();
                    break;

                case ConversionDirection.LiteToCe:
                case ConversionDirection.CeToCe:
                    theScript.SetupSettings.SwitchToSqlCompactDbEngine(false);
                    break;

                default:
                    throw new NotImplementedException("ConversionDirection not implemented");

            }
            return theScript.DbEngineAccessor.GetConnectionString(appData, dbName, "sa", "<db-password>");
        }
        /// <summary>
        /// Thread-pool entry that shows the dialog modally; an ObjectDisposedException from
        /// ShowDialog is swallowed so the worker ends quietly.
        /// </summary>
        private void Execute(object status)
        {
            try
            {
                (status as ProgressDialog)?.ShowDialog();
            }
            catch (ObjectDisposedException) { }
        }

        /// <summary>
        /// Set by each subclass; it drives the status title, the engine switching and the converter
        /// creation.
        /// </summary>
        public abstract ConversionDirection ConversionDirection { get; }
    }

    internal class SQLCeToSQLiteConverter : DBConverter
    {
        public override ConversionDirection ConversionDirection => ConversionDirection.CeToLite;
    }

    internal class SQLiteToSQLCeConverter : DBConverter
    {
        public override ConversionDirection ConversionDirection => ConversionDirection.LiteToCe;
    }
}
