/*
 * Empties eight Compact database tables holding job, file and frame data. It issues unconditional
 * DELETE statements through the script engine accessor, one table at a time, in the fixed order
 * below.
 */
namespace DbSetup.Scripts
{
    class SqlCompactDeleteJobsAndFrames : DbSetup.ScriptEngine.ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(ScriptEngine.Script theScript, SetupStatus status)
        {
            // Each result is ignored, and the method returns true unless a call throws; in that
            // case the exception ends the step and the later tables are left untouched.
            string q = "DELETE FROM [FileImage]";
            theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, q);

            q = "DELETE FROM [File]";
            theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, q);

            q = "DELETE FROM [Frame]";
            theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, q);

            q = "DELETE FROM [JobState]";
            theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, q);

            q = "DELETE FROM [JobAccounting]";
            theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, q);

            q = "DELETE FROM [JobProtocol]";
            theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, q);

            q = "DELETE FROM [Job]";
            theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, q);

            q = "DELETE FROM [FileMovedTo]";
            theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, q);

            return true;
        }

        #endregion
    }
}
