/*
 * Deletes the InfoDetails entry keyed DbVersionWfSync and then the InfoTitle row whose ID its
 * Title column holds. When no such entry exists, nothing changes and it still returns true.
 */
using System;
using System.Data;

namespace DbSetup.Scripts
{
    class SqlCompactEnableSyncOfWFData : DbSetup.ScriptEngine.ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(ScriptEngine.Script theScript, SetupStatus status)
        {
            // My title is reachable from WF
            string q = "SELECT Title FROM [InfoDetails] WHERE DetailsKey LIKE 'DbVersionWfSync'";
            DataSet ds = theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, q);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row is used, and its Title must be text the Guid constructor
                // accepts or it throws.
                Guid myTitle = new Guid(ds.Tables[0].Rows[0][0].ToString());

                // remove it from My pool
                q = "DELETE InfoDetails WHERE DetailsKey LIKE 'DbVersionWfSync'";
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, q);

                // remove Title object
                q = "DELETE InfoTitle WHERE ID = '{0}'";
                string delObjQuery = string.Format(q, myTitle);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, delObjQuery); 
            }

            return true; // always success
        }

        #endregion
    }
}
