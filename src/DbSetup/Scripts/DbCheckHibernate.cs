using System;
using DBBraraNex5_0_0.DbAdaption;
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    /// <summary>
    /// Database check for the engines the program reaches through NHibernate (SQLite, SQL
    /// Compact): finds the database GMGVAR(GMGDBName) on one of the engines (throws
    /// DbConnectionException when there is none), switches the setup to that engine, checks that
    /// the copy GMGVAR(GMGDBCopyName), when given, has a compatible version, and reads the version
    /// into GMGVAR(DBVERSION).
    /// </summary>
    internal class DbCheckHibernate : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            string dbName = theScript.VariableManager.GetVariableValue(VariableConstants.DBNAME_VAR);
            DbCheck.GetDbInfo(theScript, dbName, out IDbScriptEngineAccessor dbAccessor, out DbProviderOption dbProvider, out Version dbVersion);
            status.AddInfoLine(string.Format("Database {0} found ({1}, version {2})", dbName, dbProvider, dbVersion));

            if (theScript.DbEngineAccessor.Adaption.UsedProvider != dbProvider)
            {
                DbCheck.SwitchToTarget(theScript, status, dbProvider);
            }

            string copyName = theScript.VariableManager.GetVariableValue(VariableConstants.SECONDDATABASE_VAR);
            if (!string.IsNullOrEmpty(copyName))
            {
                if (!DbCheck.IsCompatible(theScript, status, dbName, copyName, out Version commonVersion))
                {
                    status.AddInfoLine(string.Format("Database {0} is not compatible with {1}", copyName, dbName));
                    return false;
                }
                status.AddInfoLine(string.Format("Database {0} is compatible with {1} (version {2})", copyName, dbName, commonVersion));
            }

            DbCheck.DetermineDBVersion(theScript, status);
            return true;
        }
    }
}
