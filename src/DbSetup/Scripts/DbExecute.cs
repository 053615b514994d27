/*
 * Runs one SQL statement stored in the script variable SQLCOMMAND as a non-query without
 * parameters.
 */
using DbSetup.ScriptEngine;
using System.Data.Common;


namespace DbSetup.Scripts
{
    internal class DbExecute : ISriptMethodExecution
    {
        public const string SQLCOMMAND = "GMGVAR(COMMAND)";

        public bool Execute(Script theScript, SetupStatus status)
        {
            // The stored text is Rot13-transformed first and variables are patched in afterwards,
            // so substituted values are not transformed.
            string sqlFromScript = Tools.Rot13.Transform(theScript.VariableManager.GetVariableValue(SQLCOMMAND));
            sqlFromScript = theScript.VariableManager.PatchVariables2String(sqlFromScript);
            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, sqlFromScript, null);
            return true;
        }
    }
}
