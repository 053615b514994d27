/*
 * Holds two script steps for the SQL Server path. DetermineServiceDir asks the engine accessor for
 * the data directory of the script's account and stores it as GMGVAR(LOGICALDBDIRECTORY).
 * SqlServerDeterminDatabasePath reads a stored file-system path from the target database. When
 * that folder exists, it writes the path to the AppData registry value and sets
 * GMGVAR(PATHDETERMINED) to "true".
 */
using System;
using System.Data;
using DbSetup;
using System.IO;
using Microsoft.Win32;

namespace DbSetup.Scripts
{
    class DetermineServiceDir : DbSetup.ScriptEngine.ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(ScriptEngine.Script theScript, SetupStatus status)
        {
            string logicalDatabaseDir = theScript.DbEngineAccessor.GetDatabaseDataPath(theScript.AccountName);
            theScript.SetupSettings.VariableManager.StoreVariableValue("GMGVAR(LOGICALDBDIRECTORY)", logicalDatabaseDir);
            status.ExtendLastInfo("Current Service directory is " + logicalDatabaseDir + ". ");
            return true;
        }

        #endregion
    }

    class SqlServerDeterminDatabasePath : DbSetup.ScriptEngine.ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(ScriptEngine.Script theScript, SetupStatus status)
        {
            // read the Application data
            string databaseName = theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)");
            // Escapes ']' by doubling it inside the bracketed name, e.g. "a]b" gives "use [a]]b]";
            // a null name formats as empty, giving "use []".
            string gmgdbname = string.Format("use [{0}]\n", databaseName == null ? null : databaseName.Replace("]", "]]"));
            string primaryFileSystemPathQuery = 
                @"SELECT dbo.InfoDetails.Info FROM dbo.InfoTitle INNER JOIN dbo.InfoDetails " +
                @"ON dbo.InfoTitle.ID = dbo.InfoDetails.Title WHERE (dbo.InfoTitle.TitleKey LIKE 'CPPathVariable' AND dbo.InfoDetails.DetailsKey LIKE '*FileSystem*')";
            string q = gmgdbname + primaryFileSystemPathQuery;
            DataSet result;
            try
            {
                result = theScript.DbEngineAccessor.ExecuteWithResults(theScript, q);
            }
            catch(Exception)
            {
                // The failing SQL text is logged before rethrowing, so the error still ends this
                // step.
                status.AddInfoLine(q);
                throw;
            }
           
            // With no row, or a path that is not an existing directory, nothing is written and
            // PATHDETERMINED keeps its previous value, while the step still returns true.
            if (result != null &&
                result.Tables != null &&
                result.Tables.Count > 0 &&
                result.Tables[0].Rows != null &&
                result.Tables[0].Rows.Count > 0 &&
                result.Tables[0].Rows[0].ItemArray.Length > 0)
            {
                string resultPath = result.Tables[0].Rows[0][0].ToString();
                if (!string.IsNullOrEmpty(resultPath) &&
                    Directory.Exists(resultPath))
                {
                    RegistryKey rk = Registry.LocalMachine.CreateSubKey("Software\\QUARORIO\\System");
                    rk.SetValue("ColorProofSuite_AppData", resultPath);
                    rk = Registry.LocalMachine.CreateSubKey("Software\\Wow6432Node\\QUARORIO\\System");
                    rk.SetValue("ColorProofSuite_AppData", resultPath);

                    // true.ToString() yields "True", lowered here to "true".
                    theScript.SetupSettings.VariableManager.StoreVariableValue("GMGVAR(PATHDETERMINED)", true.ToString().ToLowerInvariant());
                    status.ExtendLastInfo(resultPath + "... ");
                }
            }

            return true; // always success
        }

        #endregion
    }
}
