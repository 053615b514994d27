using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DbSetup.Base;
using DbSetup.Migration.Data;
using DbSetup.ScriptEngine;

namespace DbSetup.Migration
{
    /// <summary>
    /// Base of every migration step. The running script (database access, paths) and the status
    /// log are shared by all steps: the step that starts a migration sets them with SetScript and
    /// SetStatus, and the controllers it creates use the same ones. SQL runs through the script's
    /// engine accessor.
    /// </summary>
    public abstract class MigrationBase : TraceBase
    {
        private static Script _script;
        private static SetupStatus _status;

        /// <summary>
        /// State shared by the steps of one migration run.
        /// </summary>
        internal static MigrationState Migration { get; } = new MigrationState();

        internal static string InstallPath => CurrentScript.VariableManager.GetVariableValue(VariableConstants.INSTALL_DIR_VAR);

        internal static string AppDataPath => CurrentScript.VariableManager.GetVariableValue(VariableConstants.APPDATA_DIR_VAR);

        private static Script CurrentScript => _script ?? throw new InvalidOperationException("No script set for the migration.");

        protected void SetScript(Script theScript)
        {
            _script = theScript;
        }

        protected void SetStatus(SetupStatus status)
        {
            _status = status;
        }

        /// <summary>
        /// A failing statement is written to the setup log (when a status is set) before the
        /// error goes on to the caller.
        /// </summary>
        private T Run<T>(string sql, Func<Script, T> execute)
        {
            TraceVerbose(sql);
            try
            {
                return execute(CurrentScript);
            }
            catch (Exception e)
            {
                TraceError(sql + ": " + e.Message);
                _status?.AddInfo(e);
                throw;
            }
        }

        protected int ExecuteNonQuery(string sql)
        {
            return Run(sql, script => script.DbEngineAccessor.ExecuteNonQuery(script, sql));
        }

        protected DataSet ExecuteWithResult(string sql, IEnumerable<DbParameter> parameters = null)
        {
            return Run(sql, script => script.DbEngineAccessor.ExecuteWithResults(script, sql, parameters));
        }

        /// <summary>
        /// A Guid parameter in the form the engine in use expects.
        /// </summary>
        protected DbParameter CreateParameter(string name, Guid value)
        {
            return CurrentScript.DbEngineAccessor.Adaption.CreateParameter(name, value);
        }

        /// <summary>
        /// The Guids of the first column of the result; empty values are skipped.
        /// </summary>
        protected List<Guid> ExecuteGuids(string sql, IEnumerable<DbParameter> parameters = null)
        {
            var result = new List<Guid>();
            DataSet ds = ExecuteWithResult(sql, parameters);
            if (ds.Tables.Count == 0)
                return result;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                object value = row[0];
                if (value == null || value is DBNull)
                    continue;
                result.Add(value is Guid guid ? guid : new Guid(value.ToString()));
            }
            return result;
        }
    }

    /// <summary>
    /// What the steps of one migration run share: the buckets of converted items.
    /// </summary>
    internal class MigrationState
    {
        public BucketPool BucketPool { get; } = new BucketPool();
    }
}
