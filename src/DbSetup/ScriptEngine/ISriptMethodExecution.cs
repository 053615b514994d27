/*
 * Runs one script method for a script, reporting success as bool.
 */
namespace DbSetup.ScriptEngine
{
    internal interface ISriptMethodExecution
    {
        bool Execute(Script theScript, SetupStatus status);
    }
}
