/*
 * Writes the local install folder into InfoDetails rows. First it updates the FileSystem
 * path-variable detail. Then it inserts a ProofControlData title and detail pair with fixed IDs if
 * a joined lookup finds none. Finally it sets that detail's Info to the same folder.
 * InfoDetails.Title refers to InfoTitle.ID, so every statement matches details through that join.
 */
using DbSetup.ScriptEngine;
using System;
using System.Data;
 
namespace DbSetup.Scripts
{
    internal class SQLiteUpdateInstallFolder : ISriptMethodExecution
    {

        public bool Execute(Script theScript, SetupStatus status)
        {
            string targetDir = theScript.VariableManager.GetVariableValue("GMGVAR(LocalInstallDir)");

            // Guarantees a trailing backslash, so C:\App becomes C:\App\ and C:\App\ stays
            // unchanged.
            if( targetDir.EndsWith("\\") == false )
            {
                targetDir = targetDir + "\\";
            }
         
            // Updates only details whose title key is CPPathVariable and whose details key is
            // *FileSystem*; if no row matches, nothing changes.
            var (cmd1, prm1) = (
                "UPDATE InfoDetails SET Info = @paramInfo WHERE InfoDetails.ID IN (" +
                 "SELECT InfoDetails.ID FROM InfoTitle INNER JOIN InfoDetails ON InfoTitle.ID = InfoDetails.Title " +
                 "WHERE InfoTitle.TitleKey = @paramTitle AND InfoDetails.DetailsKey = @paramDK)",
                 new[]
                 {
                    theScript.DbEngineAccessor.Adaption.CreateParameter("paramInfo", SqlDbType.NText,  targetDir),
                    theScript.DbEngineAccessor.Adaption.CreateParameter("paramTitle", SqlDbType.NVarChar, "CPPathVariable"),
                    theScript.DbEngineAccessor.Adaption.CreateParameter("paramDK", SqlDbType.NVarChar, "*FileSystem*")
                 }
             );

            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, cmd1, prm1);

            var (sql, prm) = (
                "SELECT * FROM InfoTitle INNER JOIN InfoDetails ON InfoTitle.ID = InfoDetails.Title " +
                " WHERE InfoTitle.TitleKey = @paramTitle AND InfoDetails.DetailsKey = @paramDK",
                 new[]
                 {
                    theScript.DbEngineAccessor.Adaption.CreateParameter("paramTitle", SqlDbType.NVarChar, "ProofControlData"),
                    theScript.DbEngineAccessor.Adaption.CreateParameter("paramDK", SqlDbType.NVarChar, "*ProofControlData*")
                 }
             );
            // The inner join returns rows only when both the title and its linked detail exist.
            var ds = theScript.DbEngineAccessor.ExecuteWithResults(theScript, sql, prm);
            if (ds.Tables[0].Rows.Count == 0)
            {
                // needs update
                var (cmd2, prm2) =
                    ("INSERT INTO InfoTitle " +
                    " (ID, TitleKey) VALUES (@paramID, @paramTitle)",
                    new[]
                    {
                        theScript.DbEngineAccessor.Adaption.CreateParameter("paramID", new Guid( "C960D851-CDC6-4185-A9A4-7A7FEBBB5930")),
                        theScript.DbEngineAccessor.Adaption.CreateParameter("paramTitle", SqlDbType.NVarChar, "ProofControlData")
                    }
                    );

                // The detail's Title parameter reuses the fixed title ID from cmd2, which links
                // the two rows.
                var (cmd3, prm3) =
                    ("INSERT INTO InfoDetails " +
                    " (ID, Title, DetailsKey, Info) VALUES (@paramID, @paramTitle, @paramDK, @paramInfo)",
                    new[]
                    {
                        theScript.DbEngineAccessor.Adaption.CreateParameter("paramID", new Guid( "EE4000B5-65A8-4FE6-90B4-791C5565C6E9")),
                        theScript.DbEngineAccessor.Adaption.CreateParameter("paramTitle", new Guid( "C960D851-CDC6-4185-A9A4-7A7FEBBB5930")),
                        theScript.DbEngineAccessor.Adaption.CreateParameter("paramDK", SqlDbType.NVarChar, "*ProofControlData*"),
                        theScript.DbEngineAccessor.Adaption.CreateParameter("paramInfo", SqlDbType.NText, targetDir),
                    }
                    );

                // The title is inserted before the detail that refers to it.
                theScript.DbEngineAccessor.ExecuteNonQuery(theScript, cmd2, prm2);
                theScript.DbEngineAccessor.ExecuteNonQuery(theScript, cmd3, prm3);
            }           


            // Runs in both branches: after an insert it rewrites the same value, and for existing
            // rows it refreshes Info to the current folder.
            var (cmd4, prm4) = (
               "UPDATE InfoDetails SET Info = @paramInfo WHERE InfoDetails.ID IN (" +
                "SELECT InfoDetails.ID FROM InfoTitle INNER JOIN InfoDetails ON InfoTitle.ID = InfoDetails.Title " +
                "WHERE InfoTitle.TitleKey = @paramTitle AND InfoDetails.DetailsKey = @paramDK)",
                new[]
                {
                    theScript.DbEngineAccessor.Adaption.CreateParameter("paramTitle", SqlDbType.NVarChar, "ProofControlData"),
                    theScript.DbEngineAccessor.Adaption.CreateParameter("paramDK", SqlDbType.NVarChar, "*ProofControlData*"),
                    theScript.DbEngineAccessor.Adaption.CreateParameter("paramInfo", SqlDbType.NText, targetDir),
                }
            );

            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, cmd4, prm4);
            
            // Returns true on every path that does not throw.
            return true;
        }
    }
}
