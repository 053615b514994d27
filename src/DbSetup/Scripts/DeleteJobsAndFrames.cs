/*
 * Empties the job-related tables by sending one DELETE statement per table through
 * SetupSettings.ScriptEngineAccessor, in the fixed order written here. It reports success without
 * looking at any result.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{

    class DeleteJobsAndFrames : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
                        // Every statement is sent with null as the third argument. File and image
                        // rows are removed first, the [Job] table near the end, and [FileMovedTo]
                        // last.
                        string sql = "DELETE FROM [FileImage]";
            theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, sql, null); 
            sql = "DELETE FROM [File]";
            theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, sql, null); 
            sql = "DELETE FROM [Frame]";
            theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, sql, null); 
            sql = "DELETE FROM [JobState]";
            theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, sql, null);
			// Delete data from JobAccounting table.         
            sql = "DELETE FROM [JobAccounting]";
            theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, sql, null);            
            // Delete data from JobProtocol table.         
            sql = "DELETE FROM [JobProtocol]";
            theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, sql, null);                        
            sql = "DELETE FROM [Job]";
            theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, sql, null);  
            sql = "DELETE FROM [FileMovedTo]";
            theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, sql, null);
			
            // None of the ExecuteNonQuery results are checked. If a statement throws, the
            // exception leaves this method and the tables already emptied stay empty.
            return true;
        }
    }
}
