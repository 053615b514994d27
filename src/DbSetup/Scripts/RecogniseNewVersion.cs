/*
 * Records program and database versions in the InfoDetails table during setup. Execute first makes
 * sure the program-version row holds this program's version unless a newer one is stored, then
 * asks IsAssemblyVersionGreaterThanDatabase whether the DbVersion row must be raised. A false
 * result from either write fails the step.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using DbSetup.ScriptEngine;
namespace DbSetup.Scripts
{
    internal class RecogniseNewVersion : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            // Beside DbVersion the database carries the version of the program that set it up,
            // which the program's start and database check compare with their own (CpVersion).
            // It is written before the comparison below: a database set up anew carries DbVersion
            // 5.6.0.2, which this program's own version (1.0.0) never passes. A database that a
            // newer program set up keeps that program's version.
            var adaption = theScript.DbEngineAccessor.Adaption;
            var accessor = theScript.SetupSettings.ScriptEngineAccessor;
            // A factory rather than one array, so each of the three commands gets its own
            // parameter objects for the same title and key.
            Func<DbParameter[]> key = () => new[] { adaption.CreateParameter("title", new Guid("fe8ab1e8-b9a7-477e-8e42-bee28a2c48e0")),
                adaption.CreateParameter<string>("key", SqlDbType.NVarChar, "ColorProofVersion") };
            Version programVersion = new Version(new BasicTools.Version.VersionReader().ProductVersionStr), storedVersion;
            DataTable stored = accessor.ExecuteWithResults(theScript, "SELECT Info FROM InfoDetails WHERE Title=@title AND DetailsKey=@key", key()).Tables[0];
            // The row is rewritten when it is missing, duplicated (all matching rows are deleted,
            // one is inserted), unparseable, or not newer than this program; stored 2.0 against
            // program 1.0.0 is kept.
            if (stored.Rows.Count != 1 || !Version.TryParse(stored.Rows[0][0] as string, out storedVersion) || storedVersion <= programVersion)
            {
                accessor.ExecuteNonQuery(theScript, "DELETE FROM InfoDetails WHERE Title=@title AND DetailsKey=@key", key());
                int iWritten = accessor.ExecuteNonQuery(theScript,
                    "INSERT INTO InfoDetails (ID, Title, DetailsKey, Info) VALUES (@id, @title, @key, @version)",
                    key().Concat(new[] { adaption.CreateParameter("id", Guid.NewGuid()),
                        adaption.CreateParameter<string>("version", SqlDbType.NVarChar, programVersion.ToString()) }));
                // Anything but exactly one inserted row fails the step before DbVersion is
                // touched.
                if (iWritten != 1)
                    return false;
            }
            if (IsAssemblyVersionGreaterThanDatabase(theScript, status))
            {
                // version is ok
                string sCurrentVersion = System.Windows.Forms.Application.ProductVersion;
                var v = new System.Version(sCurrentVersion);
                var sVersion = string.Format("{0}.{1}.{2}.1", v.Major, v.Minor, v.Build );

                status.ExtendLastInfo(sVersion + "... ");
                string commandText = "UPDATE InfoDetails SET Title='fe8ab1e8-b9a7-477e-8e42-bee28a2c48e0', "
                                    + "DetailsKey=N'DbVersion', Info=N'"
                                    + sVersion
                                    + "' WHERE ID='48d851e9-a10f-4e0a-85bc-ba3cc21a0aa9'";

                // True only if the row with the fixed ID exists; no row is inserted when it is
                // missing.
                int iResult = theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, commandText);
                return (iResult == 1);
            }
            return true; // OK, no problem, in fact
        }

        public bool IsAssemblyVersionGreaterThanDatabase(Script theScript, SetupStatus status)
        {
            var dbVersionDeterminer = new DetermineDBVersion();
            // Run so that the DBVERSION variable read below is set.
            dbVersionDeterminer.Execute(theScript, status);

            string sDbVersion = theScript.VariableManager.GetVariableValue("GMGVAR(DBVERSION)");
            System.Version curVersion = new System.Version(System.Windows.Forms.Application.ProductVersion);
            System.Version dbVersion = new System.Version(sDbVersion);
            if (curVersion.Major != dbVersion.Major) return curVersion.Major > dbVersion.Major;
            if (curVersion.Minor != dbVersion.Minor) return curVersion.Minor > dbVersion.Minor;
            if (curVersion.Build > dbVersion.Build) return true;
            
            return false;
        }
              
    }
}
